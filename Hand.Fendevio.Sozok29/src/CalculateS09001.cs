/*
 * Posts the computed S090002 and S100002 amounts into SZAIRI1 and SZAKYO1 as generated rows, so
 * those two tables must already hold their results. DeleteUserMeisai runs first. For each SZAIRI1
 * row marked F2, it removes the linked SZAKYO1 rows marked F4 and blanks the SZAIRI1 row. For
 * every source row with nonzero C10 and C15, Calculate takes a C2=7 SZAIRI1 row from IsSZAIRI1Row,
 * which reuses the lowest free C3 or appends a new row. It fills that row with the label, person
 * and C15 amount, then fills the matching SZAKYO1 row from CalculateCommon.IsSZAKYO1Row. Every
 * S090002 row is posted before any S100002 row.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using System.Data;

using Hand;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 生命保険金等の課税価格の計算に関する計算式を定義
    /// </summary>
    public class CalculateS09001 : ICalculate
    {
        public string FormName
        {
            get { return "S09001"; }
        }

        #region 計算処理

        /// <summary>
        /// 計算処理メソッド
        /// </summary>
        public void Calculate(DataManager D, EventArgs eventArgs_)
        {
            bool bNew = false;
            DataRow[] drsWork;
            DB.SZAIRI1Row rowSZAIRI1;
            DB.SZAKYO1Row rowSZAKYO1;
            DB.S090002Row rowS090002;
            DB.S100002Row rowS100002;

            try
            {
                // Blanks the rows generated earlier before new ones are written, so values from a
                // previous run do not remain in SZAIRI1 or in their SZAKYO1 rows.
                this.DeleteUserMeisai(D);

                // 取得金額の計上
                // 生命保険金
                drsWork = D.T.Tables["S090002"].Select("C10<>0 AND C15<>0");
                foreach (DataRow row in drsWork)
                {
                    rowS090002 = row as DB.S090002Row;
                    // IsSZAIRI1Row may append rows to SZAIRI1. This loop uses only the rows
                    // returned from Select, so those additions do not change what it iterates.
                    rowSZAIRI1 = IsSZAIRI1Row(D);

                    rowSZAIRI1.C101 = "生命保険金等";
                    // The sort code depends on C2 and the label, so it is computed after C101 is
                    // set.
                    rowSZAIRI1.C100 = CalculateCommon.SortCode15Kubun(D, rowSZAIRI1.C2, rowSZAIRI1.C101);
                    rowSZAIRI1.C111 = "生命保険金等";

                    // The person's C1, C2 and name from S090002 are copied into C151 to C153.
                    rowSZAIRI1.C151 = rowS090002.C10;
                    rowSZAIRI1.C152 = rowS090002.C11;
                    rowSZAIRI1.C153 = rowS090002.C12;

                    // The same C15 amount goes into four columns of the row.
                    rowSZAIRI1.C124 = rowS090002.C15;
                    rowSZAIRI1.C155 = rowS090002.C15;
                    rowSZAIRI1.C216 = rowS090002.C15;
                    rowSZAIRI1.C220 = rowS090002.C15;
                    // F2 marks the row as generated. DeleteUserMeisai clears exactly the rows
                    // carrying this mark on the next run.
                    rowSZAIRI1.F2 = true;

                    // A_C111 gets 2 and the other listed attributes get 1. DeleteUserMeisai sets
                    // different values for them when it blanks the row.
                    rowSZAIRI1.A_C101 = 1;
                    rowSZAIRI1.A_C111 = 2;
                    rowSZAIRI1.A_C151 = 1;
                    rowSZAIRI1.A_C153 = 1;
                    rowSZAIRI1.A_C122 = 1;
                    rowSZAIRI1.A_C123 = 1;
                    rowSZAIRI1.A_C124 = 1;
                    rowSZAIRI1.A_C155 = 1;
                    rowSZAIRI1.A_C216 = 1;
                    rowSZAIRI1.A_C220 = 1;

                    // Gets or creates the SZAKYO1 row keyed by this SZAIRI1 row's C1, C2, C3, the
                    // value 1 and the label.
                    rowSZAKYO1 = CalculateCommon.IsSZAKYO1Row(D, rowSZAIRI1.C1, rowSZAIRI1.C2, rowSZAIRI1.C3, 1, rowSZAIRI1.C101, ref bNew);
                    rowSZAKYO1.C3 = 7;
                    rowSZAKYO1.C215 = rowS090002.C15;
                    rowSZAKYO1.C219 = rowS090002.C15;
                    rowSZAKYO1.C101 = rowS090002.C10;
                    rowSZAKYO1.C102 = rowS090002.C11;
                    rowSZAKYO1.C111 = rowS090002.C12;
                    // F4 marks the row as generated. DeleteUserMeisai removes SZAKYO1 rows with F4
                    // true whose C2 equals a cleared SZAIRI1 row's C1.
                    rowSZAKYO1.F4 = true;

                    rowSZAKYO1.A_C215 = 1;
                    rowSZAKYO1.A_C219 = 1;
                    rowSZAKYO1.A_C101 = 1;
                    rowSZAKYO1.A_C111 = 1;
                }

                //退職手当金
                drsWork = D.T.Tables["S100002"].Select("C10<>0 AND C15<>0");
                // Same posting as the loop above, with the "退職手当金等" label and the amounts from
                // S100002.
                foreach (DataRow row in drsWork)
                {
                    rowS100002 = row as DB.S100002Row;
                    rowSZAIRI1 = IsSZAIRI1Row(D);

                    rowSZAIRI1.C101 = "退職手当金等";
                    rowSZAIRI1.C100 = CalculateCommon.SortCode15Kubun(D, rowSZAIRI1.C2, rowSZAIRI1.C101);
                    rowSZAIRI1.C111 = "退職手当金等";

                    rowSZAIRI1.C151 = rowS100002.C10;
                    rowSZAIRI1.C152 = rowS100002.C11;
                    rowSZAIRI1.C153 = rowS100002.C12;

                    rowSZAIRI1.C124 = rowS100002.C15;
                    rowSZAIRI1.C155 = rowS100002.C15;
                    rowSZAIRI1.C216 = rowS100002.C15;
                    rowSZAIRI1.C220 = rowS100002.C15;
                    rowSZAIRI1.F2 = true;

                    rowSZAIRI1.A_C101 = 1;
                    rowSZAIRI1.A_C111 = 2;
                    rowSZAIRI1.A_C151 = 1;
                    rowSZAIRI1.A_C153 = 1;
                    rowSZAIRI1.A_C122 = 1;
                    rowSZAIRI1.A_C123 = 1;
                    rowSZAIRI1.A_C124 = 1;
                    rowSZAIRI1.A_C155 = 1;
                    rowSZAIRI1.A_C216 = 1;
                    rowSZAIRI1.A_C220 = 1;

                    rowSZAKYO1 = CalculateCommon.IsSZAKYO1Row(D, rowSZAIRI1.C1, rowSZAIRI1.C2, rowSZAIRI1.C3, 1, rowSZAIRI1.C101, ref bNew);
                    rowSZAKYO1.C3 = 7;
                    rowSZAKYO1.C215 = rowS100002.C15;
                    rowSZAKYO1.C219 = rowS100002.C15;
                    rowSZAKYO1.C101 = rowS100002.C10;
                    rowSZAKYO1.C102 = rowS100002.C11;
                    rowSZAKYO1.C111 = rowS100002.C12;
                    rowSZAKYO1.F4 = true;

                    rowSZAKYO1.A_C215 = 1;
                    rowSZAKYO1.A_C219 = 1;
                    rowSZAKYO1.A_C101 = 1;
                    rowSZAKYO1.A_C111 = 1;
                }
            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// 遺産以外クリア
        /// </summary>
        private void DeleteUserMeisai(DataManager D)
        {
            DataRow[] drsWork1;
            DB.SZAIRI1Row rowSZAIRI1;

            try
            {
                // Only rows marked F2 by Calculate are touched, so SZAIRI1 rows without that mark
                // keep their values.
                foreach (DataRow row in D.T.Tables["SZAIRI1"].Select("F2=true"))
                {
                    rowSZAIRI1 = row as DB.SZAIRI1Row;

                    // Removes every SZAKYO1 row tied to this SZAIRI1 row by C2 = C1 and marked F4.
                    // This has to happen before the row is blanked.
                    drsWork1 = D.T.Tables["SZAKYO1"].Select("C2=" + rowSZAIRI1.C1.ToString() + " AND F4=true");
                    for (int i = 0; i < drsWork1.Length; i++)
                    {
                        D.T.Tables["SZAKYO1"].Rows.Remove(drsWork1[i]);
                    }

                    // The sort code is recomputed with an empty label, matching the cleared C101.
                    rowSZAIRI1.C100 = CalculateCommon.SortCode15Kubun(D, rowSZAIRI1.C2, string.Empty);
                    rowSZAIRI1.C101 = string.Empty;
                    rowSZAIRI1.C102 = 0;
                    rowSZAIRI1.C103 = 0;
                    rowSZAIRI1.C104 = 0;
                    rowSZAIRI1.C111 = string.Empty;
                    rowSZAIRI1.C112 = string.Empty;
                    rowSZAIRI1.C113 = string.Empty;
                    rowSZAIRI1.C114 = string.Empty;
                    rowSZAIRI1.C115 = string.Empty;
                    rowSZAIRI1.C116 = string.Empty;
                    rowSZAIRI1.C117 = string.Empty;
                    rowSZAIRI1.C118 = string.Empty;
                    rowSZAIRI1.C119 = string.Empty;
                    rowSZAIRI1.C120 = string.Empty;
                    rowSZAIRI1.C121 = 0;
                    rowSZAIRI1.C122 = string.Empty;
                    rowSZAIRI1.C123 = string.Empty;
                    rowSZAIRI1.C124 = 0;
                    rowSZAIRI1.C125 = string.Empty;
                    rowSZAIRI1.C151 = 0;
                    rowSZAIRI1.C152 = 0;
                    rowSZAIRI1.C153 = string.Empty;
                    rowSZAIRI1.C154 = string.Empty;
                    rowSZAIRI1.C155 = 0;
                    rowSZAIRI1.C161 = 0;
                    rowSZAIRI1.C171 = string.Empty;
                    rowSZAIRI1.C172 = string.Empty;
                    rowSZAIRI1.C173 = string.Empty;
                    rowSZAIRI1.C174 = string.Empty;
                    rowSZAIRI1.C201 = 0;
                    rowSZAIRI1.C202 = string.Empty;
                    rowSZAIRI1.C203 = 0;
                    rowSZAIRI1.C204 = 0;
                    rowSZAIRI1.C211 = 0;
                    rowSZAIRI1.C212 = string.Empty;
                    rowSZAIRI1.C213 = 0;
                    rowSZAIRI1.C214 = 0;
                    rowSZAIRI1.C215 = string.Empty;
                    rowSZAIRI1.C216 = 0;
                    rowSZAIRI1.C217 = string.Empty;
                    rowSZAIRI1.C218 = 0;
                    rowSZAIRI1.C219 = 0;
                    rowSZAIRI1.C220 = 0;
                    rowSZAIRI1.C231 = 0;
                    rowSZAIRI1.C232 = 0;
                    rowSZAIRI1.C233 = 0;
                    rowSZAIRI1.C401 = 0;
                    rowSZAIRI1.C411 = 0;
                    rowSZAIRI1.C412 = string.Empty;
                    rowSZAIRI1.C413 = 0;
                    rowSZAIRI1.C414 = 0;
                    rowSZAIRI1.C415 = 0;
                    rowSZAIRI1.C416 = string.Empty;
                    // With F1 and F2 now false, the row is no longer picked up as generated on the
                    // next run.
                    rowSZAIRI1.F1 = false;
                    rowSZAIRI1.F2 = false;

                    // The A_ attributes are reset. A_C124 gets 4 and A_C155 gets 1, unlike the
                    // other listed attributes.
                    rowSZAIRI1.A_C101 = 2;
                    rowSZAIRI1.A_C151 = 2;
                    rowSZAIRI1.A_C153 = 2;
                    rowSZAIRI1.A_C122 = 2;
                    rowSZAIRI1.A_C123 = 2;
                    rowSZAIRI1.A_C124 = 4;
                    rowSZAIRI1.A_C155 = 1;
                }
            }
            catch { }
        }

        #region 生命保険金等の取得財産を返す
        /// <summary>
        /// SZAIRI1の生命保険金等の取得財産を返す
        /// </summary>
        private DB.SZAIRI1Row IsSZAIRI1Row(DataManager D)
        {
            object objWork;
            int minC3 = 0, inC1 = 0, maxC3 = 0, maxViewindex = 0, CountC3 = 0;
            DataRow[] drsWork;
            DB.SZAIRI1Row returnSZAIRI1Row = null;

            try
            {
                // minC3 is the lowest C3 among C2=7 rows that also match
                // SozokCommonCls.SZAIRI1_Where1, and CountC3 is how many such rows exist.
                objWork = D.T.Tables["SZAIRI1"].Compute("MIN(C3)", SozokCommonCls.SZAIRI1_Where1 + " AND C2=7");
                minC3 = objWork is System.DBNull ? 0 : (int)objWork;

                objWork = D.T.Tables["SZAIRI1"].Compute("COUNT(VIEWIDX)", SozokCommonCls.SZAIRI1_Where1 + " AND C2=7");
                CountC3 = objWork is System.DBNull ? 0 : (int)objWork;

                // These maxima give the keys for any new row. VIEWIDX and C1 are taken over the
                // whole table, and C3 only over rows with C2=7.
                objWork = D.T.Tables["SZAIRI1"].Compute("MAX(VIEWIDX)", null);
                maxViewindex = objWork is System.DBNull ? 0 : (int)objWork;

                // DB登録用
                objWork = D.T.Tables["SZAIRI1"].Compute("MAX(C1)", null);
                inC1 = objWork is System.DBNull ? 0 : (int)objWork;

                objWork = D.T.Tables["SZAIRI1"].Compute("MAX(C3)", "C2=7");
                maxC3 = objWork is System.DBNull ? 0 : (int)objWork;

                // When no row qualifies (minC3 is 0), a new row is appended with each key one
                // above its maximum. For example, max VIEWIDX 12, max C1 40 and max C3 2 give a
                // row with VIEWIDX 13, C1 41, C2 7 and C3 3.
                if (minC3 == 0)
                {
                    returnSZAIRI1Row = D.T.Tables["SZAIRI1"].NewRow() as DB.SZAIRI1Row;
                    returnSZAIRI1Row.VIEWIDX = maxViewindex + 1;
                    returnSZAIRI1Row.C1 = inC1 + 1;
                    returnSZAIRI1Row.C2 = 7;
                    returnSZAIRI1Row.C3 = maxC3 + 1;
                    D.T.Tables["SZAIRI1"].Rows.Add(returnSZAIRI1Row);
                }
                else
                {
                    // The row is reused only when exactly one C2=7 row has that C3.
                    drsWork = D.T.Tables["SZAIRI1"].Select("C2=7 AND C3=" + minC3.ToString());
                    if (drsWork.Length == 1)
                    {
                        returnSZAIRI1Row = drsWork[0] as DB.SZAIRI1Row;

                        // When the reused row is the only qualifying one, InsertNew adds another
                        // C2=7 row, keyed from the same maxima, so that one more row stays
                        // available after this one is taken.
                        if (CountC3 == 1)
                        {
                            // 0で登録されている場合は1行新規作成
                            InsertNew(D, maxViewindex, inC1, maxC3);
                        }
                    }
                }
            }
            catch { }

            return returnSZAIRI1Row;
        }

        /// <summary>
        /// Appends a C2=7 row whose VIEWIDX, C1 and C3 are each one above the given maxima, with
        /// C100 set to 99 and A_C155 set to 1.
        /// </summary>
        private void InsertNew(DataManager D, int MaxVIEWIEX_, int MaxC1_, int MaxC3_)
        {
            DB.SZAIRI1Row rowSZAIRI1 = null;

            try
            {
                rowSZAIRI1 = D.T.Tables["SZAIRI1"].NewRow() as DB.SZAIRI1Row;
                rowSZAIRI1.VIEWIDX = MaxVIEWIEX_ + 1;
                rowSZAIRI1.C1 = MaxC1_ + 1;
                rowSZAIRI1.C2 = 7;
                rowSZAIRI1.C3 = MaxC3_ + 1;
                rowSZAIRI1.C100 = 99;
                rowSZAIRI1.A_C155 = 1;
                D.T.Tables["SZAIRI1"].Rows.Add(rowSZAIRI1);
            }
            catch { }
        }
        #endregion
        #endregion
    }
}
