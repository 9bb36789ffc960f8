/*
 * Selects three independent row sets for Table 11-2 and gives the single draw class one page count
 * that fits all of them. Each set is filtered on C2<>0 and sorted on its own key. The overload
 * that takes arguments ignores its filter and reselects everything.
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
    /// 第11の2表 相続時精算課税適用財産の明細書 (S11200)。1 年分・区分ごとの明細 (S112001、1ページに 8 行)、
    /// 2 相続人ごとの合計 (S112002、6 行)、入力した贈与の明細 (S112003、8 行) と合計 (S11200_T_1_…) を印字します。
    /// </summary>
    internal class PrintS11200 : SozokuPrintClass
    {
        private const int ROWNUM_PERPAGE_1 = 8;

        private const int ROWNUM_PERPAGE_2 = 6;

        private const int ROWNUM_PERPAGE_3 = 8;

        public PrintS11200(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            this.drawClasses.Add(new DrawS11200(id_, "SozokPrn29.dll", dm_));
            this.DBID = "S112001";
            this.SortCol = "C1,C10";
        }

        public override void SetSelectedItems()
        {
            // The detail rows use the SortCol C1,C10 set in the constructor, so changing SortCol
            // changes this order.
            DataRow[] detail = this.DataManager.T.Tables["S112001"].Select("C2<>0", this.SortCol);
            DataRow[] total = this.DataManager.T.Tables["S112002"].Select("C2<>0", "C1");
            DataRow[] input = this.DataManager.T.Tables["S112003"].Select("C2<>0", "C1,VIEWIDX");
            // Each set is paged at its own rows per page (8, 6 and 8). Math.Max keeps one page
            // when all three sets are empty.
            int pages = Math.Max(1, SozokuUtility.Biggest(
                PrintSozokuCommonCls.PageHantei(ROWNUM_PERPAGE_1, detail.Length),
                PrintSozokuCommonCls.PageHantei(ROWNUM_PERPAGE_2, total.Length),
                PrintSozokuCommonCls.PageHantei(ROWNUM_PERPAGE_3, input.Length)));
            foreach (DrawClass dc in this.drawClasses)
            {
                // The order detail, total, input fixes the DataRows indices 0 to 2 that the layout
                // reads.
                dc.DataRows = new DataRow[][] { detail, total, input };
                dc.SetMaxPageNo(pages);
            }
        }

        public override void SetSelectedItems(List<string> columnNameList_, List<int> valueList_, string sort_)
        {
            this.SetSelectedItems();
        }

        private class DrawS11200 : SozokuDrawClass
        {
            public DrawS11200(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                this.onDataRowNo += new DataRowNo(this.GetDataRowNo);
            }
        }
    }
}
