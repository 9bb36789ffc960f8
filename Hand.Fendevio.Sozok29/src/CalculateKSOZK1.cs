/*
 * Recalculates rows of several forms held in a DataManager's typed DataSet, each class
 * implementing ICalculate and naming its form through FormName. CalculateKSOZK1 walks the KSOZK11
 * rows in VIEWIDX order, derives age, flags, attribute codes and document choices for each one,
 * then makes sure matching KZDIRS1, KZTPS11 and KZTPS21 rows exist. CalculateKZDIRS and
 * CalculateKZDIRZ first sync their own table to a source table (KSOZK11 or KZYUZO1) by adding
 * missing rows and removing orphans, then fill each row from its source row and from global D
 * entries. Throughout, an A_ column equal to 3 keeps its paired value from being overwritten.
 * CalculateKZKIHO joins the two tax accountant address parts in D, or splits the joined address
 * back into them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// Recomputes KSOZK11 rows and reports through IsCloseKoseiForm whether any row's C43 value
    /// changed during the run.
    /// </summary>
    public class CalculateKSOZK1 : ICalculate
    {
        /// <summary>
        /// Set to true by RowCalculate only when it changes C43 in the non-final branch, and reset
        /// only at the start of Calculate, so after Calculate it tells whether any row's C43
        /// changed in that run.
        /// </summary>
        private bool _CloseKoseiForm;
        /// <summary>
        /// A value set here is overwritten with false at the next Calculate call.
        /// </summary>
        public bool IsCloseKoseiForm
        {
            get { return _CloseKoseiForm; }
            set { _CloseKoseiForm = value; }
        }

        #region ICalculate メンバ

        public string FormName { get { return "KSOZK1"; } }

        /// <summary>
        /// Only rows whose C1 is not 0 are processed, in VIEWIDX order.
        /// </summary>
        public void Calculate(DataManager D, EventArgs eventArgs_)
        {
            DB.KSOZK11Row[] rows = null;

            try
            {
                // Reset first so the flag reflects only the changes made during this run.
                _CloseKoseiForm = false;
                rows = (DB.KSOZK11Row[])(D.T as DB).KSOZK11.Select("C1<>0", "VIEWIDX");
                foreach (DB.KSOZK11Row KSOZK11Row_ in rows)
                    RowCalculate(D, eventArgs_, KSOZK11Row_);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Updates one KSOZK11 row in place between BeginEdit and EndEdit, then ensures its
        /// companion rows exist. Returns with no change for a null row or a C2 of 1. When called
        /// directly rather than through Calculate, the close flag is not reset first.
        /// </summary>
        public void RowCalculate(DataManager D, EventArgs eventArgs_, DB.KSOZK11Row KSOZK11Row_)
        {
            DB.S010S01Row S010S01Row_ = null;

            try
            {
                if (KSOZK11Row_ == null) return;
                if (KSOZK11Row_.C2 == 1) return; //被相続人はスルー
                // May be null; the C43 logic below treats a null result like having no qualifying
                // amounts and picks "作成しない".
                S010S01Row_ = CalculateCommon.IsS010S01Row(D, KSOZK11Row_.C2);

                // BeginEdit suspends the row's change events until EndEdit, so the many column
                // writes below are committed together.
                KSOZK11Row_.BeginEdit();
                // C25 is rewritten on every run from C12–C15, with no A_ check.
                KSOZK11Row_.C25 = CalculateCommon.IsNenrei(D,
                    KSOZK11Row_.C12, KSOZK11Row_.C13, KSOZK11Row_.C14, KSOZK11Row_.C15);
                // Both this block and the next test C34, so C30 and C31 always share an attribute:
                // with C34 of 0 both are forced to 0 with attribute 1, otherwise attribute 2 and
                // their entered values stay.
                if (KSOZK11Row_.C34 == 0)
                {
                    KSOZK11Row_.A_C30 = 1;
                    KSOZK11Row_.C30 = 0;
                }
                else
                    KSOZK11Row_.A_C30 = 2;

                if (KSOZK11Row_.C34 == 0)
                {
                    KSOZK11Row_.A_C31 = 1;
                    KSOZK11Row_.C31 = 0;
                }
                else
                    KSOZK11Row_.A_C31 = 2;

                // Must follow the blocks above so a forced 0 carries over. Example: C34=0 and
                // A_C32=1 give C30=0, then C32=0; with A_C32=3, C32 keeps its own value.
                if (KSOZK11Row_.A_C32 != 3)
                    KSOZK11Row_.C32 = KSOZK11Row_.C30;
                if (KSOZK11Row_.A_C33 != 3)
                    KSOZK11Row_.C33 = KSOZK11Row_.C31;

                // With C36 nonzero, C50 is cleared only if it was under attribute 2 before
                // switching to 5; with C36 of 0 the value stays and the attribute becomes 2.
                if (KSOZK11Row_.C36 == 0)
                    KSOZK11Row_.A_C50 = 2;
                else
                {
                    if (KSOZK11Row_.A_C50 == 2)
                        KSOZK11Row_.C50 = 0;
                    KSOZK11Row_.A_C50 = 5;
                }

                // For the "確定" declaration kind, C43 is "作成しない" unless protected; for any other
                // kind it depends on the S010S01 amounts.
                if (D["X_SHINKOKUKUBUN"].S == "確定")
                {
                    if (KSOZK11Row_.A_C43 != 3) KSOZK11Row_.C43 = "作成しない";
                }
                else
                {
                    if (KSOZK11Row_.A_C43 != 3)
                    {
                        if (S010S01Row_ != null)
                        {
                            // "作成する" when C2701 or C2702 is negative, or when C2106 and C2511 are
                            // both negative and C2701 and C2702 are both not positive. Example:
                            // C2701=0, C2702=0, C2106=-1, C2511=-5 gives "作成する"; with C2511=0
                            // instead it gives "作成しない".
                            if (S010S01Row_.C2701 < 0 || S010S01Row_.C2702 < 0
                             || (S010S01Row_.C2106 < 0 && S010S01Row_.C2511 < 0 
                              && S010S01Row_.C2701 <= 0 && S010S01Row_.C2702 <= 0))
                            {
                                // The flag is raised only when the stored value really changes, so
                                // a rerun on unchanged data leaves it false.
                                if (KSOZK11Row_.C43!="作成する") _CloseKoseiForm = true;
                                KSOZK11Row_.C43 = "作成する";
                            }
                            else
                            {
                                if (KSOZK11Row_.C43 != "作成しない") _CloseKoseiForm = true;
                                KSOZK11Row_.C43 = "作成しない";
                            }
                        }
                        else
                        {
                            if (KSOZK11Row_.C43 != "作成しない") _CloseKoseiForm = true;
                            KSOZK11Row_.C43 = "作成しない";
                        }
                    }
                }

                // C44 follows the global KKIHON_T_1_1_3: 1 gives "作成する", any other value "作成しない",
                // unless A_C44 is 3.
                if (D["KKIHON_T_1_1_3"].I == 1)
                {
                    if (KSOZK11Row_.A_C44 != 3) KSOZK11Row_.C44 = "作成する";
                }
                else
                {
                    if (KSOZK11Row_.A_C44 != 3) KSOZK11Row_.C44 = "作成しない";
                }

                // F1 is true only when C30 and C31 are both nonzero. F2 is false only when that
                // product is 0 and C34 is nonzero. Example: C34=1, C30=5, C31=0 gives F1 false and
                // F2 false; C34=0 gives F2 true.
                KSOZK11Row_.F1 = (KSOZK11Row_.C30 * KSOZK11Row_.C31 == 0 ? 0 : 1) != 0;
                KSOZK11Row_.F2 = (KSOZK11Row_.C30 * KSOZK11Row_.C31 == 0 && KSOZK11Row_.C34 != 0 ? 0 : 1) != 0;

                // With C35 other than 1, F3 is always false; with C35=1 it is true when C32 and
                // C33 are both nonzero or C34 is 0. Example: C35=1, C32=3, C33=0, C34=0 makes the
                // first group true and the second false, so F3 is true.
                KSOZK11Row_.F3 = ((KSOZK11Row_.C32 * KSOZK11Row_.C33 == 0 || KSOZK11Row_.C35 != 1) 
                                && (KSOZK11Row_.C34 != 0 || KSOZK11Row_.C35 != 1) ? 0 : 1) != 0;

                // Reads C32 and C33 after they were copied from C30 and C31 above, so F4 matches
                // F1 unless either is protected by attribute 3.
                KSOZK11Row_.F4 = (KSOZK11Row_.C32 * KSOZK11Row_.C33 == 0 ? 0 : 1) != 0;

                // True when at least two of C39, C40, C47 and C49 are 0.
                KSOZK11Row_.F11 = IsNozeiyuyoCyoseiFlg(new byte[] { 
                  KSOZK11Row_.C39, KSOZK11Row_.C40, KSOZK11Row_.C47, KSOZK11Row_.C49});


                // With C1001 of 0, C1002 and C1003 are filled from fixed text and C11, and
                // C1006–C1008 and C1011 get attribute 2; otherwise C1002 and C1003 are emptied,
                // C1006–C1008 zeroed, and C1011 forced to 1 with attribute 5.
                bool bool_IsDeadMatomeKoushinFlg = KSOZK11Row_.C1001 == 0 ? true : false;

                if (bool_IsDeadMatomeKoushinFlg)
                {
                    if (KSOZK11Row_.A_C1002 != 3)
                    {
                        KSOZK11Row_.A_C1002 = 4;
                        KSOZK11Row_.C1002 = "被相続人";
                    }
                }
                else
                {
                    KSOZK11Row_.A_C1002 = 1;
                    KSOZK11Row_.C1002 = String.Empty;
                }

                if (bool_IsDeadMatomeKoushinFlg)
                    KSOZK11Row_.C1003 = KSOZK11Row_.C11;
                else
                    KSOZK11Row_.C1003 = String.Empty;

                // Reads C1006 before the lines below can zero it. Example: C1001=1 and C1006=3
                // give C1005 the era text now, then C1006 becomes 0, so C1005 turns empty only on
                // the next run.
                KSOZK11Row_.C1005 = KSOZK11Row_.C1006 == 0 ? String.Empty : CalculateCommon.NowNewNengo();

                KSOZK11Row_.A_C1006 = (bool_IsDeadMatomeKoushinFlg ? (byte)2 : (byte)1);
                if (!bool_IsDeadMatomeKoushinFlg) KSOZK11Row_.C1006 = 0;
                KSOZK11Row_.A_C1007 = (bool_IsDeadMatomeKoushinFlg ? (byte)2 : (byte)1);
                if (!bool_IsDeadMatomeKoushinFlg) KSOZK11Row_.C1007 = 0;
                KSOZK11Row_.A_C1008 = (bool_IsDeadMatomeKoushinFlg ? (byte)2 : (byte)1);
                if (!bool_IsDeadMatomeKoushinFlg) KSOZK11Row_.C1008 = 0;

                // Forcing C1011 to 1 here makes the check below clear C1012–C1021 as well whenever
                // C1001 is nonzero.
                KSOZK11Row_.A_C1011 = (bool_IsDeadMatomeKoushinFlg ? (byte)2 : (byte)5);
                if (!bool_IsDeadMatomeKoushinFlg) KSOZK11Row_.C1011 = 1;


                // C1012–C1021 keep their values under attribute 2 only while C1011 is 0; any other
                // C1011 empties them with attribute 1.
                bool bool_C1011_ = KSOZK11Row_.C1011 == 0 ? true : false;
                KSOZK11Row_.A_C1012 = (bool_C1011_ ? (byte)2 : (byte)1);
                if (!bool_C1011_) KSOZK11Row_.C1012 = String.Empty;
                KSOZK11Row_.A_C1013 = (bool_C1011_ ? (byte)2 : (byte)1);
                if (!bool_C1011_) KSOZK11Row_.C1013 = String.Empty;
                KSOZK11Row_.A_C1014 = (bool_C1011_ ? (byte)2 : (byte)1);
                if (!bool_C1011_) KSOZK11Row_.C1014 = String.Empty;
                KSOZK11Row_.A_C1015 = (bool_C1011_ ? (byte)2 : (byte)1);
                if (!bool_C1011_) KSOZK11Row_.C1015 = String.Empty;
                KSOZK11Row_.A_C1016 = (bool_C1011_ ? (byte)2 : (byte)1);
                if (!bool_C1011_) KSOZK11Row_.C1016 = String.Empty;
                KSOZK11Row_.A_C1017 = (bool_C1011_ ? (byte)2 : (byte)1);
                if (!bool_C1011_) KSOZK11Row_.C1017 = String.Empty;
                KSOZK11Row_.A_C1018 = (bool_C1011_ ? (byte)2 : (byte)1);
                if (!bool_C1011_) KSOZK11Row_.C1018 = String.Empty;
                KSOZK11Row_.A_C1019 = (bool_C1011_ ? (byte)2 : (byte)1);
                if (!bool_C1011_) KSOZK11Row_.C1019 = String.Empty;
                KSOZK11Row_.A_C1020 = (bool_C1011_ ? (byte)2 : (byte)1);
                if (!bool_C1011_) KSOZK11Row_.C1020 = String.Empty;
                KSOZK11Row_.A_C1021 = (bool_C1011_ ? (byte)2 : (byte)1);
                if (!bool_C1011_) KSOZK11Row_.C1021 = String.Empty;
                KSOZK11Row_.EndEdit();
                // Runs after EndEdit, so the companion rows are added only once this row's changes
                // are committed.
                AddTempu(D, KSOZK11Row_);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Counts zero bytes and returns true as soon as the count reaches 2. Example: {0,5,0,1}
        /// returns true at the third element; {0,1,1,1} returns false, as does an empty array.
        /// </summary>
        private bool IsNozeiyuyoCyoseiFlg(byte[] Target_)
        {
            int int_tmp = 0;
            foreach (byte byte_tmp in Target_)
            {
                if (byte_tmp == 0)int_tmp++;
                if (int_tmp >= 2)return true;
            }
            return false;
        }

        /// <summary>
        /// For the row's C2, adds a row to each of KZDIRS1, KZTPS11 and KZTPS21 when that table has
        /// none, copying C1 and C2 and placing it after the highest VIEWIDX. Existing rows are left
        /// untouched, so repeated runs add nothing.
        /// </summary>
        private void AddTempu(DataManager D, DB.KSOZK11Row KSOZK11Row_)
        {
            object obj_MAXVIEWIDX = null;
            DB.KZDIRS1Row KZDIRS1Row_ = null;
            DB.KZTPS11Row KZTPS11Row_ = null;
            DB.KZTPS21Row KZTPS21Row_ = null;

            try
            {
                if (CalculateCommon.IsKZDIRS1Row(D, KSOZK11Row_.C2) == null)
                {
                    obj_MAXVIEWIDX = D.T.Tables["KZDIRS1"].Compute("MAX(VIEWIDX)", String.Empty);
                    KZDIRS1Row_ = D.T.Tables["KZDIRS1"].NewRow() as DB.KZDIRS1Row;
                    // MAX over an empty table returns DBNull, so the first row gets VIEWIDX 1;
                    // otherwise it is max plus one, e.g. a max of 4 gives 5.
                    KZDIRS1Row_.VIEWIDX = obj_MAXVIEWIDX is DBNull ? 1 : (int)obj_MAXVIEWIDX + 1;
                    KZDIRS1Row_.C1 = KSOZK11Row_.C1;
                    KZDIRS1Row_.C2 = KSOZK11Row_.C2;
                    D.T.Tables["KZDIRS1"].Rows.Add(KZDIRS1Row_);
                }
                if (CalculateCommon.IsKZTPS11Row(D, KSOZK11Row_.C2) == null)
                {
                    obj_MAXVIEWIDX = D.T.Tables["KZTPS11"].Compute("MAX(VIEWIDX)", String.Empty);
                    KZTPS11Row_ = D.T.Tables["KZTPS11"].NewRow() as DB.KZTPS11Row;
                    KZTPS11Row_.VIEWIDX = obj_MAXVIEWIDX is DBNull ? 1 : (int)obj_MAXVIEWIDX + 1;
                    KZTPS11Row_.C1 = KSOZK11Row_.C1;
                    KZTPS11Row_.C2 = KSOZK11Row_.C2;
                    D.T.Tables["KZTPS11"].Rows.Add(KZTPS11Row_);
                }
                if (CalculateCommon.IsKZTPS21Row(D, KSOZK11Row_.C2) == null)
                {
                    obj_MAXVIEWIDX = D.T.Tables["KZTPS21"].Compute("MAX(VIEWIDX)", String.Empty);
                    KZTPS21Row_ = D.T.Tables["KZTPS21"].NewRow() as DB.KZTPS21Row;
                    KZTPS21Row_.VIEWIDX = obj_MAXVIEWIDX is DBNull ? 1 : (int)obj_MAXVIEWIDX + 1;
                    KZTPS21Row_.C1 = KSOZK11Row_.C1;
                    KZTPS21Row_.C2 = KSOZK11Row_.C2;
                    D.T.Tables["KZTPS21"].Rows.Add(KZTPS21Row_);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        #endregion

    }

    /// <summary>
    /// Keeps KZDIRS1 in step with the KSOZK11 rows whose C1 is nonzero and fills each from its
    /// KSOZK11 row and global D entries.
    /// </summary>
    public class CalculateKZDIRS : ICalculate
    {

        #region ICalculate メンバ

        public string FormName { get { return "KZDIRS1"; } }


        /// <summary>
        /// The sync must run first so the Select below sees the added rows and none of the removed
        /// ones; each row is then passed on by its C2 key.
        /// </summary>
        public void Calculate(DataManager D, EventArgs eventArgs_)
        {
            DataRow[] S010S01Rows = null;

            try
            {
                ClearMakeUserMeisai(D);

                S010S01Rows = D.T.Tables["KZDIRS1"].Select(String.Empty);
                for (int i = 0; i < S010S01Rows.Length; i++) 
                    RowCalculate(D, eventArgs_, (int)S010S01Rows[i]["C2"]);

            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Adds a KZDIRS1 row for each KSOZK11 row (C1 nonzero) that has none, then deletes every
        /// KZDIRS1 row whose C2 is not among those keys. Example: C2 values 2 and 3 build the
        /// filter "C2&lt;&gt;2 AND C2&lt;&gt;3". With no source rows the filter stays empty, and
        /// Select with an empty filter returns every row, so all KZDIRS1 rows are removed.
        /// </summary>
        private void ClearMakeUserMeisai(DataManager D)
        {
            object obj_MAXVIEWIDX = null;
            DataRow[] rows = null;
            DB.KSOZK11Row KSOZK11Row_ = null;
            DB.KZDIRS1Row KZDIRS1Row_ = null;
            String ss_delWhere = String.Empty;

            try
            {
                foreach (DataRow dr in D.T.Tables["KSOZK11"].Select("C1<>0", "C1"))
                {
                    KSOZK11Row_ = dr as DB.KSOZK11Row;
                    KZDIRS1Row_ = CalculateCommon.IsKZDIRS1Row(D, KSOZK11Row_.C2);
                    if (KZDIRS1Row_ == null)
                    {
                        KZDIRS1Row_ = D.T.Tables["KZDIRS1"].NewRow() as DB.KZDIRS1Row;
                        obj_MAXVIEWIDX = D.T.Tables["KZDIRS1"].Compute("MAX(VIEWIDX)", String.Empty);
                        KZDIRS1Row_.VIEWIDX = obj_MAXVIEWIDX is DBNull ? 1 : (int)obj_MAXVIEWIDX + 1;
                        KZDIRS1Row_.C1 = KSOZK11Row_.C1;
                        KZDIRS1Row_.C2 = KSOZK11Row_.C2;
                        KZDIRS1Row_.C3 = KSOZK11Row_.C11;
                        D.T.Tables["KZDIRS1"].Rows.Add(KZDIRS1Row_);
                    }
                    ss_delWhere += (ss_delWhere == String.Empty ? "C2<>" : " AND C2<>") + KSOZK11Row_.C2;
                }
                // Rows.Remove detaches each row outright rather than marking it Deleted.
                rows = D.T.Tables["KZDIRS1"].Select(ss_delWhere);
                for(int i=0 ; i<rows.Length ; i++)
                    D.T.Tables["KZDIRS1"].Rows.Remove(rows[i]);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Looks up both rows by C2 and returns with no change if either is missing. Fields whose
        /// A_ is 3 keep their values; the rest are rewritten on each run from the KSOZK11 row and
        /// global D entries.
        /// </summary>
        public void RowCalculate(DataManager D, EventArgs eventArgs_, int C2_)
        {
            try
            {
                DB.KZDIRS1Row KZDIRS1Row_ = CalculateCommon.IsKZDIRS1Row(D, C2_);
                DB.KSOZK11Row KSOZK11Row_ = CalculateCommon.IsKSOZK11Row(D, C2_, false);
                if (KZDIRS1Row_ == null) return;
                if (KSOZK11Row_ == null) return;

                KZDIRS1Row_.C1 = KSOZK11Row_.C1;
                KZDIRS1Row_.C3 = KSOZK11Row_.C11;

                if (KZDIRS1Row_.A_C11 != 3) KZDIRS1Row_.C11 = D["X_TEISYUTSUDAYyy"].I;
                KZDIRS1Row_.C9 = "平成";
                if (KZDIRS1Row_.A_C12 != 3) KZDIRS1Row_.C12 = D["X_TEISYUTSUDAYmm"].I;
                if (KZDIRS1Row_.A_C13 != 3) KZDIRS1Row_.C13 = D["X_TEISYUTSUDAYdd"].I;
                if (KZDIRS1Row_.A_C14 != 3) KZDIRS1Row_.C14 = D["X_ZEIMUSHOzeimushoNM"].S + "税務署長";
                // X_ZEIRISHIKBN of 0 selects X_ZEIRISHINM here and X_ZEIRISHINumber for C27; any
                // other value selects X_ZEIRISHIJIMUSYONM and X_ZEIRISHIHOJINNumber.
                if (KZDIRS1Row_.A_C15 != 3) KZDIRS1Row_.C15 = D["X_ZEIRISHIKBN"].I == 0 ? D["X_ZEIRISHINM"].S : D["X_ZEIRISHIJIMUSYONM"].S;
                if (KZDIRS1Row_.A_C16 != 3) KZDIRS1Row_.C16 = D["X_ZEIRISHIJIMUSYONM"].S;
                if (KZDIRS1Row_.A_C17 != 3) KZDIRS1Row_.C17 = D["X_ZEIRISHIADR1"].S + D["X_ZEIRISHIADR2"].S;
                if (KZDIRS1Row_.A_C18 != 3) KZDIRS1Row_.C18 = D["X_ZEIRISHITELtel1"].S;
                if (KZDIRS1Row_.A_C19 != 3) KZDIRS1Row_.C19 = D["X_ZEIRISHITELtel2"].S;
                if (KZDIRS1Row_.A_C20 != 3) KZDIRS1Row_.C20 = D["X_ZEIRISHITELtel3"].S;
                if (KZDIRS1Row_.A_C25 != 3) KZDIRS1Row_.C25 = D["X_ZEIRISHISYOZOKU"].S;
                if (KZDIRS1Row_.A_C26 != 3) KZDIRS1Row_.C26 = D["X_ZEIRISHISHIBU"].S;


                if (KZDIRS1Row_.A_C27 != 3) 
                    KZDIRS1Row_.C27 = D["X_ZEIRISHIKBN"].I == 0 ? D["X_ZEIRISHINumber"].S : D["X_ZEIRISHIHOJINNumber"].S;

                // C8 and C111–C117 get the era text only when their paired field (C30, C103, C123,
                // C127, C143, C147, C163, C167) is nonzero and are emptied otherwise; they are
                // written on every run with no A_ check.
                KZDIRS1Row_.C8 = KZDIRS1Row_.C30 != 0 ? "平成" : String.Empty;
                if (KZDIRS1Row_.A_C33 != 3) KZDIRS1Row_.C33 = KSOZK11Row_.C11;
                if (KZDIRS1Row_.A_C34 != 3) KZDIRS1Row_.C34 = KSOZK11Row_.C18 + KSOZK11Row_.C19;
                if (KZDIRS1Row_.A_C35 != 3) KZDIRS1Row_.C35 = KSOZK11Row_.C20;
                if (KZDIRS1Row_.A_C36 != 3) KZDIRS1Row_.C36 = KSOZK11Row_.C21;
                if (KZDIRS1Row_.A_C37 != 3) KZDIRS1Row_.C37 = KSOZK11Row_.C22;

                KZDIRS1Row_.C111 = KZDIRS1Row_.C103 != 0 ? "平成" : String.Empty;
                KZDIRS1Row_.C112 = KZDIRS1Row_.C123 != 0 ? "平成" : String.Empty;
                KZDIRS1Row_.C113 = KZDIRS1Row_.C127 != 0 ? "平成" : String.Empty;
                KZDIRS1Row_.C114 = KZDIRS1Row_.C143 != 0 ? "平成" : String.Empty;
                KZDIRS1Row_.C115 = KZDIRS1Row_.C147 != 0 ? "平成" : String.Empty;
                KZDIRS1Row_.C116 = KZDIRS1Row_.C163 != 0 ? "平成" : String.Empty;
                KZDIRS1Row_.C117 = KZDIRS1Row_.C167 != 0 ? "平成" : String.Empty;

                if (KZDIRS1Row_.A_C180 != 3) KZDIRS1Row_.C180 = "　　相　　　続";
                // Joins the NowNewNengo text with the year, month and day strings of X_SOZOKUDAY.
                if (KZDIRS1Row_.A_C190 != 3) KZDIRS1Row_.C190 = CalculateCommon.NowNewNengo() + D["X_SOZOKUDAYyy"].S + "年" + D["X_SOZOKUDAYmm"].S + "月" + D["X_SOZOKUDAYdd"].S + "日相続開始";

            }
            catch (Exception e)
            {
                throw e;
            }
        }

        #endregion

    }

    /// <summary>
    /// Same pattern as CalculateKZDIRS, but it syncs KZDIRZ1 to every KZYUZO1 row and also writes
    /// numeric era values next to the era text.
    /// </summary>
    public class CalculateKZDIRZ : ICalculate
    {

        #region ICalculate メンバ
        public string FormName { get { return "KZDIRZ1"; } }

        public void Calculate(DataManager D, EventArgs eventArgs_)
        {
            DataRow[] rows = null;
            try
            {
                ClearMakeUserMeisai(D);
                rows = D.T.Tables["KZDIRZ1"].Select(String.Empty);
                for (int i = 0; i < rows.Length; i++)
                    RowCalculate(D, eventArgs_, (int)rows[i]["C2"]);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Same add-then-prune steps as in CalculateKZDIRS, except every KZYUZO1 row counts as a
        /// source key; an empty KZYUZO1 table removes all KZDIRZ1 rows.
        /// </summary>
        private void ClearMakeUserMeisai(DataManager D)
        {
            object obj_MAXVIEWIDX = null;
            DataRow[] rows = null;
            DB.KZYUZO1Row KZYUZO1Row_ = null;
            DB.KZDIRZ1Row KZDIRZ1Row_ = null;
            String ss_delWhere = String.Empty;

            try
            {
                foreach (DataRow dr in D.T.Tables["KZYUZO1"].Select(String.Empty, "C1"))
                {
                    KZYUZO1Row_ = dr as DB.KZYUZO1Row;
                    KZDIRZ1Row_ = CalculateCommon.IsKZDIRZ1Row(D, KZYUZO1Row_.C2);
                    if (KZDIRZ1Row_ == null)
                    {
                        KZDIRZ1Row_ = D.T.Tables["KZDIRZ1"].NewRow() as DB.KZDIRZ1Row;
                        obj_MAXVIEWIDX = D.T.Tables["KZDIRZ1"].Compute("MAX(VIEWIDX)", String.Empty);
                        KZDIRZ1Row_.VIEWIDX = obj_MAXVIEWIDX is DBNull ? 1 : (int)obj_MAXVIEWIDX + 1;
                        KZDIRZ1Row_.C1 = KZYUZO1Row_.C1;
                        KZDIRZ1Row_.C2 = KZYUZO1Row_.C2;
                        KZDIRZ1Row_.C3 = KZYUZO1Row_.C11;
                        D.T.Tables["KZDIRZ1"].Rows.Add(KZDIRZ1Row_);
                    }
                    ss_delWhere += (ss_delWhere == String.Empty ? "C2<>" : " AND C2<>") + KZYUZO1Row_.C2;
                }
                rows = D.T.Tables["KZDIRZ1"].Select(ss_delWhere);
                for (int i = 0; i < rows.Length; i++)
                    D.T.Tables["KZDIRZ1"].Rows.Remove(rows[i]);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Unlike CalculateKZDIRS, the date and tax office name come from the KZYUZO1 row (C13–C15
        /// and C11) rather than from global D entries.
        /// </summary>
        public void RowCalculate(DataManager D, EventArgs eventArgs_, int C2_)
        {
            try
            {
                DB.KZDIRZ1Row KZDIRZ1Row_ = CalculateCommon.IsKZDIRZ1Row(D, C2_);
                DB.KZYUZO1Row KZYUZO1Row_ = CalculateCommon.IsKZYUZO1Row(D, C2_);
                if (KZDIRZ1Row_ == null) return;
                if (KZYUZO1Row_ == null) return;

                KZDIRZ1Row_.C1 = KZYUZO1Row_.C1;
                KZDIRZ1Row_.C3 = KZYUZO1Row_.C17;

                if (KZDIRZ1Row_.A_C11 != 3) KZDIRZ1Row_.C11 = KZYUZO1Row_.C13;
                KZDIRZ1Row_.C9 = "平成";
                // Follows the copy into C11, so a zero year gives 0. Example: C13=0 copied to C11
                // makes C10=0.
                KZDIRZ1Row_.C10 = KZDIRZ1Row_.C11 == 0 ? 0 : CalculateCommon.NowNewNengoAtai();
                if (KZDIRZ1Row_.A_C12 != 3) KZDIRZ1Row_.C12 = KZYUZO1Row_.C14;
                if (KZDIRZ1Row_.A_C13 != 3) KZDIRZ1Row_.C13 = KZYUZO1Row_.C15;
                if (KZDIRZ1Row_.A_C14 != 3) KZDIRZ1Row_.C14 = KZYUZO1Row_.C11 + "税務署長";
                if (KZDIRZ1Row_.A_C15 != 3) KZDIRZ1Row_.C15 = D["X_ZEIRISHIKBN"].I == 0 ? D["X_ZEIRISHINM"].S : D["X_ZEIRISHIJIMUSYONM"].S;
                if (KZDIRZ1Row_.A_C16 != 3) KZDIRZ1Row_.C16 = D["X_ZEIRISHIJIMUSYONM"].S;
                if (KZDIRZ1Row_.A_C17 != 3) KZDIRZ1Row_.C17 = D["X_ZEIRISHIADR1"].S + D["X_ZEIRISHIADR2"].S;
                if (KZDIRZ1Row_.A_C18 != 3) KZDIRZ1Row_.C18 = D["X_ZEIRISHITELtel1"].S;
                if (KZDIRZ1Row_.A_C19 != 3) KZDIRZ1Row_.C19 = D["X_ZEIRISHITELtel2"].S;
                if (KZDIRZ1Row_.A_C20 != 3) KZDIRZ1Row_.C20 = D["X_ZEIRISHITELtel3"].S;
                if (KZDIRZ1Row_.A_C25 != 3) KZDIRZ1Row_.C25 = D["X_ZEIRISHISYOZOKU"].S;
                if (KZDIRZ1Row_.A_C26 != 3) KZDIRZ1Row_.C26 = D["X_ZEIRISHISHIBU"].S;
                if (KZDIRZ1Row_.A_C27 != 3)
                    KZDIRZ1Row_.C27 = D["X_ZEIRISHIKBN"].I == 0 ? D["X_ZEIRISHINumber"].S : D["X_ZEIRISHIHOJINNumber"].S;

                KZDIRZ1Row_.C8 = KZDIRZ1Row_.C30 != 0 ? "平成" : String.Empty;
                KZDIRZ1Row_.C29 = KZDIRZ1Row_.C30 != 0 ? CalculateCommon.NowNewNengoAtai() : 0;
                if (KZDIRZ1Row_.A_C33 != 3) KZDIRZ1Row_.C33 = KZYUZO1Row_.C17;
                if (KZDIRZ1Row_.A_C34 != 3) KZDIRZ1Row_.C34 = KZYUZO1Row_.C24 + KZYUZO1Row_.C25;
                if (KZDIRZ1Row_.A_C35 != 3) KZDIRZ1Row_.C35 = KZYUZO1Row_.C26;
                if (KZDIRZ1Row_.A_C36 != 3) KZDIRZ1Row_.C36 = KZYUZO1Row_.C27;
                if (KZDIRZ1Row_.A_C37 != 3) KZDIRZ1Row_.C37 = KZYUZO1Row_.C28;

                // Each numeric era field pairs with the same source field as the era-text field
                // below it: C102 and C111 with C103, C122 and C112 with C123, and so on up to C166
                // and C117 with C167.
                KZDIRZ1Row_.C102 = KZDIRZ1Row_.C103 != 0 ? CalculateCommon.NowNewNengoAtai() : 0;
                KZDIRZ1Row_.C122 = KZDIRZ1Row_.C123 != 0 ? CalculateCommon.NowNewNengoAtai() : 0;
                KZDIRZ1Row_.C126 = KZDIRZ1Row_.C127 != 0 ? CalculateCommon.NowNewNengoAtai() : 0;
                KZDIRZ1Row_.C142 = KZDIRZ1Row_.C143 != 0 ? CalculateCommon.NowNewNengoAtai() : 0;
                KZDIRZ1Row_.C146 = KZDIRZ1Row_.C147 != 0 ? CalculateCommon.NowNewNengoAtai() : 0;
                KZDIRZ1Row_.C162 = KZDIRZ1Row_.C163 != 0 ? CalculateCommon.NowNewNengoAtai() : 0;
                KZDIRZ1Row_.C166 = KZDIRZ1Row_.C167 != 0 ? CalculateCommon.NowNewNengoAtai() : 0;
                KZDIRZ1Row_.C111 = KZDIRZ1Row_.C103 != 0 ? "平成" : String.Empty;
                KZDIRZ1Row_.C112 = KZDIRZ1Row_.C123 != 0 ? "平成" : String.Empty;
                KZDIRZ1Row_.C113 = KZDIRZ1Row_.C127 != 0 ? "平成" : String.Empty;
                KZDIRZ1Row_.C114 = KZDIRZ1Row_.C143 != 0 ? "平成" : String.Empty;
                KZDIRZ1Row_.C115 = KZDIRZ1Row_.C147 != 0 ? "平成" : String.Empty;
                KZDIRZ1Row_.C116 = KZDIRZ1Row_.C163 != 0 ? "平成" : String.Empty;
                KZDIRZ1Row_.C117 = KZDIRZ1Row_.C167 != 0 ? "平成" : String.Empty;

                if (KZDIRZ1Row_.A_C180 != 3) KZDIRZ1Row_.C180 = "　　贈　　　与";
                if (KZDIRZ1Row_.A_C190 != 3) KZDIRZ1Row_.C190 = CalculateCommon.NowNewNengo() + KZYUZO1Row_.C10 + "年分";
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        #endregion

    }

    /// <summary>
    /// Keeps the joined and the split tax accountant address entries in D in step with each other.
    /// </summary>
    public class CalculateKZKIHO : ICalculate
    {
        #region ICalculate メンバ

        public string FormName { get { return "KZKIHO"; } }

        /// <summary>
        /// Skipped when X_SAIKEISAN is 1. Otherwise X_ZEIRISHIADR becomes X_ZEIRISHIADR1 padded to
        /// width 24 by MojiRightSpaceAdd, followed by X_ZEIRISHIADR2.
        /// </summary>
        public void Calculate(DataManager D, EventArgs eventArgs_)
        {
            try
            {
                if (D["X_SAIKEISAN"].I == 1) return;
                D["X_ZEIRISHIADR"].S = SozokuUtility.MojiRightSpaceAdd(D["X_ZEIRISHIADR1"].S, 24) + D["X_ZEIRISHIADR2"].S;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Reverse of Calculate: splits X_ZEIRISHIADR with Sozok_Addr and writes the trimmed parts
        /// through SS only when exactly two parts come back. Any other count leaves both entries as
        /// they were, and any exception is swallowed, keeping whatever was written before it.
        /// </summary>
        public void PartExecute_Calculate(DataManager D, EventArgs eventArgs_)
        {
            string[] ss_tmp = null;
            try
            {
                ss_tmp = SozokuUtility.Sozok_Addr(D["X_ZEIRISHIADR"].S);
                if (ss_tmp.Length == 2)
                {
                    D["X_ZEIRISHIADR1"].SS = SozokuUtility.AddressTrim(ss_tmp[0]);
                    D["X_ZEIRISHIADR2"].SS = SozokuUtility.AddressTrim(ss_tmp[1]);
                }
            }
            catch
            {
            }
        }

        #endregion
    }

}
