/*
 * Gathers the debt, funeral, per-bearer total and bearer-detail rows for Table 13 and gives the
 * draw class one page count that covers all four lists. Debts and funerals keep only rows that
 * hold something besides C1 and C2, selected through FilledRows. Totals and bearers are filtered
 * on their code columns. Every SetSelectedItems overload rebuilds the same full set.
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
    /// 第13表 債務及び葬式費用の明細書 (S13000)。1 債務 (S130001 の入力のある行、1ページに 10 行)、2 葬式費用
    /// (S130002、6 行)、3 負担する人ごとの合計 (S130003、C11 が相続人コード、6 人) と負担する人の明細 (S130004、6 行)、
    /// 合計額 (S13000_T_4_3_1) を印字します。DataRows[3] は S130003 の人の KSOZK11 の行です。
    /// </summary>
    internal class PrintS13000 : SozokuPrintClass
    {
        private const int ROWNUM_PERPAGE_DEBT = 10;

        private const int ROWNUM_PERPAGE = 6;

        public PrintS13000(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            this.drawClasses.Add(new DrawS13000(id_, "SozokPrn29.dll", dm_));
            this.DBID = "S130001";
            this.SortCol = "VIEWIDX";
        }

        public override void SetSelectedItems()
        {
            DataRow[] debts = this.FilledRows("S130001");
            DataRow[] funerals = this.FilledRows("S130002");
            DataRow[] totals = this.DataManager.T.Tables["S130003"].Select("C11<>0", "VIEWIDX");
            // Bearer details are ordered by C3, then C2, then C5.
            DataRow[] bearers = this.DataManager.T.Tables["S130004"].Select("C10<>0", "C3,C2,C5");
            // Debts are paged at 10 per page and the other three lists at 6. Math.Max keeps one
            // page when every list is empty.
            int pages = Math.Max(1, SozokuUtility.Biggest(
                PrintSozokuCommonCls.PageHantei(ROWNUM_PERPAGE_DEBT, debts.Length),
                PrintSozokuCommonCls.PageHantei(ROWNUM_PERPAGE, funerals.Length),
                PrintSozokuCommonCls.PageHantei(ROWNUM_PERPAGE, totals.Length),
                PrintSozokuCommonCls.PageHantei(ROWNUM_PERPAGE, bearers.Length)));
            foreach (DrawClass dc in this.drawClasses)
            {
                // The DataRows order is: debts, funerals, totals, the KSOZK11 rows matched to the
                // totals through C11 and C2, then bearers. So bearers sit at index 4.
                dc.DataRows = new DataRow[][] { debts, funerals, totals, this.MatchRows(totals, "C11", "KSOZK11", "C2"), bearers };
                dc.SetMaxPageNo(pages);
            }
        }

        /// <summary>
        /// 入力のある行 (番号 C1 と区分 C2 のほかに値のある行) を VIEWIDX の順に返します。
        /// </summary>
        private DataRow[] FilledRows(string tableId_)
        {
            DataTable table = this.DataManager.T.Tables[tableId_];
            List<DataRow> rows = new List<DataRow>();
            // An empty filter selects every row, sorted by VIEWIDX.
            foreach (DataRow row in table.Select(string.Empty, "VIEWIDX"))
            {
                // C1 and C2 are passed as the columns to disregard when deciding whether a row is
                // empty, so a row with only its number and section is dropped.
                if (!PrintSozokuCommonCls.IsEmptyRow(row, table, new string[] { "C1", "C2" }))
                {
                    rows.Add(row);
                }
            }
            return rows.ToArray();
        }

        public override void SetSelectedItems(List<string> columnNameList_, List<int> valueList_, string sort_)
        {
            this.SetSelectedItems();
        }

        private class DrawS13000 : SozokuDrawClass
        {
            public DrawS13000(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                this.onDataRowNo += new DataRowNo(this.GetDataRowNo);
            }
        }
    }
}
