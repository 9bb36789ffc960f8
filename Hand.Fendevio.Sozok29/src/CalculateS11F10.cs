/*
 * Fills the S11F10 screen fields in D from the KSOZK11 and SZAIRI1 tables and from fields that
 * other calculations store in D (S11F21, S11F30, S11F40, S11F41). Calculate may first rebuild the
 * S11F101 rows, which list KSOZK11 names two to a row. It then sets the attributes of the three
 * selection items, and every later figure branches on which of those items are Normal. T_2_1_1 and
 * T_2_1_2 feed the T_2_2_* amounts, and those feed T_2_3_2, so the steps depend on running in this
 * order.
 */
using System;
using System.Data;

using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 11の2表
    /// 「第11の2表（相続税の申告書付表2／小規模宅地等についての課税価格の計算明細書）」の表を作ります。
    /// </summary>
    public class CalculateS11F10 : ICalculate
    {
        /// <summary>
        /// 計算処理を実行する
        /// </summary>
        /// <param name="D">データベースマネージャクラス</param>
        /// <param name="eventArgs_">イベント発生オブジェクト</param>
        public void Calculate(DataManager D, EventArgs eventArgs_)
        {
            object objBuf = null;
            DataRow[] datarowBuf = null;
            DB.KSOZK11Row ksozk11Row = null;
            string strBuf = string.Empty;
            int viewidx = 1;
            System.Text.Encoding utfEncode = System.Text.Encoding.GetEncoding("utf-8");
            try
            {
                objBuf = D.T.Tables["KSOZK11"].Compute("COUNT(VIEWIDX)", "C37=0");
                CalculateDefault.DeleteInitDBRows(D, "S11F101", string.Empty);
                // The name list is built only when S11F10_T_3_1_1 is 1. The S11F101 rows are
                // removed first in every case, so when the flag is off the table stays as the
                // delete left it.
                if (D["S11F10_T_3_1_1"].I == 1)
                {
                    // Takes the KSOZK11 rows with C37=0 sorted by C1 and packs them two per
                    // S11F101 row. An odd i starts a new buffer and an even i appends to it and
                    // writes the row. With 5 rows, rows 1–2 go to VIEWIDX 1, rows 3–4 go to
                    // VIEWIDX 2, and row 5 is still pending after the loop.
                    datarowBuf = D.T.Tables["KSOZK11"].Select("C37=0", "C1");

                    for (int i = 1; i < datarowBuf.Length + 1; i++)
                    {
                        ksozk11Row = datarowBuf[i - 1] as DB.KSOZK11Row;
                        if (i % 2 == 0)
                        {
                            strBuf += C11(ksozk11Row.C11, utfEncode);
                            SetS11F101Row(D, viewidx, strBuf);
                            viewidx++;
                        }
                        else
                        {
                            strBuf = C11(ksozk11Row.C11, utfEncode);
                        }
                    }
                    if (datarowBuf.Length != 0)
                    {
                        // With an odd count, the last name never reached an even i, so it is
                        // written alone here at the next VIEWIDX.
                        if (datarowBuf.Length % 2 != 0)
                        {
                            SetS11F101Row(D, viewidx, strBuf);
                        }
                        else
                        {
                            viewidx--;
                        }
                    }
                }

                D["S11F10_T_1_1_1"].S = "（１）小規模宅地等";
                D["S11F10_T_1_1_2"].S = "（２）選択特定事業用資産";
                D["S11F10_T_1_1_3"].S = "（３）選択特定計画山林";
                objBuf = D.T.Tables["SZAIRI1"].Compute("COUNT(VIEWIDX)", "C201=1 AND C219>0");
                // Item (1) stays ReadOnly unless at least one SZAIRI1 row has C201=1 and C219>0.
                // The DBNull check covers Compute returning no value.
                D["S11F10_T_1_1_1"].A = (objBuf is DBNull) ? FieldAttribute.ReadOnly : ((int)objBuf == 0) ? FieldAttribute.ReadOnly : FieldAttribute.Normal;
                D["S11F10_T_1_1_2"].A = (D["S11F30_T_1_3_1"].C > 0) ? FieldAttribute.Normal : FieldAttribute.ReadOnly;
                D["S11F10_T_1_1_3"].A = (D["S11F40_T_2_4_3"].C > 0 || D["S11F41_T_2_4_3"].C > 0) ? FieldAttribute.Normal : FieldAttribute.ReadOnly;

                // The area limit depends on the mix of items. When (1) and (2) are both Normal,
                // T_2_1_1 = T_1_1_2·5/3 + T_1_1_8 + 2·T_1_1_4; for example 99, 100 and 50 give
                // 165+100+100 = 365.
                if (D["S11F10_T_1_1_1"].A == FieldAttribute.Normal && D["S11F10_T_1_1_2"].A == FieldAttribute.Normal)
                {
                    D["S11F10_T_2_1_1"].C = D["S11F21_T_1_1_2"].C * (decimal)5 / (decimal)3
                        + D["S11F21_T_1_1_8"].C
                        + (D["S11F21_T_1_1_4"].C * (decimal)2);

                    D["S11F10_T_2_1_1"].S = D["S11F10_T_2_1_1"].C.ToString("###,###,###,###,###,###,##0.00##################");
                }
                else if (D["S11F10_T_1_1_1"].A == FieldAttribute.Normal && D["S11F10_T_1_1_3"].A == FieldAttribute.Normal)
                {
                    // When (1) and (3) are Normal and T_1_1_4 is zero, the figure is
                    // T_1_1_2·200/330 + T_1_1_8·200/400; for example 165 and 100 give 100+50 =
                    // 150. Otherwise it shows the T_1_1_6 total computed by CalculateS11F21.
                    if (D["S11F21_T_1_1_4"].C == 0)
                    {
                        D["S11F10_T_2_1_1"].C = D["S11F21_T_1_1_2"].C * (decimal)200 / (decimal)330
                            + D["S11F21_T_1_1_8"].C * (decimal)200 / (decimal)400;

                        D["S11F10_T_2_1_1"].S = D["S11F10_T_2_1_1"].C.ToString("###,###,###,###,###,###,##0.00##################");
                    }
                    else
                    {
                        D["S11F10_T_2_1_1"].S = D["S11F21_T_1_1_6"].C.ToString("###,###,###,###,###,###,##0.00##################");
                    }
                }
                else
                {
                    D["S11F10_T_2_1_1"].C = 0;
                }

                // The remaining area is the cap minus T_2_1_1: with (1) and (2), 400−365 = 35;
                // with (1) and (3), 200−150 = 50. This can go negative, which the later "> 0"
                // checks exclude.
                if (D["S11F10_T_1_1_1"].A == FieldAttribute.Normal && D["S11F10_T_1_1_2"].A == FieldAttribute.Normal)
                {
                    D["S11F10_T_2_1_2"].S = ((decimal)400 - D["S11F10_T_2_1_1"].C).ToString("###,###,###,###,###,###,##0.00##################");
                }
                else if (D["S11F10_T_1_1_1"].A == FieldAttribute.Normal && D["S11F10_T_1_1_3"].A == FieldAttribute.Normal)
                {
                    D["S11F10_T_2_1_2"].S = ((decimal)200 - D["S11F10_T_2_1_1"].C).ToString("###,###,###,###,###,###,##0.00##################");
                }
                else
                {
                    D["S11F10_T_2_1_2"].C = 0;
                }

                // A Locked field keeps its entered value. Otherwise the S11F30 amount is capped at
                // 1,000,000,000, but only when (2) is Normal together with (1) or (3); in other
                // cases it is 0.
                if (D["S11F10_T_2_2_1"].A != FieldAttribute.Lock)
                {
                    D["S11F10_T_2_2_1"].C = D["S11F10_T_1_1_2"].A == FieldAttribute.Normal
                        && (D["S11F10_T_1_1_1"].A == FieldAttribute.Normal || D["S11F10_T_1_1_3"].A == FieldAttribute.Normal)
                        ? (D["S11F30_T_1_1_1"].C < 1000000000) ? D["S11F30_T_1_1_1"].C : 1000000000 : 0;
                }

                // Prorates T_2_2_1 by the remaining area out of 400 and rounds down to whole
                // units; for example 1,000,000,000·35/400 = 87,500,000. When (1) is ReadOnly and
                // (2) and (3) are Normal, the full T_2_2_1 is taken.
                if (D["S11F10_T_1_1_1"].A == FieldAttribute.Normal && D["S11F10_T_1_1_2"].A == FieldAttribute.Normal && D["S11F10_T_2_1_2"].C > 0)
                {
                    D["S11F10_T_2_2_2"].C = Utility.RoundDown(D["S11F10_T_2_2_1"].C * D["S11F10_T_2_1_2"].C / 400, 0);
                }
                else if (D["S11F10_T_1_1_1"].A == FieldAttribute.ReadOnly && D["S11F10_T_1_1_2"].A == FieldAttribute.Normal && D["S11F10_T_1_1_3"].A == FieldAttribute.Normal)
                {
                    D["S11F10_T_2_2_2"].C = Utility.RoundDown(D["S11F10_T_2_2_1"].C, 0);
                }
                else
                {
                    D["S11F10_T_2_2_2"].C = 0;
                }

                D["S11F10_T_2_2_3"].C = D["S11F10_T_1_1_2"].A == FieldAttribute.Normal
                    && (D["S11F10_T_1_1_1"].A == FieldAttribute.Normal || D["S11F10_T_1_1_3"].A == FieldAttribute.Normal)
                    ? D["S11F30_T_1_2_1"].C : 0;

                // The difference is not clamped, so T_2_2_4 can be negative; the T_2_3_2 branches
                // only use it when it is positive.
                D["S11F10_T_2_2_4"].C = D["S11F10_T_2_2_2"].C - D["S11F10_T_2_2_3"].C;

                if (D["S11F10_T_2_3_1"].A != FieldAttribute.Lock)
                {
                    // Sums C216 over the SZAIRI1 rows with C401=1 and adds S11F41_T_2_2_3. This
                    // applies only when (3) is Normal with (1) or (2), and it is skipped when the
                    // field is Locked.
                    D["S11F10_T_2_3_1"].C = D["S11F10_T_1_1_3"].A == FieldAttribute.Normal
                        && (D["S11F10_T_1_1_1"].A == FieldAttribute.Normal || D["S11F10_T_1_1_2"].A == FieldAttribute.Normal)
                        ? IsC216(D) + D["S11F41_T_2_2_3"].C : 0;
                }

                // With (1) and (3) but not (2), T_2_3_1 is prorated by the remaining area out of
                // 200; for example 10,000,000·50/200 = 2,500,000.
                if (D["S11F10_T_1_1_1"].A == FieldAttribute.Normal && D["S11F10_T_1_1_2"].A == FieldAttribute.ReadOnly
                    && D["S11F10_T_1_1_3"].A == FieldAttribute.Normal && D["S11F10_T_2_1_2"].C > 0)
                {
                    D["S11F10_T_2_3_2"].C = Utility.RoundDown(D["S11F10_T_2_3_1"].C * D["S11F10_T_2_1_2"].C / 200, 0);
                }
                else if ((D["S11F10_T_1_1_1"].A == FieldAttribute.Normal && D["S11F10_T_1_1_2"].A == FieldAttribute.Normal
                    && D["S11F10_T_1_1_3"].A == FieldAttribute.Normal && D["S11F10_T_2_1_2"].C > 0 && D["S11F10_T_2_2_4"].C > 0)
                    || (D["S11F10_T_1_1_1"].A == FieldAttribute.ReadOnly && D["S11F10_T_1_1_2"].A == FieldAttribute.Normal
                    && D["S11F10_T_1_1_3"].A == FieldAttribute.Normal && D["S11F10_T_2_2_4"].C > 0 && D["S11F10_T_2_2_1"].C != 0))
                {
                    // Scales T_2_3_1 by the share T_2_2_4/T_2_2_1; for example
                    // 10,000,000·60,000,000/100,000,000 = 6,000,000. The inline zero test stops a
                    // division by zero when only the first alternative matched.
                    D["S11F10_T_2_3_2"].C = Utility.RoundDown(
                        (D["S11F10_T_2_2_1"].C == 0) ? 0 : D["S11F10_T_2_3_1"].C * D["S11F10_T_2_2_4"].C / D["S11F10_T_2_2_1"].C, 0);
                }
                else
                {
                    D["S11F10_T_2_3_2"].C = 0;
                }

                D["S11F10_T_2_3_3"].C = D["S11F10_T_1_1_3"].A == FieldAttribute.Normal
                    && (D["S11F10_T_1_1_1"].A == FieldAttribute.Normal || D["S11F10_T_1_1_2"].A == FieldAttribute.Normal)
                    ? D["S11F40_T_1_1_1"].C : 0;
            }
            catch (Exception ex_)
            {
                throw ex_;
            }
        }

        /// <summary>
        /// 書き換え文字列をC11カラムの１ページ分の字数にあわせる
        /// </summary>
        /// <param name="C11_">表示用文字列</param>
        /// <param name="utfEncode_">字数計算用エンコーディング</param>
        /// <returns>空白で字数をあわせた文字列</returns>
        private string C11(string C11_, System.Text.Encoding utfEncode_)
        {
            // Measures display width: each character counts 2 when it takes 3 bytes in UTF-8, and
            // otherwise counts its byte length, so ASCII counts 1. Spaces are appended up to width
            // 30; for example two 3-byte characters give width 4 plus 26 spaces. Longer text is
            // not cut. On a null input the exception is swallowed and null is returned.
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
        /// Returns the SUM(C216) of the SZAIRI1 rows with C401=1, computed through
        /// SozokCommonCls.IsCompute.
        /// </summary>
        private decimal IsC216(DataManager D)
        {
            return SozokCommonCls.IsCompute(D, "SZAIRI1", "SUM(C216)", "C401=1");
        }

        /// <summary>
        /// S11F101Rowを取得。なければ作成
        /// </summary>
        /// <param name="D">データベースマネージャクラス</param>
        /// <param name="VIEWIDX_">行ナンバー</param>
        /// <param name="C10_">表示文字列</param>
        /// <returns>S11F101Row</returns>
        private DB.S11F101Row SetS11F101Row(DataManager D, int VIEWIDX_, string C10_)
        {
            // Reuses the first S11F101 row whose VIEWIDX matches, or adds a new row with that
            // VIEWIDX, and then overwrites its C10. Any exception is swallowed, so the result can
            // be null.
            DB.S11F101Row S11F101Row = null;
            DataRow[] datarowBuf = null;
            try
            {
                datarowBuf = D.T.Tables["S11F101"].Select("VIEWIDX=" + VIEWIDX_.ToString());
                if (datarowBuf.Length != 0)
                {
                    S11F101Row = datarowBuf[0] as DB.S11F101Row;
                }
                else
                {
                    S11F101Row = D.T.Tables["S11F101"].NewRow() as DB.S11F101Row;
                    S11F101Row.VIEWIDX = VIEWIDX_;
                    D.T.Tables["S11F101"].Rows.Add(S11F101Row);
                }
                S11F101Row.C10 = C10_;
            }
            catch
            {
            }
            return S11F101Row;
        }

        /// <summary>
        /// 画面名称
        /// </summary>
        public string FormName
        {
            get
            {
                return "S11F10";
            }
        }

    }   // end of CalculateS11F10 class

}   // end of  namespace Hand.Fendevio.Sozok29
