/*
 * Fills the S030001 rows and the S03000 totals, and, for any X_SHINKOKUKUBUN other than "確定", the
 * S030S01 and S080S01 rows as well. Calculate_Kakutei always runs: ClearUserMeisai resets S030001,
 * then each KSOZK11 row with C1<>0 fills the S030001 row at the next VIEWIDX from S120001 and
 * S010001, and its figures are totalled into S03000_T_1_1_1 to _6. Calculate_Syusei first trims
 * S030S01 and S080S01 through DeleteUserMeisai, then updates one S030S01 row per KSOZK11 row in C1
 * descending order. Calculate_Syusei_S030S0 adds the rows with C1 not 0 into the instance fields
 * C101 to C106 and copies those sums into the row whose C1 is 0.
 */
using System.Data;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.DBInterface;

namespace Hand.Fendevio.Sozok29
{
    public class CalculateS03000 : ICalculate
    {
        /// <summary>
        /// A snapshot of one S030001 row's C1, C2 and the values and attributes of C202 and C203,
        /// taken by ClearUserMeisai just before it resets that row.
        /// </summary>
        public struct StrS030001
        {
            public int C1;
            public int C2;
            public byte A_C202;
            public decimal C202;
            public byte A_C203;
            public decimal C203;
        }

        #region ICalculate メンバ

        public string FormName
        {
            get { return "S03000"; }
        }

        public void Calculate(DataManager D, System.EventArgs eventArgs_)
        {

            try
            {
                // Both branches run Calculate_Kakutei; the else branch then adds Calculate_Syusei,
                // which reads the same S120001 and S010001 rows.
                if (D["X_SHINKOKUKUBUN"].S == "確定")
                {
                    Calculate_Kakutei(D);
                }
                else
                {
                    Calculate_Kakutei(D);

                    Calculate_Syusei(D);
                }
            }
            catch (System.Exception e)
            {
                throw e;
            }
        }
        private void Calculate_Kakutei(DataManager D)
        {
            object Compute_ = null;
            DB.KSOZK11Row KSOZK11row = null;
            DB.S010001Row S010001_Row = null;
            DB.S120001Row S120001_Row = null;
            DB.S030001Row S030001_Row = null;
            System.Data.DataRow[] Dr = null;
            bool kouho=false;
            decimal C0101 = 0;
            decimal C0201 = 0;
            decimal C0301 = 0;
            decimal C0401 = 0;
            decimal C0501 = 0;
            decimal C0601 = 0;
            try
            {
                Compute_ = D.T.Tables["KSOZK11"].Compute("COUNT(VIEWIDX)", "C39=0");
                // kouho is true when at least one KSOZK11 row has C39=0; a DBNull count is treated
                // as 0.
                kouho = (Compute_ is System.DBNull) ? false : ((int)Compute_ == 0) ? false : true;

                // All S030001 rows are reset before refilling, so rows not reused below keep only
                // zeros.
                ClearUserMeisai(D, kouho);//おおざっぱだけど、先に消しちゃう

                if (kouho)//機能０を除く
                {
                    // Every row with C1<>0 is taken here, not only those with C39=0; the C39 count
                    // only decides whether any row is filled.
                    Dr = D.T.Tables["KSOZK11"].Select("C1<>0", "C1");//相続人
                    for (int I = 0; I < Dr.Length; I++)
                    {
                        KSOZK11row = Dr[I] as DB.KSOZK11Row;
                        // The I-th KSOZK11 row in C1 order fills the S030001 row with VIEWIDX I+1,
                        // which is created when missing.
                        S030001_Row = IsS030001Row(D, I + 1);
                        S030001_Row.C1 = KSOZK11row.C1;
                        S030001_Row.C2 = KSOZK11row.C2;
                        S030001_Row.C3 = KSOZK11row.C11;
                        
                        
                        S010001_Row = CalculateCommon.IsS010001Row(D, S030001_Row.C2);
                        S120001_Row = CalculateCommon.IsS120001Row(D, S030001_Row.C2);
                        S030001_Row.C101 = (S120001_Row != null) ? S120001_Row.C25 : 0;
                        // A missing S010001 row gives 0; when its F1 is true C102 is also 0;
                        // otherwise C102 is the sum of its C101 and C102.
                        S030001_Row.C102 = (S010001_Row != null) ? (S010001_Row.F1) ? 0 : S010001_Row.C101 + S010001_Row.C102 : 0;
                        S030001_Row.C103 = (S010001_Row != null) ? S010001_Row.C103 : 0;
                        // Example: C101 1,000, C102 500 and C103 2,000 give −500, which is passed
                        // through Utility.NegativeToZero.
                        S030001_Row.C104 = Utility.NegativeToZero(S030001_Row.C101 + S030001_Row.C102 - S030001_Row.C103);
                        S030001_Row.C105 = (S010001_Row != null) ? S010001_Row.C105 : 0;
                        // C104 + C105 is passed to Utility.RoundDown with 3, the same step
                        // Calculate_Syusei_S030S0 applies to S030S01.
                        S030001_Row.C106 = Utility.RoundDown(S030001_Row.C104 + S030001_Row.C105, 3);
                        
                        C0101 += S030001_Row.C101;
                        C0201 += S030001_Row.C102;
                        C0301 += S030001_Row.C103;
                        C0401 += S030001_Row.C104;
                        C0501 += S030001_Row.C105;
                        C0601 += S030001_Row.C106;
                    }
                }
                // The totals are written even when kouho is false, in which case all six are 0.
                D["S03000_T_1_1_1"].C = C0101;
                D["S03000_T_1_1_2"].C = C0201;
                D["S03000_T_1_1_3"].C = C0301;
                D["S03000_T_1_1_4"].C = C0401;
                D["S03000_T_1_1_5"].C = C0501;
                D["S03000_T_1_1_6"].C = C0601;

            }
            catch (System.Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Static, so it is shared by every instance and replaced at each ClearUserMeisai call; it
        /// stays null when no row is snapshotted.
        /// </summary>
        public static StrS030001[] ListS030001 = null;
        /// <summary>
        /// With C39_ false every S030001 row is reset and its C202 and C203 attributes are set to
        /// 1. With C39_ true, rows with C2&lt;&gt;0 are first copied into ListS030001 and reset
        /// with those attributes at 4. Because that loop sets C2 to 0, the later Select on C2=0
        /// matches those rows as well and sets their attributes to 1.
        /// </summary>
        private void ClearUserMeisai(DataManager D, bool C39_)
        {
            DB.S030001Row SS030001Row = null;
            DataRow[] Dr = null;

            ListS030001 = null;
            try
            {
                if (!C39_)
                {
                    foreach (System.Data.DataRow item in D.T.Tables["S030001"].Select(string.Empty, "VIEWIDX"))//、機能０を除く
                    {
                        SS030001Row = item as DB.S030001Row;
                        SS030001Row.C1 = 0;
                        SS030001Row.C2 = 0;
                        SS030001Row.C3 = string.Empty;
                        SS030001Row.C101 = 0;
                        SS030001Row.C102 = 0;
                        SS030001Row.C103 = 0;
                        SS030001Row.C104 = 0;
                        SS030001Row.C105 = 0;
                        SS030001Row.C106 = 0;

                        SS030001Row.A_C202 = 1;
                        SS030001Row.C202 = 0;
                        SS030001Row.C203 = 0;
                        SS030001Row.A_C203 = 1;
                        SS030001Row.C205 = 0;
                        SS030001Row.C206 = 0;
                        SS030001Row.C207 = 0;
                    }
                }
                else
                {
                    foreach (System.Data.DataRow item in D.T.Tables["S030001"].Select("C2<>0"))//、機能０を除く

                    {
                        SS030001Row = item as DB.S030001Row;
                        if (ListS030001 == null)
                        {
                            // The array grows by one element per row, copying the earlier
                            // elements, so its order follows the unsorted Select order.
                            ListS030001 = new StrS030001[1];
                        }
                        else
                        {
                            StrS030001[] copy_temp = new StrS030001[ListS030001.Length + 1];
                            ListS030001.CopyTo(copy_temp, 0);
                            ListS030001 = copy_temp;
                        }
                        ListS030001[ListS030001.Length-1].C1 = SS030001Row.C1;
                        ListS030001[ListS030001.Length-1].C2 = SS030001Row.C2;
                        ListS030001[ListS030001.Length-1].A_C202 = SS030001Row.A_C202;
                        ListS030001[ListS030001.Length-1].C202 = SS030001Row.C202;
                        ListS030001[ListS030001.Length-1].A_C203 = SS030001Row.A_C203;
                        ListS030001[ListS030001.Length-1].C203 = SS030001Row.C203;

                        SS030001Row.C1 = 0;
                        SS030001Row.C2 = 0;
                        SS030001Row.C3 = string.Empty;
                        SS030001Row.C101 = 0;
                        SS030001Row.C102 = 0;
                        SS030001Row.C103 = 0;
                        SS030001Row.C104 = 0;
                        SS030001Row.C105 = 0;
                        SS030001Row.C106 = 0;

                        SS030001Row.A_C202 = 4;
                        SS030001Row.C202 = 0;
                        SS030001Row.C203 = 0;
                        SS030001Row.A_C203 = 4;

                        SS030001Row.C205 = 0;
                        SS030001Row.C206 = 0;
                        SS030001Row.C207 = 0;
                    }
                    foreach (System.Data.DataRow item in D.T.Tables["S030001"].Select("C2=0", "VIEWIDX"))//、機能０を除く
                    {
                        SS030001Row = item as DB.S030001Row;
                        SS030001Row.C1 = 0;
                        SS030001Row.C2 = 0;
                        SS030001Row.C3 = string.Empty;
                        SS030001Row.C101 = 0;
                        SS030001Row.C102 = 0;
                        SS030001Row.C103 = 0;
                        SS030001Row.C104 = 0;
                        SS030001Row.C105 = 0;
                        SS030001Row.C106 = 0;

                        SS030001Row.A_C202 = 1;
                        SS030001Row.C202 = 0;
                        SS030001Row.C203 = 0;
                        SS030001Row.A_C203 = 1;

                        SS030001Row.C205 = 0;
                        SS030001Row.C206 = 0;
                        SS030001Row.C207 = 0;
                    }
                }
            }
            catch(System.Exception e) 
            {
                throw e;
            }
        }

        /// <summary>
        /// The same find-or-create by VIEWIDX as in the other calculations: the first match is
        /// reused, otherwise a new row holding only VIEWIDX is added; null is returned only when
        /// this throws.
        /// </summary>
        private DB.S030001Row IsS030001Row(DataManager D, int VIEWIDX_)
        {
            DataRow[] Dr = null;
            DB.S030001Row S030001Row_ = null;

            try
            {
                Dr = D.T.Tables["S030001"].Select("VIEWIDX=" + VIEWIDX_.ToString());
                if (Dr.Length == 0)
                {
                    S030001Row_ = D.T.Tables["S030001"].NewRow() as DB.S030001Row;
                    S030001Row_.VIEWIDX = VIEWIDX_;
                    D.T.Tables["S030001"].Rows.Add(S030001Row_);
                }
                else
                {
                    S030001Row_ = Dr[0] as DB.S030001Row;
                }

            }
            catch { }

            return S030001Row_;
        }

        private void Calculate_Syusei(DataManager D)
        {
            object Compute_ = null;
            bool kouho = false;
            DataRow[] DataRows = null;
            DB.KSOZK11Row KSOZK11Row_ = null;
            DB.S030S01Row S030S01Row_ = null;
            DB.S080S01Row S080S01Row_ = null;

            try
            {
                Compute_ = D.T.Tables["KSOZK11"].Compute("COUNT(VIEWIDX)", "C39=0");
                kouho = (Compute_ is System.DBNull) ? false : ((int)Compute_ == 0) ? false : true;

                // Runs before the loop, with filters built from the current KSOZK11 C2 values.
                DeleteUserMeisai(D,kouho);

                // The sums are instance fields shared with Calculate_Syusei_S030S0; resetting them
                // here keeps totals from an earlier call out of this one.
                C101 = 0;
                C102 = 0;
                C103 = 0;
                C104 = 0;
                C105 = 0;
                C106 = 0;
                if (kouho)//機能０を除く
                {
                    // Every KSOZK11 row is visited, including those with C1 of 0; the descending
                    // order puts a row whose C1 is 0 after the rows with larger C1, so it receives
                    // their sums.
                    foreach(System.Data.DataRow item in D.T.Tables["KSOZK11"].Select(string.Empty,"C1 DESC"))//相続人
                    {
                        KSOZK11Row_ = item as DB.KSOZK11Row;
                        S030S01Row_ = CalculateCommon.IsS030S01Row(D, KSOZK11Row_.C2);
                        // A missing S030S01 row is created with VIEWIDX one above the current
                        // maximum, or 1 for an empty table.
                        if (S030S01Row_ == null)
                        {
                            S030S01Row_ = D.T.Tables["S030S01"].NewRow() as DB.S030S01Row;
                            Compute_ = D.T.Tables["S030S01"].Compute("MAX(VIEWIDX)", null);
                            S030S01Row_.VIEWIDX = (Compute_ is System.DBNull) ? 1 : (int)Compute_ + 1;
                            D.T.Tables["S030S01"].Rows.Add(S030S01Row_);
                        }
                        //S030S01行
                        S030S01Row_.C1 = KSOZK11Row_.C1; 
                        S030S01Row_.C2 = KSOZK11Row_.C2;
                        S030S01Row_.C3 = (S030S01Row_.C1 == 0)?"合　　計":KSOZK11Row_.C11;

                        // Must follow the C1 assignment above, since Calculate_Syusei_S030S0
                        // branches on C1.
                        Calculate_Syusei_S030S0(D, S030S01Row_);

                        // S080S01 rows are kept only for KSOZK11 rows with C39=0 and C1 not 0;
                        // DeleteUserMeisai builds its S080S01 filter from the same condition.
                        if (KSOZK11Row_.C39 == 0 && KSOZK11Row_.C1 != 0)//機能をもつ相続人で
                        {
                            S080S01Row_ = CalculateCommon.IsS080S01Row(D, KSOZK11Row_.C2);
                            if (S080S01Row_ == null)
                            {
                                S080S01Row_ = D.T.Tables["S080S01"].NewRow() as DB.S080S01Row;
                                Compute_ = D.T.Tables["S080S01"].Compute("MAX(VIEWIDX)", null);
                                // A new row takes VIEWIDX one above the current maximum, or 1 when
                                // the table is empty.
                                S080S01Row_.VIEWIDX = (Compute_ is System.DBNull) ? 1 : (int)Compute_ + 1;
                                S080S01Row_.C1 = KSOZK11Row_.C1;
                                S080S01Row_.C2 = KSOZK11Row_.C2;
                                S080S01Row_.C3 = KSOZK11Row_.C11;
                                D.T.Tables["S080S01"].Rows.Add(S080S01Row_);//新規行
                            }
                            else
                            {
                                S080S01Row_.C1 = KSOZK11Row_.C1;//同期
                                S080S01Row_.C2 = KSOZK11Row_.C2;//同期
                                S080S01Row_.C3 = KSOZK11Row_.C11;
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                throw e;
            }
        }
        decimal C101 = 0;
        decimal C102 = 0;
        decimal C103 = 0;
        decimal C104 = 0;
        decimal C105 = 0;
        decimal C106 = 0;
        /// <summary>
        /// A row with C1 not 0 is computed from S120001 and S010001 exactly as Calculate_Kakutei
        /// does and is added into the fields; a row with C1 of 0 receives the fields as they stand,
        /// so only rows visited before it count.
        /// </summary>
        private void Calculate_Syusei_S030S0(DataManager D, DB.S030S01Row S030S01Row_)
        {
            DB.S120001Row S120001_Row = null;
            DB.S010001Row S010001_Row = null;

            try
            {
                
                if (S030S01Row_.C1 != 0)
                {
                    S120001_Row = CalculateCommon.IsS120001Row(D, S030S01Row_.C2);
                    S010001_Row = CalculateCommon.IsS010001Row(D, S030S01Row_.C2);
                    S030S01Row_.C101 = (S120001_Row != null) ? S120001_Row.C25 : 0;
                    S030S01Row_.C102 = (S010001_Row != null) ? (S010001_Row.F1) ? 0 : S010001_Row.C101 + S010001_Row.C102 : 0;
                    S030S01Row_.C103 = (S010001_Row != null) ? S010001_Row.C103 : 0;
                    S030S01Row_.C104 = Utility.NegativeToZero(S030S01Row_.C101 + S030S01Row_.C102 - S030S01Row_.C103);
                    S030S01Row_.C105 = (S010001_Row != null) ? S010001_Row.C105 : 0;
                    S030S01Row_.C106 = Utility.RoundDown(S030S01Row_.C104 + S030S01Row_.C105, 3);//修正の相続税額
                    C101 += S030S01Row_.C101;
                    C102 += S030S01Row_.C102;
                    C103 += S030S01Row_.C103;
                    C104 += S030S01Row_.C104;
                    C105 += S030S01Row_.C105;
                    C106 += S030S01Row_.C106;

                }
                else
                {
                    S030S01Row_.C101 = C101;
                    S030S01Row_.C102 = C102;
                    S030S01Row_.C103 = C103;
                    S030S01Row_.C104 = C104;
                    S030S01Row_.C105 = C105;
                    S030S01Row_.C106 = C106;
                }
            }
            catch (System.Exception e)
            {
                throw e;
            }
        }

        private void DeleteUserMeisai(DataManager D, bool C39_)
        {
            // Starts as "C1<>0", so each KSOZK11 C2 below is appended with " AND".
            string S030S01_del = "C1<>0";
            string S080S01_del = string.Empty;
            DB.KSOZK11Row KSOZK11Row_ = null;
            DataRow[] DataRows = null;
            
            try
            {
                foreach(System.Data.DataRow item in D.T.Tables["KSOZK11"].Select("C1<>0"))
                {
                    KSOZK11Row_ = item as DB.KSOZK11Row;
                    // Example: KSOZK11 rows with C2 values 3 and 8 give "C1<>0 AND C2<>3 AND
                    // C2<>8".
                    S030S01_del += S030S01_del == string.Empty ? "C2<>" + KSOZK11Row_.C2.ToString() : " AND C2<>" + KSOZK11Row_.C2.ToString();
                }
                // With C39_ false an empty string is passed as the filter instead of the one built
                // above.
                CalculateDefault.DeleteInitDBRows(D, "S030S01", C39_?S030S01_del:string.Empty);

                foreach (System.Data.DataRow item in D.T.Tables["KSOZK11"].Select("C1<>0 AND C39=0"))
                {
                    KSOZK11Row_ = item as DB.KSOZK11Row;
                    // This filter starts empty, so the same C2 values 3 and 8 give "C2<>3 AND
                    // C2<>8"; with no KSOZK11 row having C1<>0 and C39=0 it stays empty.
                    S080S01_del += S080S01_del == string.Empty ? "C2<>" + KSOZK11Row_.C2.ToString() : " AND C2<>" + KSOZK11Row_.C2.ToString();
                }
                CalculateDefault.DeleteInitDBRows(D, "S080S01", S080S01_del);
            }
            catch { }
        }

        #endregion
    }
}
