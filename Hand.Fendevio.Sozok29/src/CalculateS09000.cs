/*
 * Computes per-recipient amounts for the S090001 detail rows and splits a limit among the
 * recipients. ClearUserMeisai first unlinks S090001 rows whose C19 no longer matches a KSOZK11 row
 * with nonzero C1, and blanks the S090002 results. Calculate sets the limit to 5,000,000 times the
 * count of KSOZK11 rows with F1 set, and recopies C18 to C20 in S090001. It then rebuilds S090002
 * with one row per distinct C18, holding the summed C17 as C13. Last, it divides the limit into
 * C14 and C15 for flagged rows and stores the totals in the S09000_T_2 fields.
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
    public class CalculateS09000 : ICalculate
    {
        public string FormName
        {
            get { return "S09000"; }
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
            DataRow[] drsKSOZK11, drsS09002;
            DB.KSOZK11Row rowKSOZK11;
            DB.S090001Row rowS090001;
            DB.S090002Row rowS090002;
            DataTable dtWKS090001 = null;

            try
            {
                this.ClearUserMeisai(D);

                // Counts the KSOZK11 rows with F1 true. For example, 3 such rows give T_1_1_1 = 3
                // and a limit T_1_1_2 of 15,000,000.
                objWork = D.T.Tables["KSOZK11"].Compute("COUNT(VIEWIDX)", "F1=true");
                D["S09000_T_1_1_1"].I = objWork is System.DBNull ? 0 : (int)objWork;
                D["S09000_T_1_1_2"].D = D["S09000_T_1_1_1"].I * 5000000;

                // Refreshes C18 to C20 from the KSOZK11 row found by C19. Rows with no match get
                // C18 = 0, which keeps them out of the C18<>0 selection below.
                foreach (DataRow row in D.T.Tables["S090001"].Select(string.Empty, "VIEWIDX"))
                {
                    rowS090001 = row as DB.S090001Row;
                    rowKSOZK11 = CalculateCommon.IsKSOZK11Row(D, rowS090001.C19);

                    if (rowKSOZK11 != null)
                    {
                        rowS090001.C18 = rowKSOZK11.C1;
                        rowS090001.C19 = rowKSOZK11.C2;
                        rowS090001.C20 = rowKSOZK11.C11;
                    }
                    else
                    {
                        rowS090001.C18 = 0;
                        rowS090001.C19 = 0;
                        rowS090001.C20 = string.Empty;
                    }
                }

                #region 計算(生命保険金)

                // 受取人ごとの金額の算出
                D.T.Tables["S090002"].Rows.Clear();
                // S090002 was emptied on the line above, so IsS090002Row adds new rows here,
                // numbered 1, 2, 3 and so on by inNewViewIdx. The distinct view turns C18 values
                // 2, 2, 5 and 0 into 2, 5 and 0, and the Select keeps 2 and 5 in ascending order.
                dtWKS090001 = D.T.Tables["S090001"].DefaultView.ToTable(true, new string[] { "C18" });

                drsKSOZK11 = dtWKS090001.Select("C18<>0", "C18");

                for (int index = 0; index < drsKSOZK11.Length; index++)
                {
                    // C18 holds the KSOZK11 C1 copied in the loop above, so each distinct value is
                    // looked up as a person.
                    rowKSOZK11 = CalculateCommon.IsKSOZK11Row(D, (int)drsKSOZK11[index]["C18"], 0);

                    if (rowKSOZK11 != null)
                    {
                        rowS090002 = IsS090002Row(D, inNewViewIdx);
                        rowS090002.C10 = rowKSOZK11.C1;
                        rowS090002.C11 = rowKSOZK11.C2;
                        rowS090002.C12 = rowKSOZK11.C11;
                        rowS090002.F1 = rowKSOZK11.F3;

                        // C13 totals C17 over the S090001 rows whose C19 equals this person's C2.
                        // A DBNull sum, when no rows match, becomes 0. The cast expects C17 to be
                        // a decimal column.
                        objWork = D.T.Tables["S090001"].Compute("SUM(C17)", "C19=" + rowKSOZK11.C2.ToString());
                        rowS090002.C13 = objWork is System.DBNull ? 0 : (decimal)objWork;
                        // Only rows whose F1 was copied as set from KSOZK11.F3 add to the total
                        // stored in T_2_1_1.
                        if (rowS090002.F1) curKojoKeihiAmount += rowS090002.C13;

                        inNewViewIdx++;
                    }
                }

                D["S09000_T_2_1_1"].C = curKojoKeihiAmount;

                // 最小の相続人を算出
                objWork = D.T.Tables["S090002"].Compute("MIN(C10)", "F1=true");
                inKagakusyaViewIdx = objWork is System.DBNull ? 0 : (int)objWork;

                // 納税義務者の課税価格相当額(租税回避防止規定非適用の場合)を求める
                drsS09002 = D.T.Tables["S090002"].Select("C10<>0", "C10 DESC");
                for (int index = 0; index < drsS09002.Length; index++)
                {
                    rowS090002 = drsS09002[index] as DB.S090002Row;

                    if (rowS090002.F1)
                    {
                        // When the limit is not below the total, each flagged row keeps its whole
                        // C13 as C14, so its C15 is 0.
                        if (D["S09000_T_1_1_2"].C < D["S09000_T_2_1_1"].C)
                        {
                            if ((int)drsS09002[index]["C10"] == inKagakusyaViewIdx)
                            {
                                rowS090002.C14 = D["S09000_T_1_1_2"].C - curSozokuKazeiKagakuAmount;
                            }
                            else
                            {
                                rowS090002.C14 = D["S09000_T_2_1_1"].C == 0 ? 0 :
                                    Utility.Round(D["S09000_T_1_1_2"].C * rowS090002.C13 / D["S09000_T_2_1_1"].C, 0);
                                curSozokuKazeiKagakuAmount += rowS090002.C14;
                            }
                        }
                        else
                        {
                            rowS090002.C14 = rowS090002.C13;
                        }
                    }
                    else
                    {
                        // An unflagged row gets C14 = 0 and C15 = C13, and it is left out of both
                        // sums below.
                        rowS090002.C14 = 0;
                    }

                    rowS090002.C15 = rowS090002.C13 - rowS090002.C14;
                    if (rowS090002.F1) curSozokuKazeiKagakuSum += rowS090002.C14;
                    if (rowS090002.F1) curMenzeiKeihiAmount += rowS090002.C15;
                }

                D["S09000_T_2_2_1"].C = curSozokuKazeiKagakuSum;
                D["S09000_T_2_3_1"].C = curMenzeiKeihiAmount;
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
            DB.S090001Row rowS090001;
            DB.S090002Row rowS090002;
            DataRow[] drsS090001;

            try
            {
                // 計算対象以外をクリア
                foreach (DataRow row in D.T.Tables["KSOZK11"].Select("C1<>0"))
                {
                    rowKSOZK11 = row as DB.KSOZK11Row;
                    strWhere += strWhere == string.Empty ? "C19<>" + rowKSOZK11.C2.ToString() :
                        " AND C19<>" + rowKSOZK11.C2.ToString();
                }
                strWhere += strWhere != string.Empty ? " AND C19<>0" : "C19<>0";

                drsS090001 = D.T.Tables["S090001"].Select(strWhere);
                for (int i = 0; i < drsS090001.Length; i++)
                {
                    rowS090001 = drsS090001[i] as DB.S090001Row;
                    rowS090001.C18 = 0;
                    rowS090001.C19 = 0;
                    rowS090001.C20 = string.Empty;
                }

                // 計算結果(課税価格)
                foreach (DataRow row in D.T.Tables["S090002"].Select("C10<>0"))
                {
                    rowS090002 = row as DB.S090002Row;
                    rowS090002.C10 = 0;
                    rowS090002.C11 = 0;
                    rowS090002.C12 = string.Empty;
                    rowS090002.C13 = 0;
                    rowS090002.C14 = 0;
                    rowS090002.C15 = 0;
                    rowS090002.F1 = true;
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns the first S090002 row with the given VIEWIDX, or creates and adds one carrying
        /// that VIEWIDX. It returns null if an exception occurs.
        /// </summary>
        private DB.S090002Row IsS090002Row(DataManager D, int VIEWIDX_)
        {
            DataRow[] drsWork = null;
            DB.S090002Row rowWork = null;

            try
            {
                drsWork = D.T.Tables["S090002"].Select("VIEWIDX=" + VIEWIDX_.ToString());
                if (drsWork.Length != 0)
                {
                    rowWork = drsWork[0] as DB.S090002Row;
                }
                else
                {
                    rowWork = D.T.Tables["S090002"].NewRow() as DB.S090002Row;
                    rowWork.VIEWIDX = VIEWIDX_;
                    D.T.Tables["S090002"].Rows.Add(rowWork);
                }
            }
            catch { }

            return rowWork;
        }
        #endregion
    }
}
