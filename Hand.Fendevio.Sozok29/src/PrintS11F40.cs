/*
 * Builds one draw class for each asset selected for attachment 4, each holding that asset's
 * acquirers. SetAssets throws away the draw class added in the constructor, and those of any
 * earlier call, before building new ones, so drawClasses is empty when no asset matches. Every
 * overload passes its filter to SetAssets, which always adds the C401=1 condition.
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
    /// 第11・11の2表の付表4 (S11F40、S11F41 も同じ)。付表4 を選んだ財産 (SZAIRI1 の C401=1、C411 の順) ごとに描画クラスを作り、
    /// 財産の項目と取得者 (SZAKYO1、C2 が財産の C1、1ページに 10 人) を印字します。取得者が多いときは財産の項目を各ページに繰り返します。
    /// </summary>
    internal class PrintS11F40 : SozokuPrintClass
    {
        private const int ROWNUM_PERPAGE = 10;

        public PrintS11F40(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            this.drawClasses.Add(new DrawS11F40(id_, "SozokPrn29.dll", dm_));
            this.DBID = "SZAIRI1";
            this.SortCol = "C411";
        }

        public override void SetSelectedItems()
        {
            this.SetAssets(string.Empty);
        }

        /// <summary>
        /// 条件 (SZAIRI1 の列、例えば "C411=") に合う財産を印刷します。
        /// </summary>
        public override void SetSelectedItems(List<string> columnNameList_, List<int> valueList_, string sort_)
        {
            // MakeConditionStringFromList turns the column list and values into a filter, which
            // SetAssets joins to C401=1 with AND.
            this.SetAssets(this.MakeConditionStringFromList(columnNameList_, valueList_));
        }

        public override void SetSelectedItems(string columnName_, int value_)
        {
            // columnName_ carries its own operator, so "C411=" with 3 becomes C411=3.
            this.SetAssets(columnName_ + value_);
        }

        private void SetAssets(string filter_)
        {
            // The caller's filter is wrapped in parentheses so that an OR inside it stays under
            // the C401=1 condition. For example, the filter "C411=3" gives "C401=1 AND (C411=3)".
            string where = "C401=1" + (string.IsNullOrEmpty(filter_) ? string.Empty : " AND (" + filter_ + ")");
            DataTable kyo = this.DataManager.T.Tables["SZAKYO1"];
            // Clearing first stops repeated calls from adding draw classes for the same assets
            // again.
            this.drawClasses.Clear();
            foreach (DataRow asset in this.DataManager.T.Tables[this.DBID].Select(where, this.SortCol))
            {
                DataRow[] acquirers = kyo.Select("C101<>0 AND C2=" + asset["C1"], "C5");
                // Math.Max keeps one page for an asset with no acquirers, so its items still
                // print.
                int pages = Math.Max(1, PrintSozokuCommonCls.PageHantei(ROWNUM_PERPAGE, acquirers.Length));
                DataRow[] perPage = new DataRow[pages];
                // The same asset row is stored once per page, so DataRows[0] has one row for each
                // page and the asset items print again on every page of acquirers.
                for (int i = 0; i < pages; i++)
                {
                    perPage[i] = asset;
                }
                DrawS11F40 dc = new DrawS11F40(this.ID, "SozokPrn29.dll", this.DataManager);
                dc.DataRows = new DataRow[][] { perPage, acquirers };
                dc.SetMaxPageNo(pages);
                this.drawClasses.Add(dc);
            }
        }

        private class DrawS11F40 : SozokuDrawClass
        {
            /// <summary>財産の種類 (SZAIRI1 の C2) の名前</summary>
            private static readonly string[] KIND_NAMES = { "", "土地", "家屋、構築物", "事業用財産", "有価証券", "現金預貯金等", "家庭用財産", "その他の財産", "代償財産" };

            public DrawS11F40(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                this.onDataRowNo += new DataRowNo(this.GetDataRowNo);
                this.onJudgeJyoken += new judgeJyoken(this.JyokenPrint);
            }

            /// <summary>
            /// 種類 (個別判定要素 KIND) は番号を名前にします。
            /// </summary>
            private void JyokenPrint(ref OutRecClass outrec_, DataManager dm_, int recno_)
            {
                if (outrec_.Jyoken.個別判定要素 == "KIND")
                {
                    int kind = outrec_.Value == null ? 0 : Convert.ToInt32(outrec_.Value);
                    // Null and any number outside 1 to 8 print empty.
                    outrec_.Text[0] = kind > 0 && kind < KIND_NAMES.Length ? KIND_NAMES[kind] : string.Empty;
                }
            }
        }
    }
}
