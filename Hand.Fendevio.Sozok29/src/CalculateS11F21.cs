/*
 * Totals the SZAKYO1 C216 values by C211 category into the S11F21 fields, and builds the S11F211
 * rows that list KSOZK11 names three to a row. For each SZAIRI1 row with C201=1, it copies C116
 * and C117 into the matching SELECT1 row and adds up its SZAKYO1 rows. From these totals it
 * derives T_1_1_8, T_1_1_3, T_1_1_5 and T_1_1_6, which CalculateS11F10 reads from D for its area
 * figures. The four private fields carry the running sums; they are zeroed at the start of each
 * call.
 */
using System;
using System.Data;

using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 11の2表第１表
    /// 「第11の2表
    /// （相続税の申告書付表2／小規模宅地等についての課税価格の計算明細書）」
    /// の表を作ります。
    /// </summary>
    public class CalculateS11F21 : ICalculate
    {
        /// <summary>
        /// Running totals of C216 for the four C211 categories. They live on the instance but are
        /// reset before each accumulation.
        /// </summary>
        private decimal S11F21_T_1_1_1 = 0;
        private decimal S11F21_T_1_1_2 = 0;
        private decimal S11F21_T_1_1_4 = 0;
        private decimal S11F21_T_1_1_7 = 0;

        /// <summary>
        /// 計算処理を実行する
        /// </summary>
        /// <param name="D">データベースマネージャクラス</param>
        /// <param name="eventArgs_">イベント発生オブジェクト</param>
        public void Calculate(DataManager D, EventArgs eventArgs_)
        {
            DB.SELECT1Row SELECT1Row_ = null;
            DB.SZAKYO1Row SZAKYO1Row_ = null;
            DB.KSOZK11Row ksozk11Row = null;
            DataRow[] datarowBuf1 = null;
            DataRow[] datarowBuf2 = null;
            object obj = null;
            bool blnBuf = false;

            string strBuf = string.Empty;
            int viewidx = 1;
            System.Text.Encoding utfEncode = System.Text.Encoding.GetEncoding("utf-8");

            try
            {
                // blnBuf is true only when KSOZK11 holds at least one row with C37=0; it gates the
                // two note-only cases of the name list.
                obj = D.T.Tables["KSOZK11"].Compute("COUNT(VIEWIDX)", "C37=0");
                if (!(obj is DBNull))
                {
                    if ((int)obj == 0)
                    {
                        blnBuf = false;
                    }
                    else
                    {
                        blnBuf = true;
                    }
                }
                else
                {
                    blnBuf = false;
                }

                // 第１表（１－１）データ作成
                S11F21_T_1_1_1 = 0;
                S11F21_T_1_1_2 = 0;
                S11F21_T_1_1_4 = 0;
                S11F21_T_1_1_7 = 0;
                // For each SZAIRI1 row with C201=1, the matching SELECT1 row (if any) has C116 and
                // C117 updated only when they differ. Then its SZAKYO1 rows with C102<>0 and C2
                // equal to its C1 are added into one sum by C211; any other C211 value is ignored.
                datarowBuf1 = D.T.Tables["SZAIRI1"].Select("C201=1", string.Empty);
                for (int i = 0; i < datarowBuf1.Length; i++)
                {
                    SELECT1Row_ = CalculateCommon.IsSELECT1Row(D, (int)datarowBuf1[i]["C1"]);
                    if (SELECT1Row_ != null)
                    {
                        if (SELECT1Row_.C116 != (string)datarowBuf1[i]["C116"])
                        {
                            SELECT1Row_.C116 = (string)datarowBuf1[i]["C116"];
                        }
                        if (SELECT1Row_.C117 != (string)datarowBuf1[i]["C117"])
                        {
                            SELECT1Row_.C117 = (string)datarowBuf1[i]["C117"];
                        }
                    }
                    datarowBuf2 = D.T.Tables["SZAKYO1"].Select("C102<>0 AND C2=" + datarowBuf1[i]["C1"].ToString(), "C5");
                    for (int j = 0; j < datarowBuf2.Length; j++)
                    {
                        SZAKYO1Row_ = datarowBuf2[j] as DB.SZAKYO1Row;
                        switch (SZAKYO1Row_.C211)
                        {
                            case "特定事業用宅地等":
                                S11F21_T_1_1_1 += SozokuUtility.StringToDecimal(SZAKYO1Row_.C216);
                                break;
                            case "特定居住用宅地等":
                                S11F21_T_1_1_2 += SozokuUtility.StringToDecimal(SZAKYO1Row_.C216);
                                break;
                            case "貸付事業用宅地等":
                                S11F21_T_1_1_4 += SozokuUtility.StringToDecimal(SZAKYO1Row_.C216);
                                break;
                            case "特定同族会社事業用宅地等":
                                S11F21_T_1_1_7 += SozokuUtility.StringToDecimal(SZAKYO1Row_.C216);
                                break;
                            default:
                                break;
                        }
                    }
                }
                // Each total is written as formatted text unless the field is Locked, in which
                // case the stored value is kept.
                if (D["S11F21_T_1_1_1"].A != FieldAttribute.Lock)
                {
                    D["S11F21_T_1_1_1"].S = S11F21_T_1_1_1.ToString("###,###,###,###,##0.00############");
                }
                if (D["S11F21_T_1_1_2"].A != FieldAttribute.Lock)
                {
                    D["S11F21_T_1_1_2"].S = S11F21_T_1_1_2.ToString("###,###,###,###,##0.00############");
                }
                if (D["S11F21_T_1_1_7"].A != FieldAttribute.Lock)
                {
                    D["S11F21_T_1_1_7"].S = S11F21_T_1_1_7.ToString("###,###,###,###,##0.00############");
                }
                // T_1_1_8 is read back from D rather than from the fields, so a Locked T_1_1_1 or
                // T_1_1_7 value takes part in the sum.
                D["S11F21_T_1_1_8"].C = D["S11F21_T_1_1_1"].C + D["S11F21_T_1_1_7"].C;

                // 第11表付表第２表（１）-１
                CalculateDefault.DeleteInitDBRows(D, "S11F211", string.Empty);

                // If S11F10_T_3_1_1 is 1 and names exist, a single note row replaces the list. In
                // the 修正 case with S11F21_T_2_1_1 set, a different note row is used. Otherwise the
                // names are listed.
                if (D["S11F10_T_3_1_1"].I == 1 && blnBuf != false)
                {
                    SetS11F211Row(D, 1, "第11表付表2に記載");
                }
                else if (D["X_SHINKOKUKUBUN"].S == "修正"
                    && D["S11F21_T_2_1_1"].I == 1 && blnBuf != false)
                {
                    // 修正の場合：第11表付表に記載されている場合
                    SetS11F211Row(D, 1, "修正申告用の帳票には記載欄がありません");
                }
                else
                {
                    // Packs the names three per S11F211 row, resetting the buffer after each third
                    // name. With 7 names, VIEWIDX 1 and 2 hold three each and the seventh is left
                    // pending.
                    datarowBuf1 = D.T.Tables["KSOZK11"].Select("C37=0", "C1");

                    for (int i = 0; i < datarowBuf1.Length; i++)
                    {
                        ksozk11Row = datarowBuf1[i] as DB.KSOZK11Row;
                        if ((i + 1) % 3 == 0)
                        {
                            strBuf += C11(ksozk11Row.C11, utfEncode);
                            SetS11F211Row(D, viewidx, strBuf);
                            viewidx++;
                            strBuf = string.Empty;
                        }
                        else
                        {
                            strBuf += C11(ksozk11Row.C11, utfEncode);
                        }
                    }
                    if (datarowBuf1.Length != 0)
                    {
                        // A count that is not a multiple of three leaves one or two names in the
                        // buffer; they are written to the next VIEWIDX.
                        if (datarowBuf1.Length % 3 != 0)
                        {
                            SetS11F211Row(D, viewidx, strBuf);
                        }
                        else
                        {
                            viewidx--;
                        }
                    }
                }

                // T_1_1_4 is written here, after the name list, and must come before the derived
                // fields that test it.
                if (D["S11F21_T_1_1_4"].A != FieldAttribute.Lock)
                {
                    D["S11F21_T_1_1_4"].S = S11F21_T_1_1_4.ToString("###,###,###,###,##0.00############");
                }
                // When T_1_1_4 is zero, both derived fields show "0.00". Otherwise T_1_1_3 =
                // T_1_1_2·200/330 and T_1_1_5 = T_1_1_8·200/400; for example 330 gives 200 and 400
                // gives 200.
                D["S11F21_T_1_1_3"].S = (D["S11F21_T_1_1_4"].C == 0) ? "0.00"
                    : (D["S11F21_T_1_1_2"].C * 200 / 330).ToString("###,###,###,###,##0.00############");
                D["S11F21_T_1_1_5"].S = (D["S11F21_T_1_1_4"].C == 0) ? "0.00"
                    : (D["S11F21_T_1_1_8"].C * 200 / 400).ToString("###,###,###,###,##0.00############");

                if (D["S11F21_T_1_1_6"].A != FieldAttribute.Lock)
                {
                    // T_1_1_6 is the sum of T_1_1_3, T_1_1_4 and T_1_1_5. CalculateS11F10 shows
                    // this total when T_1_1_4 is nonzero.
                    D["S11F21_T_1_1_6"].S = (D["S11F21_T_1_1_3"].C + D["S11F21_T_1_1_4"].C + D["S11F21_T_1_1_5"].C)
                        .ToString("###,###,###,###,##0.00############");
                }

                // S11F21_T_2_1_1 can be edited only for a 修正 declaration. In any other case it is
                // made ReadOnly and cleared to 0.
                if (D["X_SHINKOKUKUBUN"].S == "修正")
                {
                    D["S11F21_T_2_1_1"].A = FieldAttribute.ENABLED;
                }
                else
                {
                    D["S11F21_T_2_1_1"].A = FieldAttribute.ReadOnly;
                    D["S11F21_T_2_1_1"].I = 0;
                }
            }
            catch (Exception ex_)
            {
                throw ex_;
            }
        }

        /// <summary>
        /// S11F211Rowを取得。なければ作成
        /// </summary>
        /// <param name="D">データベースマネージャクラス</param>
        /// <param name="VIEWIDX_">行ナンバー</param>
        /// <param name="C10_">文字列</param>
        /// <returns>S11F211Row</returns>
        private DB.S11F211Row SetS11F211Row(DataManager D, int VIEWIDX_, string C10_)
        {
            DB.S11F211Row row = null;
            DataRow[] rows = null;
            try
            {
                // Finds the S11F211 row with this VIEWIDX or appends a new one, then sets its C10.
                // Exceptions are swallowed, so the caller may get null.
                rows = D.T.Tables["S11F211"].Select("VIEWIDX=" + VIEWIDX_.ToString());
                if (rows.Length != 0)
                {
                    row = rows[0] as DB.S11F211Row;
                }
                else
                {
                    row = D.T.Tables["S11F211"].NewRow() as DB.S11F211Row;
                    row.VIEWIDX = VIEWIDX_;
                    D.T.Tables["S11F211"].Rows.Add(row);
                }
                row.C10 = C10_;
            }
            catch
            {
            }
            return row;
        }

        /// <summary>
        /// 書き換え文字列をC11カラムの１ページ分の字数にあわせる
        /// </summary>
        /// <param name="C11_">表示用文字列</param>
        /// <param name="utfEncode_">字数計算用エンコーディング</param>
        /// <returns>空白で字数をあわせた文字列</returns>
        private string C11(string C11_, System.Text.Encoding utfEncode_)
        {
            // Same width rule as in CalculateS11F10: 3-byte UTF-8 characters count 2, others count
            // their byte length, and the text is padded with spaces to 30 without being truncated.
            int len = 0;
            string strBuf = string.Empty;
            string strC11 = C11_;
            try
            {
                for (int i = 0; i < C11_.Length; i++)
                {
                    strBuf = C11_.Substring(i, 1);
                    len += (utfEncode_.GetByteCount(strBuf) == 3) ? 2 : utfEncode_.GetByteCount(strBuf);
                }
                for (int j = 0; j < 30 - len; j++)
                {
                    strC11 += ' ';
                }
            }
            catch
            {
                // なにもしない
            }
            return strC11;
        }

        /// <summary>
        /// 画面名称
        /// </summary>
        public string FormName
        {
            get
            {
                return "S11F21";
            }
        }
    }   // end of CalculateS11F21 class

}   // end of  namespace Hand.Fendevio.Sozok29
