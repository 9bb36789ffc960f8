/*
 * Prints a single list from table S084002 at seven rows per page. SetSelectedItems fills one
 * DataRows slot with the rows whose C102 is nonzero; when there are none, it uses rows with any of
 * C113 to C116 nonzero. Both selections are sorted by C101, and the page count comes from the
 * resulting length. The nested draw class gates the S08400_T_1_1 fields on one data manager value
 * and hides the repeat field C111 on rows whose C103 is empty.
 */
using System.Data;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Hand.Fendevio.Lambda.Print;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 被相続人が行った債務弁済一覧表
    /// </summary>
    class PrintS08400 : Hand.Fendevio.Sozok29.Print.SozokuPrintClass
    {
        /// <summary>
        /// 遺産目録２のページあたりの印刷行数
        /// </summary>
        private const int PAGE_S084002 = 7;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="id_">ユーザID</param>
        /// <param name="dm_">データベースマネージャ</param>
        public PrintS08400(string id_, Hand.Fendevio.Lambda.DataManager dm_)
            : base(id_, dm_)
        {
            this.drawClasses.Add(new DrawS08400(id_, "SozokPrn29.dll", dm_));
            this.DBID = "S084002";
        }


        /// <summary>
        /// 印刷用データベースセット
        /// </summary>
        public override void SetSelectedItems()
        {
            // No template table or padding rows are made here; slot 0 holds the selected table
            // rows themselves, so the last page may hold fewer than seven.
            foreach (Hand.Fendevio.Sozok29.Print.SozokuDrawClass dc_ in this.drawClasses)
            {
                dc_.DataRows = new DataRow[1][];
                dc_.DataRows[0] = base.DataManager.T.Tables["S084002"].Select("C102<>0", "C101");
                if (dc_.DataRows[0].Length == 0)
                {
                    // This fallback runs only when no row has a nonzero C102; if it also finds
                    // none, slot 0 stays empty.
                    dc_.DataRows[0] = base.DataManager.T.Tables["S084002"].Select("(C113<>0 OR C114<>0 OR C115<>0 OR C116<>0)", "C101");
                }
                // PageHantei receives 7 rows per page and the number of selected rows.
                dc_.SetMaxPageNo(PrintSozokuCommonCls.PageHantei(PAGE_S084002, dc_.DataRows[0].Length));
            }
        }

        /// <summary>
        /// 「SetDataManager」をフック
        /// </summary>
        private class DrawS08400 : Hand.Fendevio.Sozok29.Print.SozokuDrawClass
        {
            public DrawS08400(string id_, string printdll_, Hand.Fendevio.Lambda.DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                this.onJyokenZero += new Hand.Fendevio.Lambda.Print.DrawClass.JyokenZero(this.Exec_JyokenZero);
                this.onJudgeJyoken += new Hand.Fendevio.Lambda.Print.DrawClass.judgeJyoken(this.Exec_judgeJyoken);
            }

            /// <summary>
            /// テキスト出力条件処理引数付き
            /// テキストにJyokenZeroを使えます。
            /// </summary>
            /// <param name="fieldname_"></param>
            /// <param name="dm_"></param>
            /// <param name="recno_"></param>
            /// <returns></returns>
            private bool Exec_JyokenZero(FieldNameClass fieldname_, Hand.Fendevio.Lambda.DataManager dm_, int recno_)
            {
                try
                {
                    switch (fieldname_.ToString())
                    {

                        case "S08400_T_1_1_102":
                        case "S08400_T_1_1_104":
                        case "S08400_T_1_1_111":
                        case "S08400_T_1_1_112":
                        case "S08400_T_1_1_121":
                        case "S08400_T_1_1_131":
                        case "S08400_T_1_1_132":
                        case "S08400_T_1_1_201":
                        case "S08400_T_1_1_202":
                        case "S08400_T_1_1_301":
                        case "S08400_T_1_1_311":
                        case "S08400_T_1_1_313":
                        case "S08400_T_1_1_321":
                        case "S08400_T_1_1_323":
                        case "S08400_T_1_1_331":
                        case "S08400_T_1_1_332":
                        case "S08400_T_1_1_341":
                            // Every listed field follows the single entry S08400_T_1_1_101: a
                            // nonzero C returns true for all of them, and zero returns false for
                            // all.
                            return dm_["S08400_T_1_1_101"].C != 0;
                    }
                }
                catch { }
                // Reached for unlisted fields and after any exception.
                return false;
            }

            /// <summary>
            /// 判定する繰り返し部分引数
            /// </summary>
            /// <param name="outrec_">出力情報</param>
            /// <param name="dm_">データベースマネジャ</param>
            /// <param name="recno_">行番号</param>
            private new void Exec_judgeJyoken(ref OutRecClass outrec_, Hand.Fendevio.Lambda.DataManager dm_, int recno_)
            {
                try
                {
                    switch (outrec_.FieldName.ToString())
                    {
                        // Only when Jyoken.実体なし is set: row recno_ prints if its C103 is a
                        // non-empty string and is hidden otherwise, as is any recno_ past the end.
                        // A DBNull C103 makes the cast throw and leaves IsPrint unchanged.
                        case "S08400_D_1_C111":
                            if (outrec_.Jyoken.実体なし)
                            {
                                if (this.DataRows[0].Length > recno_)
                                {
                                    if ((string)base.DataRows[0][recno_]["C103"] != string.Empty)
                                        outrec_.IsPrint = true;
                                    else
                                        outrec_.IsPrint = false;
                                }
                                else
                                    outrec_.IsPrint = false;
                            }
                            break;
                    }
                }
                catch { }
            }
        }
    }
}
