/*
 * Refreshes the S080001 rows against the current KSOZK11, S010001 or S010S01, and S140001 data and
 * computes their amounts. ClearUserMeisai runs first: it blanks rows whose key matches no KSOZK11
 * row and zeroes S080002. Calculate then walks S080001 in VIEWIDX order. Whether the S010001 or
 * the S010S01 row feeds C23 and C25 depends on whether X_SHINKOKUKUBUN is "確定".
 */
using System;
using System.Data;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{

    public class CalculateS08000 : ICalculate
    {
        #region ICalculate メンバ

        public string FormName
        {
            get { return "S08000"; }
        }

        public void Calculate(Lambda.DataManager D, EventArgs eventArgs_)
        {
            DataRow[] dr1 = null;
            DB.KSOZK11Row R1 = null;
            DB.S010001Row R2 = null;
            DB.S010S01Row R3 = null;
            DB.S080001Row RR1 = null;

            try
            {
                ClearUserMeisai(D);
                foreach (DataRow dr in D.T.Tables["S080001"].Select(string.Empty, "VIEWIDX"))
                {
                    RR1 = dr as DB.S080001Row;
                    // The source rows are looked up by the row's old C11 before it is overwritten
                    // from the KSOZK11 match; IsC23 below reads the new value, which is 0 when no
                    // match was found.
                    R2 = CalculateCommon.IsS010001Row(D, RR1.C11);
                    R3 = CalculateCommon.IsS010S01Row(D, RR1.C11);
                    R1 = CalculateCommon.IsKSOZK11Row(D, RR1.C11);
                    if (R1 != null)
                    {
                        RR1.C10 = R1.C1;
                        RR1.C11 = R1.C2;
                        RR1.C12 = R1.C11;
                    }
                    else
                    {
                        RR1.C10 = 0;
                        RR1.C11 = 0;
                        RR1.C12 = string.Empty;
                    }

                    // Attribute 3 on C21 or C24 keeps the stored value. Otherwise C21 is C18 × C20
                    // after string conversion, and C24 is C22 over C23, passed to
                    // Utility.RoundDown with -8, and 0 when C23 is 0.
                    if (RR1.A_C21 != 3)
                    {
                        RR1.C21 = Utility.RoundDown(SozokuUtility.StringToDecimal(RR1.C18) * SozokuUtility.StringToDecimal(RR1.C20), 0);
                    }
                    if (D["X_SHINKOKUKUBUN"].S == "確定")
                    {
                        RR1.C23 = (R2 != null ? R2.C104 : 0) + IsC23(D, RR1.C11);
                    }
                    else
                    {
                        RR1.C23 = (R3 != null ? R3.C104 : 0) + IsC23(D, RR1.C11);
                    }
                    if (RR1.A_C24 != 3)
                    {
                        RR1.C24 = (RR1.C23 == 0 ? 0 : Utility.RoundDown(RR1.C22 / RR1.C23, -8));
                    }
                    if (D["X_SHINKOKUKUBUN"].S == "確定")
                    {
                        // C25 applies C24 to C205+C206+C211 less C301 through C305 of the source
                        // row, passed through Utility.NegativeToZero, and is 0 when there is no
                        // source row.
                        RR1.C25 = R2 == null ? 0 : Utility.NegativeToZero(Utility.RoundDown((R2.C205 + R2.C206 + R2.C211 - R2.C301 - R2.C302 - R2.C303 - R2.C304 - R2.C305) * RR1.C24, 0));
                    }
                    else
                    {
                        RR1.C25 = R3 == null ? 0 : Utility.NegativeToZero(Utility.RoundDown((R3.C205 + R3.C206 + R3.C211 - R3.C301 - R3.C302 - R3.C303 - R3.C304 - R3.C305) * RR1.C24, 0));
                    }
                    // C26 is the smaller of C21 and C25; for example 500 and 300 give 300.
                    RR1.C26 = RR1.C21 > RR1.C25 ? RR1.C25 : RR1.C21;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Builds a filter that excludes every C2 key of KSOZK11 rows with C1&lt;&gt;0, plus zero,
        /// then blanks the S080001 rows it matches. Keys 5 and 9 give "C11&lt;&gt;5 AND
        /// C11&lt;&gt;9 AND C11&lt;&gt;0", and no rows give "C11&lt;&gt;0". All S080002 rows with
        /// C2&lt;&gt;0 are zeroed too, and exceptions are ignored.
        /// </summary>
        private void ClearUserMeisai(DataManager D)
        {
            string filter_ = string.Empty;
            DB.KSOZK11Row R1 = null;
            DB.S080001Row R2 = null;
            DB.S080002Row R3 = null;
            DataRow[] dr1 = null;
            try
            {
                foreach (DataRow dr in D.T.Tables["KSOZK11"].Select("C1<>0"))
                {
                    R1 = dr as DB.KSOZK11Row;
                    filter_ += filter_ == string.Empty ? "C11<>" + R1.C2.ToString() : " AND C11<>" + R1.C2.ToString();
                }
                filter_ += filter_ != string.Empty ? " AND C11<>0" : "C11<>0";
                foreach (DataRow dr in D.T.Tables["S080001"].Select(filter_))
                {
                    R2 = dr as DB.S080001Row;
                    R2.C10 = 0;
                    R2.C11 = 0;
                    R2.C12 = string.Empty;
                }

                foreach (DataRow dr in D.T.Tables["S080002"].Select("C2<>0"))
                {
                    R3 = dr as DB.S080002Row;
                    R3.C1 = 0;
                    R3.C2 = 0;
                    R3.C3 = string.Empty;
                    R3.C101 = 0;
                    R3.C102 = 0;
                    R3.C201 = 0;
                    R3.C202 = 0;
                    R3.C203 = 0;
                    R3.C204 = 0;
                    R3.C301 = 0;
                }
            }
            catch { }
        }
        #endregion

        /// <summary>
        /// Sums C26 of the S140001 rows whose C12 is the key and whose C9 and C14 match the
        /// X_SOZOKUDAY era and year. Single quotes in the era are doubled to keep the filter
        /// literal valid, and a year of 0 returns 0 without querying.
        /// </summary>
        private decimal IsC23(DataManager D, int C2_)
        {
            return (D["X_SOZOKUDAYyy"].I == 0 ? 0 : SozokCommonCls.IsCompute(D, "S140001", "SUM(C26)", "C12=" + C2_.ToString() + " AND C9='" + (D["X_SOZOKUDAYera"].S ?? string.Empty).Replace("'", "''") + "' AND C14=" + D["X_SOZOKUDAYyy"].S));
        }

    }
}
