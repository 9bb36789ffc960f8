/*
 * Recalculates the S085F11 detail rows, one for each pair of C11 and C21 keys. Calculate first
 * runs ClearUserMeisai, which drops rows for people outside the KSOZK11 C49=0 set and recopies the
 * name and key columns from KSOZK11 and S085A01. It then visits each remaining row in VIEWIDX
 * order and passes that row's keys to RowCalculate. RowCalculate fills the era text columns, sets
 * twelve A_ attributes from C23, takes C501 from the S083 and S085 tables chosen by
 * X_SHINKOKUKUBUN, and derives C503 to C505 from the row's own amounts. Every method catches all
 * exceptions and returns without rethrowing.
 */
using System;

using System.Windows.Forms;
using System.Data;

using Hand;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 連帯納付等に関する計算式を定義
    /// </summary>
    public class CalculateS085F1 : ICalculate
    {
        public string FormName
        {
            get { return "S085F1"; }
        }

        #region 計算処理

        /// <summary>
        /// 計算処理メソッド
        /// </summary>
        public void Calculate(DataManager D, EventArgs eventArgs_)
        {
            DataRow[] drsS085F11;
            int intKey1, intKey2;

            try
            {
                // Clearing has to come first. It deletes the rows that no longer belong and
                // rewrites C11 and C21, and the loop below reads those columns as the keys.
                this.ClearUserMeisai(D);

                // 納付すべき税額等を計算する。
                drsS085F11 = D.T.Tables["S085F11"].Select(string.Empty, "VIEWIDX");
                // Each row is passed on only by its C11 and C21 values, and RowCalculate looks the
                // row up again from them. A row whose keys were reset to 0 by ClearUserMeisai is
                // therefore looked up with key 0.
                for (int index = 0; index < drsS085F11.Length; index++)
                {
                    // The (int) casts need int values in C11 and C21. A DBNull there throws, and
                    // the outer catch then ends the loop, so the rows after it are not calculated
                    // on this run.
                    intKey1 = (int)drsS085F11[index]["C11"];
                    intKey2 = (int)drsS085F11[index]["C21"];
                    this.RowCalculate(D, eventArgs_, intKey1, intKey2);
                }
            }
            catch { }
        }

        /// <summary>
        /// 行単位での計算処理メソッド
        /// </summary>
        public void RowCalculate(DataManager D, EventArgs eventArgs_, int Key1_, int Key2_)
        {
            DB.S085F11Row row = null;
            DB.KSOZK11Row rowKSOZK11 = null;
            DB.S083001Row rowS083001 = null;
            DB.S083S01Row rowS083S01 = null;
            DB.S085001Row rowS085001 = null;
            DB.S085S01Row rowS085S01 = null;
            DB.S085S02Row rowS085S02 = null;
            DB.S085003Row rowS085003 = null;

            try
            {
                // Nothing on the row changes unless both the S085F11 row and the KSOZK11 row for
                // Key1_ are found.
                row = CalculateCommon.IsS085F11Row(D, Key1_, Key2_);
                rowKSOZK11 = CalculateCommon.IsKSOZK11Row(D, Key1_);

                if (row != null && rowKSOZK11 != null)
                {
                    // 年度情報の格納
                    row.C101 = row.C102 != 0 ? CalculateCommon.NowNewNengo() : string.Empty;
                    row.C105 = row.C106 != 0 ? CalculateCommon.NowNewNengo() : string.Empty;
                    row.C301 = row.C302 != 0 ? CalculateCommon.NowNewNengo() : string.Empty;
                    row.C305 = row.C306 != 0 ? CalculateCommon.NowNewNengo() : string.Empty;
                    row.C411 = row.C412 != 0 ? CalculateCommon.NowNewNengo() : string.Empty;

                    #region 連帯納付計算

                    // The same twelve A_ attributes are set to 2 when C23 is 2 and to 1 for any
                    // other C23 value.
                    if (row.C23 == 2)
                    {
                        row.A_C302 = 2;
                        row.A_C303 = 2;
                        row.A_C304 = 2;
                        row.A_C306 = 2;
                        row.A_C307 = 2;
                        row.A_C308 = 2;
                        row.A_C401 = 2;
                        row.A_C412 = 2;
                        row.A_C413 = 2;
                        row.A_C414 = 2;
                        row.A_C421 = 2;
                        row.A_C502 = 2;
                    }
                    else
                    {
                        row.A_C302 = 1;
                        row.A_C303 = 1;
                        row.A_C304 = 1;
                        row.A_C306 = 1;
                        row.A_C307 = 1;
                        row.A_C308 = 1;
                        row.A_C401 = 1;
                        row.A_C412 = 1;
                        row.A_C413 = 1;
                        row.A_C414 = 1;
                        row.A_C421 = 1;
                        row.A_C502 = 1;
                    }

                    // C501 is recalculated only when C23 is 2 and A_C501 is not 3. When A_C501 is
                    // 3, C501 keeps whatever value it already had. In every other case A_C501
                    // becomes 4.
                    if (row.C23 == 2)
                    {
                        if (row.A_C501 != 3)
                        {
                            row.A_C501 = 4;

                            // A zero C201 forces C501 to 0 without reading any other table.
                            if (row.C201 == 0)
                            {
                                row.C501 = 0;
                            }
                            else
                            {
                                // The "確定" value reads the S083001, S085001 and S085003 tables.
                                // Any other value reads S083S01, S085S01 and S085S02 through a
                                // branch with the same structure.
                                if (D["X_SHINKOKUKUBUN"].S == "確定")
                                {
                                    rowS083001 = CalculateCommon.IsS083001Row(D, Key1_);
                                    rowS085001 = CalculateCommon.IsS085001Row(D, Key1_);

                                    // The proportional path needs three things: KSOZK11.F11 is
                                    // set, an S083001 row exists, and its C151 exceeds C152. If
                                    // any of these fails, the else branch takes amounts unscaled.
                                    if (rowKSOZK11.F11 && rowS083001 != null && rowS083001.C151 > rowS083001.C152)
                                    {
                                        if (rowS085001 != null && rowS085001.F1)
                                        {
                                            rowS085003 = CalculateCommon.IsS085003Row(D, row.C21);
                                            // Takes the S085003 C101 amount scaled by C152/C151
                                            // and passes it to Utility.RoundDown with 2. For
                                            // example, C101 = 900,000, C152 = 1 and C151 = 3 give
                                            // 300,000. The C151 != 0 test keeps the division from
                                            // running on a zero divisor.
                                            row.C501 = rowS083001.C151 != 0 && rowS085003 != null && rowS083001 != null ?
                                                Utility.RoundDown(rowS085003.C101 * rowS083001.C152 / rowS083001.C151, 2) : 0;
                                        }
                                        else
                                        {
                                            // When S085001 is missing or its F1 is off, C501 takes
                                            // S083001.C340 directly.
                                            row.C501 = rowS083001 != null ? rowS083001.C340 : 0;
                                        }
                                    }
                                    else
                                    {
                                        // In this branch C501 is never scaled. It takes
                                        // S085003.C101 in full when S085001.F1 is set, and
                                        // S085001.C350 otherwise, with 0 when the needed row is
                                        // missing.
                                        if (rowS085001 != null && rowS085001.F1)
                                        {
                                            rowS085003 = CalculateCommon.IsS085003Row(D, row.C21);
                                            row.C501 = rowS085003 != null ? rowS085003.C101 : 0;
                                        }
                                        else
                                        {
                                            row.C501 = rowS085001 != null ? rowS085001.C350 : 0;
                                        }
                                    }
                                }
                                else
                                {
                                    // Same lookups and rules as the "確定" branch above, applied to
                                    // the S083S01, S085S01 and S085S02 tables.
                                    rowS083S01 = CalculateCommon.IsS083S01Row(D, Key1_);
                                    rowS085S01 = CalculateCommon.IsS085S01Row(D, Key1_);

                                    if (rowKSOZK11.F11 && rowS083S01 != null && rowS083S01.C151 > rowS083S01.C152)
                                    {
                                        if (rowS085S01 != null && rowS085S01.F1)
                                        {
                                            rowS085S02 = CalculateCommon.IsS085S02Row(D, row.C21);
                                            // Same scaling as the "確定" branch. For example, C101 =
                                            // 600,000, C152 = 2 and C151 = 3 pass 400,000 to
                                            // RoundDown.
                                            row.C501 = rowS083S01.C151 != 0 && rowS085S02 != null ?
                                                Utility.RoundDown(rowS085S02.C101 * rowS083S01.C152 / rowS083S01.C151, 2) : 0;
                                        }
                                        else
                                        {
                                            row.C501 = rowS083S01 != null ? rowS083S01.C340 : 0;
                                        }
                                    }
                                    else
                                    {
                                        if (rowS085S01 != null && rowS085S01.F1)
                                        {
                                            rowS085S02 = CalculateCommon.IsS085S02Row(D, row.C21);
                                            row.C501 = rowS085S02 != null ? rowS085S02.C101 : 0;
                                        }
                                        else
                                        {
                                            row.C501 = rowS085S01 != null ? rowS085S01.C350 : 0;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // For any C23 other than 2, C501 is zeroed together with the twelve
                        // numeric columns whose A_ attributes were set to 1 above. C503 to C505
                        // below are then derived from these zeros.
                        row.A_C501 = 1;
                        row.C501 = 0;
                        row.C302 = 0;
                        row.C303 = 0;
                        row.C304 = 0;
                        row.C306 = 0;
                        row.C307 = 0;
                        row.C308 = 0;
                        row.C401 = 0;
                        row.C412 = 0;
                        row.C413 = 0;
                        row.C414 = 0;
                        row.C421 = 0;
                        row.C502 = 0;
                    }

                    // 枝番ごとの値を算出する

                    row.C503 = Utility.NegativeToZero(row.C421 - row.C502);
                    // C503 is set on the line above as C421 minus C502, floored at zero. C504 is
                    // C421 × C201 / (C201 + C401), rounded down with 0. For example, C421 = 900,
                    // C201 = 600 and C401 = 300 give C504 = 600. The result is 0 when the
                    // denominator is zero.
                    row.C504 = (row.C201 + row.C401) != 0 ? Utility.RoundDown((row.C421 * row.C201) / (row.C201 + row.C401), 0) : 0;
                    // C505 is all of C501 when C503 is at least C504. Otherwise it is C501 scaled
                    // by C503/C504 and rounded down. For example, C501 = 1,000, C503 = 300 and
                    // C504 = 600 give C505 = 500.
                    row.C505 = row.C503 >= row.C504 ? row.C501 : row.C504 != 0 ? Utility.RoundDown(row.C501 * row.C503 / row.C504, 0) : 0;
                    #endregion
                }
            }
            catch { }
        }

        /// <summary>
        /// 非適用
        /// </summary>
        private void ClearUserMeisai(DataManager D)
        {
            string strWhere = string.Empty;
            DB.KSOZK11Row rowKSOZK11;
            DB.S085A01Row rowS085A01;
            DB.S085F11Row rowS085F11;

            try
            {
                // 該当者以外の明細行を削除する
                foreach (DataRow row in D.T.Tables["KSOZK11"].Select("C49=0", "C1"))
                {
                    rowKSOZK11 = row as DB.KSOZK11Row;
                    strWhere += strWhere == string.Empty ? "C11<>" + rowKSOZK11.C2.ToString() :
                        " AND C11<>" + rowKSOZK11.C2.ToString();
                }

                // The filter matches the S085F11 rows whose C11 equals none of the collected C2
                // values, and it is handed to DeleteInitDBRows with the table name.
                CalculateDefault.DeleteInitDBRows(D, "S085F11", strWhere);

                // For each remaining row, recopies the person columns from KSOZK11 (found by C11)
                // and the item columns from S085A01 (found by C21). A row with no match has its
                // copied keys set to 0 and its text emptied.
                foreach (DataRow row in D.T.Tables["S085F11"].Select(string.Empty, "C10,C20"))
                {
                    rowS085F11 = row as DB.S085F11Row;
                    rowKSOZK11 = CalculateCommon.IsKSOZK11Row(D, rowS085F11.C11);
                    rowS085A01 = CalculateCommon.IsS085A01Row(D, rowS085F11.C21);

                    if (rowKSOZK11 != null)
                    {
                        rowS085F11.C10 = rowKSOZK11.C1;
                        rowS085F11.C11 = rowKSOZK11.C2;
                        rowS085F11.C12 = rowKSOZK11.C11;
                    }
                    else
                    {
                        rowS085F11.C10 = 0;
                        rowS085F11.C11 = 0;
                        rowS085F11.C12 = string.Empty;
                    }

                    if (rowS085A01 != null)
                    {
                        rowS085F11.C20 = rowS085A01.C20;
                        rowS085F11.C21 = rowS085A01.C21;
                        rowS085F11.C22 = rowS085A01.C22;
                        rowS085F11.C51 = rowS085A01.C51;
                        rowS085F11.C52 = rowS085A01.C52;
                    }
                    else
                    {
                        rowS085F11.C20 = 0;
                        rowS085F11.C21 = 0;
                        rowS085F11.C22 = string.Empty;
                        rowS085F11.C51 = string.Empty;
                        rowS085F11.C52 = string.Empty;
                    }
                }
            }
            catch { }
        }

        #endregion
    }
}
