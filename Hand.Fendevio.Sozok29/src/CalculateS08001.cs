/*
 * Fills S080002 with one row per KSOZK11 row having C39=0, combining values from that key's
 * S010001, S030001 and S040001 rows; it runs only when X_SHINKOKUKUBUN is "確定", and other values
 * leave the table unchanged.
 */
using System;
using System.Data;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    public class CalculateS08001 : ICalculate
    {
        #region ICalculate メンバ

        public string FormName
        {
            get { return "S08001"; }
        }

        public void Calculate(DataManager D, EventArgs eventArgs_)
        {
            try
            {
                if (D["X_SHINKOKUKUBUN"].S == "確定")
                {
                    Calculate_Kakutei(D);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        private void Calculate_Kakutei(DataManager D)
        {
            DataRow[] dr1 = null;
            decimal C15_ = 0;
            decimal C207_ = 0;
            DB.KSOZK11Row RK1 = null;
            DB.S010001Row R1 = null;
            DB.S030001Row R3 = null;
            DB.S040001Row R4 = null;
            DB.S080002Row RR2 = null;
            try
            {
                dr1 = D.T.Tables["KSOZK11"].Select("C39=0", "C1");
                // The i-th row in C1 order writes the S080002 row with VIEWIDX i+1; rows beyond
                // the count are not touched here.
                for (int i = 0; i < dr1.Length; i++)
                {
                    RK1 = dr1[i] as DB.KSOZK11Row;
                    R1 = CalculateCommon.IsS010001Row(D, RK1.C2);
                    R3 = CalculateCommon.IsS030001Row(D, RK1.C2);
                    R4 = CalculateCommon.IsS040001Row(D, RK1.C2);
                    RR2 = IsS080002Row(D, i + 1);
                    RR2.C1 = RK1.C1;
                    RR2.C2 = RK1.C2;
                    RR2.C3 = RK1.C11;
                    RR2.C101 = R3 != null ? R3.C206 : 0;
                    C15_ = R4 != null ? R4.C15 : 0;
                    C207_ = R3 != null ? R3.C207 : 0;
                    // C102 and C203 share out C15 of S040001 in proportion to C101 and C202 over
                    // C207, and are 0 when C207 is 0. Example: C15=100, C101=400, C207=1000 gives
                    // C102=40.
                    RR2.C102 = (C207_ == 0 ? 0 : Utility.RoundDown(C15_ * RR2.C101 / C207_, 0));
                    RR2.C201 = R1 != null ? R1.C311 + R1.C501 : 0;
                    RR2.C202 = R3 != null ? R3.C203 : 0;
                    RR2.C203 = C207_ == 0 ? 0 : Utility.RoundDown(C15_ * RR2.C202 / C207_, 0);
                    // Continuing the example: C201=900, C202=300, C203=30 give C204=570, and
                    // C301=400+40-570=-130 before Utility.NegativeToZero; C301 is passed to
                    // Utility.RoundDown with 2.
                    RR2.C204 = (Utility.NegativeToZero(RR2.C201 - RR2.C202 - RR2.C203));
                    RR2.C301 = (Utility.NegativeToZero(Utility.RoundDown((RR2.C101 + RR2.C102 - RR2.C204), 2)));
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Unlike the S070001 lookup, the VIEWIDX passed in is the row's key and is assigned
        /// directly to a new row, not derived from the table's maximum.
        /// </summary>
        private DB.S080002Row IsS080002Row(DataManager D, int VIEWIDX_)
        {
            DataRow[] dr = null;
            DB.S080002Row RS2 = null;
            try
            {
                dr = D.T.Tables["S080002"].Select("VIEWIDX=" + VIEWIDX_.ToString());
                if (dr.Length != 0)
                {
                    RS2 = dr[0] as DB.S080002Row;
                }
                else
                {
                    RS2 = D.T.Tables["S080002"].NewRow() as DB.S080002Row;
                    RS2.VIEWIDX = VIEWIDX_;
                    D.T.Tables["S080002"].Rows.Add(RS2);
                }
            }
            catch { }
            return RS2;
        }


    }
}
