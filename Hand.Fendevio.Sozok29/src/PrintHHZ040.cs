/*
 * Builds two parallel row sets: companies from HHZ0101 chosen by the filter in C1 order, and for
 * each company the DBID rows with the same C1 in VIEWIDX order. A company with no detail rows
 * still gets one entry, a null detail row, so a page with only its name prints. The page count is
 * the number of entries. HHZ050 to HHZ080 reuse this through the protected constructor, changing
 * only the layout and the table.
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
    /// 取引相場のない株式（出資）の評価明細書 第4表 類似業種比準価額等の計算明細書 (HHZ040)。会社 (C1 が会社の番号) ごとに HHZ0401 の行を1ページに1行、
    /// 会社名 (HHZ0101) と印字します。HHZ0401 の行がなくても会社があれば1ページ (会社名だけ) を印字します。
    /// DataRows[1] は各ページの会社の HHZ0101 の行です。PrintHHZ0KN が "C1=" と会社の番号で選びます。
    /// </summary>
    internal class PrintHHZ040 : SozokuPrintClass
    {
        public PrintHHZ040(string id_, DataManager dm_)
            : this(id_, dm_, "HHZ040", "HHZ0401")
        {
        }

        /// <summary>
        /// 第5表～第8表 (HHZ050～HHZ080) も同じ形 (会社ごとに1ページ) なので、帳票IDと表を変えて使います。
        /// </summary>
        protected PrintHHZ040(string id_, DataManager dm_, string layoutId_, string tableName_)
            : base(id_, dm_)
        {
            this.drawClasses.Add(new DrawHHZ040(layoutId_, "SozokPrn29.dll", dm_));
            this.DBID = tableName_;
            this.SortCol = "VIEWIDX";
        }

        public override void SetSelectedItems()
        {
            this.SetCompanies(string.Empty);
        }

        public override void SetSelectedItems(string columnName_, int value_)
        {
            this.SetCompanies(columnName_ + value_);
        }

        public override void SetSelectedItems(List<string> columnNameList_, List<int> valueList_, string sort_)
        {
            this.SetCompanies(this.MakeConditionStringFromList(columnNameList_, valueList_));
        }

        private void SetCompanies(string filter_)
        {
            List<DataRow> rows = new List<DataRow>();
            List<DataRow> companies = new List<DataRow>();
            DataTable table = this.DataManager.T.Tables[this.DBID];
            // The filter applies to HHZ0101, not to the detail table, so a "C1=" condition picks
            // companies.
            foreach (DataRow company in this.DataManager.T.Tables["HHZ0101"].Select(filter_, "C1"))
            {
                DataRow[] own = table.Select("C1=" + company["C1"], this.SortCol);
                // Company 1 with two detail rows and company 2 with none give details [r1, r2,
                // null], companies [c1, c1, c2], and 3 pages.
                for (int i = 0; i < Math.Max(1, own.Length); i++)
                {
                    rows.Add(i < own.Length ? own[i] : null);
                    companies.Add(company);
                }
            }
            foreach (DrawClass dc in this.drawClasses)
            {
                // Both sets stay in step by construction, so page n reads detail n and company n.
                dc.DataRows = new DataRow[][] { rows.ToArray(), companies.ToArray() };
                dc.SetMaxPageNo(rows.Count);
            }
        }

        private class DrawHHZ040 : SozokuDrawClass
        {
            public DrawHHZ040(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                this.onDataRowNo += new DataRowNo(this.GetDataRowNo);
            }
        }
    }
}
