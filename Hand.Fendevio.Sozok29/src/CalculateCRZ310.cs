/*
 * Computes and keeps up to date the per-person rows of the CRZ3101 table in a Lambda.DataManager
 * dataset, drawing on KSOZK11, CRZ1601, S010001/S010S01, S150001, S082F21 and DataManager keys.
 * Calculate first brings the row set in line with KSOZK11 through MakeDefult, which deletes stale
 * rows through ClearUserMeisai and adds missing ones, and then passes every row, ordered by C1, to
 * RowCalculate. Ukeire imports the source amounts and labels for a single key with DataManager
 * events switched off, then recalculates that one row. RowCalculate derives one band flag from the
 * C152/C153 ratio, band amounts, capped slot counts and up to twenty per-slot columns laid 20
 * column numbers apart, then the totals. Rows are changed in place and no method returns a result
 * to the caller.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 相続時精算課税分の贈与税額に係る控除額(CRZ3101)
    /// </summary>
    public class CalculateCRZ310 : Lambda.ICalculate
    {
        #region ICalculate メンバ

        /// <summary>
        /// Form identifier reported through Lambda.ICalculate; the rows this class maintains live
        /// in the CRZ3101 table, not a table with this name.
        /// </summary>
        public string FormName
        {
            get { return "CRZ310"; }
        }

        /// <summary>
        /// 帳票の入力チェック
        /// </summary>
        /// <param name="D"></param>
        /// <returns></returns>
        public void Calculate(Lambda.DataManager D, EventArgs eventArgs_)
        {
            // MakeDefult must run before the Select so that rows just added for newly qualifying
            // KSOZK11 entries are included and deleted ones are not. Rows are then recalculated
            // one at a time in ascending C1 order, and any exception is rethrown to the caller.
            DataRow[] rows = null;

            try
            {
                MakeDefult(D);

                //自己分の明細行を順次計算
                rows = D.T.Tables["CRZ3101"].Select(string.Empty, "C1");
                for(int i=0; i < rows.Length; i++)
                {
                    RowCalculate(D, eventArgs_, rows[i] as DB.CRZ3101Row);
                }
            }
            catch(Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// 受入確認
        /// </summary>
        /// <param name="Key_"></param>
        /// <returns></returns>
        public void Ukeire(Lambda.DataManager D, int Key_)
        {
            // Imports the source amounts for the row identified by Key_ and recalculates it.
            // S010001, S010S01 and S150001 may be absent, and every read of them then yields 0.
            // The early return when the CRZ3101 or KSOZK11 row is missing still passes through
            // finally, so events are restored and Modified is set even when nothing was written.
            bool eventContinue = D.InvokeEvent;
            DB.KSOZK11Row rowKSOZK11 = null;
            DB.CRZ3101Row rowCRZ3101 = null;
            DB.S010001Row rowS01_1 = null;
            DB.S010S01Row rowS01S = null;
            DB.S150001Row rowS15_1 = null;

            decimal decA = 0m;
            decimal decB = 0m;

            try
            {
                // Turned off so that the many field assignments below do not each trigger
                // DataManager event handling; the saved setting is put back in finally.
                D.InvokeEvent = false;

                rowCRZ3101 = CalculateCommon.IsCRZ3101Row(D, Key_);
                rowKSOZK11 = CalculateCommon.IsKSOZK11Row(D, Key_);
                rowS01_1 = CalculateCommon.IsS010001Row(D, Key_);
                rowS01S = CalculateCommon.IsS010S01Row(D, Key_);
                rowS15_1 = CalculateCommon.IsS150001Row(D, Key_);

                if (rowCRZ3101 == null || rowKSOZK11 == null) return;

                //手入力項目
                rowCRZ3101.A_C101 = 1;
                rowCRZ3101.A_C103 = 1;
                rowCRZ3101.A_C151 = 1;
                rowCRZ3101.A_C152 = 1;
                rowCRZ3101.A_C153 = 1;
                rowCRZ3101.A_C801 = 1;
                rowCRZ3101.A_C811 = 1;


                // decA sums only the S082F21 rows for this key whose C58 is '同族その他', while decB
                // sums every S082F21 row for the key; they are added into C152 and C153
                // respectively.
                decA = IsSUM_A(D, Key_);
                decB = IsSUM_B(D, Key_);

                //基礎控除後の課税価格
                if (D["X_SHINKOKUKUBUN"].S == "確定")
                {
                    //当初　または　更正の請求
                    rowCRZ3101.C101 = (rowS01_1 != null) ? rowS01_1.C511 : 0m;
                    // C103 adds four S010001 columns. Any X_SHINKOKUKUBUN value other than '確定'
                    // takes the S010S01 branch, which reads the matching C2511 and C2601–C2604
                    // columns instead.
                    rowCRZ3101.C103 = (rowS01_1 != null) ? rowS01_1.C601 + rowS01_1.C602 + rowS01_1.C603 + rowS01_1.C604 : 0m;
                }
                else
                {
                    //修正申告
                    rowCRZ3101.C101 = (rowS01S != null) ? rowS01S.C2511 : 0m;
                    rowCRZ3101.C103 = (rowS01S != null) ? rowS01S.C2601 + rowS01S.C2602 + rowS01S.C2603 + rowS01S.C2604 : 0m;
                }

                // C47 == 0 selects the variant that subtracts 80 percent of a DataManager value:
                // S084F1_T_4_2_2 from C151 and S084F1_T_5_1_1 from C152 and C153. For example a
                // value of 1,000,000 gives 800,000 before RoundUp with digit argument 0. Within
                // each variant, C39 == 0 also subtracts S150001.C2001 and adds back C2002.
                if(rowKSOZK11.C47 == 0)
                {
                    //"遺産分割" or "非該当"
                    rowCRZ3101.C151 = (rowS15_1 != null) ? rowS15_1.C703 - Lambda.Utility.RoundUp(D["S084F1_T_4_2_2"].C * 0.8m, 0) : 0m;

                    // Both amounts start from an S150001 total less C4101 plus an S082F21 sum, and
                    // C153 also subtracts C4102. Their ratio C152/C153 later decides which band
                    // flag RowCalculate sets.
                    if(rowKSOZK11.C39 == 0)
                    {
                        //$X_CRZ3101_ROW0.C6 = S150001.C4001 - $X_CRZ3101_ROW0.C1 + $X_CRZ3101_ROW0.C2 - $X_CRZ3101_ROW0.C4 + $A
                        rowCRZ3101.C152 = (rowS15_1 != null) ? rowS15_1.C4001 - rowS15_1.C2001 + rowS15_1.C2002 - rowS15_1.C4101 + decA - Lambda.Utility.RoundUp(D["S084F1_T_5_1_1"].C * 0.8m, 0) : 0m;

                        //$X_CRZ3101_ROW0.C7 = S150001.C1011 - $X_CRZ3101_ROW0.C1 + $X_CRZ3101_ROW0.C2 - $X_CRZ3101_ROW0.C4 - $X_CRZ3101_ROW0.C5 + $B
                        rowCRZ3101.C153 = (rowS15_1 != null) ? rowS15_1.C1011 - rowS15_1.C2001 + rowS15_1.C2002 - rowS15_1.C4101 - rowS15_1.C4102 + decB - Lambda.Utility.RoundUp(D["S084F1_T_5_1_1"].C * 0.8m, 0) : 0m;
                    }
                    else
                    {
                        //$X_CRZ3101_ROW0.C6 = S150001.C4001 - $X_CRZ3101_ROW0.C4 + $A
                        rowCRZ3101.C152 = (rowS15_1 != null) ? rowS15_1.C4001 - rowS15_1.C4101 + decA - Lambda.Utility.RoundUp(D["S084F1_T_5_1_1"].C * 0.8m, 0) : 0m;

                        //$X_CRZ3101_ROW0.C7 = S150001.C1011 - $X_CRZ3101_ROW0.C4 - $X_CRZ3101_ROW0.C5 + $B
                        rowCRZ3101.C153 = (rowS15_1 != null) ? rowS15_1.C1011 - rowS15_1.C4101 - rowS15_1.C4102 + decB - Lambda.Utility.RoundUp(D["S084F1_T_5_1_1"].C * 0.8m, 0) : 0m;
                    }
                }
                else
                {
                    //"遺産分割" or "非該当" 以外
                    rowCRZ3101.C151 = (rowS15_1 != null) ? rowS15_1.C703 : 0m;

                    // Same formulas as the C47 == 0 branch without the 80 percent deductions, so
                    // C151 is S150001.C703 unchanged.
                    if (rowKSOZK11.C39 == 0)
                    {
                        //$X_CRZ3101_ROW0.C6 = S150001.C4001 - $X_CRZ3101_ROW0.C1 + $X_CRZ3101_ROW0.C2 - $X_CRZ3101_ROW0.C4 + $A
                        rowCRZ3101.C152 = (rowS15_1 != null) ? rowS15_1.C4001 - rowS15_1.C2001 + rowS15_1.C2002 - rowS15_1.C4101 + decA : 0m;

                        //$X_CRZ3101_ROW0.C7 = S150001.C1011 - $X_CRZ3101_ROW0.C1 + $X_CRZ3101_ROW0.C2 - $X_CRZ3101_ROW0.C4 - $X_CRZ3101_ROW0.C5 + $B
                        rowCRZ3101.C153 = (rowS15_1 != null) ? rowS15_1.C1011 - rowS15_1.C2001 + rowS15_1.C2002 - rowS15_1.C4101 - rowS15_1.C4102 + decB : 0m;
                    }
                    else
                    {
                        //$X_CRZ3101_ROW0.C6 = S150001.C4001 - $X_CRZ3101_ROW0.C4 + $A
                        rowCRZ3101.C152 = (rowS15_1 != null) ? rowS15_1.C4001 - rowS15_1.C4101 + decA : 0m;

                        //$X_CRZ3101_ROW0.C7 = S150001.C1011 - $X_CRZ3101_ROW0.C4 - $X_CRZ3101_ROW0.C5 + $B
                        rowCRZ3101.C153 = (rowS15_1 != null) ? rowS15_1.C1011 - rowS15_1.C4101 - rowS15_1.C4102 + decB : 0m;
                    }
                }

                #region 選別条件

                // The label pair is chosen in order: C28 == 1, or C48 == 1 with both C32 and C33
                // non-zero (tested through their product), gives '被相続人' and '相続'; C28, C29 and C48
                // all 0 gives empty strings; anything else gives '遺 贈 者' and '遺贈'. For example C28
                // = 0, C29 = 1, C48 = 0 falls to the last case.
                if (rowKSOZK11.C28 == 1 || (rowKSOZK11.C48 == 1 && (rowKSOZK11.C32 * rowKSOZK11.C33) != 0m))
                {
                    //被相続人の方
                    rowCRZ3101.C801 = "被相続人";
                    rowCRZ3101.C811 = "相続";
                }else if(rowKSOZK11.C28 == 0 && rowKSOZK11.C29 == 0 && rowKSOZK11.C48 == 0)
                {
                    //被相続人欄未記入の場合はブランク
                    rowCRZ3101.C801 = string.Empty;
                    rowCRZ3101.C811 = string.Empty;
                }
                else
                {
                    //左記以外の方
                    rowCRZ3101.C801 = "遺 贈 者";
                    rowCRZ3101.C811 = "遺贈";
                }

                #endregion

                // The A_ columns paired with the values written above are set to 1 before the
                // writes and to 2 after them; RowCalculate brackets its capped counts with the
                // same 1-then-2 sequence.
                rowCRZ3101.A_C101 = 2;
                rowCRZ3101.A_C103 = 2;
                rowCRZ3101.A_C151 = 2;
                rowCRZ3101.A_C152 = 2;
                rowCRZ3101.A_C153 = 2;
                rowCRZ3101.A_C801 = 2;
                rowCRZ3101.A_C811 = 2;


                // Runs while events are still disabled. RowCalculate never reads its EventArgs
                // parameter, so null has no effect there. When the KSOZK11 row found by the row's
                // C2 has C42 == 0, RowCalculate replaces C101 and C103 with CRZ1601 values, so the
                // amounts imported above are kept only when C42 is non-zero.
                RowCalculate(D, null, rowCRZ3101);
            }
            finally
            {
                D.InvokeEvent = eventContinue;
                // Set after every call, including one that returned early without changing any
                // row.
                if (D.Modified == false) D.Modified = true;
            }
        }

        #endregion

        #region 非プロ関数

        /// <summary>
        /// 横計、相続時精算課税適用財産にあって、受贈者以外の人が払った場合(他の相続人分)
        /// </summary>
        /// <param name="D"></param>
        /// <param name="Key_"></param>
        /// <returns></returns>
        private decimal IsSUM_A(Lambda.DataManager D, int Key_)
        {
            // Adds C218, C228, C238 and C248 over the S082F21 rows whose C11 equals Key_ and whose
            // C58 is '同族その他'. With no matching rows the result is 0. Any exception, such as a
            // DBNull cell failing the decimal cast, ends the loop, and the sum collected up to
            // that point is returned.
            decimal decRtn = 0m;
            DataRow[] rows = null;

            try
            {
                rows = D.T.Tables["S082F21"].Select("C11=" + Key_.ToString() + " AND C58='同族その他'", string.Empty);
                for (int i = 0; i < rows.Length; i++)
                {
                    decRtn += (decimal)rows[i]["C218"] + (decimal)rows[i]["C228"] + (decimal)rows[i]["C238"] + (decimal)rows[i]["C248"];
                }
            }
            catch
            {
            }

            return decRtn;
        }

        /// <summary>
        /// 横計、相続税増減の計算のために、10年以内贈与の合計
        /// </summary>
        /// <param name="D"></param>
        /// <param name="Key_"></param>
        /// <returns></returns>
        private decimal IsSUM_B(Lambda.DataManager D, int Key_)
        {
            // Same four-column sum as IsSUM_A, but over every S082F21 row for Key_ with no C58
            // condition. Exceptions are handled the same way and leave the partial sum.
            decimal decRtn = 0m;
            DataRow[] rows = null;

            try
            {
                rows = D.T.Tables["S082F21"].Select("C11=" + Key_.ToString(), string.Empty);
                for (int i = 0; i < rows.Length; i++)
                {
                    decRtn += (decimal)rows[i]["C218"] + (decimal)rows[i]["C228"] + (decimal)rows[i]["C238"] + (decimal)rows[i]["C248"];
                }
            }
            catch
            {
            }

            return decRtn;
        }

        /// <summary>
        /// 修正場合における時精算課税分の贈与税控除額の計算
        /// </summary>
        /// <param name="D"></param>
        /// <param name="CRZ3101Row_"></param>
        private void RowCalculate(Lambda.DataManager D, EventArgs eventArgs_, DB.CRZ3101Row CRZ3101Row_)
        {
            // Recomputes one CRZ3101 row in place. The KSOZK11 and CRZ1601 rows are looked up by
            // the row's C2. Without a KSOZK11 row nothing changes, and a missing CRZ1601 row makes
            // its imported amounts 0. The steps build on one another in this order: C104 and C106
            // feed the band amounts C201–C206, the capped counts C211–C216 size the slot loops,
            // and the per-slot shares feed the per-slot taxes and the totals C723 and C724.
            DB.KSOZK11Row rowKSOZK11 = null;
            DB.CRZ1601Row rowCRZ1601 = null;

            decimal decC = 0m;
            decimal decD = 0m;
            decimal decSUM_MokuSekinin = 0m;

            try
            {
                rowKSOZK11 = CalculateCommon.IsKSOZK11Row(D, CRZ3101Row_.C2);
                rowCRZ1601 = CalculateCommon.IsCRZ1601Row(D, CRZ3101Row_.C2);
                if (rowKSOZK11 == null) return;

                // Identity columns are copied from KSOZK11 on every run, so changes made there
                // reach existing rows as well as new ones.
                CRZ3101Row_.C1 = rowKSOZK11.C1;
                CRZ3101Row_.C2 = rowKSOZK11.C2;
                CRZ3101Row_.C10 = rowKSOZK11.C10;
                CRZ3101Row_.C11 = rowKSOZK11.C11;
                CRZ3101Row_.C16 = rowKSOZK11.C16;
                CRZ3101Row_.C17 = rowKSOZK11.C17;
                CRZ3101Row_.C18 = rowKSOZK11.C18;
                CRZ3101Row_.C19 = rowKSOZK11.C19;
                CRZ3101Row_.C23 = rowKSOZK11.C23;
                CRZ3101Row_.C24 = rowKSOZK11.C24;
                CRZ3101Row_.C20 = rowKSOZK11.C20;
                CRZ3101Row_.C21 = rowKSOZK11.C21;
                CRZ3101Row_.C22 = rowKSOZK11.C22;
                CRZ3101Row_.C32 = CalculateCommon.NowNewNengo();

                // When C42 is non-zero, C101, C103 and C105 keep their stored or imported values
                // and their A_ flags become 2. Otherwise they are taken from CRZ1601 columns C101,
                // C104 and C102, with A_ set to 1. C102 is taken from CRZ1601.C105 in both cases.
                if (rowKSOZK11.C42 == 0)
                {
                    //他の相続人等への「遺贈」等の内容のみの場合は、計算項目をDBデータモデルの初期値とする

                    CRZ3101Row_.A_C101 = 1;
                    CRZ3101Row_.C101 = (rowCRZ1601 != null) ? rowCRZ1601.C101 : 0m;
                }
                else
                {
                    //修正申告個別情報欄に「他の相続人等への「遺贈」により加算された取得財産価額である旨」のチェックがされている
                    //場合は、計算項目をブランクとする。

                    CRZ3101Row_.A_C101 = 2;
                }
                CRZ3101Row_.C102 = (rowCRZ1601 != null) ? rowCRZ1601.C105 : 0m;

                if (rowKSOZK11.C42 == 0)
                {
                    //他の相続人等への「遺贈」等の内容のみの場合は、計算項目をDBデータモデルの初期値とする

                    CRZ3101Row_.A_C103 = 1;
                    CRZ3101Row_.C103 = (rowCRZ1601 != null) ? rowCRZ1601.C104 : 0m;
                }
                else
                {
                    //修正申告個別情報欄に「他の相続人等への「遺贈」により加算された取得財産価額である旨」のチェックがされている
                    //場合は、計算項目をブランクとする。

                    CRZ3101Row_.A_C103 = 2;
                }
                // For example C101 = 5,000,000, C102 = 1,000,000 and C103 = 500,000 give C104 =
                // 3,500,000. C106 below then takes C105 off C104.
                CRZ3101Row_.C104 = CRZ3101Row_.C101 - CRZ3101Row_.C102 - CRZ3101Row_.C103;

                if (rowKSOZK11.C42 == 0)
                {
                    //他の相続人等への「遺贈」等の内容のみの場合は、計算項目をDBデータモデルの初期値とする

                    CRZ3101Row_.A_C105 = 1;
                    CRZ3101Row_.C105 = (rowCRZ1601 != null) ? rowCRZ1601.C102 : 0m;
                }
                else
                {
                    //修正申告個別情報欄に「他の相続人等への「遺贈」により加算された取得財産価額である旨」のチェックがされている
                    //場合は、計算項目をブランクとする。

                    CRZ3101Row_.A_C105 = 2;
                }

                CRZ3101Row_.C106 = CRZ3101Row_.C104 - CRZ3101Row_.C105;

                // When C153 is non-zero, exactly one of F1, F2 and F3 holds, set by r = C152/C153:
                // F1 for r < 0.5, F2 for 0.5 ≤ r < 0.75, F3 for r ≥ 0.75. For example 600 / 1,000
                // = 0.6 sets F2. When C153 is 0, only F1 is true and F4 (C151/C153 > 0.3) is
                // false.
                CRZ3101Row_.F1 = ((CRZ3101Row_.C153 == 0) ? 1 : (CRZ3101Row_.C152 / CRZ3101Row_.C153) < 0.5m ? 1 : 0) == 1;
                CRZ3101Row_.F2 = ((CRZ3101Row_.C153 == 0) ? 0 : (CRZ3101Row_.C152 / CRZ3101Row_.C153) >= 0.5m && (CRZ3101Row_.C152 / CRZ3101Row_.C153) < 0.75m ? 1 : 0) == 1;
                CRZ3101Row_.F3 = ((CRZ3101Row_.C153 == 0) ? 0 : (CRZ3101Row_.C152 / CRZ3101Row_.C153) >= 0.75m ? 1 : 0) == 1;
                CRZ3101Row_.F4 = ((CRZ3101Row_.C153 == 0) ? 0 : (CRZ3101Row_.C151 / CRZ3101Row_.C153) > 0.3m ? 1 : 0) == 1;
                // The ratios are guarded against C153 = 0 and rounded with digit argument -7.
                // C171–C173 are the three amounts rounded down with argument 3. C181 and C182
                // divide these again, and C181 is filled only when both F4 and F1 hold.
                CRZ3101Row_.C161 = ((CRZ3101Row_.C153 == 0) ? 0m : Lambda.Utility.RoundDown(CRZ3101Row_.C151 / CRZ3101Row_.C153, -7));
                CRZ3101Row_.C162 = ((CRZ3101Row_.C153 == 0) ? 0m : Lambda.Utility.RoundDown(CRZ3101Row_.C152 / CRZ3101Row_.C153, -7));
                CRZ3101Row_.C171 = Lambda.Utility.RoundDown(CRZ3101Row_.C151, 3);
                CRZ3101Row_.C172 = Lambda.Utility.RoundDown(CRZ3101Row_.C152, 3);
                CRZ3101Row_.C173 = Lambda.Utility.RoundDown(CRZ3101Row_.C153, 3);
                CRZ3101Row_.C181 = (CRZ3101Row_.F4 && CRZ3101Row_.F1) ? ((CRZ3101Row_.C173 == 0) ? 0m : Lambda.Utility.RoundUp((CRZ3101Row_.C171 / CRZ3101Row_.C173), -3)) : 0m;
                CRZ3101Row_.C182 = ((CRZ3101Row_.C173 == 0) ? 0m : Lambda.Utility.RoundUp((CRZ3101Row_.C172 / CRZ3101Row_.C173), -3));
                // Only the pair for the set flag is filled: C201/C202 under F3, C203/C204 under
                // F2, C205/C206 under F1. The first is the smaller of C104 times the ratio (C182,
                // or C181 under F1) and C106, after rounding; the second is the rest of C106. For
                // example 3,500,000 × 0.8 = 2,800,000 against C106 = 3,000,000 leaves about
                // 200,000 for the second.
                CRZ3101Row_.C201 = CRZ3101Row_.F3 ? Lambda.Utility.Smallest(Lambda.Utility.RoundUp(Lambda.Utility.RoundDown(CRZ3101Row_.C104 * CRZ3101Row_.C182, 0), 2), Lambda.Utility.RoundDown(CRZ3101Row_.C106, 2)) : 0m;
                CRZ3101Row_.C202 = CRZ3101Row_.F3 ? (CRZ3101Row_.C106 - CRZ3101Row_.C201) : 0m;
                CRZ3101Row_.C203 = CRZ3101Row_.F2 ? Lambda.Utility.Smallest(Lambda.Utility.RoundUp(Lambda.Utility.RoundDown(CRZ3101Row_.C104 * CRZ3101Row_.C182, 0), 2), Lambda.Utility.RoundDown(CRZ3101Row_.C106, 2)) : 0m;
                CRZ3101Row_.C204 = CRZ3101Row_.F2 ? (CRZ3101Row_.C106 - CRZ3101Row_.C203) : 0m;
                CRZ3101Row_.C205 = CRZ3101Row_.F1 ? Lambda.Utility.Smallest(Lambda.Utility.RoundUp(Lambda.Utility.RoundDown(CRZ3101Row_.C104 * CRZ3101Row_.C181, 0), 2), Lambda.Utility.RoundDown(CRZ3101Row_.C106, 2)) : 0m;
                CRZ3101Row_.C206 = CRZ3101Row_.F1 ? (CRZ3101Row_.C106 - CRZ3101Row_.C205) : 0m;

                // Counts C211–C216 keep their entered value up to a cap: 20 and 10 under F3, 15
                // and 10 under F2, 5 and 5 under F1. For example 25 in C211 under F3 becomes 20.
                // Counts whose flag is false are forced to 0 with A_ at 1. The caps bound the slot
                // loops below: 20 slots for the odd-numbered counts and 10 for the even ones.
                if (CRZ3101Row_.F3)
                {
                    CRZ3101Row_.A_C211 = 2;
                    if (CRZ3101Row_.C211 > 20)
                    {
                        CRZ3101Row_.A_C211 = 1;
                        CRZ3101Row_.C211 = 20;
                        CRZ3101Row_.A_C211 = 2;
                    }
                }
                else
                {
                    CRZ3101Row_.A_C211 = 1;
                    CRZ3101Row_.C211 = 0;
                }

                if (CRZ3101Row_.F3)
                {
                    CRZ3101Row_.A_C212 = 2;
                    if (CRZ3101Row_.C212 > 10)
                    {
                        CRZ3101Row_.A_C212 = 1;
                        CRZ3101Row_.C212 = 10;
                        CRZ3101Row_.A_C212 = 2;
                    }
                }
                else
                {
                    CRZ3101Row_.A_C212 = 1;
                    CRZ3101Row_.C212 = 0;
                }

                if (CRZ3101Row_.F2)
                {
                    CRZ3101Row_.A_C213 = 2;
                    if (CRZ3101Row_.C213 > 15)
                    {
                        CRZ3101Row_.A_C213 = 1;
                        CRZ3101Row_.C213 = 15;
                        CRZ3101Row_.A_C213 = 2;
                    }
                }
                else
                {
                    CRZ3101Row_.A_C213 = 1;
                    CRZ3101Row_.C213 = 0;
                }

                if (CRZ3101Row_.F2)
                {
                    CRZ3101Row_.A_C214 = 2;
                    if (CRZ3101Row_.C214 > 10)
                    {
                        CRZ3101Row_.A_C214 = 1;
                        CRZ3101Row_.C214 = 10;
                        CRZ3101Row_.A_C214 = 2;
                    }
                }
                else
                {
                    CRZ3101Row_.A_C214 = 1;
                    CRZ3101Row_.C214 = 0;
                }

                if (CRZ3101Row_.F1)
                {
                    CRZ3101Row_.A_C215 = 2;
                    if (CRZ3101Row_.C215 > 5)
                    {
                        CRZ3101Row_.A_C215 = 1;
                        CRZ3101Row_.C215 = 5;
                        CRZ3101Row_.A_C215 = 2;
                    }
                }
                else
                {
                    CRZ3101Row_.A_C215 = 1;
                    CRZ3101Row_.C215 = 0;
                }

                if (CRZ3101Row_.F1)
                {
                    CRZ3101Row_.A_C216 = 2;
                    if (CRZ3101Row_.C216 > 5)
                    {
                        CRZ3101Row_.A_C216 = 1;
                        CRZ3101Row_.C216 = 5;
                        CRZ3101Row_.A_C216 = 2;
                    }
                }
                else
                {
                    CRZ3101Row_.A_C216 = 1;
                    CRZ3101Row_.C216 = 0;
                }

                // Each rate is scaled by (C200 + 1) / 7.3 while C200 is below 6.3 and used in full
                // otherwise; the two meet at 6.3 because 7.3 / 7.3 = 1. For example C200 = 2.65
                // gives 3.6 × 3.65 / 7.3 = 1.8 before RoundDown with argument -1. C221/C222 serve
                // F3, C223/C224 F2 and C225/C226 F1.
                CRZ3101Row_.C221 = (CRZ3101Row_.C200 < 6.3m) ? Lambda.Utility.RoundDown(3.6m * (CRZ3101Row_.C200 + 1) / 7.3m, -1) : 3.6m;
                CRZ3101Row_.C222 = (CRZ3101Row_.C200 < 6.3m) ? Lambda.Utility.RoundDown(5.4m * (CRZ3101Row_.C200 + 1) / 7.3m, -1) : 5.4m;
                CRZ3101Row_.C223 = (CRZ3101Row_.C200 < 6.3m) ? Lambda.Utility.RoundDown(3.6m * (CRZ3101Row_.C200 + 1) / 7.3m, -1) : 3.6m;
                CRZ3101Row_.C224 = (CRZ3101Row_.C200 < 6.3m) ? Lambda.Utility.RoundDown(5.4m * (CRZ3101Row_.C200 + 1) / 7.3m, -1) : 5.4m;
                CRZ3101Row_.C225 = (CRZ3101Row_.C200 < 6.3m) ? Lambda.Utility.RoundDown(4.8m * (CRZ3101Row_.C200 + 1) / 7.3m, -1) : 4.8m;
                CRZ3101Row_.C226 = (CRZ3101Row_.C200 < 6.3m) ? Lambda.Utility.RoundDown(6m * (CRZ3101Row_.C200 + 1) / 7.3m, -1) : 6m;

                // C832 is filled only when C833 is non-zero. The twenty columns C311 to C691, one
                // per slot, always receive the NowNewNengo value.
                CRZ3101Row_.C832 = (CRZ3101Row_.C833 != 0) ? CalculateCommon.NowNewNengo() : string.Empty;
                CRZ3101Row_.C311 = CalculateCommon.NowNewNengo();
                CRZ3101Row_.C331 = CalculateCommon.NowNewNengo();
                CRZ3101Row_.C351 = CalculateCommon.NowNewNengo();
                CRZ3101Row_.C371 = CalculateCommon.NowNewNengo();
                CRZ3101Row_.C391 = CalculateCommon.NowNewNengo();
                CRZ3101Row_.C411 = CalculateCommon.NowNewNengo();
                CRZ3101Row_.C431 = CalculateCommon.NowNewNengo();
                CRZ3101Row_.C451 = CalculateCommon.NowNewNengo();
                CRZ3101Row_.C471 = CalculateCommon.NowNewNengo();
                CRZ3101Row_.C491 = CalculateCommon.NowNewNengo();
                CRZ3101Row_.C511 = CalculateCommon.NowNewNengo();
                CRZ3101Row_.C531 = CalculateCommon.NowNewNengo();
                CRZ3101Row_.C551 = CalculateCommon.NowNewNengo();
                CRZ3101Row_.C571 = CalculateCommon.NowNewNengo();
                CRZ3101Row_.C591 = CalculateCommon.NowNewNengo();
                CRZ3101Row_.C611 = CalculateCommon.NowNewNengo();
                CRZ3101Row_.C631 = CalculateCommon.NowNewNengo();
                CRZ3101Row_.C651 = CalculateCommon.NowNewNengo();
                CRZ3101Row_.C671 = CalculateCommon.NowNewNengo();
                CRZ3101Row_.C691 = CalculateCommon.NowNewNengo();

                // Taken over all six counts; it decides how many slots of the C312, C313 and C314
                // series are active.
                int iKanseiNoBiggest = SozokuUtility.Biggest(CRZ3101Row_.C211, CRZ3101Row_.C212, CRZ3101Row_.C213, CRZ3101Row_.C214, CRZ3101Row_.C215, CRZ3101Row_.C216);

                #region 自同通算財産額の合計(贈与加算額合計 − 納付すべき相続税額)

                //(１回目)
                //入力時		計画	：「入力可」
                //ﾃﾞﾌｫﾙﾄ		計画	：入力時＋１
                //訂正該当	：（明細に１以上登録あった）　「入力可」　：　（明細に登録なかった）は修正該当なし
                //		既定値	：入力時
                //訂正非該当	：「入力不可」ﾃﾞﾌｫﾙﾄのまま
                //計算時		計画値	：入力時＋１

                if (iKanseiNoBiggest >= 1)
                {
                    // Slot 1 is active when the count is at least 1. An A_ flag of 3 leaves the
                    // stored value alone; otherwise the flag becomes 4 and the value becomes C833
                    // + 1. With no active slot, the flag is 1 and the value 0.
                    CRZ3101Row_.A_C312 = ((CRZ3101Row_.A_C312 != 3) ? (byte)4 : CRZ3101Row_.A_C312);
                    CRZ3101Row_.C312 = (CRZ3101Row_.A_C312 != 3) ? CRZ3101Row_.C833 + 1 : CRZ3101Row_.C312;
                }
                else
                {
                    CRZ3101Row_.A_C312 = 1;
                    CRZ3101Row_.C312 = 0;
                }

                //(２ー１１回目)
                //入力時		計画	：「入力可」
                //ﾃﾞﾌｫﾙﾄ		計画	：直近の該当値＋１
                //訂正該当	：（明細に１以上登録あった後）　「入力可」：　（明細に登録なかった）は修正該当なし
                //		既定値	：ﾃﾞﾌｫﾙﾄ（計画）
                //　訂正非該当	：初期値（ブランク）
                //計算時		計画値	：直近の該当値＋１

                for (int point = 0; point <= 18; point++)
                {
                    // Slot k + 2 sits at column 332 + 20k and is active for k ≤ count − 2, so a
                    // count of 3 activates k = 0 and 1. Each active slot not flagged 3 takes the
                    // previous slot plus 1: C833 = 5 gives C312 = 6, C332 = 7 and C352 = 8. A slot
                    // flagged 3 keeps its value, and the next slot continues from it.
                    if (((point >= 0) && (point <= (iKanseiNoBiggest - 2))))
                    {
                        if ((byte)CRZ3101Row_[string.Format("A_C{0}", 332 + 20 * point)] != 3)
                        {
                            CRZ3101Row_[string.Format("A_C{0}", 332 + 20 * point)] = (byte)4;
                            CRZ3101Row_[string.Format("C{0}", 332 + 20 * point)] = (int)CRZ3101Row_[string.Format("C{0}", 312 + 20 * point)] + 1;
                        }
                    }
                    else
                    {
                        CRZ3101Row_[string.Format("A_C{0}", 332 + 20 * point)] = (byte)1;
                        CRZ3101Row_[string.Format("C{0}", 332 + 20 * point)] = 0;
                    }
                }

                #endregion

                #region 贈与時の時価

                //(１回目)
                //入力時		計画	：「入力可」
                //ﾃﾞﾌｫﾙﾄ		計画	：直近の該当値
                //        既定値	：直近の該当値
                //訂正該当	：（明細に１以上登録あった）　「入力可」　：　（明細に登録なかった）　「入力可」
                //訂正非該当	：「入力不可」
                //計算時		計画値	：直近の該当値
                if (iKanseiNoBiggest >= 1)
                {
                    CRZ3101Row_.A_C313 = ((CRZ3101Row_.A_C313 != 3) ? (byte)4 : CRZ3101Row_.A_C313);
                    CRZ3101Row_.C313 = (CRZ3101Row_.A_C313 != 3) ? CRZ3101Row_.C834 : CRZ3101Row_.C313;
                }
                else
                {
                    CRZ3101Row_.A_C313 = 1;
                    CRZ3101Row_.C313 = 0;
                }

                //(２ー１１回目)
                //入力時		計画	：「入力可」
                //ﾃﾞﾌｫﾙﾄ		計画	：直近の該当値
                //訂正該当	：（明細に１以上登録あった後）　「入力可」：　（明細に登録なかった）は修正該当
                //　　　　　　　その他間伐値	：「入力不可」
                //　訂正非該当	：初期値（ブランク）
                //計算時		計画値	：直近の該当値
                for (int point = 0; point <= 18; point++)
                {
                    // Same activation rule as the C332 series, but each active slot copies the
                    // previous one unchanged, so without 3-flags every active slot equals C313,
                    // which came from C834.
                    if (((point >= 0) && (point <= (iKanseiNoBiggest - 2))))
                    {
                        if ((byte)CRZ3101Row_[string.Format("A_C{0}", 333 + 20 * point)] != 3)
                        {
                            CRZ3101Row_[string.Format("A_C{0}", 333 + 20 * point)] = (byte)4;
                            CRZ3101Row_[string.Format("C{0}", 333 + 20 * point)] = (int)CRZ3101Row_[string.Format("C{0}", 313 + 20 * point)];
                        }
                    }
                    else
                    {
                        CRZ3101Row_[string.Format("A_C{0}", 333 + 20 * point)] = (byte)1;
                        CRZ3101Row_[string.Format("C{0}", 333 + 20 * point)] = 0;
                    }
                }

                #endregion

                #region 贈与時の時価

                //(１回目)
                //入力時		計画	：「入力可」
                //ﾃﾞﾌｫﾙﾄ		計画	：直近の該当値
                //        既定値	：直近の該当値
                //訂正該当	：（明細に１以上登録あった）　「入力可」　：　（明細に登録なかった）　「入力可」
                //訂正非該当	：「入力不可」
                //計算時		計画値	：直近の該当値
                if (iKanseiNoBiggest >= 1)
                {
                    CRZ3101Row_.A_C314 = ((CRZ3101Row_.A_C314 != 3) ? (byte)4 : CRZ3101Row_.A_C314);
                    CRZ3101Row_.C314 = (CRZ3101Row_.A_C314 != 3) ? CRZ3101Row_.C835 : CRZ3101Row_.C314;
                }
                else
                {
                    CRZ3101Row_.A_C314 = 1;
                    CRZ3101Row_.C314 = 0;
                }

                //(２ー１１回目)
                //入力時		計画	：「入力可」
                //ﾃﾞﾌｫﾙﾄ		計画	：直近の該当値
                //訂正該当	：（明細に１以上登録あった後）　「入力可」：　（明細に登録なかった）は修正該当
                //　　　　　　　その他間伐値	：「入力不可」
                //　訂正非該当	：初期値（ブランク）
                //計算時		計画値	：直近の該当値
                for (int point = 0; point <= 18; point++)
                {
                    // Same scheme again for the C314 series, seeded from C835.
                    if (((point >= 0) && (point <= (iKanseiNoBiggest - 2))))
                    {
                        if ((byte)CRZ3101Row_[string.Format("A_C{0}", 334 + 20 * point)] != 3)
                        {
                            CRZ3101Row_[string.Format("A_C{0}", 334 + 20 * point)] = (byte)4;
                            CRZ3101Row_[string.Format("C{0}", 334 + 20 * point)] = (int)CRZ3101Row_[string.Format("C{0}", 314 + 20 * point)];
                        }
                    }
                    else
                    {
                        CRZ3101Row_[string.Format("A_C{0}", 334 + 20 * point)] = (byte)1;
                        CRZ3101Row_[string.Format("C{0}", 334 + 20 * point)] = 0;
                    }
                }

                #endregion

                #region 贈与加算価額

                //合計 = 贈与加算額合計 − 配偶者贈与 − 相続時精算課税の配偶者特別控除額
                CRZ3101Row_.C715 = CRZ3101Row_.C201 + CRZ3101Row_.C203 + CRZ3101Row_.C205; 	//贈与加算額合計
                // With only one band pair non-zero, C715 and C716 hold the first and second
                // amounts of the active band.
                CRZ3101Row_.C716 = CRZ3101Row_.C202 + CRZ3101Row_.C204 + CRZ3101Row_.C206; 	//配偶者に係る贈与
                CRZ3101Row_.C717 = CRZ3101Row_.C106; 	//相続時精算課税分の配偶者控除額

                // The first amount series is sized by the odd-numbered counts C211, C213 and C215
                // only, at most 20 slots; the even-numbered counts size the second series below.
                iKanseiNoBiggest = SozokuUtility.Biggest(CRZ3101Row_.C211, CRZ3101Row_.C213, CRZ3101Row_.C215);
                //(１回目)
                for (int point = 0; point <= 18; point++)
                {
                    if (((point >= 0) && (point <= (iKanseiNoBiggest - 2))))
                    {
                        // Slots 2 to count each get C715 / count rounded down with argument 3.
                        // Slot 1 (C315) takes whatever those shares leave, so the slots always add
                        // back to C715. For example C715 = 1,000 and a count of 3 give slots 2 and
                        // 3 a third each, with the rounding remainder in C315. Inactive slots are
                        // zeroed so that old values do not enter the sum.
                        CRZ3101Row_[string.Format("C{0}", 335 + 20 * point)] = (iKanseiNoBiggest == 0) ? 0m : Lambda.Utility.RoundDown(CRZ3101Row_.C715 / iKanseiNoBiggest, 3);
                    }
                    else
                    {
                        CRZ3101Row_[string.Format("C{0}", 335 + 20 * point)] = 0;
                    }
                    decSUM_MokuSekinin += (decimal)CRZ3101Row_[string.Format("C{0}", 335 + 20 * point)];
                }

                CRZ3101Row_.C315 = CRZ3101Row_.C715 - decSUM_MokuSekinin; 	//左記の者以外

                //(２～１１回目)
                iKanseiNoBiggest = SozokuUtility.Biggest(CRZ3101Row_.C212, CRZ3101Row_.C214, CRZ3101Row_.C216);

                // Second series: C316 plus up to nine slots at 336 + 20k, split from C716 the same
                // way.
                for (int point = 0; point <= 8; point++)
                {
                    if (((point >= 0) && (point <= (iKanseiNoBiggest - 2))))
                    {
                        CRZ3101Row_[string.Format("C{0}", 336 + 20 * point)] = (iKanseiNoBiggest == 0) ? 0m : Lambda.Utility.RoundDown(CRZ3101Row_.C716 / iKanseiNoBiggest, 3);
                    }
                    else
                    {
                        CRZ3101Row_[string.Format("C{0}", 336 + 20 * point)] = 0;
                    }
                    decD += (decimal)CRZ3101Row_[string.Format("C{0}", 336 + 20 * point)];
                }

                CRZ3101Row_.C316 = CRZ3101Row_.C716 - decD; 	//左記の者以外

                #endregion

                #region 加算額資格者、左記以外

                // Slots 1–10 add both series into their C317-type total. Slots 11–20 have no
                // second-series column, so their total at C517 + 20k is a copy of C515 + 20k.
                for (int point = 0; point <= 9; point++)
                {
                    CRZ3101Row_[string.Format("C{0}", 317 + 20 * point)] = (decimal)CRZ3101Row_[string.Format("C{0}", 315 + 20 * point)] + (decimal)CRZ3101Row_[string.Format("C{0}", 316 + 20 * point)]; 	//贈与加算額の合計
                    CRZ3101Row_[string.Format("C{0}", 517 + 20 * point)] = CRZ3101Row_[string.Format("C{0}", 515 + 20 * point)]; 	//贈与年分
                }
                #endregion

                #region 税率適用:3000万円以内、2500万超〜3000万円以内

                // Slot 1 is taxed on the active band's whole first amount, rounded down with
                // argument 4, times its rate taken as a percentage, then rounded down with
                // argument 0. For example 2,800,000 × 1.8 / 100 = 50,400 before rounding.
                CRZ3101Row_.C321 = (CRZ3101Row_.F3) ? Lambda.Utility.RoundDown(CRZ3101Row_.C201, 4) * CRZ3101Row_.C221 / 100
                : (CRZ3101Row_.F2) ? Lambda.Utility.RoundDown(CRZ3101Row_.C203, 4) * CRZ3101Row_.C223 / 100
                : (CRZ3101Row_.F1) ? Lambda.Utility.RoundDown(CRZ3101Row_.C205, 4) * CRZ3101Row_.C225 / 100
                : 0m;
                CRZ3101Row_.C321 = Lambda.Utility.RoundDown(CRZ3101Row_.C321, 0);

                // Later slots are taxed on what remains after subtracting all earlier slots'
                // shares. decC first picks up C315, so under F3 slot 2 (C341) uses C201 − C315,
                // slot 3 uses C201 − C315 − C335, and so on.
                for (int point = 0; point <= 18; point++)
                {
                    decC += (decimal)CRZ3101Row_[string.Format("C{0}", 315 + 20 * point)];
                    if (CRZ3101Row_.F3)
                    {
                        CRZ3101Row_[string.Format("C{0}", 341 + 20 * point)] = Lambda.Utility.RoundDown((CRZ3101Row_.C201 - decC), 4) * CRZ3101Row_.C221 / 100;
                    }
                    else if (CRZ3101Row_.F2)
                    {
                        CRZ3101Row_[string.Format("C{0}", 341 + 20 * point)] = Lambda.Utility.RoundDown((CRZ3101Row_.C203 - decC), 4) * CRZ3101Row_.C223 / 100;
                    }
                    else if (CRZ3101Row_.F1)
                    {
                        CRZ3101Row_[string.Format("C{0}", 341 + 20 * point)] = Lambda.Utility.RoundDown((CRZ3101Row_.C205 - decC), 4) * CRZ3101Row_.C225 / 100;
                    }
                    else
                    {
                        CRZ3101Row_[string.Format("C{0}", 341 + 20 * point)] = 0;
                    }
                    CRZ3101Row_[string.Format("C{0}", 341 + 20 * point)] = Lambda.Utility.RoundDown((decimal)CRZ3101Row_[string.Format("C{0}", 341 + 20 * point)], 0);
                }
                #endregion

                #region 税率適用:その他

                CRZ3101Row_.C322 = (CRZ3101Row_.F3) ? Lambda.Utility.RoundDown(CRZ3101Row_.C202, 4) * CRZ3101Row_.C222 / 100
                    : (CRZ3101Row_.F2) ? Lambda.Utility.RoundDown(CRZ3101Row_.C204, 4) * CRZ3101Row_.C224 / 100
                    : (CRZ3101Row_.F1) ? Lambda.Utility.RoundDown(CRZ3101Row_.C206, 4) * CRZ3101Row_.C226 / 100
                    : 0m;
                CRZ3101Row_.C322 = Lambda.Utility.RoundDown(CRZ3101Row_.C322, 0);

                // Reset so that the second series subtracts only its own earlier shares (C316,
                // C336, …) from C202, C204 or C206.
                decC = 0;
                for (int point = 0; point <= 8; point++)
                {
                    decC += (decimal)CRZ3101Row_[string.Format("C{0}", 316 + 20 * point)];
                    if (CRZ3101Row_.F3)
                    {
                        CRZ3101Row_[string.Format("C{0}", 342 + 20 * point)] = Lambda.Utility.RoundDown((CRZ3101Row_.C202 - decC), 4) * CRZ3101Row_.C222 / 100;
                    }
                    else if (CRZ3101Row_.F2)
                    {
                        CRZ3101Row_[string.Format("C{0}", 342 + 20 * point)] = Lambda.Utility.RoundDown((CRZ3101Row_.C204 - decC), 4) * CRZ3101Row_.C224 / 100;
                    }
                    else if (CRZ3101Row_.F1)
                    {
                        CRZ3101Row_[string.Format("C{0}", 342 + 20 * point)] = Lambda.Utility.RoundDown((CRZ3101Row_.C206 - decC), 4) * CRZ3101Row_.C226 / 100;
                    }
                    else
                    {
                        CRZ3101Row_[string.Format("C{0}", 342 + 20 * point)] = 0;
                    }
                    CRZ3101Row_[string.Format("C{0}", 342 + 20 * point)] = Lambda.Utility.RoundDown((decimal)CRZ3101Row_[string.Format("C{0}", 342 + 20 * point)], 0);
                }
                #endregion

                #region 加添区分資格、左記以外

                // A slot's combined tax below 1,000 becomes 0; otherwise it is rounded down with
                // argument 2. Slots 11–20 use only their first-series tax at C521 + 20k. For
                // example 700 + 250 = 950 gives 0, while 700 + 400 = 1,100 is kept.
                for (int point = 0; point <= 9; point++)
                {
                    CRZ3101Row_[string.Format("C{0}", 323 + 20 * point)] = ((((decimal)CRZ3101Row_[string.Format("C{0}", 321 + 20 * point)]) + ((decimal)CRZ3101Row_[string.Format("C{0}", 322 + 20 * point)])) < 1000m) ? 0m : Lambda.Utility.RoundDown(((decimal)CRZ3101Row_[string.Format("C{0}", 321 + 20 * point)]) + ((decimal)CRZ3101Row_[string.Format("C{0}", 322 + 20 * point)]), 2);
                    CRZ3101Row_[string.Format("C{0}", 523 + 20 * point)] = (((decimal)CRZ3101Row_[string.Format("C{0}", 521 + 20 * point)]) < 1000m) ? 0m : Lambda.Utility.RoundDown((decimal)CRZ3101Row_[string.Format("C{0}", 521 + 20 * point)], 2);
                }

                //上記に記載した贈与の年月（一番最近）
                //贈与の年月、加算額の合計、上記の者以外
                decimal iSUM_Kansei = 0;
                decimal iSUM_Kanjou = 0;
                // Each of the 20 slots gets amount plus tax at C324 + 20k. Slot 1 is left
                // unrounded and the others are rounded down with argument 2. The tax and total
                // columns are summed into C723 and C724.
                for (int point = 0; point <= 19; point++)
                {
                    if (point == 0)
                    {
                        CRZ3101Row_[string.Format("C{0}", 324 + 20 * point)] = ((decimal)CRZ3101Row_[string.Format("C{0}", 317 + 20 * point)]) + ((decimal)CRZ3101Row_[string.Format("C{0}", 323 + 20 * point)]);
                    }
                    else
                    {
                        CRZ3101Row_[string.Format("C{0}", 324 + 20 * point)] = Lambda.Utility.RoundDown(((decimal)CRZ3101Row_[string.Format("C{0}", 317 + 20 * point)]) + ((decimal)CRZ3101Row_[string.Format("C{0}", 323 + 20 * point)]), 2);
                    }
                    iSUM_Kansei += (decimal)CRZ3101Row_[string.Format("C{0}", 323 + 20 * point)];
                    iSUM_Kanjou += (decimal)CRZ3101Row_[string.Format("C{0}", 324 + 20 * point)];
                }

                CRZ3101Row_.C723 = iSUM_Kansei;
                CRZ3101Row_.C724 = iSUM_Kanjou;
                // Address, name and date-part values come from the X_ DataManager keys: the text
                // keys through .S, and the year, month and day through .I.
                CRZ3101Row_.C802 = D["X_HISOZOKUNINADR1"].S;
                CRZ3101Row_.C803 = D["X_HISOZOKUNINADR2"].S;
                CRZ3101Row_.C804 = D["X_HISOZOKUNINNM"].S;
                CRZ3101Row_.C812 = D["X_SOZOKUDAYera"].S;
                CRZ3101Row_.C813 = D["X_SOZOKUDAYyy"].I;
                CRZ3101Row_.C814 = D["X_SOZOKUDAYmm"].I;
                CRZ3101Row_.C815 = D["X_SOZOKUDAYdd"].I;
                #endregion

                #region 訂正履歴情報

                // As with C832, each field is filled only when its paired column is non-zero and
                // emptied otherwise.
                CRZ3101Row_.C822 = (CRZ3101Row_.C823 != 0) ? CalculateCommon.NowNewNengo() : string.Empty;
                CRZ3101Row_.C852 = (CRZ3101Row_.C853 != 0) ? CalculateCommon.NowNewNengo() : string.Empty;
                #endregion
            }
            catch (Exception excp)
            {
                throw excp;
            }
        }

        /// <summary>
        /// デフォルト明細を作成
        /// </summary>
        /// <param name="D"></param>
        private void MakeDefult(Lambda.DataManager D)
        {
            // Brings CRZ3101 in line with the KSOZK11 rows that have C1 <> 0 and C41 = 0. Rows for
            // other C2 values are deleted first. Then each qualifying KSOZK11 row with no CRZ3101
            // row for its C2 gets a new one. Existing rows are not touched here, so their entered
            // values remain; RowCalculate refreshes them afterwards.
            object objB = null;

            DataRow[] rows = null;
            DB.KSOZK11Row row = null;
            DB.CRZ3101DataTable rowTable = null;
            DB.CRZ3101Row rowCRZ3101 = null;

            try
            {
                rowTable = ((DB)D.T).CRZ3101;

                //ユーザー入力内容をクリア
                ClearUserMeisai(D);

                #region 計画基本事項で相続発生＝>「V」の相続人毎に対応したレコードを用意する為、計画基本事項レコード単位で回す

                rows = D.T.Tables["KSOZK11"].Select("C1<>0 AND C41=0", "C1");
                foreach (DataRow rowLoop in rows)
                {
                    row = rowLoop as DB.KSOZK11Row;

                    rowCRZ3101 = CalculateCommon.IsCRZ3101Row(D, row.C2);
                    if (rowCRZ3101 == null)
                    {
                        rowCRZ3101 = rowTable.NewCRZ3101Row();
                        // Numbering continues after the current maximum, including rows added
                        // earlier in this loop. On an empty table MAX gives DBNull and numbering
                        // starts at 1. For example, existing values 1 and 2 give the new row 3.
                        objB = D.T.Tables["CRZ3101"].Compute("MAX(VIEWIDX)", string.Empty);
                        rowCRZ3101.VIEWIDX = (objB is DBNull) ? 1 : ((int)objB) + 1;
                        rowCRZ3101.C1 = row.C1;
                        rowCRZ3101.C2 = row.C2;
                        rowCRZ3101.C10 = row.C10;
                        rowCRZ3101.C11 = row.C11;
                        rowCRZ3101.C16 = row.C16;
                        rowCRZ3101.C17 = row.C17;
                        rowCRZ3101.C18 = row.C18;
                        rowCRZ3101.C19 = row.C19;
                        rowCRZ3101.C20 = row.C20;
                        rowCRZ3101.C21 = row.C21;
                        rowCRZ3101.C22 = row.C22;
                        rowCRZ3101.C23 = row.C23;
                        rowCRZ3101.C24 = row.C24;
                        rowCRZ3101.C32 = CalculateCommon.NowNewNengo();
                        // C33–C35 start at 0; other columns not set here keep the typed table's
                        // defaults.
                        rowCRZ3101.C33 = 0;
                        rowCRZ3101.C34 = 0;
                        rowCRZ3101.C35 = 0;

                        rowTable.AddCRZ3101Row(rowCRZ3101);
                    }
                }
                #endregion
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// ユーザー入力内容をクリア
        /// </summary>
        /// <param name="D"></param>
        private void ClearUserMeisai(Lambda.DataManager D)
        {
            // Joins a condition for every qualifying C2 into one filter; for example, C2 values 3
            // and 5 give "C2<>3 AND C2<>5". The filter goes to CalculateDefault.DeleteInitDBRows
            // with the table name. The KSOZK11 filter must match the one in MakeDefult, or rows
            // created there would be deleted on the next run. With no qualifying KSOZK11 row, the
            // filter stays empty.
            const string iHISOZOKUBYO = "CRZ3101";
            string strWhere = string.Empty;

            DataRow[] rows = null;
            DB.KSOZK11Row row = null;

            try
            {
                #region 計画基本事項で相続発生＝>「V」の相続人毎に対応したレコードを削除

                //上記で取得した相続人以外を削除する
                rows = D.T.Tables["KSOZK11"].Select("C1<>0 AND C41=0", "C1");
                foreach (DataRow rowLoop in rows)
                {
                    row = rowLoop as DB.KSOZK11Row;

                    strWhere += (strWhere == string.Empty) ? ("C2<>" + row.C2) : (" AND " + "C2<>" + row.C2);
                }
                CalculateDefault.DeleteInitDBRows(D, iHISOZOKUBYO, strWhere);

                #endregion
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        #endregion
    }
}
