/*
 * Prints the tax-addition statement for S040001 rows whose C11 is non-zero, in VIEWIDX order, ten
 * per page. The draw class gets three row sets: the rows themselves, and the KSOZK11 and S010001
 * rows found through the base MatchRows by C11 against C2. The filtered overload ignores its
 * arguments and prints every qualifying row.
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
    /// 第4表 相続税額の加算金額の計算書 (S04000)。加算のある相続人 (S040001、C11 が相続人コード) を1ページに 10 人、
    /// その人の氏名・続柄 (KSOZK11) と算出税額 (S010001) を並べて印字します。
    /// </summary>
    internal class PrintS04000 : SozokuPrintClass
    {
        private const int ROWNUM_PERPAGE = 10;

        public PrintS04000(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            this.drawClasses.Add(new DrawS04000(id_, "SozokPrn29.dll", dm_));
            this.DBID = "S040001";
            this.SortCol = "VIEWIDX";
        }

        public override void SetSelectedItems()
        {
            // Rows with a C11 of 0 are excluded, so they are also left out of both matched sets.
            DataRow[] rows = this.DataManager.T.Tables[this.DBID].Select("C11<>0", this.SortCol);
            foreach (DrawClass dc in this.drawClasses)
            {
                dc.DataRows = new DataRow[][]
                {
                    rows,
                    this.MatchRows(rows, "C11", "KSOZK11", "C2"),
                    this.MatchRows(rows, "C11", "S010001", "C2"),
                };
                // An empty selection still yields one page.
                dc.SetMaxPageNo(Math.Max(1, PrintSozokuCommonCls.PageHantei(ROWNUM_PERPAGE, rows.Length)));
            }
        }

        public override void SetSelectedItems(List<string> columnNameList_, List<int> valueList_, string sort_)
        {
            this.SetSelectedItems();
        }

        private class DrawS04000 : SozokuDrawClass
        {
            public DrawS04000(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                this.onDataRowNo += new DataRowNo(this.GetDataRowNo);
            }
        }
    }
}
