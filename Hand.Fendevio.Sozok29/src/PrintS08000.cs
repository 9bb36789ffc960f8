/*
 * Prints the foreign tax credit and farmland deferral statement from two separate lists. The first
 * is S080001 rows with a C10 of at least 1, in C10 order; the second is S080002 rows with a
 * non-zero C2, in C1 order. Both go to every draw class with one shared page count, taken from the
 * longer list at eight rows per page. This selection uses its own table names and sorts, not DBID
 * and SortCol.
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
    /// 第8表 外国税額控除額・農地等納税猶予税額の計算書 (S08000、S080S0 も同じ)。
    /// 1 外国税額控除 (S080001、C10 の順) と 2 農地等納税猶予税額 (S080002、C1 の順) を1ページにそれぞれ 8 人。
    /// </summary>
    internal class PrintS08000 : SozokuPrintClass
    {
        private const int ROWNUM_PERPAGE = 8;

        public PrintS08000(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            this.drawClasses.Add(new DrawS08000(id_, "SozokPrn29.dll", dm_));
            this.DBID = "S080001";
            this.SortCol = "C10";
        }

        public override void SetSelectedItems()
        {
            DataRow[] foreign = this.DataManager.T.Tables["S080001"].Select("C10>=1", "C10");
            DataRow[] farm = this.DataManager.T.Tables["S080002"].Select("C2<>0", "C1");
            // With 10 foreign rows and 3 farm rows, if PageHantei gives 2 and 1, both lists print
            // over two pages. Empty lists still get one page.
            int pages = Math.Max(1, SozokuUtility.Biggest(
                PrintSozokuCommonCls.PageHantei(ROWNUM_PERPAGE, foreign.Length),
                PrintSozokuCommonCls.PageHantei(ROWNUM_PERPAGE, farm.Length)));
            foreach (DrawClass dc in this.drawClasses)
            {
                dc.DataRows = new DataRow[][] { foreign, farm };
                dc.SetMaxPageNo(pages);
            }
        }

        public override void SetSelectedItems(List<string> columnNameList_, List<int> valueList_, string sort_)
        {
            this.SetSelectedItems();
        }

        private class DrawS08000 : SozokuDrawClass
        {
            public DrawS08000(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                this.onDataRowNo += new DataRowNo(this.GetDataRowNo);
            }
        }
    }
}
