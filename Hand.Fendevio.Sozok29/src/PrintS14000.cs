/*
 * Selects the gift rows and the per-heir totals for Table 14 and adds each person's KSOZK11 row
 * through MatchRows. The draw class gets one page count that fits both lists. Every overload
 * prints the full set.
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
    /// 第14表 純資産価額に加算される暦年課税分の贈与財産価額等の明細書 (S14000)。贈与の明細 (S140001、C12 が
    /// 受贈した相続人のコード、C10 の順、1ページに 10 行)、相続人ごとの合計 (S140002、6 人) と項目 (S14000_T_…) を印字します。
    /// DataRows[1]・[3] はそれぞれの行の人の KSOZK11 の行です。
    /// </summary>
    internal class PrintS14000 : SozokuPrintClass
    {
        private const int ROWNUM_PERPAGE = 10;

        private const int PERSONS_PERPAGE = 6;

        public PrintS14000(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            this.drawClasses.Add(new DrawS14000(id_, "SozokPrn29.dll", dm_));
            this.DBID = "S140001";
            this.SortCol = "C10";
        }

        public override void SetSelectedItems()
        {
            // Only gifts with a recipient code in C12 are kept, ordered by the SortCol C10.
            DataRow[] gifts = this.DataManager.T.Tables[this.DBID].Select("C12<>0", this.SortCol);
            DataRow[] totals = this.DataManager.T.Tables["S140002"].Select("C2<>0", "VIEWIDX");
            // Gifts are paged at 10 per page and totals at 6. Math.Max keeps one page when both
            // lists are empty.
            int pages = Math.Max(1, SozokuUtility.Biggest(
                PrintSozokuCommonCls.PageHantei(ROWNUM_PERPAGE, gifts.Length),
                PrintSozokuCommonCls.PageHantei(PERSONS_PERPAGE, totals.Length)));
            foreach (DrawClass dc in this.drawClasses)
            {
                // Each person list is followed by its KSOZK11 rows, giving indices 0 to 3. The
                // match uses C12 for gifts and C2 for totals, both against KSOZK11 C2.
                dc.DataRows = new DataRow[][]
                {
                    gifts,
                    this.MatchRows(gifts, "C12", "KSOZK11", "C2"),
                    totals,
                    this.MatchRows(totals, "C2", "KSOZK11", "C2"),
                };
                dc.SetMaxPageNo(pages);
            }
        }

        public override void SetSelectedItems(List<string> columnNameList_, List<int> valueList_, string sort_)
        {
            this.SetSelectedItems();
        }

        private class DrawS14000 : SozokuDrawClass
        {
            public DrawS14000(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                this.onDataRowNo += new DataRowNo(this.GetDataRowNo);
            }
        }
    }
}
