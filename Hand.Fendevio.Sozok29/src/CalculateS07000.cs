/*
 * Fills the S07000 form in two passes over two tabs whose field keys sit in blocks offset by 100:
 * tab 1 uses S07000_T_2 to _5 and tab 2 uses S07000_T_102 to _105. The first pass derives a
 * whole-year count from two dates, then totals and a proportional amount per tab. It routes the
 * result to block 4 or block 5, depending on whether any KSOZK11 row has C39=0. The second pass
 * copies the tab's S070001 or S070002 detail rows into the static lists and blanks them. It then
 * rebuilds one row per KSOZK11 row with F3=true, reusing copied values whose attribute is 3, so
 * within a tab the clear must run before the rebuild.
 */
using System;
using System.Data;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    public class CalculateS07000 : ICalculate
    {
        /// <summary>
        /// Holds the fields of one S070001 or S070002 detail row that are carried across a rebuild:
        /// the keys C10 and C11, and the values C14 and C15 with their attribute bytes.
        /// </summary>
        public struct StrS07000
        {
            public int C10;
            public int C11;
            public byte A_C14;
            public decimal C14;
            public byte A_C15;
            public decimal C15;
        }
        /// <summary>
        /// Copies filled by ClearUserMeisai and read by SearchS07000; being static they are shared
        /// by every instance, so Calculate sets them to null at the start of each tab before they
        /// are refilled.
        /// </summary>
        public static StrS07000[] ListS070001;
        public static StrS07000[] ListS070002;

        #region ICalculate メンバ

        public string FormName
        {
            get { return "S07000"; }
        }

        /// <summary>
        /// Recomputes the S07000 fields in place on D; the header loop must finish first because
        /// the detail loop divides by the block 4 or block 5 totals it writes.
        /// </summary>
        public void Calculate(Lambda.DataManager D, EventArgs eventArgs_)
        {
            object o = null;
            int kasuu = 0;
            bool B = false;
            DataRow[] dr1 = null;
            DB.KSOZK11Row R1 = null;
            DB.S070001Row RS1 = null;
            DB.S070002Row RS2 = null;
            StrS07000 SS1 = new StrS07000();

            try
            {
                // B is true when at least one KSOZK11 row has C39=0; it decides which of S070001
                // and S070002, and which of block 4 and block 5, receive values, the other being
                // zeroed.
                o = D.T.Tables["KSOZK11"].Compute("COUNT(VIEWIDX)", "C39=0");
                // A DBNull or zero count leaves B false.
                B = o is DBNull ? false : (int)o == 0 ? false : true;

                // i=0 addresses blocks 2 to 5 and i=1 blocks 102 to 105; the terms 1+1, 1+2, 1+3
                // and 1+4 name the block before the offset of 100*i is added.
                for (int i = 0; i <= 1; i++)
                {
                    // Set from CalculateCommon.NowNewNengo() only when field _2_1 of the same
                    // block is nonzero, otherwise emptied.
                    D["S07000_T_" + (1 + 1 + 100 * i).ToString() + "_1_1"].S = (D["S07000_T_" + (2 + 100 * i).ToString() + "_2_1"].I != 0 ? CalculateCommon.NowNewNengo() : string.Empty);
                    // Copies the X_SOZOKUDAY era and date into the _2 column; these copies are the
                    // later date that the year count below reads back, so they must be written
                    // before it.
                    D["S07000_T_" + (1 + 1 + 100 * i).ToString() + "_1_2"].S = D["X_SOZOKUDAYera"].S;
                    D["S07000_T_" + (1 + 1 + 100 * i).ToString() + "_2_2"].I = D["X_SOZOKUDAYyy"].I;
                    D["S07000_T_" + (1 + 1 + 100 * i).ToString() + "_3_2"].I = D["X_SOZOKUDAYmm"].I;
                    D["S07000_T_" + (1 + 1 + 100 * i).ToString() + "_4_2"].I = D["X_SOZOKUDAYdd"].I;
                    // A zero in any of the six year, month or day fields gives a count of 0.
                    if (D["S07000_T_" + (2 + 100 * i).ToString() + "_2_1"].I == 0 || D["S07000_T_" + (2 + 100 * i).ToString() + "_3_1"].I == 0 || D["S07000_T_" + (2 + 100 * i).ToString() + "_4_1"].I == 0 ||
                        D["S07000_T_" + (2 + 100 * i).ToString() + "_2_2"].I == 0 || D["S07000_T_" + (2 + 100 * i).ToString() + "_3_2"].I == 0 || D["S07000_T_" + (2 + 100 * i).ToString() + "_4_2"].I == 0)
                    {
                        kasuu = 0;
                    }
                    else
                    {
                        // Counts whole years from the _1 date to the _2 date: the year difference,
                        // less one when the later month is earlier, or when the month is the same
                        // and the later day is earlier. Example: 10/5/20 to 15/5/10 gives 5, then
                        // 4 because day 10 comes before day 20.
                        kasuu = D["S07000_T_" + (2 + 100 * i).ToString() + "_2_2"].I - D["S07000_T_" + (2 + 100 * i).ToString() + "_2_1"].I;
                        // A later date with a smaller year counts as 0.
                        if (kasuu < 0)
                        {
                            kasuu = 0;
                        }
                        else if (D["S07000_T_" + (2 + 100 * i).ToString() + "_3_2"].I == D["S07000_T_" + (2 + 100 * i).ToString() + "_3_1"].I)
                        {
                            if (D["S07000_T_" + (2 + 100 * i).ToString() + "_4_2"].I < D["S07000_T_" + (2 + 100 * i).ToString() + "_4_1"].I)
                            {
                                kasuu--;
                            }
                        }
                        else if (D["S07000_T_" + (2 + 100 * i).ToString() + "_3_2"].I < D["S07000_T_" + (2 + 100 * i).ToString() + "_3_1"].I)
                        {
                            kasuu--;
                        }
                    }
                    // Capped at 10; kasuu can reach -1 when the years are equal but the later
                    // month or day is earlier, which is why it goes through
                    // Utility.NegativeToZero. _1_4 is the remainder from 10, so a count of 4 gives
                    // 6.
                    D["S07000_T_" + (1 + 1 + 100 * i).ToString() + "_1_3"].I = Utility.NegativeToZero(kasuu > 10 ? 10 : kasuu);
                    D["S07000_T_" + (1 + 1 + 100 * i).ToString() + "_1_4"].I = 10 - D["S07000_T_" + (1 + 1 + 100 * i).ToString() + "_1_3"].I;
                    D["S07000_T_" + (1 + 1 + 100 * i).ToString() + "_1_7"].C = D["S07000_T_" + (1 + 1 + 100 * i).ToString() + "_1_5"].C - D["S07000_T_" + (1 + 1 + 100 * i).ToString() + "_1_6"].C;
                    // _1_8 is S01000_T_1_1_4 when X_SHINKOKUKUBUN is "確定", otherwise C104 of the
                    // row CalculateCommon.IsS010S01Row returns, or 0 when it returns null.
                    D["S07000_T_" + (1 + 1 + 100 * i).ToString() + "_1_8"].C = (D["X_SHINKOKUKUBUN"].S == "確定" ? D["S01000_T_1_1_4"].C : (CalculateCommon.IsS010S01Row(D) != null ? CalculateCommon.IsS010S01Row(D).C104 : 0));
                    // Block 3 takes its inputs from block 2: _1_1 from _1_6, _1_2 from the total
                    // _1_8, _1_3 from the difference _1_7 and _1_4 from the year remainder _1_4.
                    D["S07000_T_" + (1 + 2 + 100 * i).ToString() + "_1_1"].C = D["S07000_T_" + (1 + 1 + 100 * i).ToString() + "_1_6"].C;
                    D["S07000_T_" + (1 + 2 + 100 * i).ToString() + "_1_2"].C = D["S07000_T_" + (1 + 1 + 100 * i).ToString() + "_1_8"].C;
                    D["S07000_T_" + (1 + 2 + 100 * i).ToString() + "_1_3"].C = D["S07000_T_" + (1 + 1 + 100 * i).ToString() + "_1_7"].C;
                    D["S07000_T_" + (1 + 2 + 100 * i).ToString() + "_1_4"].C = D["S07000_T_" + (1 + 1 + 100 * i).ToString() + "_1_4"].C;
                    // When _1_2 exceeds _1_3 the ratio is not applied and _1_5 is _1_1 times _1_4
                    // tenths, passed to Utility.RoundDown with 0; a field with the Formula
                    // attribute is kept as it is, in this branch only.
                    if (D["S07000_T_" + (1 + 2 + 100 * i).ToString() + "_1_2"].C > D["S07000_T_" + (1 + 2 + 100 * i).ToString() + "_1_3"].C)
                    {
                        if (D["S07000_T_" + (1 + 2 + 100 * i).ToString() + "_1_5"].A != FieldAttribute.Formula)
                        {
                            D["S07000_T_" + (1 + 2 + 100 * i).ToString() + "_1_5"].C = Utility.RoundDown(D["S07000_T_" + (1 + 2 + 100 * i).ToString() + "_1_1"].C * D["S07000_T_" + (1 + 2 + 100 * i).ToString() + "_1_4"].C / 10, 0);
                        }
                    }
                    else
                    {
                        // Otherwise _1_5 applies the ratio _1_2/_1_3, taken as 0 when either is
                        // zero, so a zero _1_3 is never divided by. Example: _1_1=1000, _1_2=300,
                        // _1_3=600, _1_4=7 gives 1000 × 0.5 × 7 / 10 = 350.
                        D["S07000_T_" + (1 + 2 + 100 * i).ToString() + "_1_5"].C = Utility.RoundDown(D["S07000_T_" + (1 + 2 + 100 * i).ToString() + "_1_1"].C *
                            (D["S07000_T_" + (1 + 2 + 100 * i).ToString() + "_1_2"].C * D["S07000_T_" + (1 + 2 + 100 * i).ToString() + "_1_3"].C == 0 ? 0 : D["S07000_T_" + (1 + 2 + 100 * i).ToString() + "_1_2"].C / D["S07000_T_" + (1 + 2 + 100 * i).ToString() + "_1_3"].C)
                            * D["S07000_T_" + (1 + 2 + 100 * i).ToString() + "_1_4"].C / 10, 0);
                    }
                    // With B false, block 4 gets the block 3 result and the block 2 total _1_8,
                    // and block 5 is zeroed. With B true the roles swap, and block 5's total comes
                    // from S03000_T_1_1_4 or the C104 of the S030S01 row.
                    D["S07000_T_" + (1 + 3 + 100 * i).ToString() + "_1_1"].C = B == true ? 0 : D["S07000_T_" + (1 + 2 + 100 * i).ToString() + "_1_5"].C;
                    D["S07000_T_" + (1 + 3 + 100 * i).ToString() + "_1_2"].C = B == true ? 0 : D["S07000_T_" + (1 + 1 + 100 * i).ToString() + "_1_8"].C;
                    D["S07000_T_" + (1 + 4 + 100 * i).ToString() + "_1_1"].C = B == true ? D["S07000_T_" + (1 + 2 + 100 * i).ToString() + "_1_5"].C : 0;
                    if (B == true)
                    {
                        D["S07000_T_" + (1 + 4 + 100 * i).ToString() + "_1_2"].C = (D["X_SHINKOKUKUBUN"].S == "確定" ? D["S03000_T_1_1_4"].C : (CalculateCommon.IsS030S01Row(D) != null ? CalculateCommon.IsS030S01Row(D).C104 : 0));
                    }
                    else
                    {
                        D["S07000_T_" + (1 + 4 + 100 * i).ToString() + "_1_2"].C = 0;
                    }
                }

                // Only KSOZK11 rows with F3=true, ordered by C1, get detail rows; the j-th row
                // maps to position C5=j+1 in each tab.
                dr1 = D.T.Tables["KSOZK11"].Select("F3=true", "C1");
                for (int i = 1; i <= 2; i++)
                {
                    // Nulling the lists first keeps the copy limited to the current tab, because
                    // ClearUserMeisai appends to whatever list is already there.
                    ListS070001 = null;
                    ListS070002 = null;
                    ClearUserMeisai(D, B, i);

                    for (int j = 0; j < dr1.Length; j++)
                    {
                        R1 = dr1[j] as DB.KSOZK11Row;
                        // Both tables get a row for this position; the one not selected by B is
                        // filled with zeros, empty text and attribute 1.
                        RS1 = IsS070001Row(D, j + 1, i);
                        RS2 = IsS070002Row(D, j + 1, i);

                        RS1.C10 = (B == true ? 0 : R1.C1);
                        RS2.C10 = (B == false ? 0 : R1.C1);

                        RS1.C11 = (B == true ? 0 : R1.C2);
                        RS2.C11 = (B == false ? 0 : R1.C2);

                        RS1.C12 = (B == true ? string.Empty : R1.C11);
                        RS2.C12 = (B == false ? string.Empty : R1.C11);

                        // Looks up the copied entry by the KSOZK11 C2 key just written into C11,
                        // so a kept value follows its key even when the row now sits at another
                        // position.
                        if (B == true)
                        {
                            SS1 = SearchS07000(RS2.C11, B);
                        }
                        else
                        {
                            SS1 = SearchS07000(RS1.C11, B);
                        }

                        // C13 comes from the S010001 and S030001 rows under "確定" and from the
                        // S010S01 and S030S01 rows otherwise, and is 0 when no row is found.
                        if (D["X_SHINKOKUKUBUN"].S == "確定")
                        {
                            RS1.C13 = (CalculateCommon.IsS010001Row(D, RS1.C11) != null ? CalculateCommon.IsS010001Row(D, RS1.C11).C104 : 0);
                            RS2.C13 = (CalculateCommon.IsS030001Row(D, RS2.C11) != null ? CalculateCommon.IsS030001Row(D, RS2.C11).C104 : 0);
                        }
                        else
                        {
                            RS1.C13 = (CalculateCommon.IsS010S01Row(D, RS1.C11) != null ? CalculateCommon.IsS010S01Row(D, RS1.C11).C104 : 0);
                            RS2.C13 = (CalculateCommon.IsS030S01Row(D, RS2.C11) != null ? CalculateCommon.IsS030S01Row(D, RS2.C11).C104 : 0);
                        }

                        if (B == true)
                        {
                            // Attribute 3 in the copied entry keeps the saved C14. Otherwise the
                            // row is marked 4 and C14 is its C13 over block 5's total _1_2, passed
                            // to Utility.RoundDown with -8, and 0 when that total is 0.
                            if (SS1.A_C14 == 3)
                            {
                                RS2.A_C14 = 3;
                                RS2.C14 = SS1.C14;
                            }
                            else
                            {
                                RS2.A_C14 = 4;
                                // 1+4+100*(i-1) maps tab 1 to block 5 and tab 2 to block 105.
                                RS2.C14 = D["S07000_T_" + (1 + 4 + 100 * (i - 1)).ToString() + "_1_2"].C == 0 ? 0 : Utility.RoundDown(RS2.C13 / D["S07000_T_" + (1 + 4 + 100 * (i - 1)).ToString() + "_1_2"].C, -8);
                            }
                            // C15 likewise keeps a saved attribute-3 value, else it is block 5's
                            // _1_1 times C14, passed to Utility.RoundDown with 0; it uses the C14
                            // set just above, so the order matters.
                            if (SS1.A_C15 == 3)
                            {
                                RS2.A_C15 = 3;
                                RS2.C15 = SS1.C15;
                            }
                            else
                            {
                                RS2.A_C15 = 4;
                                RS2.C15 = Utility.RoundDown(D["S07000_T_" + (1 + 4 + 100 * (i - 1)).ToString() + "_1_1"].C * RS2.C14, 0);
                            }
                            RS1.A_C14 = 1;
                            RS1.C14 = 0;
                            RS1.A_C15 = 1;
                            RS1.C15 = 0;
                        }
                        else
                        {
                            // Mirrors the branch above for S070001, using block 4's totals instead
                            // of block 5's.
                            if (SS1.A_C14 == 3)
                            {
                                RS1.A_C14 = 3;
                                RS1.C14 = SS1.C14;
                            }
                            else
                            {
                                RS1.A_C14 = 4;
                                RS1.C14 = D["S07000_T_" + (1 + 3 + 100 * (i - 1)).ToString() + "_1_2"].C == 0 ? 0 : Utility.RoundDown(RS1.C13 / D["S07000_T_" + (1 + 3 + 100 * (i - 1)).ToString() + "_1_2"].C, -8);
                            }
                            if (SS1.A_C15 == 3)
                            {
                                RS1.A_C15 = 3;
                                RS1.C15 = SS1.C15;
                            }
                            else
                            {
                                RS1.A_C15 = 4;
                                RS1.C15 = Utility.RoundDown(D["S07000_T_" + (1 + 3 + 100 * (i - 1)).ToString() + "_1_1"].C * RS1.C14, 0);
                            }
                            RS2.A_C14 = 1;
                            RS2.C14 = 0;
                            RS2.A_C15 = 1;
                            RS2.C15 = 0;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        #endregion

        /// <summary>
        /// Copies the tab's rows with nonzero C11 from the table C39_ selects into the matching
        /// static list. It then blanks those rows in both tables, so rows beyond the current
        /// KSOZK11 count stay empty after the rebuild. Any exception is caught and ignored, keeping
        /// whatever was already done.
        /// </summary>
        private void ClearUserMeisai(DataManager D, bool C39_, int Tab_)
        {
            DB.S070001Row RS1 = null;
            DB.S070002Row RS2 = null;
            DataRow[] dr1 = null;
            try
            {
                if (C39_)
                {
                    foreach (DataRow dr in D.T.Tables["S070002"].Select("C11<>0 AND C1=" + Tab_.ToString()))
                    {
                        RS2 = dr as DB.S070002Row;
                        if (ListS070002 == null)
                        {
                            ListS070002 = new StrS07000[1];
                        }
                        else
                        {
                            // The receiver is evaluated before the argument assigns the new array,
                            // so the old contents land in an array one element longer; the list
                            // grows by one per row.
                            ListS070002.CopyTo(ListS070002 = new StrS07000[ListS070002.Length + 1], 0);
                        }
                        ListS070002[ListS070002.Length - 1].C10 = RS2.C10;
                        ListS070002[ListS070002.Length - 1].C11 = RS2.C11;
                        ListS070002[ListS070002.Length - 1].A_C14 = RS2.A_C14;
                        ListS070002[ListS070002.Length - 1].C14 = RS2.C14;
                        ListS070002[ListS070002.Length - 1].A_C15 = RS2.A_C15;
                        ListS070002[ListS070002.Length - 1].C15 = RS2.C15;
                    }
                }
                else
                {
                    foreach (DataRow dr in D.T.Tables["S070001"].Select("C11<>0 AND C1=" + Tab_.ToString()))
                    {
                        RS1 = dr as DB.S070001Row;
                        if (ListS070001 == null)
                        {
                            ListS070001 = new StrS07000[1];
                        }
                        else
                        {
                            ListS070001.CopyTo(ListS070001 = new StrS07000[ListS070001.Length + 1], 0);
                        }
                        ListS070001[ListS070001.Length - 1].C10 = RS1.C10;
                        ListS070001[ListS070001.Length - 1].C11 = RS1.C11;
                        ListS070001[ListS070001.Length - 1].A_C14 = RS1.A_C14;
                        ListS070001[ListS070001.Length - 1].C14 = RS1.C14;
                        ListS070001[ListS070001.Length - 1].A_C15 = RS1.A_C15;
                        ListS070001[ListS070001.Length - 1].C15 = RS1.C15;
                    }
                }

                // Blanking runs for both tables whatever C39_ is, and resets the attributes to 1,
                // so Calculate's attribute checks only see values kept in the lists.
                foreach (DataRow dr in D.T.Tables["S070001"].Select("C11<>0 AND C1=" + Tab_.ToString()))
                {
                    RS1 = dr as DB.S070001Row;
                    RS1.C10 = 0;
                    RS1.C11 = 0;
                    RS1.C12 = string.Empty;
                    RS1.C13 = 0;
                    RS1.C14 = 0;
                    RS1.C15 = 0;
                    RS1.A_C14 = 1;
                    RS1.A_C15 = 1;
                }
                foreach (DataRow dr in D.T.Tables["S070002"].Select("C11<>0 AND C1=" + Tab_.ToString()))
                {
                    RS2 = dr as DB.S070002Row;
                    RS2.C10 = 0;
                    RS2.C11 = 0;
                    RS2.C12 = string.Empty;
                    RS2.C13 = 0;
                    RS2.C14 = 0;
                    RS2.C15 = 0;
                    RS2.A_C14 = 1;
                    RS2.A_C15 = 1;
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns the S070001 row for tab C1_ and position C5_, and creates and adds one when none
        /// exists. A new row's VIEWIDX is one past the table's maximum, or 1 in an empty table, so
        /// a maximum of 7 gives 8.
        /// </summary>
        private DB.S070001Row IsS070001Row(DataManager D, int C5_, int C1_)
        {
            object o = null;
            DataRow[] dr = null;
            DB.S070001Row RS1 = null;
            try
            {
                dr = D.T.Tables["S070001"].Select("C1=" + C1_.ToString() + " AND C5=" + C5_.ToString());
                if (dr.Length != 0)
                {
                    RS1 = dr[0] as DB.S070001Row;
                }
                else
                {
                    RS1 = D.T.Tables["S070001"].NewRow() as DB.S070001Row;
                    o = D.T.Tables["S070001"].Compute("MAX(VIEWIDX)", null);
                    RS1.VIEWIDX = o is System.DBNull ? 1 : (int)o + 1;
                    RS1.C1 = C1_;
                    RS1.C5 = C5_;
                    D.T.Tables["S070001"].Rows.Add(RS1);
                }
            }
            catch { }

            return RS1;
        }

        /// <summary>
        /// Same lookup and creation as IsS070001Row, against S070002.
        /// </summary>
        private DB.S070002Row IsS070002Row(DataManager D, int C5_, int C1_)
        {
            object o = null;
            DataRow[] dr = null;
            DB.S070002Row RS2 = null;

            try
            {
                dr = D.T.Tables["S070002"].Select("C1=" + C1_.ToString() + " AND C5=" + C5_.ToString());
                if (dr.Length != 0)
                {
                    RS2 = dr[0] as DB.S070002Row;
                }
                else
                {
                    RS2 = D.T.Tables["S070002"].NewRow() as DB.S070002Row;
                    o = D.T.Tables["S070002"].Compute("MAX(VIEWIDX)", null);
                    RS2.VIEWIDX = o is System.DBNull ? 1 : (int)o + 1;
                    RS2.C1 = C1_;
                    RS2.C5 = C5_;
                    D.T.Tables["S070002"].Rows.Add(RS2);
                }
            }
            catch { }

            return RS2;
        }

        /// <summary>
        /// Returns the first list entry whose C11 equals C11_, from ListS070002 when C39_ is true
        /// and ListS070001 otherwise. With no match, or with a list still null because nothing was
        /// copied (the foreach throws and the catch ignores it), it returns a zeroed struct. Its
        /// A_C14 and A_C15 are then 0, so the caller recomputes both values.
        /// </summary>
        private StrS07000 SearchS07000(int C11_, bool C39_)
        {
            StrS07000 SS1 = new StrS07000();

            SS1.C10 = 0;
            SS1.C11 = 0;
            SS1.C14 = 0;
            SS1.C15 = 0;
            try
            {
                if (C39_)
                {
                    foreach (StrS07000 SS in ListS070002)
                    {
                        if (SS.C11 == C11_)
                        {
                            SS1 = SS;
                            break;
                        }
                    }
                }
                else
                {
                    foreach (StrS07000 SS in ListS070001)
                    {
                        if (SS.C11 == C11_)
                        {
                            SS1 = SS;
                            break;
                        }
                    }

                }
            }
            catch { }

            return SS1;
        }


    }
}
