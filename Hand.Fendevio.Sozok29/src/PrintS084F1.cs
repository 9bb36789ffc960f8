/*
 * Selects the rows of table S084F11 to print and decides, field by field, whether each one prints.
 * The constructor adds one draw object whose constructor hooks two handlers. SetSelectedItems puts
 * the chosen rows into that object's slot 0 and sets its page count. The zero-check handler and
 * the print-decision handler then read either named entries of the data manager or the slot-0 row
 * at recno_. Both handlers swallow every exception, so a failure leaves the check false and leaves
 * IsPrint at whatever it held when the throw happened.
 */
using System.Data;

using Hand.Fendevio.Sozok29.Print;
using Hand.Fendevio.Lambda.Print;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 調書印刷クラス
    /// S084F1.rpt用
    /// 
    /// </summary>
	internal class PrintS084F1 : SozokuPrintClass
	{
        /// <summary>
        /// Number of detail rows per page for S084F11. SetSelectedItems passes it to PageHantei
        /// together with the selected row count.
        /// </summary>
        private const int PAGE_S084F11 = 14;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="id_">帳票ID</param>
        /// <param name="dm_">データマネージャ</param>
        public PrintS084F1(string id_, Hand.Fendevio.Lambda.DataManager dm_)
            : base(id_, dm_)
        {
            // The draw object added here receives the rows that SetSelectedItems selects, and its
            // handlers filter the fields as they are drawn.
            drawClasses.Add(new DrawS084F1(id_, "SozokPrn29.dll", dm_));
            // Names the same table that SetSelectedItems reads.
            DBID = "S084F11";
        }

        /// <summary>
        /// 印刷対象となるデータテーブルを整形します
        /// </summary>
        public override void SetSelectedItems()
        {
            int iPageMax = 0;
            int iPage = 0;

            foreach (SozokuDrawClass dc in drawClasses)
            {
                // A single row slot is used. Both handlers index it as DataRows[0][recno_].
                dc.DataRows = new DataRow[1][];
                // HanteiVIEWIDX gives the upper VIEWIDX bound of the rows to print.
                iPageMax = this.HanteiVIEWIDX("S084F11", null);
                // For example, a bound of 3 builds the filter "VIEWIDX<=3", which keeps only the
                // rows at or below 3, ordered by VIEWIDX.
                dc.DataRows[0] = this.DataManager.T.Tables["S084F11"].Select("VIEWIDX<=" + iPageMax.ToString(), "VIEWIDX");

                // The page count comes from the rows per page and the number of rows actually
                // selected.
                iPage = PrintSozokuCommonCls.PageHantei(PAGE_S084F11, dc.DataRows[0].Length);
                dc.SetMaxPageNo(iPage);
            }
        }

        /// <summary>
        /// 調書印刷クラス内の描画クラス
        /// </summary>
        private class DrawS084F1 : SozokuDrawClass
        {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="id_">帳票のID</param>
            /// <param name="printdll_">帳票印刷を行うdll</param>
            /// <param name="dm_">データマネージャ</param>
            public DrawS084F1(string id_, string printdll_, Hand.Fendevio.Lambda.DataManager dm_)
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
                // A missing entry or column, or a failed cast, lands in the empty catch and the
                // method returns false.
                try
                {
                    // Each listed field's zero-check follows a different value: the two T_4 fields
                    // follow their _1 partner entry, and the C214 detail field follows C215 of the
                    // current row.
                    switch (fieldname_.ToString())
                    {
                        case "S084F1_T_4_1_2":
                            return (dm_["S084F1_T_4_1_1"].C != 0);
                        case "S084F1_T_4_2_2":
                            return (dm_["S084F1_T_4_2_1"].C != 0);
                        case "S084F1_D_1_C214":
                            // This is the same as testing C215 != 0. A recno_ past the last row,
                            // or a C215 that is not a boxed int, throws and ends in false.
                            return ((int)this.DataRows[0][recno_]["C215"] == 0 ? 0 : 1) != 0;
                        default:
                            break;
                    }
                }
                catch { }

                // Fields not listed, and every failure, give false.
                return false;
            }

            /// <summary>
            /// Sets the text or IsPrint of one output record. The field name picks the rule, and
            /// 個別判定要素 picks the variant of a paired field.
            /// </summary>
            private void Exec_judgeJyoken(ref OutRecClass outrec_, Hand.Fendevio.Lambda.DataManager dm_, int recno_)
            {
                try
                {
                    switch (outrec_.FieldName.ToString())
                    {
                        // These four fields get the fixed text written below, independent of the
                        // data.
                        case "PRINT_NENGO":
                            outrec_.Text[0] = "25";
                            break;
                        case "PRINT_JYOU":
                            outrec_.Text[0] = "39";
                            break;
                        case "PRINT_YEAR":
                            outrec_.Text[0] = "29";
                            break;
                        case "PRINT_MONTH":
                            outrec_.Text[0] = "7";
                            break;

                        case "S084F1_T_2_1_3":
                        case "S084F1_T_2_2_3":
                            // Variant "1" prints when S084F1_T_2_2_3 is nonzero. Variant "2"
                            // prints only when S084F1_T_2_1_3 is nonzero and S084F1_T_2_2_3 is
                            // zero. For example, values 5 and 0 give false and true, so only
                            // variant "2" shows. Values 5 and 2 show only variant "1". Values 0
                            // and 0 show neither.
                            switch (outrec_.Jyoken.個別判定要素)
                            {
                                case "1":
                                    outrec_.IsPrint = this.DataManager["S084F1_T_2_2_3"].I != 0 ? true : false;
                                    break;
                                case "2":
                                    outrec_.IsPrint = this.DataManager["S084F1_T_2_1_3"].I == 0 ? false : this.DataManager["S084F1_T_2_2_3"].I != 0 ? false : true;
                                    break;
                                default:
                                    break;
                            }
                            break;

                        case "S084F1_T_2_1_4":
                        case "S084F1_T_2_2_4":
                            // Same paired rule as above, using the _4 entries.
                            switch (outrec_.Jyoken.個別判定要素)
                            {
                                case "1":
                                    outrec_.IsPrint = this.DataManager["S084F1_T_2_2_4"].I != 0 ? true : false;
                                    break;
                                case "2":
                                    outrec_.IsPrint = this.DataManager["S084F1_T_2_1_4"].I == 0 ? false : this.DataManager["S084F1_T_2_2_4"].I != 0 ? false : true;
                                    break;
                                default:
                                    break;
                            }
                            break;

                        case "S084F1_D_1_C214":
                            // Lines past the last selected row are blank positions on the page and
                            // are hidden.
                            if (this.DataRows[0].Length > recno_)
                            {
                                switch (outrec_.Jyoken.個別判定要素)
                                {
                                    // Prints when C215 is nonzero.
                                    case "1":
                                        outrec_.IsPrint = ((int)this.DataRows[0][recno_]["C215"] == 0 ? 0 : 1) != 0;
                                        break;

                                    // Prints only when C214 is nonzero and C215 is zero. For
                                    // example, C214=3 with C215=0 prints this variant and hides
                                    // variant "1".
                                    case "2":
                                        outrec_.IsPrint = (((int)this.DataRows[0][recno_]["C214"] == 0 || (int)this.DataRows[0][recno_]["C215"] != 0) ? 0 : 1) != 0;
                                        break;

                                    default:
                                        break;
                                }
                            }
                            else
                                outrec_.IsPrint = false;

                            break;

                        case "S084F1_D_1_C215":
                            // Same rules as the C214 field, so both fields switch between their
                            // variants on the same row values.
                            if (this.DataRows[0].Length > recno_)
                            {
                                switch (outrec_.Jyoken.個別判定要素)
                                {
                                    case "1":
                                        outrec_.IsPrint = ((int)this.DataRows[0][recno_]["C215"] == 0 ? 0 : 1) != 0;
                                        break;

                                    case "2":
                                        outrec_.IsPrint = (((int)this.DataRows[0][recno_]["C214"] == 0 || (int)this.DataRows[0][recno_]["C215"] != 0) ? 0 : 1) != 0;
                                        break;

                                    default:
                                        break;
                                }
                            }
                            else
                                outrec_.IsPrint = false;

                            break;

                        case "S084F1_D_1_C111":
                        case "S084F1_D_1_C211":
                            // The text is passed through SozokuUtility.StringWariai with false and
                            // the record by reference, and the result replaces the text.
                            outrec_.Text[0] = SozokuUtility.StringWariai(outrec_.Text[0], false, ref outrec_);
                            break;

                        case "S084F1_D_1_C216":
                            // Prints only when the row's C216 string equals this record's 個別判定要素.
                            // For example, the "1" variant shows only on rows whose C216 is "1". A
                            // DBNull C216 fails the cast and leaves IsPrint unchanged.
                            if (this.DataRows[0].Length > recno_)
                                outrec_.IsPrint = ((string)this.DataRows[0][recno_]["C216"] == outrec_.Jyoken.個別判定要素 ? 1 : 0) != 0;
                            else
                                outrec_.IsPrint = false;

                            break;
                    }


                }
                catch { }
            }

            
        }
    }
}
