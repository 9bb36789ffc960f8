/*
 * Computes per-recipient amounts for the S100001 detail rows and splits a limit among the
 * recipients. ClearUserMeisai first unlinks S100001 rows whose C21 no longer matches a KSOZK11 row
 * with nonzero C1, and blanks the S100002 results. Calculate sets the limit to 5,000,000 times the
 * count of KSOZK11 rows with F1 set, and recopies C20 to C22 in S100001. It then rebuilds S100002
 * with one row per distinct C20, holding the summed C19 as C13. Last, it divides the limit into
 * C14 and C15 for flagged rows and stores the totals in the S10000_T_2 fields.
 */
using System;

using System.Windows.Forms;
using System.Data;

using Hand;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 生命保険金等の課税価格の計算に関する計算式を定義
    /// </summary>
    public class CalculateS10000 : ICalculate
    {
        public string FormName
        {
            get { return "S10000"; }
        }

        #region 計算処理

        /// <summary>
        /// 計算処理メソッド
        /// </summary>
        public void Calculate(DataManager D, EventArgs eventArgs_)
        {
            object objWork = null;
            decimal curSozokuKazeiKagakuSum = 0;
            decimal curSozokuKazeiKagakuAmount = 0;
            decimal curMenzeiKeihiAmount = 0;
            decimal curKojoKeihiAmount = 0;
            int inNewViewIdx = 1, inKagakusyaViewIdx = 0;
            DataRow[] drsKSOZK11, drsS10002;
            DB.KSOZK11Row rowKSOZK11;
            DB.S100001Row rowS100001;
            DB.S100002Row rowS100002;
            DataTable dtWKS100001 = null;

            try
            {
                this.ClearUserMeisai(D);

                // Counts the KSOZK11 rows with F1 true. For example, 2 such rows give a limit
                // T_1_1_2 of 10,000,000.
                objWork = D.T.Tables["KSOZK11"].Compute("COUNT(VIEWIDX)", "F1=true");
                D["S10000_T_1_1_1"].I = objWork is System.DBNull ? 0 : (int)objWork;
                D["S10000_T_1_1_2"].D = D["S10000_T_1_1_1"].I * 5000000;

                // Refreshes C20 to C22 from the KSOZK11 row found by C21. Rows with no match get
                // C20 = 0 and are skipped by the distinct selection below.
                foreach (DataRow row in D.T.Tables["S100001"].Select(string.Empty, "VIEWIDX"))
                {
                    rowS100001 = row as DB.S100001Row;
                    rowKSOZK11 = CalculateCommon.IsKSOZK11Row(D, rowS100001.C21);

                    if (rowKSOZK11 != null)
                    {
                        rowS100001.C20 = rowKSOZK11.C1;
                        rowS100001.C21 = rowKSOZK11.C2;
                        rowS100001.C22 = rowKSOZK11.C11;
                    }
                    else
                    {
                        rowS100001.C20 = 0;
                        rowS100001.C21 = 0;
                        rowS100001.C22 = string.Empty;
                    }
                }

                #region 計算(退職手当金等)

                // 受取人ごとの金額の算出
                D.T.Tables["S100002"].Rows.Clear();
                // S100002 was emptied on the line above, so rows are added here with VIEWIDX 1, 2
                // and so on. The distinct view reduces the C20 values to one per person, and C20 =
                // 0 is excluded.
                dtWKS100001 = D.T.Tables["S100001"].DefaultView.ToTable(true, new string[] { "C20" });

                drsKSOZK11 = dtWKS100001.Select("C20<>0", "C20");

                for (int index = 0; index < drsKSOZK11.Length; index++)
                {
                    // C20 holds the KSOZK11 C1 copied in the loop above, so each distinct value is
                    // looked up as a person.
                    rowKSOZK11 = CalculateCommon.IsKSOZK11Row(D, (int)drsKSOZK11[index]["C20"], 0);

                    if (rowKSOZK11 != null)
                    {
                        rowS100002 = IsS100002Row(D, inNewViewIdx);
                        rowS100002.C10 = rowKSOZK11.C1;
                        rowS100002.C11 = rowKSOZK11.C2;
                        rowS100002.C12 = rowKSOZK11.C11;
                        rowS100002.F1 = rowKSOZK11.F3;
                        // C13 is the result of SUM(C19) over the S100001 rows whose C21 equals
                        // this person's C2, taken through SozokCommonCls.IsCompute.
                        rowS100002.C13 = SozokCommonCls.IsCompute(D, "S100001", "SUM(C19)", "C21=" + rowKSOZK11.C2.ToString());
                        // Only rows whose F1 was copied as set from KSOZK11.F3 add to the total
                        // stored in T_2_1_1.
                        if (rowS100002.F1) curKojoKeihiAmount += rowS100002.C13;

                        inNewViewIdx++;
                    }
                }

                D["S10000_T_2_1_1"].C = curKojoKeihiAmount;

                // 最小の相続人を算出
                objWork = D.T.Tables["S100002"].Compute("MIN(C10)", "F1=true");
                inKagakusyaViewIdx = objWork is System.DBNull ? 0 : (int)objWork;

                // 納税義務者の課税価格相当額(租税回避防止規定非適用の場合)を求める
                drsS10002 = D.T.Tables["S100002"].Select("C10<>0", "C10 DESC");
                for (int index = 0; index < drsS10002.Length; index++)
                {
                    rowS100002 = drsS10002[index] as DB.S100002Row;

                    if (rowS100002.F1)
                    {
                        // When the limit is not below the total, each flagged row keeps its whole
                        // C13 as C14, so its C15 is 0.
                        if (D["S10000_T_1_1_2"].C < D["S10000_T_2_1_1"].C)
                        {
                            if ((int)drsS10002[index]["C10"] == inKagakusyaViewIdx)
                            {
                                rowS100002.C14 = D["S10000_T_1_1_2"].C - curSozokuKazeiKagakuAmount;
                            }
                            else
                            {
                                rowS100002.C14 = D["S10000_T_2_1_1"].C == 0 ? 0 :
                                    Utility.Round(D["S10000_T_1_1_2"].C * rowS100002.C13 / D["S10000_T_2_1_1"].C, 0);
                                curSozokuKazeiKagakuAmount += rowS100002.C14;
                            }
                        }
                        else
                        {
                            rowS100002.C14 = rowS100002.C13;
                        }
                    }
                    else
                    {
                        // An unflagged row gets C14 = 0 and C15 = C13, and it is left out of both
                        // sums below.
                        rowS100002.C14 = 0;
                    }

                    rowS100002.C15 = rowS100002.C13 - rowS100002.C14;
                    if (rowS100002.F1) curSozokuKazeiKagakuSum += rowS100002.C14;
                    if (rowS100002.F1) curMenzeiKeihiAmount += rowS100002.C15;
                }

                D["S10000_T_2_2_1"].C = curSozokuKazeiKagakuSum;
                D["S10000_T_2_3_1"].C = curMenzeiKeihiAmount;
                #endregion
            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// 遺産以外
        /// </summary>
        private void ClearUserMeisai(DataManager D)
        {
            string strWhere = string.Empty;
            DB.KSOZK11Row rowKSOZK11;
            DB.S100001Row rowS100001;
            DB.S100002Row rowS100002;
            DataRow[] drsS100001;

            try
            {
                // Builds a filter such as "C21<>4 AND C21<>0" from KSOZK11 rows with nonzero C1.
                // With no such rows it is "C21<>0". The S100001 rows that match have C20 to C22
                // cleared.
                foreach (DataRow row in D.T.Tables["KSOZK11"].Select("C1<>0"))
                {
                    rowKSOZK11 = row as DB.KSOZK11Row;
                    strWhere += strWhere == string.Empty ? "C21<>" + rowKSOZK11.C2.ToString() :
                        " AND C21<>" + rowKSOZK11.C2.ToString();
                }

                strWhere += strWhere != string.Empty ? " AND C21<>0" : "C21<>0";
                drsS100001 = D.T.Tables["S100001"].Select(strWhere);
                for (int i = 0; i < drsS100001.Length; i++)
                {
                    rowS100001 = drsS100001[i] as DB.S100001Row;
                    rowS100001.C20 = 0;
                    rowS100001.C21 = 0;
                    rowS100001.C22 = string.Empty;
                }

                // Resets every S100002 row with nonzero C10 to zero amounts, with F1 set to true.
                foreach (DataRow row in D.T.Tables["S100002"].Select("C10<>0"))
                {
                    rowS100002 = row as DB.S100002Row;
                    rowS100002.C10 = 0;
                    rowS100002.C11 = 0;
                    rowS100002.C12 = string.Empty;
                    rowS100002.C13 = 0;
                    rowS100002.C14 = 0;
                    rowS100002.C15 = 0;
                    rowS100002.F1 = true;
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns the first S100002 row with the given VIEWIDX, or creates and adds one carrying
        /// that VIEWIDX. It returns null if an exception occurs.
        /// </summary>
        private DB.S100002Row IsS100002Row(DataManager D, int VIEWIDX_)
        {
            DataRow[] drsWork = null;
            DB.S100002Row rowWork = null;

            try
            {
                drsWork = D.T.Tables["S100002"].Select("VIEWIDX=" + VIEWIDX_.ToString());
                if (drsWork.Length != 0)
                {
                    rowWork = drsWork[0] as DB.S100002Row;
                }
                else
                {
                    rowWork = D.T.Tables["S100002"].NewRow() as DB.S100002Row;
                    rowWork.VIEWIDX = VIEWIDX_;
                    D.T.Tables["S100002"].Rows.Add(rowWork);
                }
            }
            catch { }

            return rowWork;
        }
        #endregion
    }
}
