/*
 * Recalculates the S082 summary and detail rows in the DataManager's DataSet for each person row
 * in KSOZK11, choosing one of two table sets by whether X_SHINKOKUKUBUN equals 確定. Calculate first
 * rebuilds the header rows through MakeDefult_Kakutei or MakeDefult_Syusei, which call
 * ClearUserMeisai to drop headers for persons no longer in the KSOZK11 C40=0 set. It then walks
 * the headers in C10 order and passes each header's C11 to RowCalculate_Kakutei or
 * RowCalculate_Syusei. Each row calculation derives amounts from the S010/S030 and S082F* tables,
 * spreads them over S082002 rows for the KSOZK11 rows with F2 true, and rebuilds disaster detail
 * rows from S082A01. The 確定 path writes S082001 and S082003; the other path writes S082S01 and
 * S082S02, caps C341 by C1341, carries user entries across the rebuild through StrS082S02, and
 * stores the C2xxx difference columns.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;

using Hand.Fendevio.Lambda;
using static Hand.Fendevio.Sozok29.DB;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 会期中プログラムの計算処理部品クラス
    /// </summary>
    public class CalculateS08200 : ICalculate
    {

        #region ICalculate メンバー

        /// <summary>
        /// フォーム名
        /// </summary>
        public string FormName
        {
            // The value is fixed and does not depend on the DataManager contents.
            get { return "S08200"; }
        }

        /// <summary>
        /// 初期処理
        /// </summary>
        /// <param name="D"></param>
        public void Calculate(DataManager D, EventArgs eventArgs_)
        {
            // Rows is read only after the header table has been rebuilt, so the keys passed to the
            // row calculations come from the rebuilt header set.
            System.Data.DataRow[] Rows = null;

            try
            {
                // The 確定 branch works on S082001 and S082003, and the other branch on S082S01 and
                // S082S02. The comparison passed to MakeDefult_* is true in the first branch and
                // false in the second, and this tells ClearUserMeisai which header table to prune.
                if (D["X_SHINKOKUKUBUN"].S == "確定")
                {
                    // 集計表初期化
                    this.MakeDefult_Kakutei(D, D["X_SHINKOKUKUBUN"].S == "確定");
                    // An empty filter makes Select return every header row, sorted by C10. Each
                    // header's C11 value is passed as Key_, which is also the value
                    // MakeDefult_Kakutei copied from the person's C2.
                    Rows = D.T.Tables[S082001Row.TABLE_NAME].Select(string.Empty, "C10");
                    for (int intLoop = 0; intLoop < Rows.Length; intLoop++)
                        this.RowCalculate_Kakutei(D, eventArgs_, (int)Rows[intLoop][S082001Row.C_S082001_C11]);
                }
                else
                {
                    this.MakeDefult_Syusei(D, D["X_SHINKOKUKUBUN"].S == "確定");
                    // This is the counterpart of the 確定 loop, over S082S01 headers in C10 order,
                    // each passing its C11 as Key_.
                    Rows = D.T.Tables[S082S01Row.TABLE_NAME].Select(string.Empty, "C10");
                    for (int intLoop = 0; intLoop < Rows.Length; intLoop++)
                        this.RowCalculate_Syusei(D, eventArgs_, (int)Rows[intLoop][S082S01Row.C_S082S01_C11]);
                }

            }
            catch (System.Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// 行セルの計算
        /// </summary>
        /// <param name="D"></param>
        public void RowCalculate_Kakutei(DataManager D, EventArgs eventArgs_, int Key_)
        {
            object Obj = null;
            bool IsC39 = false;
            int SaigaiCount = 0;
            int SaigaiCount_F2 = 0;
            // Oo and Ot total the per-row C114 and C116 tax results of the S082002 split below.
            // SUMC101 totals the C101 shares of the rebuilt disaster detail rows.
            decimal Oo = 0;
            decimal Ot = 0;
            decimal SUMC101 = 0;

            DataRow[] Rows = null;

            // 基幹系
            KSOZK11Row KSOZK11Row = null;
            KSOZK11Row KSOZK11Row_ = null;

            // P1
            S082A01Row S082A01Row = null;
            S010001Row S01000Row = null;

            S082001Row S082001Row = null;
            S082002Row S082002Row = null;
            S030001Row S03000Row = null;

            try
            {
                // 前計算処理
                KSOZK11Row = CalculateCommon.IsKSOZK11Row(D, Key_);
                // Every lookup uses the header's C11 as Key_. S03000Row may stay null, and it is
                // only read behind a null check when C103 is set.
                S01000Row = CalculateCommon.IsS010001Row(D, Key_);
                S082001Row = CalculateCommon.IsS082001Row(D, Key_);
                S03000Row = CalculateCommon.IsS030001Row(D, Key_);

                // If the person row, the header or the S010001 row is missing, nothing is written,
                // so the header keeps whatever MakeDefult_Kakutei left in it.
                if (KSOZK11Row == null || S082001Row == null || S01000Row == null)
                    return;

                // IsC39 becomes true when at least one row in the whole KSOZK11 table has C39=0,
                // not only the current person's row. It chooses S030001 over S010001 for C103, and
                // it also chooses the table used inside IsC121.
                Obj = D.T.Tables[KSOZK11Row.TABLE_NAME].Compute("COUNT(" + KSOZK11Row.C_KSOZK11_VIEWIDX + ")", "C39=0");
                IsC39 = (Obj is DBNull ? 0 : (int)Obj == 0 ? 0 : 1) == 1;

                Obj = D.T.Tables[KSOZK11Row.TABLE_NAME].Compute("COUNT(" + KSOZK11Row.C_KSOZK11_VIEWIDX + ")", "F2=true");
                if (Obj is DBNull == false)
                    SaigaiCount_F2 = (int)Obj;

                // P1
                S082001Row.C10 = KSOZK11Row.C1;
                S082001Row.C12 = KSOZK11Row.C11;
                // An A_C101 of 3 keeps the stored C101. Any other flag replaces it with IsC101,
                // the S082F11, S082F21 and S082F31 C206 total for this person's C11.
                if (S082001Row.A_C101 != 3)
                {

                    S082001Row.C101 = this.IsC101(D, S082001Row.C11);
                }
                S082001Row.C102 = S01000Row.C103;

                if (IsC39)
                {
                    S082001Row.C103 = (S03000Row != null) ? S03000Row.C101 + S03000Row.C102 : 0;
                }
                else
                {
                    S082001Row.C103 = (S01000Row != null) ? S01000Row.C101 + S01000Row.C102 : 0;
                }

                // C104 cannot go below zero. For example, C101=1000, C102=200 and C103=1500 give
                // -300, which is stored as 0, so C111 below keeps the full 1000.
                S082001Row.C104 = Utility.NegativeToZero(S082001Row.C101 + S082001Row.C102 - S082001Row.C103);

                // C111 is C101 less C104, passed through Utility.RoundDown with 3 and clamped at
                // zero. C112 takes 20 percent of it, so C111=1000 gives C112=200 before rounding.
                S082001Row.C111 = Utility.NegativeToZero(Utility.RoundDown(S082001Row.C101 - S082001Row.C104, 3));
                S082001Row.C112 = Utility.RoundDown(S082001Row.C111 * 0.2M, 3);

                // C121 sums C106 over the other persons' rows, and IsC39 decides whether S030001
                // or S010001 is read.
                S082001Row.C121 = IsC121(D, S082001Row.C11, IsC39, true);
                // The S02000_T_1_2_4 entry is multiplied by 10000 before it is subtracted from
                // both C131 and C132.
                S082001Row.C122 = D["S02000_T_1_2_4"].C * 10000;
                // C131 and C132 share the same C121 and C122 and differ only in whether they start
                // from C111 or C112. Both are clamped at zero.
                S082001Row.C131 = Utility.NegativeToZero(S082001Row.C111 + S082001Row.C121 - S082001Row.C122);
                S082001Row.C132 = Utility.NegativeToZero(S082001Row.C112 + S082001Row.C121 - S082001Row.C122);

                // Only KSOZK11 rows with a nonzero C1 and F2 true share the amount, taken in C1
                // order. The loop index plus one becomes the S082002 C5 key, so the first sharing
                // row fills C5=1.
                Rows = D.T.Tables[KSOZK11Row.TABLE_NAME].Select(KSOZK11Row.C_KSOZK11_C1 + "<>0 AND " + KSOZK11Row.C_KSOZK11_F2 + "=true", KSOZK11Row.C_KSOZK11_C1);
                // With no sharing rows, the whole C131 and C132 go into the single S082002 row
                // with C5=1, and its two tax results become Oo and Ot directly.
                if (Rows.Length == 0)
                {
                    S082002Row = this.IsS082002Row(D, S082001Row.C1, 1);
                    S082002Row.C113 = S082001Row.C131;
                    // SozokCommonCls.基となる税額一般 receives the amount together with the X_SOZOKUDAYyy
                    // year value, and its result is the figure that Oo and Ot total.
                    S082002Row.C114 = SozokCommonCls.基となる税額一般(S082002Row.C113, D["X_SOZOKUDAYyy"].I);
                    S082002Row.C115 = S082001Row.C132;
                    S082002Row.C116 = SozokCommonCls.基となる税額一般(S082002Row.C115, D["X_SOZOKUDAYyy"].I);
                    Oo = S082002Row.C114;
                    Ot = S082002Row.C116;
                }
                else
                {
                    for (int Loop = 0; Loop < Rows.Length; Loop++)
                    {
                        KSOZK11Row_ = Rows[Loop] as KSOZK11Row;
                        // IsS082002Row returns the existing row for this C1 and C5 or adds one.
                        // This means more sharing rows than the 15 created by MakeDefult_Kakutei
                        // still get their own rows.
                        S082002Row = this.IsS082002Row(D, S082001Row.C1, Loop + 1);

                        S082002Row.C102 = KSOZK11Row_.C2;
                        S082002Row.C101 = KSOZK11Row_.C1;
                        S082002Row.C103 = KSOZK11Row_.C11;
                        S082002Row.C5 = Loop + 1;
                        S082002Row.C111 = KSOZK11Row_.C30;
                        S082002Row.C112 = KSOZK11Row_.C31;
                        // Each row's share is C131 times C30 divided by C31, and a zero C31 gives
                        // 0 instead of dividing. For example, C131=9000, C30=1 and C31=3 give 3000
                        // before RoundDown with 3.
                        S082002Row.C113 = S082002Row.C112 == 0 ? 0 : Utility.RoundDown(S082001Row.C131 * S082002Row.C111 / S082002Row.C112, 3);
                        S082002Row.C114 = SozokCommonCls.基となる税額一般(S082002Row.C113, D["X_SOZOKUDAYyy"].I);
                        // C115 splits C132 by the same C30/C31 ratio, so both columns of a row use
                        // one share.
                        S082002Row.C115 = S082002Row.C112 == 0 ? 0 : Utility.RoundDown(S082001Row.C132 * S082002Row.C111 / S082002Row.C112, 3);
                        S082002Row.C116 = SozokCommonCls.基となる税額一般(S082002Row.C115, D["X_SOZOKUDAYyy"].I);
                        // Oo and Ot add up the tax of every sharing row, and they are rounded into
                        // C201 and C202 only after the loop.
                        Oo = Oo + S082002Row.C114;
                        Ot = Ot + S082002Row.C116;

                    }
                }

                // Oo and Ot pass through Utility.RoundDown with 2 into C201 and C202, which C311
                // and C321 then prorate.
                S082001Row.C201 = Utility.RoundDown(Oo, 2);
                S082001Row.C202 = Utility.RoundDown(Ot, 2);


                //P2
                S082001Row.C301 = S01000Row.C311 + S01000Row.C501 - S01000Row.C301;
                // C311 prorates C201 by C111 against the sum of C111 and C121, guarded against a
                // zero sum. For example, C201=600, C111=2000 and C121=1000 give 400. C301, set
                // just above, is the S010001 C311 plus C501 less C301 and is not clamped.
                S082001Row.C311 = S082001Row.C111 + S082001Row.C121 == 0 ? 0 : Utility.RoundDown(S082001Row.C201 * S082001Row.C111 / (S082001Row.C111 + S082001Row.C121), 0);
                // C312 adds 20 percent of C311 only when the person's C36 is 0; otherwise it is 0.
                S082001Row.C312 = KSOZK11Row != null ? (KSOZK11Row.C36 == 0 ? Utility.RoundDown(S082001Row.C311 * 0.2M, 0) : 0) : 0;
                // C313 and C323 subtract the S010001 C301 amount and are clamped at zero. C321 and
                // C322 repeat the C311 and C312 steps using C202 and C112.
                S082001Row.C313 = Utility.NegativeToZero(S082001Row.C311 + S082001Row.C312 - S01000Row.C301);
                S082001Row.C321 = S082001Row.C112 + S082001Row.C121 == 0 ? 0 : Utility.RoundDown(S082001Row.C202 * S082001Row.C112 / (S082001Row.C112 + S082001Row.C121), 0);
                S082001Row.C322 = KSOZK11Row.C36 == 0 ? Utility.RoundDown(S082001Row.C321 * 0.2M, 0) : 0;
                S082001Row.C323 = Utility.NegativeToZero(S082001Row.C321 + S082001Row.C322 - S01000Row.C301);
                // C331 is the S010001 C205 + C206 + C211 less its C301, clamped at zero.
                S082001Row.C331 = Utility.NegativeToZero(S01000Row.C205 + S01000Row.C206 + S01000Row.C211 - S01000Row.C301);
                // C332 is C301 + C313 - C323 - C331, clamped at zero. C341 then takes C313 - C323
                // - C332, also clamped, and becomes the amount spread over the disaster details.
                S082001Row.C332 = Utility.NegativeToZero(S082001Row.C301 + S082001Row.C313 - S082001Row.C323 - S082001Row.C331);
                S082001Row.C341 = Utility.NegativeToZero(S082001Row.C313 - S082001Row.C323 - S082001Row.C332);

                //計算1
                CalculateDefault.DeleteInitDBRows(D, "S082003", "C1=" + S082001Row.C1.ToString());
                // The S082003 rows for this header's C1 are handed to
                // CalculateDefault.DeleteInitDBRows just before. They are then rebuilt from
                // S082A01 rows whose C11 matches the person's C2. With fewer than two matching
                // S082A01 rows, no detail rows are built.
                Obj = D.T.Tables[S082A01Row.TABLE_NAME].Compute("COUNT(" + S082A01Row.C_S082A01_VIEWIDX + ")", S082A01Row.C_S082A01_C11 + "=" + KSOZK11Row.C2.ToString());
                if (Obj is DBNull == false && (int)Obj >= 2)
                {
                    foreach (DataRow r in D.T.Tables[S082A01Row.TABLE_NAME].Select(S082A01Row.C_S082A01_C11 + "=" + KSOZK11Row.C2.ToString(), S082A01Row.C_S082A01_C20))
                    {
                        S082A01Row = r as S082A01Row;
                        // Set_S082003Row adds one S082003 row per S082A01 row in C20 order and
                        // adds its C101 to SUMC101. It returns true only when that C101 is
                        // nonzero.
                        if (this.Set_S082003Row(D, S082001Row.C1, S082A01Row, ref SUMC101, S082001Row.C341, S082001Row.C101))
                            ++SaigaiCount;
                    }
                }
                // C351 takes the detail sum only when at least two details got a nonzero share;
                // otherwise it is C341 passed through RoundDown with 2. In both cases an A_C351 of
                // 3 keeps the stored C351.
                if (SaigaiCount >= 2)
                {
                    if (S082001Row.A_C351 != 3)
                    {

                        S082001Row.C351 = SUMC101;

                    }
                }
                else
                {
                    if (S082001Row.A_C351 != 3)
                    {

                        S082001Row.C351 = Utility.RoundDown(S082001Row.C341, 2);

                    }
                }
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 行セルの計算
        /// </summary>
        /// <param name="D"></param>
        public void RowCalculate_Syusei(DataManager D, EventArgs eventArgs_, int Key_)
        {
            Object Obj = null;
            bool IsC39 = false;
            // IsC101 and IsC1101 are reset for each S082A01 row and report whether that row's C101
            // or C1101 is nonzero. SaigaiCount and SaigaiCount_High count how many rows raised
            // each flag.
            bool IsC101 = false;
            bool IsC1101 = false;
            int SaigaiCount = 0;
            int SaigaiCount_High = 0;
            int SaigaiCount_F2 = 0;
            decimal Oo = 0;
            decimal Ot = 0;
            decimal SUMC101 = 0;

            // ListStrS082S02 holds the S082S02 values that ItemClear saved before deleting the
            // rows, so Set_S082S02Row can restore them. It stays null when there were no rows to
            // save.
            StrS082S02[] ListStrS082S02 = null;
            DataRow[] Rows = null;

            // 基幹系
            KSOZK11Row KSOZK11Row = null;
            KSOZK11Row KSOZK11Row_ = null;

            // P1
            S082A01Row S082A01Row = null;
            S010S01Row S01000Row = null;

            S082S01Row S082001Row = null;
            S082002Row S082002Row = null;
            S030S01Row S03000Row = null;

            try
            {
                // 前計算処理
                S082001Row = CalculateCommon.IsS082S01Row(D, Key_);
                // These are the same lookups as in RowCalculate_Kakutei. Here the locals named
                // S082001Row, S01000Row and S03000Row hold S082S01, S010S01 and S030S01 rows.
                KSOZK11Row = CalculateCommon.IsKSOZK11Row(D, Key_);
                S01000Row = CalculateCommon.IsS010S01Row(D, Key_);
                S03000Row = CalculateCommon.IsS030S01Row(D, Key_);

                // Nothing is written when the person, header or S010S01 row is missing.
                if (KSOZK11Row == null || S082001Row == null || S01000Row == null)
                    return;

                // IsC39 has the same table-wide meaning as in RowCalculate_Kakutei, and here it
                // chooses S030S01 over S010S01.
                Obj = D.T.Tables[KSOZK11Row.TABLE_NAME].Compute("COUNT(" + KSOZK11Row.C_KSOZK11_VIEWIDX + ")", "C39=0");
                IsC39 = (Obj is DBNull ? 0 : (int)Obj == 0 ? 0 : 1) == 1;

                Obj = D.T.Tables[KSOZK11Row.TABLE_NAME].Compute("COUNT(" + KSOZK11Row.C_KSOZK11_VIEWIDX + ")", "F2=true");
                if (Obj is DBNull == false)
                    SaigaiCount_F2 = (int)Obj;

                // P1
                S082001Row.C10 = KSOZK11Row.C1;
                S082001Row.C12 = KSOZK11Row.C11;
                // An A_C101 of 3 keeps the stored C101 here as well.
                if (S082001Row.A_C101 != 3)
                {

                    S082001Row.C101 = this.IsC101(D, S082001Row.C11);

                }
                S082001Row.C102 = S01000Row.C103;

                if (IsC39)
                {
                    S082001Row.C103 = (S03000Row != null) ? S03000Row.C101 + S03000Row.C102 : 0;
                }
                else
                {
                    S082001Row.C103 = (S01000Row != null) ? S01000Row.C101 + S01000Row.C102 : 0;
                }

                // C104 through C132 follow the same formulas as RowCalculate_Kakutei, reading
                // S010S01 and S030S01 values.
                S082001Row.C104 = Utility.NegativeToZero(S082001Row.C101 + S082001Row.C102 - S082001Row.C103);

                S082001Row.C111 = Utility.NegativeToZero(Utility.RoundDown(S082001Row.C101 - S082001Row.C104, 3));
                S082001Row.C112 = Utility.RoundDown(S082001Row.C111 * 0.2M, 3);

                // Passing false makes IsC121 sum the S01 tables and skip their rows with C1 of 0.
                S082001Row.C121 = IsC121(D, S082001Row.C11, IsC39, false);
                S082001Row.C122 = D["S02000_T_1_2_4"].C * 10000;





                S082001Row.C131 = Utility.NegativeToZero(S082001Row.C111 + S082001Row.C121 - S082001Row.C122);
                S082001Row.C132 = Utility.NegativeToZero(S082001Row.C112 + S082001Row.C121 - S082001Row.C122);

                // The S082002 split is the same as in RowCalculate_Kakutei. S082002 rows are keyed
                // only by the header C1, whichever header table that C1 comes from.
                Rows = D.T.Tables[KSOZK11Row.TABLE_NAME].Select(KSOZK11Row.C_KSOZK11_C1 + "<>0 AND " + KSOZK11Row.C_KSOZK11_F2 + "=true", KSOZK11Row.C_KSOZK11_C1);
                if (Rows.Length == 0)
                {
                    S082002Row = this.IsS082002Row(D, S082001Row.C1, 1);
                    S082002Row.C113 = S082001Row.C131;
                    S082002Row.C114 = SozokCommonCls.基となる税額一般(S082002Row.C113, D["X_SOZOKUDAYyy"].I);
                    S082002Row.C115 = S082001Row.C132;
                    S082002Row.C116 = SozokCommonCls.基となる税額一般(S082002Row.C115, D["X_SOZOKUDAYyy"].I);
                    Oo = S082002Row.C114;
                    Ot = S082002Row.C116;
                }
                else
                {
                    for (int Loop = 0; Loop < Rows.Length; Loop++)
                    {
                        KSOZK11Row_ = Rows[Loop] as KSOZK11Row;
                        S082002Row = this.IsS082002Row(D, S082001Row.C1, Loop + 1);

                        S082002Row.C102 = KSOZK11Row_.C2;
                        S082002Row.C101 = KSOZK11Row_.C1;
                        S082002Row.C103 = KSOZK11Row_.C11;
                        S082002Row.C5 = Loop + 1;
                        S082002Row.C111 = KSOZK11Row_.C30;
                        S082002Row.C112 = KSOZK11Row_.C31;
                        // As in the 確定 path, the share is C131 times C30 divided by C31, and a
                        // zero C31 yields 0.
                        S082002Row.C113 = S082002Row.C112 == 0 ? 0 : Utility.RoundDown(S082001Row.C131 * S082002Row.C111 / S082002Row.C112, 3);
                        S082002Row.C114 = SozokCommonCls.基となる税額一般(S082002Row.C113, D["X_SOZOKUDAYyy"].I);
                        S082002Row.C115 = S082002Row.C112 == 0 ? 0 : Utility.RoundDown(S082001Row.C132 * S082002Row.C111 / S082002Row.C112, 3);
                        S082002Row.C116 = SozokCommonCls.基となる税額一般(S082002Row.C115, D["X_SOZOKUDAYyy"].I);
                        Oo = Oo + S082002Row.C114;
                        Ot = Ot + S082002Row.C116;

                    }
                }
                S082001Row.C201 = Utility.RoundDown(Oo, 2);
                S082001Row.C202 = Utility.RoundDown(Ot, 2);


                //P2
                S082001Row.C301 = S01000Row.C311 + S01000Row.C501 - S01000Row.C301;
                // The P2 amounts repeat the RowCalculate_Kakutei formulas, reading the S010S01
                // row.
                S082001Row.C311 = S082001Row.C111 + S082001Row.C121 == 0 ? 0 : Utility.RoundDown(S082001Row.C201 * S082001Row.C111 / (S082001Row.C111 + S082001Row.C121), 0);
                S082001Row.C312 = KSOZK11Row.C36 == 0 ? Utility.RoundDown(S082001Row.C311 * 0.2M, 0) : 0;
                S082001Row.C313 = Utility.NegativeToZero(S082001Row.C311 + S082001Row.C312 - S01000Row.C301);
                S082001Row.C321 = S082001Row.C112 + S082001Row.C121 == 0 ? 0 : Utility.RoundDown(S082001Row.C202 * S082001Row.C112 / (S082001Row.C112 + S082001Row.C121), 0);
                S082001Row.C322 = KSOZK11Row.C36 == 0 ? Utility.RoundDown(S082001Row.C321 * 0.2M, 0) : 0;
                S082001Row.C323 = Utility.NegativeToZero(S082001Row.C321 + S082001Row.C322 - S01000Row.C301);
                S082001Row.C331 = Utility.NegativeToZero(S01000Row.C205 + S01000Row.C206 + S01000Row.C211 - S01000Row.C301);
                S082001Row.C332 = Utility.NegativeToZero(S082001Row.C301 + S082001Row.C313 - S082001Row.C323 - S082001Row.C331);

                //P3
                if (S082001Row.A_C341 != 3)
                {

                    // Unless A_C341 is 3, C341 is the clamped C313 - C323 - C332 capped at C1341.
                    // For example, 800 with C1341=500 stores 500, and a negative result stores 0.
                    S082001Row.C341 = Utility.NegativeToZero(S082001Row.C313 - S082001Row.C323 - S082001Row.C332) > S082001Row.C1341 ? S082001Row.C1341 : Utility.NegativeToZero(S082001Row.C313 - S082001Row.C323 - S082001Row.C332);

                }




                // 計算1
                this.ItemClear(D, S082001Row.C1, ref ListStrS082S02);
                // ItemClear, called just before, saves and deletes every S082S02 row of this
                // header. Rows are rebuilt here only when at least two S082A01 rows match the
                // person's C2, so with one or none the header is left with no S082S02 rows.
                Obj = D.T.Tables[S082A01Row.TABLE_NAME].Compute("COUNT(" + S082A01Row.C_S082A01_VIEWIDX + ")", S082A01Row.C_S082A01_C11 + "=" + KSOZK11Row.C2.ToString());
                if (Obj is DBNull == false && (int)Obj >= 2)
                {
                    Rows = D.T.Tables[S082A01Row.TABLE_NAME].Select(S082A01Row.C_S082A01_C11 + "=" + KSOZK11Row.C2.ToString(), S082A01Row.C_S082A01_C20);
                    for (int Loop = 0; Loop < Rows.Length; Loop++)
                    {
                        IsC101 = false;
                        IsC1101 = false;
                        S082A01Row = Rows[Loop] as S082A01Row;
                        // Set_S082S02Row adds a row, restores any saved values with the same C21,
                        // adds its C101 to SUMC101 and sets the two flags.
                        this.Set_S082S02Row(D, S082001Row.C1, S082001Row.C101, S082001Row.C341, S082A01Row, ListStrS082S02, ref SUMC101, ref IsC101, ref IsC1101);
                        if (IsC101) SaigaiCount++;
                        if (IsC1101) SaigaiCount_High++;
                    }
                }
                if (S082001Row.A_C351 != 3)
                {
                    // The detail sum is used when two details have a nonzero C101, or when one
                    // does and two have a nonzero C1101. For example, details with flags (C101 no,
                    // C1101 yes) and (yes, yes) give SaigaiCount 1 and SaigaiCount_High 2, so C351
                    // takes SUMC101.
                    if (SaigaiCount >= 2 || (SaigaiCount >= 1 && SaigaiCount_High >= 2))
                    {
                        S082001Row.C351 = SUMC101;
                    }
                    else
                    {
                        S082001Row.C351 = Utility.RoundDown(S082001Row.C341, 2);
                    }

                }
                // Each C2xxx column stores the recalculated value minus the matching C1xxx value;
                // for example, C101=500 and C1101=300 give C2101=200. These are written after C341
                // and C351, so those differences use the final values.
                S082001Row.C2101 = S082001Row.C101 - S082001Row.C1101;
                S082001Row.C2102 = S082001Row.C102 - S082001Row.C1102;
                S082001Row.C2103 = S082001Row.C103 - S082001Row.C1103;
                S082001Row.C2104 = S082001Row.C104 - S082001Row.C1104;
                S082001Row.C2111 = S082001Row.C111 - S082001Row.C1111;
                S082001Row.C2112 = S082001Row.C112 - S082001Row.C1112;
                S082001Row.C2121 = S082001Row.C121 - S082001Row.C1121;
                S082001Row.C2122 = S082001Row.C122 - S082001Row.C1122;
                S082001Row.C2131 = S082001Row.C131 - S082001Row.C1131;
                S082001Row.C2132 = S082001Row.C132 - S082001Row.C1132;
                S082001Row.C2301 = S082001Row.C301 - S082001Row.C1301;
                S082001Row.C2311 = S082001Row.C311 - S082001Row.C1311;
                S082001Row.C2312 = S082001Row.C312 - S082001Row.C1312;
                S082001Row.C2313 = S082001Row.C313 - S082001Row.C1313;
                S082001Row.C2321 = S082001Row.C321 - S082001Row.C1321;
                S082001Row.C2322 = S082001Row.C322 - S082001Row.C1322;
                S082001Row.C2323 = S082001Row.C323 - S082001Row.C1323;
                S082001Row.C2331 = S082001Row.C331 - S082001Row.C1331;
                S082001Row.C2332 = S082001Row.C332 - S082001Row.C1332;
                S082001Row.C2341 = S082001Row.C341 - S082001Row.C1341;
                S082001Row.C2351 = S082001Row.C351 - S082001Row.C1351;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// 明細項目のクリア
        /// </summary>
        /// <param name="D"></param>
        /// <param name="C1_"></param>
        private void ItemClear(DataManager D, int C1_, ref StrS082S02[] ListStrS082S02_)
        {
            DataRow[] Rows = null;
            S082S02Row S082S02Row = null;

            try
            {
                // Rows for header C1_ are read in C20 order. Each row's C21, A_C101, C101 and
                // C1101 is appended to ListStrS082S02_ before all of them are deleted.
                foreach (DataRow r in D.T.Tables[S082S02Row.TABLE_NAME].Select(S082S02Row.C_S082S02_C1 + "=" + C1_.ToString(), S082S02Row.C_S082S02_C20))
                {
                    S082S02Row = r as S082S02Row;

                    // The array grows by one entry per row. CopyTo is called on the old array,
                    // which is evaluated before the argument assigns the new, longer array, so the
                    // old entries land at the front and the last slot is filled below.
                    if (ListStrS082S02_ == null)
                        ListStrS082S02_ = new StrS082S02[1];
                    else
                        ListStrS082S02_.CopyTo(ListStrS082S02_ = new StrS082S02[ListStrS082S02_.Length + 1], 0);

                    ListStrS082S02_[ListStrS082S02_.Length - 1] = new StrS082S02();
                    ListStrS082S02_[ListStrS082S02_.Length - 1].C21 = S082S02Row.C21;
                    ListStrS082S02_[ListStrS082S02_.Length - 1].A_C101 = S082S02Row.A_C101;
                    ListStrS082S02_[ListStrS082S02_.Length - 1].C101 = S082S02Row.C101;
                    ListStrS082S02_[ListStrS082S02_.Length - 1].C1101 = S082S02Row.C1101;
                }
                // Deletion comes only after every row has been copied. Any exception is caught by
                // the empty catch, and ListStrS082S02_ keeps whatever had been gathered.
                CalculateDefault.DeleteInitDBRows(D, S082S02Row.TABLE_NAME, S082S02Row.C_S082S02_C1 + "=" + C1_.ToString());
            }
            catch
            {
            }
        }
        /// <summary>
        /// S082S02構造体への検索
        /// </summary>
        /// <param name="C21_"></param>
        /// <param name="ListStrS082S02_"></param>
        private StrS082S02 SearchS082S02(int C21_, StrS082S02[] ListStrS082S02_)
        {
            // The default struct has a C21 of 0, which Set_S082S02Row reads as no match. A null
            // list throws inside the foreach, and the empty catch then returns that same default.
            StrS082S02 RetStrS082S02 = new StrS082S02();
            try
            {
                foreach (StrS082S02 s in ListStrS082S02_)
                {
                    // The first entry with a matching C21 is returned, and later duplicates are
                    // ignored.
                    if (s.C21 == C21_)
                    {
                        RetStrS082S02 = s;
                        break;
                    }
                }
            }
            catch
            {
            }
            return RetStrS082S02;

        }

        /// <summary>
        /// 行初期化
        /// </summary>
        /// <param name="D"></param>
        private void MakeDefult_Kakutei(DataManager D, bool IsKakutei_)
        {
            Object Obj = null;
            DataRow[] Rows = null;
            DataRow[] Rows2 = null;
            KSOZK11Row KSOZK11Row = null;
            S082001Row S082001Row = null;
            S082002Row S082002Row = null;


            try
            {
                // ClearUserMeisai runs first, so headers for persons gone from the KSOZK11 C40=0
                // set are removed before the remaining persons are matched.
                this.ClearUserMeisai(D, IsKakutei_);

                // Each KSOZK11 row with C40=0 is taken in C1 order, and its header is either found
                // by its C2 or newly created.
                foreach (DataRow r in D.T.Tables[KSOZK11Row.TABLE_NAME].Select("C40=0", KSOZK11Row.C_KSOZK11_C1))
                {
                    KSOZK11Row = r as KSOZK11Row;
                    S082001Row = CalculateCommon.IsS082001Row(D, KSOZK11Row.C2);


                    if (S082001Row == null)
                    {
                        // A new header gets a VIEWIDX and C1 one above the current table maximum,
                        // or 1 when the table is empty and MAX returns DBNull. For example, a
                        // largest C1 of 4 gives 5.
                        S082001Row = D.T.Tables[S082001Row.TABLE_NAME].NewRow() as S082001Row;
                        Obj = D.T.Tables[S082001Row.TABLE_NAME].Compute("MAX(" + S082001Row.C_S082001_VIEWIDX + ")", null);
                        S082001Row.VIEWIDX = (Obj is DBNull ? 1 : (int)Obj + 1);
                        Obj = D.T.Tables[S082001Row.TABLE_NAME].Compute("MAX(" + S082001Row.C_S082001_C1 + ")", null);
                        S082001Row.C1 = (Obj is DBNull ? 1 : (int)Obj + 1);
                        // C10, C11 and C12 copy the person's C1, C2 and C11. C11 is the key that
                        // Calculate later passes back as Key_.
                        S082001Row.C10 = KSOZK11Row.C1;
                        S082001Row.C11 = KSOZK11Row.C2;
                        S082001Row.C12 = KSOZK11Row.C11;

                        D.T.Tables[S082001Row.TABLE_NAME].Rows.Add(S082001Row);

                        // Fifteen blank S082002 rows with C5 from 1 to 15 are added only when no
                        // existing S082002 row already carries the new C1. Otherwise those
                        // existing rows are zeroed, as for an existing header.
                        Obj = D.T.Tables[S082002Row.TABLE_NAME].Compute("COUNT(" + S082002Row.C_S082002_VIEWIDX + ")", S082002Row.C_S082002_C1 + "=" + S082001Row.C1.ToString());
                        if (Obj is DBNull || (int)Obj == 0)
                        {
                            for (int Loop = 0; Loop < 15; Loop++)
                            {
                                S082002Row = D.T.Tables[S082002Row.TABLE_NAME].NewRow() as S082002Row;
                                Obj = D.T.Tables[S082002Row.TABLE_NAME].Compute("MAX(" + S082002Row.C_S082002_VIEWIDX + ")", null);
                                // MAX(VIEWIDX) is recomputed after each Add, so the 15 rows get
                                // consecutive VIEWIDX values.
                                S082002Row.VIEWIDX = (Obj is DBNull ? 1 : (int)Obj + 1);
                                S082002Row.C1 = S082001Row.C1;
                                S082002Row.C5 = Loop + 1;
                                D.T.Tables[S082002Row.TABLE_NAME].Rows.Add(S082002Row);
                            }
                        }
                        else
                        {
                            Rows2 = D.T.Tables[S082002Row.TABLE_NAME].Select(S082002Row.C_S082002_C1 + "=" + S082001Row.C1.ToString(), string.Empty);
                            foreach (DataRow r2 in Rows2)
                            {
                                S082002Row = r2 as S082002Row;
                                // Clearing resets the result columns but keeps the rows and their
                                // C5 keys, so IsS082002Row finds them again; C103 becomes an empty
                                // string.
                                S082002Row.C101 = 0;
                                S082002Row.C102 = 0;
                                S082002Row.C103 = string.Empty;
                                S082002Row.C111 = 0;
                                S082002Row.C112 = 0;
                                S082002Row.C113 = 0;
                                S082002Row.C114 = 0;
                                S082002Row.C115 = 0;
                                S082002Row.C116 = 0;
                            }
                        }
                    }
                    else
                    {
                        // For an existing header only its S082002 rows are zeroed. The header's
                        // own columns are left for RowCalculate_Kakutei to overwrite.
                        Rows2 = D.T.Tables[S082002Row.TABLE_NAME].Select(S082002Row.C_S082002_C1 + "=" + S082001Row.C1.ToString(), string.Empty);
                        foreach (DataRow r2 in Rows2)
                        {
                            S082002Row = r2 as S082002Row;
                            S082002Row.C101 = 0;
                            S082002Row.C102 = 0;
                            S082002Row.C103 = string.Empty;
                            S082002Row.C111 = 0;
                            S082002Row.C112 = 0;
                            S082002Row.C113 = 0;
                            S082002Row.C114 = 0;
                            S082002Row.C115 = 0;
                            S082002Row.C116 = 0;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 行初期化（修正申告）
        /// </summary>
        /// <param name="D"></param>
        private void MakeDefult_Syusei(DataManager D, bool IsKakutei_)
        {
            Object Obj = null;
            DataRow[] Rows = null;
            DataRow[] Rows2 = null;
            KSOZK11Row KSOZK11Row = null;
            S082S01Row S082S01Row = null;
            S082002Row S082002Row = null;


            try
            {

                // These are the same steps as MakeDefult_Kakutei, applied to S082S01 headers. The
                // S082002 rows are shared and keyed by the header C1.
                this.ClearUserMeisai(D, IsKakutei_);
                foreach (DataRow r in D.T.Tables[KSOZK11Row.TABLE_NAME].Select("C40=0", KSOZK11Row.C_KSOZK11_C1))
                {
                    KSOZK11Row = r as KSOZK11Row;
                    S082S01Row = CalculateCommon.IsS082S01Row(D, KSOZK11Row.C2);

                    if (S082S01Row == null)
                    {
                        // A new S082S01 header numbers its VIEWIDX and C1 from the S082S01 table's
                        // own maximums, or 1 when that table is empty.
                        S082S01Row = D.T.Tables[S082S01Row.TABLE_NAME].NewRow() as S082S01Row;
                        Obj = D.T.Tables[S082S01Row.TABLE_NAME].Compute("MAX(" + S082S01Row.C_S082S01_VIEWIDX + ")", null);
                        S082S01Row.VIEWIDX = (Obj is DBNull ? 1 : (int)Obj + 1);
                        Obj = D.T.Tables[S082S01Row.TABLE_NAME].Compute("MAX(" + S082S01Row.C_S082S01_C1 + ")", null);
                        S082S01Row.C1 = (Obj is DBNull ? 1 : (int)Obj + 1);
                        S082S01Row.C10 = KSOZK11Row.C1;
                        S082S01Row.C11 = KSOZK11Row.C2;
                        S082S01Row.C12 = KSOZK11Row.C11;

                        D.T.Tables[S082S01Row.TABLE_NAME].Rows.Add(S082S01Row);

                        // Fifteen blank S082002 rows are added only when none already carry this
                        // C1.
                        Obj = D.T.Tables[S082002Row.TABLE_NAME].Compute("COUNT(" + S082002Row.C_S082002_VIEWIDX + ")", S082002Row.C_S082002_C1 + "=" + S082S01Row.C1.ToString());
                        if (Obj is DBNull || (int)Obj == 0)
                        {
                            for (int Loop = 0; Loop < 15; Loop++)
                            {
                                S082002Row = D.T.Tables[S082002Row.TABLE_NAME].NewRow() as S082002Row;
                                Obj = D.T.Tables[S082002Row.TABLE_NAME].Compute("MAX(" + S082002Row.C_S082002_VIEWIDX + ")", null);
                                S082002Row.VIEWIDX = (Obj is DBNull ? 1 : (int)Obj + 1);
                                S082002Row.C1 = S082S01Row.C1;
                                S082002Row.C5 = Loop + 1;
                                D.T.Tables[S082002Row.TABLE_NAME].Rows.Add(S082002Row);
                            }
                        }
                        else
                        {
                            Rows2 = D.T.Tables[S082002Row.TABLE_NAME].Select(S082002Row.C_S082002_C1 + "=" + S082S01Row.C1.ToString(), string.Empty);
                            foreach (DataRow r2 in Rows2)
                            {
                                S082002Row = r2 as S082002Row;
                                S082002Row.C101 = 0;
                                S082002Row.C102 = 0;
                                S082002Row.C103 = string.Empty;
                                S082002Row.C111 = 0;
                                S082002Row.C112 = 0;
                                S082002Row.C113 = 0;
                                S082002Row.C114 = 0;
                                S082002Row.C115 = 0;
                                S082002Row.C116 = 0;
                            }
                        }
                    }
                    else
                    {
                        // An existing S082S01 header keeps its S082002 rows, with their result
                        // columns zeroed.
                        Rows2 = D.T.Tables[S082002Row.TABLE_NAME].Select(S082002Row.C_S082002_C1 + "=" + S082S01Row.C1.ToString(), string.Empty);
                        foreach (DataRow r2 in Rows2)
                        {
                            S082002Row = r2 as S082002Row;
                            S082002Row.C101 = 0;
                            S082002Row.C102 = 0;
                            S082002Row.C103 = string.Empty;
                            S082002Row.C111 = 0;
                            S082002Row.C112 = 0;
                            S082002Row.C113 = 0;
                            S082002Row.C114 = 0;
                            S082002Row.C115 = 0;
                            S082002Row.C116 = 0;
                        }
                    }
                }
            }
            catch
            {
            }
        }


/// <summary>
/// Removes header rows whose C11 matches no C2 of a KSOZK11 row with C40=0, together with their
/// S082002 child rows and their S082003 or S082S02 detail rows. IsKakutei_ chooses between S082001
/// and S082S01.
/// </summary>
private void ClearUserMeisai(DataManager D, bool IsKakutei_)
        {
            DataRow[] Rows = null;
            DataRow[] Rows2 = null;
            string Where = string.Empty;
            string WhereH = string.Empty;
            string WhereS02000 = string.Empty;
            KSOZK11Row KSOZK11Row = null;
            S082001Row S082001Row = null;
            S082S01Row S082S01Row = null;


            try
            {
                foreach (DataRow r in D.T.Tables[KSOZK11Row.TABLE_NAME].Select("C40=0", KSOZK11Row.C_KSOZK11_C1))
                {
                    KSOZK11Row = r as KSOZK11Row;
                    // Where becomes C11<>a AND C11<>b and so on, over the kept persons' C2 values,
                    // and the S082001 C11 column name is used for both header tables. With no such
                    // persons, Where stays empty, Select then returns every header, and all of
                    // them are removed.
                    Where += (Where == string.Empty ? S082001Row.C_S082001_C11 + "<>" + KSOZK11Row.C2.ToString() : " AND " + S082001Row.C_S082001_C11 + "<>" + KSOZK11Row.C2.ToString());
                }

                if (IsKakutei_)
                {
                    // Select returns an array, so removing rows inside the loop does not disturb
                    // the iteration. Child rows are removed before their header.
                    foreach (DataRow r in D.T.Tables[S082001Row.TABLE_NAME].Select(Where, S082001Row.C_S082001_C10))
                    {
                        S082001Row = r as S082001Row;
                        Rows2 = D.T.Tables[S082002Row.TABLE_NAME].Select(S082002Row.C_S082002_C1 + "=" + S082001Row.C1.ToString());
                        for (int Loop = 0; Loop < Rows2.Length; Loop++)
                            D.T.Tables[S082002Row.TABLE_NAME].Rows.Remove(Rows2[Loop]);

                        Rows2 = D.T.Tables[S082003Row.TABLE_NAME].Select(S082003Row.C_S082003_C1 + "=" + S082001Row.C1.ToString());
                        for (int Loop = 0; Loop < Rows2.Length; Loop++)
                            D.T.Tables[S082003Row.TABLE_NAME].Rows.Remove(Rows2[Loop]);
                        D.T.Tables[S082001Row.TABLE_NAME].Rows.Remove(S082001Row);
                    }
                }
                else
                {
                    // The S082S01 headers are pruned with the same filter, removing their S082002
                    // and S082S02 rows first.
                    foreach (DataRow r in D.T.Tables[S082S01Row.TABLE_NAME].Select(Where, S082S01Row.C_S082S01_C10))
                    {
                        S082S01Row = r as S082S01Row;
                        Rows2 = D.T.Tables[S082002Row.TABLE_NAME].Select(S082002Row.C_S082002_C1 + "=" + S082S01Row.C1.ToString());
                        for (int Loop = 0; Loop < Rows2.Length; Loop++)
                            D.T.Tables[S082002Row.TABLE_NAME].Rows.Remove(Rows2[Loop]);

                        Rows2 = D.T.Tables[S082S02Row.TABLE_NAME].Select(S082S02Row.C_S082S02_C1 + "=" + S082S01Row.C1.ToString());
                        for (int Loop = 0; Loop < Rows2.Length; Loop++)
                            D.T.Tables[S082S02Row.TABLE_NAME].Rows.Remove(Rows2[Loop]);
                        D.T.Tables[S082S01Row.TABLE_NAME].Rows.Remove(S082S01Row);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 検索して、無かったら作ります（主キー2つ）
        /// </summary>
        private S082002Row IsS082002Row(DataManager D, int C1_, int C5_)
        {
            Object Obj = null;
            S082002Row S082002Row = null;
            DataRow[] Rows = null;
            try
            {

                // The pair C1 and C5 identifies a row. The first match is returned; otherwise a
                // row with the next VIEWIDX is added to the table and returned.
                Rows = D.T.Tables[S082002Row.TABLE_NAME].Select(S082002Row.C_S082002_C1 + "=" + C1_.ToString() + " AND " + S082002Row.C_S082002_C5 + "=" + C5_.ToString());
                if (Rows.Length != 0)
                {
                    S082002Row = Rows[0] as S082002Row;
                }
                else
                {
                    S082002Row = D.T.Tables[S082002Row.TABLE_NAME].NewRow() as S082002Row;
                    Obj = D.T.Tables[S082002Row.TABLE_NAME].Compute("MAX(" + S082002Row.C_S082002_VIEWIDX + ")", null);
                    S082002Row.VIEWIDX = (Obj is DBNull ? 1 : (int)Obj + 1);
                    S082002Row.C1 = C1_;
                    S082002Row.C5 = C5_;
                    D.T.Tables[S082002Row.TABLE_NAME].Rows.Add(S082002Row);
                }
            }
            catch
            {
            }
            // If an exception occurs, it is caught and whatever row had been assigned, if any, is
            // returned.
            return S082002Row;
        }


        /// <summary>
        /// Adds one S082003 row for the header C1_ and the given S082A01 detail, with C101 set to
        /// this detail's share of C341_. Returns whether that share is nonzero.
        /// </summary>
        private bool Set_S082003Row(DataManager D, int C1_, S082A01Row S082A01Row_, ref decimal SUMC101_, decimal C341_, decimal C101_)
        {
            bool RetBool = false;
            Object Obj = null;
            S082003Row S082003Row = null;

            try
            {
                S082003Row = D.T.Tables[S082003Row.TABLE_NAME].NewRow() as S082003Row;
                Obj = D.T.Tables[S082003Row.TABLE_NAME].Compute("MAX(" + S082003Row.C_S082003_VIEWIDX + ")", null);
                S082003Row.VIEWIDX = (Obj is DBNull ? 1 : (int)Obj + 1);
                S082003Row.C1 = C1_;
                S082003Row.C20 = S082A01Row_.C20;
                S082003Row.C21 = S082A01Row_.C21;
                S082003Row.C22 = S082A01Row_.C22;

                // The share is C341_ times this detail's C206 total divided by C101_, and a zero
                // C101_ gives 0. For example, C341_=900, a detail total of 200 and C101_=600 give
                // 300.
                S082003Row.C101 = C101_ == 0 ? 0 : Utility.RoundDown(C341_ * IsC101_3(D, S082A01Row_.C21) / C101_, 2);

                if (S082003Row.C101 != 0)
                {
                    RetBool = true;
                }
                // The row is added and its C101 summed even when that C101 is 0.
                D.T.Tables[S082003Row.TABLE_NAME].Rows.Add(S082003Row);
                SUMC101_ = SUMC101_ + S082003Row.C101;
            }
            catch
            {
            }
            return RetBool;
        }


        /// <summary>
        /// Adds one S082S02 row for header C1_ and the given S082A01 detail. It restores saved user
        /// values, computes the capped C101 share, adds it to SUMC101_, and reports through IsC101_
        /// and IsC1101_ whether C101 and C1101 ended nonzero.
        /// </summary>
        private void Set_S082S02Row(DataManager D, int C1_, decimal C101_, decimal C341_, S082A01Row S082A01Row_, StrS082S02[] StrS082S02_, ref decimal SUMC101_, ref bool IsC101_, ref bool IsC1101_)
        {
            Object Obj = null;
            decimal BnKakutei = 0;
            decimal Hi = 0;
            StrS082S02 CurrentStrS082S02 = new StrS082S02();
            S082S02Row S082S02Row = null;


            try
            {
                S082S02Row = D.T.Tables[S082S02Row.TABLE_NAME].NewRow() as S082S02Row;
                Obj = D.T.Tables[S082S02Row.TABLE_NAME].Compute("MAX(" + S082S02Row.C_S082S02_VIEWIDX + ")", null);
                S082S02Row.VIEWIDX = (Obj is DBNull ? 1 : (int)Obj + 1);
                S082S02Row.C1 = C1_;
                S082S02Row.C20 = S082A01Row_.C20;
                S082S02Row.C21 = S082A01Row_.C21;
                S082S02Row.C22 = S082A01Row_.C22;

                CurrentStrS082S02 = this.SearchS082S02(S082S02Row.C21, StrS082S02_);
                // A saved entry with the same C21 restores A_C101, C101 and C1101, and A_C1101
                // ends as 2.
                if (CurrentStrS082S02.C21 != 0)
                {
                    S082S02Row.A_C101 = CurrentStrS082S02.A_C101;
                    S082S02Row.C101 = CurrentStrS082S02.C101;
                    S082S02Row.A_C1101 = 1;
                    S082S02Row.C1101 = CurrentStrS082S02.C1101;
                    S082S02Row.A_C1101 = 2;
                }

                // Unless A_C101 is 3, C101 is this detail's share of C341_ capped at C1101. For
                // example, C341_=900, BnKakutei=200 and C101_=600 give 300, and with C1101=250 the
                // stored C101 is 250.
                if (S082S02Row.A_C101 != 3)
                {
                    BnKakutei = IsC101_3(D, S082A01Row_.C21);
                    Hi = C101_ == 0 ? 0 : C341_ * BnKakutei / C101_;
                    if (Hi > S082S02Row.C1101)
                        S082S02Row.C101 = Utility.RoundDown(S082S02Row.C1101, 2);
                    else
                        S082S02Row.C101 = Utility.RoundDown(Hi, 2);
                }

                // C2101 is computed after C101 is final, so a C101 kept by A_C101=3 still updates
                // it.
                S082S02Row.C2101 = S082S02Row.C101 - S082S02Row.C1101;
                if (S082S02Row.C101 != 0)
                {
                    IsC101_ = true;
                }
                // The C1101 flag is set whether or not the value was restored from a saved entry.
                if (S082S02Row.C1101 != 0)
                {
                    IsC1101_ = true;
                }

                D.T.Tables[S082S02Row.TABLE_NAME].Rows.Add(S082S02Row);
                SUMC101_ = SUMC101_ + S082S02Row.C101;
            }
            catch
            {
            }

        }



        /// <summary>
        /// 適用年3以降に発生した災害損失の金額の計算
        /// </summary>
        /// <param name="D"></param>
        /// <param name="C11_"></param>
        /// <returns></returns>
        private decimal IsC101(DataManager D, int C11_)
        {
            // Adds SUM(C206) from S082F11, S082F21 and S082F31 over rows whose C11 equals C11_,
            // each obtained through SozokCommonCls.IsCompute.
            return SozokCommonCls.IsCompute(D, S082F11Row.TABLE_NAME, "SUM(C206)", S082F11Row.C_S082F11_C11 + "=" + C11_.ToString())
                        + SozokCommonCls.IsCompute(D, S082F21Row.TABLE_NAME, "SUM(C206)", S082F21Row.C_S082F21_C11 + "=" + C11_.ToString())
                        + SozokCommonCls.IsCompute(D, S082F31Row.TABLE_NAME, "SUM(C206)", S082F31Row.C_S082F31_C11 + "=" + C11_.ToString());
        }


        private decimal IsC101_3(DataManager D, int C21_)
        {
            // Computes the same three-table C206 total, filtered by C21 instead. This gives one
            // disaster detail's amount, used as the numerator in the C101 shares.
            return SozokCommonCls.IsCompute(D, S082F11Row.TABLE_NAME, "SUM(C206)", S082F11Row.C_S082F11_C21 + "=" + C21_.ToString())
                        + SozokCommonCls.IsCompute(D, S082F21Row.TABLE_NAME, "SUM(C206)", S082F21Row.C_S082F21_C21 + "=" + C21_.ToString())
                        + SozokCommonCls.IsCompute(D, S082F31Row.TABLE_NAME, "SUM(C206)", S082F31Row.C_S082F31_C21 + "=" + C21_.ToString());
        }


        /// <summary>
        /// 相続開始日以前3年以内に取得した相続財産
        /// </summary>
        /// <param name="D"></param>
        /// <param name="C11_"></param>
        /// <param name="IsC39_"></param>
        /// <param name="IsKakutei_"></param>
        /// <returns></returns>
        private decimal IsC121(DataManager D, int C11_, bool IsC39_, bool IsKakutei_)
        {
            decimal Ret = 0;
            try
            {
                // Sums C106 over rows whose C2 differs from C11_, so the person's own rows are
                // excluded. The S010 tables also skip rows with C2 of 0, and the S01 tables skip
                // rows with C1 of 0.
                if (IsKakutei_)
                {
                    if (IsC39_)
                        Ret = SozokCommonCls.IsCompute(D, S030001Row.TABLE_NAME, "SUM(C106)", S030001Row.C_S030001_C2 + "<>" + C11_.ToString());
                    else
                        Ret = SozokCommonCls.IsCompute(D, S010001Row.TABLE_NAME, "SUM(C106)", S010001Row.C_S010001_C2 + "<>" + C11_.ToString() + " AND " + S010001Row.C_S010001_C2 + "<>0");
                }
                else
                {
                    if (IsC39_)
                        Ret = SozokCommonCls.IsCompute(D, S030S01Row.TABLE_NAME, "SUM(C106)", S030S01Row.C_S030S01_C1 + "<>0 AND " + S030S01Row.C_S030S01_C2 + "<>" + C11_.ToString());
                    else
                        Ret = SozokCommonCls.IsCompute(D, S010S01Row.TABLE_NAME, "SUM(C106)", S010S01Row.C_S010S01_C1 + "<>0 AND " + S010S01Row.C_S010S01_C2 + "<>" + C11_.ToString() + " AND " + S010S01Row.C_S010S01_C2 + "<>0");
                }
            }
            catch
            {
            }
            // An exception leaves the result at 0.
            return Ret;
        }






        #endregion

        #region 構造体

        /// <summary>
        /// S082S02明細退避用構造体
        /// </summary>
        private struct StrS082S02
        {
            /// <summary>
            /// C21 is the key that SearchS082S02 matches on. An entry with C21 of 0 is treated as
            /// not found, so a saved row whose C21 is 0 is never restored.
            /// </summary>
            public int C21;
            public decimal C101;
            public byte A_C101;
            public decimal C1101;

        }

        #endregion
    }
}
