/*
 * Fills the WKYOFU1 detail rows from KSOZK11 lookups and divides a shared total from the data
 * manager among them. Rows are read sorted by C5, and the first row's C2 decides the path for the
 * whole table. If that C2 is zero, each row only gets its lookup fields and its manual or
 * automatic attributes, and no totals are written. Otherwise each row's C13/C14 pair is collected
 * as a fraction, and C15 is derived as that row's share of S13000_T_5_1_9 unless it is marked
 * manual. At the end, the unallocated remainder and the SumLcm of the fractions are written back
 * to the data manager.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 得遺明細の計算を行うクラスです。
    /// </summary>
    public class CalculateWKYOFU : Hand.Fendevio.Lambda.ICalculate
    {

        /// <summary>
        /// フォーム('WKYOFU')を識別する文字列を返します。
        /// </summary>
        public string FormName
        {
            get
            {
                return "WKYOFU";
            }
        }

        /// <summary>
        /// 計算を行います。
        /// </summary>
        /// <param name="D">リレーションを行うデータマネージャ。</param>
        /// <param name="eventArgs_">小ロータスから渡される情報。</param>
        public void Calculate(Hand.Fendevio.Lambda.DataManager D, EventArgs eventArgs_)
        {
            DataRow[] drwWKYOFU1 = null;
            DB.KSOZK11Row krwKSOZK11 = null;
            DB.WKYOFU1Row wrwWKYOFU1 = null;
            // Parallel numerator and denominator arrays with one slot per row in sort order. They
            // stay null until the first row of the apportioning branch and then grow together, so
            // the same index fits both.
            int[] nums = null;
            int[] dens = null;
            // decCalculatedValue holds KojinWariai's result for the current row and is only tested
            // against zero; decBilled accumulates C15 over all rows.
            decimal decCalculatedValue = 0;
            decimal decBilled = 0;

            try
            {
                // An empty filter selects every row. Sorting by C5 puts the row with the lowest C5
                // first, and only that row's C2 decides which branch runs.
                drwWKYOFU1 = D.T.Tables["WKYOFU1"].Select(string.Empty, "C5");
                if ((int)drwWKYOFU1[0]["C2"] == 0)
                {//該当なしの場合は特別に別の処理を行うものとする。
                    for (int i = 0; i < drwWKYOFU1.Length; i++)
                    {
                        wrwWKYOFU1 = drwWKYOFU1[i] as DB.WKYOFU1Row;
                        // The lookup key is C11. When a KSOZK11 row matches, its C1 and C11 are
                        // copied and the share fields C13/C14 go back to automatic transfer.
                        krwKSOZK11 = CalculateCommon.IsKSOZK11Row(D, wrwWKYOFU1.C11);
                        if (krwKSOZK11 != null)
                        {
                            wrwWKYOFU1.C10 = krwKSOZK11.C1;
                            wrwWKYOFU1.C12 = krwKSOZK11.C11;

                            wrwWKYOFU1.A_C13 = (int)DB.WKYOFU1Row.AttributeEnum.TenkiRcvAutomatically;
                            wrwWKYOFU1.A_C14 = (int)DB.WKYOFU1Row.AttributeEnum.TenkiRcvAutomatically;//転記行は自動計算に戻しておく
                        }
                        else
                        {
                            // Without a match the row is blanked and its share fields are switched
                            // to manual with zero values, so values from an earlier match do not
                            // remain.
                            wrwWKYOFU1.C10 = 0;
                            wrwWKYOFU1.C12 = string.Empty;

                            wrwWKYOFU1.A_C13 = (int)DB.WKYOFU1Row.AttributeEnum.TenkiRcvManually;
                            wrwWKYOFU1.C13 = 0;
                            wrwWKYOFU1.A_C14 = (int)DB.WKYOFU1Row.AttributeEnum.TenkiRcvManually;
                            wrwWKYOFU1.C14 = 0;

                        }
                    }

                }
                else
                {


                    for (int i = 0; i < drwWKYOFU1.Length; i++)
                    {
                        wrwWKYOFU1 = drwWKYOFU1[i] as DB.WKYOFU1Row;

                        // Unlike the first branch, C11 itself is overwritten with the matched
                        // row's C2, or with 0 when nothing matches, so the next run looks up by
                        // the new value.
                        krwKSOZK11 = CalculateCommon.IsKSOZK11Row(D, wrwWKYOFU1.C11);
                        if (krwKSOZK11 != null)
                        {
                            wrwWKYOFU1.C10 = krwKSOZK11.C1;
                            wrwWKYOFU1.C11 = krwKSOZK11.C2;
                            wrwWKYOFU1.C12 = krwKSOZK11.C11;
                        }
                        else
                        {
                            wrwWKYOFU1.C10 = 0;
                            wrwWKYOFU1.C11 = 0;
                            wrwWKYOFU1.C12 = string.Empty;
                        }

                        // Each row adds one slot: the first row allocates length 1, and later rows
                        // copy the old contents into an array one longer. After three rows both
                        // arrays have length 3, and index 2 belongs to the current row.
                        if (nums == null)
                        {
                            nums = new int[1];
                            dens = new int[1];
                        }
                        else
                        {
                            nums.CopyTo((nums = new int[nums.Length + 1]), 0);
                            dens.CopyTo((dens = new int[dens.Length + 1]), 0);
                        }


                        // An empty C12 means there was no KSOZK11 match. The row's share and
                        // amount are forced to zero and manual, so it contributes 0/0 to the
                        // fractions and 0 to decBilled.
                        if (wrwWKYOFU1.C12 == string.Empty)
                        {
                            wrwWKYOFU1.A_C13 = (int)DB.WKYOFU1Row.AttributeEnum.TenkiRcvManually;
                            wrwWKYOFU1.A_C14 = (int)DB.WKYOFU1Row.AttributeEnum.TenkiRcvManually;
                            wrwWKYOFU1.A_C15 = (int)DB.WKYOFU1Row.AttributeEnum.TenkiRcvManually;
                            wrwWKYOFU1.C13 = 0;
                            wrwWKYOFU1.C14 = 0;
                            wrwWKYOFU1.C15 = 0M;

                            nums[nums.Length - 1] = wrwWKYOFU1.C13;
                            dens[nums.Length - 1] = wrwWKYOFU1.C14;
                        }
                        else
                        {

                            // Taken from the row's current C13 and C14 before the attributes
                            // change; a zero result selects the whole-total or no-recompute paths
                            // below.
                            decCalculatedValue = SozokuUtility.KojinWariai(wrwWKYOFU1.C13, wrwWKYOFU1.C14);
                            wrwWKYOFU1.A_C13 = (int)DB.WKYOFU1Row.AttributeEnum.TenkiRcvAutomatically;
                            wrwWKYOFU1.A_C14 = (int)DB.WKYOFU1Row.AttributeEnum.TenkiRcvAutomatically;
                            // For the row with C5 equal to 1, a manual C15 is kept and any other
                            // C15 is recomputed. Example: a total of 1,000,000 with C13 = 1 and
                            // C14 = 3 gives 333,333.33 before rounding to 0 decimals. When
                            // KojinWariai returns 0, the row takes the whole rounded total.
                            if (wrwWKYOFU1.C5 == 1)
                            {

                                wrwWKYOFU1.A_C15 = (wrwWKYOFU1.A_C15 == (int)DB.WKYOFU1Row.AttributeEnum.NumManually) ? (byte)DB.WKYOFU1Row.AttributeEnum.NumManually : (byte)DB.WKYOFU1Row.AttributeEnum.NumAutomatically;
                                if (wrwWKYOFU1.A_C15 == (int)DB.WKYOFU1Row.AttributeEnum.NumAutomatically)
                                {
                                    /// 相続開始時現在の課税価格の算出
                                    if (decCalculatedValue != 0)
                                        wrwWKYOFU1.C15 = (Hand.Fendevio.Lambda.Utility.Round((D["S13000_T_5_1_9"].C * wrwWKYOFU1.C13 / wrwWKYOFU1.C14),0));
                                    else
                                        wrwWKYOFU1.C15 = (Hand.Fendevio.Lambda.Utility.Round(D["S13000_T_5_1_9"].C,0));
                                }

                            }
                            else
                            {

                                // Other rows are recomputed only when KojinWariai is nonzero and
                                // C15 is not manual. With a zero result the attribute becomes
                                // TenkiRcvAutomatically and C15 keeps its current value.
                                if (decCalculatedValue != 0)
                                {
                                    wrwWKYOFU1.A_C15 = (wrwWKYOFU1.A_C15 == (int)DB.WKYOFU1Row.AttributeEnum.NumManually) ? (byte)DB.WKYOFU1Row.AttributeEnum.NumManually : (byte)DB.WKYOFU1Row.AttributeEnum.NumAutomatically;
                                    if (wrwWKYOFU1.A_C15 != (int)DB.WKYOFU1Row.AttributeEnum.NumManually)
                                    {
                                        /// 相続開始時現在の課税価格の算出
                                        wrwWKYOFU1.C15 = (Hand.Fendevio.Lambda.Utility.Round((D["S13000_T_5_1_9"].C * wrwWKYOFU1.C13 / wrwWKYOFU1.C14),0));
                                    }

                                }
                                else
                                {
                                    wrwWKYOFU1.A_C15 = (int)DB.WKYOFU1Row.AttributeEnum.TenkiRcvAutomatically;

                                }

                            }

                            nums[nums.Length - 1] = wrwWKYOFU1.C13;
                            dens[nums.Length - 1] = wrwWKYOFU1.C14;
                        }

                        // Every row's C15 is summed, including manual and zeroed ones, so manual
                        // amounts also reduce the remainder.
                        decBilled += wrwWKYOFU1.C15;

                    }

                    // The remainder is the total minus all rows' C15. For example, a total of
                    // 1,000,000 with amounts 333,333 and 666,667 leaves 0.
                    D["S13000_T_5_1_6"].C = D["S13000_T_5_1_9"].C - decBilled;
                    D["S13000_T_5_1_7"].C = SozokuUtility.SumLcm(nums, dens);
                }
            }
            catch (Exception e)
            {
                // Failures go to the caller; rows already processed keep the values assigned to
                // them, because no edit is opened or cancelled here.
                throw e;
            }
        }

    }

}
