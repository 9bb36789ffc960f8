/*
 * Builds the three parallel row lists for Table 11 and one shared page count. SetSelectedItems
 * walks each entered asset, looks up its acquirers in SZAKYO1 and writes one slot per printed line
 * into two lists of equal length, so index n in DataRows[0] and DataRows[1] describes the same
 * line. The heir list for the lower table is selected separately, and the page count covers
 * whichever part needs more pages. While fields are printed, the draw class turns kind numbers
 * into names and the split flag into a mark.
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
    /// 第11表 相続税がかかる財産の明細書 (S11000)。財産 (SZAIRI1 の細目のある行、種類 C2・C3 の順) を1行ずつ、
    /// 取得した人 (SZAKYO1、C2 が財産の C1) が何人もいれば2行目から取得者だけを並べ、1ページに 25 行。
    /// 下の合計表は相続人 (S110001) を1ページに 4 人。DataRows[0] 財産、[1] 取得者、[2] 合計表の相続人。
    /// </summary>
    internal class PrintS11000 : SozokuPrintClass
    {
        private const int ROWNUM_PERPAGE = 25;

        private const int PERSONS_PERPAGE = 4;

        /// <summary>財産の種類 (SZAIRI1 の C2) の名前</summary>
        private static readonly string[] KIND_NAMES = { "", "土地", "家屋、構築物", "事業用財産", "有価証券", "現金預貯金等", "家庭用財産", "その他の財産", "代償財産" };

        public PrintS11000(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            this.drawClasses.Add(new DrawS11000(id_, "SozokPrn29.dll", dm_));
            this.DBID = "SZAIRI1";
            this.SortCol = "C2,C3";
        }

        public override void SetSelectedItems()
        {
            List<DataRow> assets = new List<DataRow>();
            List<DataRow> acquirers = new List<DataRow>();
            DataTable kyo = this.DataManager.T.Tables["SZAKYO1"];
            foreach (DataRow asset in this.DataManager.T.Tables[this.DBID].Select(SozokCommonCls.SZAIRI1_Where, this.SortCol))
            {
                DataRow[] rows = kyo.Select("C101<>0 AND C2=" + asset["C1"], "C5");
                for (int i = 0; i < Math.Max(1, rows.Length); i++)
                {
                    assets.Add(i == 0 ? asset : null);
                    acquirers.Add(i < rows.Length ? rows[i] : null);
                }
            }
            DataRow[] heirs = this.DataManager.T.Tables["S110001"].Select("C2<>0", "C1");
            // The page counts PageHantei gives for the lines (25 per page) and the heirs (4 per
            // page) are combined by Biggest. Math.Max keeps one page even when both lists are
            // empty.
            int pages = Math.Max(1, SozokuUtility.Biggest(
                PrintSozokuCommonCls.PageHantei(ROWNUM_PERPAGE, assets.Count),
                PrintSozokuCommonCls.PageHantei(PERSONS_PERPAGE, heirs.Length)));
            foreach (DrawClass dc in this.drawClasses)
            {
                dc.DataRows = new DataRow[][] { assets.ToArray(), acquirers.ToArray(), heirs };
                dc.SetMaxPageNo(pages);
            }
        }

        /// <summary>
        /// The filter arguments are ignored, so the whole table is always printed.
        /// </summary>
        public override void SetSelectedItems(List<string> columnNameList_, List<int> valueList_, string sort_)
        {
            this.SetSelectedItems();
        }

        private class DrawS11000 : SozokuDrawClass
        {
            public DrawS11000(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                this.onDataRowNo += new DataRowNo(this.GetDataRowNo);
                this.onJudgeJyoken += new judgeJyoken(this.JyokenPrint);
            }

            /// <summary>
            /// 種類 (個別判定要素 KIND) は番号を名前に、遺産の分割状況 (FLAG) は 1 のとき "○" にします。
            /// </summary>
            private void JyokenPrint(ref OutRecClass outrec_, DataManager dm_, int recno_)
            {
                int value;
                switch (outrec_.Jyoken.個別判定要素)
                {
                    case "KIND":
                        // A null value counts as 0. Like any number outside 1 to 8, it prints
                        // empty, because index 0 of KIND_NAMES is the empty slot.
                        value = outrec_.Value == null ? 0 : Convert.ToInt32(outrec_.Value);
                        outrec_.Text[0] = value > 0 && value < KIND_NAMES.Length ? KIND_NAMES[value] : string.Empty;
                        break;
                    case "FLAG":
                        value = outrec_.Value == null ? 0 : Convert.ToInt32(outrec_.Value);
                        // Text is always set to the mark and IsPrint alone decides whether it
                        // appears, so any value other than 1 hides it.
                        outrec_.Text[0] = "○";
                        outrec_.IsPrint = value == 1;
                        break;
                }
            }
        }
    }
}
