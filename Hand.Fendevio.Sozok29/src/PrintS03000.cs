/*
 * Prints the agricultural-heir calculation statement for every heir in S030001 whose C2 is
 * non-zero, in C1 order. Both overloads end in the parameterless SetSelectedItems. It hands the
 * whole row set to each draw class and sizes the page count at four heirs per page.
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
    /// 第3表 農業相続人がいる場合の各人の算出税額の計算書 (S03000)。
    /// 相続人 (S030001 の C2&lt;&gt;0 の行、C1 の順) を1ページに 4 人ずつ列に並べ、各人の合計 (S03000_T_…) を左の列に印字します。
    /// </summary>
    internal class PrintS03000 : SozokuPrintClass
    {
        /// <summary>1ページの相続人の数 (レイアウトの rep)</summary>
        private const int PERSONS_PERPAGE = 4;

        public PrintS03000(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            this.drawClasses.Add(new DrawS03000(id_, "SozokPrn29.dll", dm_));
            this.DBID = "S030001";
            this.SortCol = "C1";
        }

        /// <summary>
        /// 相続人の全員を印刷します。
        /// </summary>
        public override void SetSelectedItems()
        {
            DataRow[] rows = this.DataManager.T.Tables[this.DBID].Select("C2<>0", this.SortCol);
            foreach (DrawClass dc in this.drawClasses)
            {
                dc.DataRows = new DataRow[][] { rows };
                // Math.Max keeps one page even when no heir qualifies. With 9 heirs, if PageHantei
                // gives 3, three pages result.
                dc.SetMaxPageNo(Math.Max(1, PrintSozokuCommonCls.PageHantei(PERSONS_PERPAGE, rows.Length)));
            }
        }

        /// <summary>
        /// 表は相続人全員で1枚の計算書なので、条件によらず全員を印刷します。
        /// </summary>
        public override void SetSelectedItems(List<string> columnNameList_, List<int> valueList_, string sort_)
        {
            this.SetSelectedItems();
        }

        private class DrawS03000 : SozokuDrawClass
        {
            public DrawS03000(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                // Subscribes the base GetDataRowNo to onDataRowNo; the draw class adds nothing
                // else.
                this.onDataRowNo += new DataRowNo(this.GetDataRowNo);
            }
        }
    }
}
