/*
 * Rebuilds the S010F11 rows and their four S010F12 child rows from KSOZK11, then recalculates each
 * S010F11 row. Calculate calls MakeDefult, which first has ClearUserMeisai remove S010F11 rows
 * whose C9 matches no KSOZK11 row with C1001=0, together with the S010F12 rows sharing their C1.
 * MakeDefult then adds or refreshes S010F11 rows for KSOZK11 rows with C1<>0 and C1001=0.
 * Calculate next passes each S010F11 row's C1, in C8 order, to RowCalculate. RowCalculate takes
 * C201 and C202 from S010001 or S010S01 depending on X_SHINKOKUKUBUN, spreads them over the child
 * S010F12 rows and sums their C301 into the parent.
 */
using System.Data;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.DBInterface;

namespace Hand.Fendevio.Sozok29
{
    public class CalculateS010F1 : ICalculate
    {

        #region ICalculate メンバ

        public string FormName
        {
            get { return "S010F1"; }
        }

        public void Calculate(DataManager D, System.EventArgs eventArgs_)
        {
            DataRow[] S010F11Rows = null;

            try
            {
                // MakeDefult runs before the Select below so that the array already holds the rows
                // it added and excludes the rows it removed.
                MakeDefult(D);
                // An empty filter selects every S010F11 row; sorting by C8 fixes the order in
                // which RowCalculate updates them.
                S010F11Rows = D.T.Tables["S010F11"].Select(string.Empty, "C8");
                for (int R = 0; R < S010F11Rows.Length; R++)
                {
                    // The cast requires C1 to hold an int; any exception here is caught below and
                    // ends the loop.
                    RowCalculate(D, eventArgs_, (int)S010F11Rows[R]["C1"]);//S010F11["C1"]はidxとして使われてるから、S010F11["C1"]は被相続人コードとして参照できない…つまりKeyにはなりえない
                }
            }
            catch { }
        }
        #endregion

        #region ICalculate メンバ
        public void RowCalculate(DataManager D, System.EventArgs eventArgs_, int Key_)
        {
            DataRow[] S010F12Rows = null;
            string S301_SBT = string.Empty;
            DB.S010F11Row S010F11Row = null;
            DB.S010F12Row S010F12Row = null;
            DB.S010001Row S010001Row = null;
            DB.S010S01Row S010S01Row = null;
            decimal C301 = 0;

            try
            {
                // A null result leaves nothing to update, so the method does nothing for a key
                // with no matching row.
                S010F11Row = CalculateCommon.IsS010F11Row(D, Key_);
                if (S010F11Row != null)
                {
                    // Only the exact value "確定" reads S010001; any other value, including empty,
                    // reads S010S01. Both are looked up by the parent's C9.
                    if (D["X_SHINKOKUKUBUN"].S == "確定")
                    {
                        S010001Row = CalculateCommon.IsS010001Row(D, S010F11Row.C9);
                        // When A_C201 is 3 the existing C201 is kept; otherwise it is overwritten,
                        // with 0 when no source row is found. A_C202 below works the same way for
                        // C202.
                        if (S010F11Row.A_C201 != 3)
                        {
                            S010F11Row.C201 = S010001Row == null ? 0 : S010001Row.C701;
                        }
                        if (S010F11Row.A_C202 != 3)
                        {
                            S010F11Row.C202 = S010001Row == null ? 0 : S010001Row.C702;
                        }
                    }
                    else
                    {
                        S010S01Row = CalculateCommon.IsS010S01Row(D, S010F11Row.C9);
                        if (S010F11Row.A_C201 != 3)
                        {
                            S010F11Row.C201 = S010S01Row == null ? 0 : S010S01Row.C701;
                        }
                        if (S010F11Row.A_C202 != 3)
                        {
                            S010F11Row.C202 = S010S01Row == null ? 0 : S010S01Row.C702;
                        }
                    }
                    // Cleared first so that it stays empty when no child has C101 equal to 1; when
                    // several children do, the last one in VIEWIDX order wins.
                    S010F11Row.C211 = string.Empty;
                    // Children are the S010F12 rows whose C1 equals the parent's C1, the link
                    // MakeDefult sets when it creates them.
                    foreach (DataRow item in D.T.Tables["S010F12"].Select("C1=" + S010F11Row.C1.ToString(), "VIEWIDX"))
                    {
                        S010F12Row = item as DB.S010F12Row;
                        if (S010F12Row.A_C304 != 3)
                        {
                            // A C203 of 0 yields 0 rather than a decimal division by zero.
                            // Otherwise the product is divided first, e.g. C201 1,000,000, C202 1
                            // and C203 3 give 333,333.333..., which is then passed to
                            // Utility.RoundDown with 2; C305 below uses the parent's C202 and 0
                            // instead.
                            S010F12Row.C304 = S010F12Row.C203 == 0 ? 0 : Utility.RoundDown((S010F11Row.C201 * S010F12Row.C202) / S010F12Row.C203, 2);
                        }
                        if (S010F12Row.A_C305 != 3)
                        {
                            S010F12Row.C305 = S010F12Row.C203 == 0 ? 0 : Utility.RoundDown((S010F11Row.C202 * S010F12Row.C202) / S010F12Row.C203, 0);
                        }
                        if (S010F12Row.C101 == 1)
                        {
                            S010F11Row.C211 = S010F12Row.C108;
                        }
                        // Every child's C301 is added regardless of its A_ fields; this method
                        // does not compute the children's C301 itself.
                        C301 += S010F12Row.C301;
                    }
                    // With no child rows the parent's C301 becomes 0.
                    S010F11Row.C301 = C301;
                }
            }
            catch { }
        }
        #endregion
        

        /// <summary>
        /// ・S010F11とS010F12を初期表示する。
        /// </summary>
        /// <param name="D"></param>
        private void MakeDefult(DataManager D)
        {
            string S301_SBT = string.Empty;
            object Compute_ = null;
            int S010F11_C1 = 0;
            int S010F11_VIEWIDX = 0;
            int S010F12_VIEWIDX = 0;
            DB.KSOZK11Row KSOZK11Row = null;
            DB.S010F11Row S010F11Row = null;
            DB.S010F12Row S010F12Row = null;
            DataRow[] DataRow_ = null;
            DataRow[] DataRow__ = null;

            try
            {
                // Clearing first means the MAX values below are read after the removed rows are
                // gone.
                ClearUserMeisai(D);

                //S010F11とS010F12のVIEWIDXを取得するため、VIEWIDXの最終値に＋１した値をセットする。
                Compute_ = D.T.Tables["S010F11"].Compute("MAX(C1)", null);
                // The next C1 is one above the current maximum, or 1 for an empty table; e.g. a
                // maximum of 4 gives 5. The three counters are read once and then advanced locally
                // for each row added, so new rows get consecutive numbers.
                S010F11_C1 = Compute_ is System.DBNull ? 1 : (int)Compute_ + 1;
                Compute_ = D.T.Tables["S010F11"].Compute("MAX(VIEWIDX)", null);
                S010F11_VIEWIDX = Compute_ is System.DBNull ? 1 : (int)Compute_ + 1;
                Compute_ = D.T.Tables["S010F12"].Compute("MAX(VIEWIDX)", null);
                S010F12_VIEWIDX = Compute_ is System.DBNull ? 1 : (int)Compute_ + 1;

                // Rows with C1 of 0 get no S010F11 row here, although ClearUserMeisai keeps an
                // S010F11 row matching their C2 as long as their C1001 is 0.
                foreach (System.Data.DataRow item in D.T.Tables["KSOZK11"].Select("C1<>0 AND C1001=0")) 
                {
                    KSOZK11Row = item as DB.KSOZK11Row;

                    // The KSOZK11 C2 is the value matched; a null result means this KSOZK11 row
                    // has no S010F11 row yet.
                    S010F11Row = CalculateCommon.IsS010F11Row(D, 0, KSOZK11Row.C2);
                    if (S010F11Row == null)//相続人情報にない
                    {
                        //S010F11Row（相続人選択情報/遺産分割情報）①を追加
                        S010F11Row = D.T.Tables["S010F11"].NewRow() as DB.S010F11Row;
                        S010F11Row.VIEWIDX = S010F11_VIEWIDX;
                        S010F11Row.C1 = S010F11_C1;
                        // C9 keeps the KSOZK11 C2, which ClearUserMeisai and the lookups in
                        // RowCalculate compare against.
                        S010F11Row.C9 = KSOZK11Row.C2;
                        S010F11Row.C8 = KSOZK11Row.C1;
                        S010F11Row.C10 = KSOZK11Row.C10;
                        S010F11Row.C11 = KSOZK11Row.C11;
                        S010F11Row.C18 = KSOZK11Row.C18;
                        S010F11Row.C19 = KSOZK11Row.C19;
                        S010F11Row.C105 = CalculateCommon.NowNewNengo();
                        S010F11Row.C106 = KSOZK11Row.C1006;
                        S010F11Row.C107 = KSOZK11Row.C1007;
                        S010F11Row.C108 = KSOZK11Row.C1008;

                        // The parent is added before its children, which copy its C1 as their
                        // link.
                        D.T.Tables["S010F11"].Rows.Add(S010F11Row);
                        S010F11_C1 += 1;
                        S010F11_VIEWIDX += 1;

                        //S010F12Row（相続人表別項目）⑤を追加　⑤
                        for (int R = 0; R < 4; R++)
                        {
                            // Each new parent gets exactly four children with C2 numbered 1 to 4
                            // and consecutive VIEWIDX values continuing from the table's previous
                            // maximum.
                            S010F12Row = D.T.Tables["S010F12"].NewRow() as DB.S010F12Row;
                            S010F12Row.VIEWIDX = S010F12_VIEWIDX;
                            S010F12Row.C1 = S010F11Row.C1;
                            S010F12Row.C2 = R + 1;
                            S010F12Row.C8 = S010F11Row.C8;
                            S010F12Row.C9 = S010F11Row.C9;
                            D.T.Tables["S010F12"].Rows.Add(S010F12Row);
                    
                            S010F12_VIEWIDX += 1;
                        }
                    }
                    else//今までの相続人
                    {
                        // An existing row keeps its C1, VIEWIDX and C9 and gains no new children;
                        // only the copied KSOZK11 fields and C105 are refreshed.
                        S010F11Row.C8 = KSOZK11Row.C1;
                        S010F11Row.C10 = KSOZK11Row.C10;
                        S010F11Row.C11 = KSOZK11Row.C11;
                        S010F11Row.C18 = KSOZK11Row.C18;
                        S010F11Row.C19 = KSOZK11Row.C19;
                        S010F11Row.C105 = CalculateCommon.NowNewNengo();
                        S010F11Row.C106 = KSOZK11Row.C1006;
                        S010F11Row.C107 = KSOZK11Row.C1007;
                        S010F11Row.C108 = KSOZK11Row.C1008;

                        foreach (System.Data.DataRow item2 in D.T.Tables["S010F12"].Select("C1=" + S010F11Row.C1.ToString(), "VIEWIDX"))
                        {
                            S010F12Row = item2 as DB.S010F12Row;
                            // The children's C8 and C9 are resynchronised so they keep matching
                            // the parent.
                            S010F12Row.C8 = KSOZK11Row.C1;
                            S010F12Row.C9 = KSOZK11Row.C2;
                        }
                    }
                }
            }
            catch { }
        }


        private void ClearUserMeisai(DataManager D)
        {
            string ListC2 = string.Empty;
            DB.KSOZK11Row S010F11Row_KSZ = null;
            DB.S010F11Row S010F11Row = null;
            DataRow[] KSOZK11_Rows = null;
            DataRow[] S010F12Rows = null;

            try
            {
                foreach (DataRow item in D.T.Tables["KSOZK11"].Select("C1001=0"))//②，機能０のみ
                {
                    S010F11Row_KSZ = item as DB.KSOZK11Row;
                    // Builds a list such as "(5,7" from the C2 values of the rows with C1001=0;
                    // the closing bracket is added below.
                    ListC2 += ListC2 == string.Empty ? "(" + S010F11Row_KSZ.C2.ToString() : "," + S010F11Row_KSZ.C2.ToString();
                }
                // Example: C2 values 5 and 7 give "C9 NOT IN(5,7)". With no matching KSOZK11 rows
                // the filter stays empty, Select then returns every S010F11 row, and all of them
                // are removed.
                if (ListC2 != string.Empty) ListC2 = "C9 NOT IN" + ListC2 + ")";

                foreach (DataRow item in D.T.Tables["S010F11"].Select(ListC2, "C8"))//相続人②にいない①方
                {
                    S010F11Row  = item as DB.S010F11Row;
                    // Child rows are found by the parent's C1 and removed before the parent
                    // itself.
                    KSOZK11_Rows = D.T.Tables["S010F12"].Select("C1=" + S010F11Row.C1.ToString());
                    for (int i = 0; i < KSOZK11_Rows.Length; i++)
                    {
                        D.T.Tables["S010F12"].Rows.Remove(KSOZK11_Rows[i]);//⑤,機能０のみ
                    }

                    D.T.Tables["S010F11"].Rows.Remove(S010F11Row);
                }
            }
            catch { }
        }

    }
}
