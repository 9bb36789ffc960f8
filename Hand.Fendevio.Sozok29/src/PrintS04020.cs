/*
 * Prints the gift-tax credit statement from S040002 rows with a non-zero C11, sorted by C10, ten
 * per page. Each draw class receives the rows and also the KSOZK11 rows matched by C11 through the
 * base MatchRows. Both overloads end in the same full selection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.Sozok29.Print;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 第4表の2 暦年課税分の贈与税額控除額の計算書 (S04020)。控除を受ける人 (S040002、C11 が相続人コード、C10 の順) を
    /// 1ページに 10 人、氏名・続柄 (KSOZK11) と控除額 (C51) を印字します。
    /// </summary>
    internal class PrintS04020 : SozokuPrintClass
    {
        private const int ROWNUM_PERPAGE = 10;

        public PrintS04020(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            this.drawClasses.Add(new DrawS04020(id_, "SozokPrn29.dll", dm_));
            this.DBID = "S040002";
            this.SortCol = "C10";
        }

        public override void SetSelectedItems()
        {
            DataRow[] rows = this.DataManager.T.Tables[this.DBID].Select("C11<>0", this.SortCol);
            foreach (DrawClass dc in this.drawClasses)
            {
                // The second set is built from the first after filtering, so both follow the same
                // selection and order.
                dc.DataRows = new DataRow[][] { rows, this.MatchRows(rows, "C11", "KSOZK11", "C2") };
                // Math.Max keeps at least one page when no row qualifies.
                dc.SetMaxPageNo(Math.Max(1, PrintSozokuCommonCls.PageHantei(ROWNUM_PERPAGE, rows.Length)));
            }
        }

        public override void SetSelectedItems(List<string> columnNameList_, List<int> valueList_, string sort_)
        {
            this.SetSelectedItems();
        }

        private class DrawS04020 : SozokuDrawClass
        {
            public DrawS04020(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                this.onDataRowNo += new DataRowNo(this.GetDataRowNo);
            }
        }
    }
}
