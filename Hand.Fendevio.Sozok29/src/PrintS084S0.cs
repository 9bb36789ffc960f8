/*
 * Chooses the rows of table S084002 to print and, through one draw object's two hooked handlers,
 * decides which fields show. SetSelectedItems first takes rows whose C102 is nonzero. Only if none
 * exist does it fall back to rows where any of C113 to C116 is nonzero, in both cases ordered by
 * C101. The zero-check handler ties each listed field to one controlling data-manager entry. The
 * print handler only looks at S08400_D_1_C111.
 */
using System.Data;

using Hand.Fendevio.Sozok29.Print;
using Hand.Fendevio.Lambda.Print;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 調書印刷クラス
    /// S084S0.rpt用
    /// 続柄欄に関するものです
    /// </summary>
	internal class PrintS084S0 : SozokuPrintClass
	{
        /// <summary>
        /// Rows per page passed to PageHantei along with the selected row count.
        /// </summary>
        private const int PAGE_S084002 = 7;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="id_">帳票ID</param>
        /// <param name="dm_">データマネージャ</param>
		public PrintS084S0(string id_, Hand.Fendevio.Lambda.DataManager dm_)
            : base(id_, dm_)
        {

            drawClasses.Add(new DrawS084S0(id_, "SozokPrn29.dll", dm_));
            // Names the same table that SetSelectedItems selects from.
            DBID = "S084002";
        }

        /// <summary>
        /// 印刷対象となるデータテーブルを整形します
        /// </summary>
        public override void SetSelectedItems()
        {
            foreach (SozokuDrawClass dc in drawClasses)
            {
                dc.DataRows = new DataRow[1][];
                // The main selection keeps rows with C102 nonzero, ordered by C101.
                dc.DataRows[0] = this.DataManager.T.Tables["S084002"].Select("C102<>0", "C101");

                // The fallback runs only when the main selection is empty and ignores C102. If it
                // also finds nothing, slot 0 holds an empty array and PageHantei receives 0.
                if (dc.DataRows[0].Length == 0)
                    dc.DataRows[0] = this.DataManager.T.Tables["S084002"].Select("(C113<>0 OR C114<>0 OR C115<>0 OR C116<>0)", "C101");

                dc.SetMaxPageNo(PrintSozokuCommonCls.PageHantei(PAGE_S084002, dc.DataRows[0].Length));
            }
        }

        /// <summary>
        /// 調書印刷クラス内の描画クラス
        /// </summary>
        private  class DrawS084S0 : SozokuDrawClass
        {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="id_">帳票のID</param>
            /// <param name="printdll_">帳票印刷を行うdll</param>
            /// <param name="dm_">データマネージャ</param>
            public DrawS084S0(string id_, string printdll_, Hand.Fendevio.Lambda.DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                //通常の jyokenzero を削除し、共通ジェネリックのjyokenzeroを使用するようにイベントハンドラ登録を行います
                this.onJyokenZero += new DrawClass.JyokenZero(Exec_JyokenZero);
                this.onJudgeJyoken += new DrawClass.judgeJyoken(Exec_judgeJyoken);
            }

            /// <summary>
            /// 汎用ジェネリックの jyokenzero の代わりにこちらが実行されます
            /// </summary>
            private bool Exec_JyokenZero(FieldNameClass fieldname_, Hand.Fendevio.Lambda.DataManager dm_, int recno_)
            {
                // Any exception is swallowed and the method falls through to return false.
                try
                {
                    // Every listed field's zero-check follows one controlling entry. The long
                    // first group all follow S084S0_T_1_2_101. Each later T_1_3 field follows the
                    // T_1_2 entry with the same suffix.
                    switch (fieldname_.ToString())
                    {
                            //本人
                        case "S084S0_T_1_2_102":
                        case "S084S0_T_1_2_104":
                        case "S084S0_T_1_3_104":
                        case "S084S0_T_1_2_111":
                        case "S084S0_T_1_2_112":
                        case "S084S0_T_1_2_121":
                        case "S084S0_T_1_2_131":
                        case "S084S0_T_1_2_132":
                        case "S084S0_T_1_3_102":
                        case "S084S0_T_1_3_111":
                        case "S084S0_T_1_3_112":
                        case "S084S0_T_1_3_121":
                        case "S084S0_T_1_3_131":
                        case "S084S0_T_1_3_132":
                        case "S084S0_T_1_2_301":
                        case "S084S0_T_1_2_311":
                        case "S084S0_T_1_2_313":
                        case "S084S0_T_1_2_321":
                        case "S084S0_T_1_2_323":
                        case "S084S0_T_1_2_331":
                        case "S084S0_T_1_2_332":
                        case "S084S0_T_1_2_341":
                        case "S084S0_T_1_3_301":
                        case "S084S0_T_1_3_311":
                        case "S084S0_T_1_3_313":
                        case "S084S0_T_1_3_321":
                        case "S084S0_T_1_3_323":
                        case "S084S0_T_1_3_331":
                        case "S084S0_T_1_3_332":
                        case "S084S0_T_1_3_341":
                        case "S084S0_T_1_3_101":
                            // For example, when S084S0_T_1_2_101 is zero, every field in the list
                            // above returns false here.
                            return (dm_["S084S0_T_1_2_101"].C != 0);

                            //本人配偶者
                        case "S084S0_T_1_3_103":
                            return (dm_["S084S0_T_1_2_103"].C != 0);

                            //相続人の代襲者等
                        case "S084S0_T_1_3_122":
                            return (dm_["S084S0_T_1_2_122"].C != 0);

                            //配偶者の父母の代襲者
                        case "S084S0_T_1_3_312"://配偶者の父
                            return (dm_["S084S0_T_1_2_312"].C != 0);

                        case "S084S0_T_1_3_322":

                            return (dm_["S084S0_T_1_2_322"].C != 0);
                    }
                }
                catch {  }

                // Fields not listed, and any failure, give false.
                return false;
            }

            /// <summary>
            /// Changes IsPrint only for S08400_D_1_C111. Every other field keeps the value set
            /// before this handler.
            /// </summary>
            private void Exec_judgeJyoken(ref OutRecClass outrec_, Hand.Fendevio.Lambda.DataManager dm_, int recno_)
            {
                try
                {
                    switch (outrec_.FieldName.ToString())
                    {

                        case "S08400_D_1_C111":
                            // Only records flagged 実体なし are decided here. Other records of this
                            // field keep their IsPrint value.
                            if (outrec_.Jyoken.実体なし)
                            {
                                if (this.DataRows[0].Length > recno_)
                                {
                                    // Prints when the row's C103 is non-empty. A DBNull C103 fails
                                    // the string cast, so the catch leaves IsPrint unchanged.
                                    if ((string)this.DataRows[0][recno_]["C103"] != string.Empty)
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
