/*
 * Builds one set of pages per donee for the gift tax return. SetSelectedItems picks donee rows
 * from the DBID table with the given filter and sort, and SetDonees then replaces drawClasses with
 * one DrawKSA010 per donee. Each draw class gets four row sets: the donee repeated once per page,
 * that donee's assets and donors found by its C2, and the KZYUZO1 rows matched to the repeated
 * donee rows. The page count covers whichever of the two lists needs more pages.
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
    /// 贈与税の申告書 (KSA010。KSA010_T・KSA010_H も同じレイアウト KSA010)。受贈者 (KSA0101 の行、C2 が受贈者の番号、C1 の順)
    /// ごとに描画クラスを作り、受贈者 (KZYUZO1)、贈与を受けた財産 (KSA0102、1ページに 15 行)、贈与者 (KSA0103、8 行) を印字します。
    /// DataRows[0]・[3] の受贈者の行は各ページに繰り返します。
    /// </summary>
    internal class PrintKSA010 : SozokuPrintClass
    {
        private const int ROWNUM_PERPAGE_ZAISAN = 15;

        private const int ROWNUM_PERPAGE_ZOUYOSHA = 8;

        public PrintKSA010(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            this.drawClasses.Add(new DrawKSA010("KSA010", "SozokPrn29.dll", dm_));
            this.DBID = "KSA0101";
            this.SortCol = "C1";
        }

        public override void SetSelectedItems()
        {
            // An empty filter puts no condition on the donee rows.
            this.SetDonees(string.Empty, this.SortCol);
        }

        public override void SetSelectedItems(string columnName_, int value_)
        {
            // The column name and value are joined into the filter, so the caller passes the
            // operator with the name; "C2=" and 5 give "C2=5".
            this.SetDonees(columnName_ + value_, this.SortCol);
        }

        public override void SetSelectedItems(List<string> columnNameList_, List<int> valueList_, string sort_)
        {
            this.SetDonees(this.MakeConditionStringFromList(columnNameList_, valueList_), sort_);
        }

        private void SetDonees(string filter_, string sort_)
        {
            DataTable zaisan = this.DataManager.T.Tables["KSA0102"];
            DataTable zouyosha = this.DataManager.T.Tables["KSA0103"];
            // Clearing first discards the draw class the constructor added, so only per-donee draw
            // classes remain, and a filter that matches no donee leaves the list empty.
            this.drawClasses.Clear();
            foreach (DataRow donee in this.DataManager.T.Tables[this.DBID].Select(filter_, sort_))
            {
                string key = "C2=" + donee["C2"];
                DataRow[] assets = zaisan.Select(key, "C5");
                DataRow[] donors = zouyosha.Select(key, "C5");
                // If PageHantei gives 2 for the assets and 1 for the donors, pages is 2. Math.Max
                // keeps one page when both lists are empty.
                int pages = Math.Max(1, SozokuUtility.Biggest(
                    PrintSozokuCommonCls.PageHantei(ROWNUM_PERPAGE_ZAISAN, assets.Length),
                    PrintSozokuCommonCls.PageHantei(ROWNUM_PERPAGE_ZOUYOSHA, donors.Length)));
                DataRow[] doneeRows = new DataRow[pages];
                for (int i = 0; i < pages; i++)
                {
                    // Each page slot holds the same donee row, so the donee block is printed again
                    // on every page of that donee.
                    doneeRows[i] = donee;
                }
                DrawKSA010 dc = new DrawKSA010("KSA010", "SozokPrn29.dll", this.DataManager);
                dc.DataRows = new DataRow[][] { doneeRows, assets, donors, this.MatchRows(doneeRows, "C2", "KZYUZO1", "C2") };
                dc.SetMaxPageNo(pages);
                this.drawClasses.Add(dc);
            }
        }

        private class DrawKSA010 : SozokuDrawClass
        {
            public DrawKSA010(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                this.onDataRowNo += new DataRowNo(this.GetDataRowNo);
            }
        }
    }
}
