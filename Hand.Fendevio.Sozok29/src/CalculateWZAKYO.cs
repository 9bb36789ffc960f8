/*
 * Updates the WZAKYO1 rows from KSOZK11 lookups and, unless the first row marks no match, divides
 * the C124 amount of one SZAIRI1 row among them. Rows sorted by C2 are handled in a single pass.
 * Rows with F2 false get lookup fields, a C112/C113 fraction and an amount C215. Rows with F2 true
 * only get a category code in C231, derived from their label in C211. Each row in that pass is
 * changed between BeginEdit and EndEdit, and a failure cancels the edit of the most recently taken
 * row before rethrowing; at the end the remainder of C124 and the SumLcm of the fractions are
 * written to the data manager.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 財産所有概況図の計算を行うクラスです。
    /// </summary>
    public class CalculateWZAKYO : Hand.Fendevio.Lambda.ICalculate
    {

        /// <summary>
        /// フォーム('WZAKYO')を識別する文字列を返します。
        /// </summary>
        public string FormName
        {
            get
            {
                return "WZAKYO";
            }
        }

        /// <summary>
        /// 計算を行います。
        /// </summary>
        /// <param name="D">リレーションを行うデータマネージャ。</param>
        /// <param name="eventArgs_">小ロータスから渡される情報。</param>
        public void Calculate(Hand.Fendevio.Lambda.DataManager D, EventArgs eventArgs_)
        {
            try
            {
                DB.WZAKYO1Row WZAKYO1Row = null;
                DB.KSOZK11Row krwKSOZK11 = null;
                DB.SZAIRI1Row SZAIRI1Row_ = null;
                DataRow[] dr = null;
                // One slot per F2-false row, grown together in sort order; F2-true rows add no
                // slot.
                int[] nums = null;
                int[] dens = null;
                // decCalculatedValue sums C215 over the F2-false rows. decVariable holds
                // KojinWariai's result for the current row and is only tested against zero.
                decimal decCalculatedValue = 0;
                decimal decVariable = 0;

                try
                {
                    // Sorting by C2 puts the lowest C2 first, and that row's C1 chooses both the
                    // branch and the SZAIRI1 row for the whole table.
                    dr = D.T.Tables["WZAKYO1"].Select(string.Empty, "C2");

                    // An empty table writes nothing and leaves both data-manager totals untouched.
                    if (dr.Length == 0) return;
                    if ((int)dr[0]["C1"] == 0)
                    {//該当なしの場合は特別に別の処理を行うものとする。
                        for (int i = 0; i < dr.Length; i++)
                        {
                            WZAKYO1Row = dr[i] as DB.WZAKYO1Row;

                            // Rows are matched to KSOZK11 by C102. A match copies C1 and C11 and
                            // returns C112/C113 to automatic transfer; no match blanks them and
                            // sets them to manual zero.
                            krwKSOZK11 = CalculateCommon.IsKSOZK11Row(D, WZAKYO1Row.C102);
                            if (krwKSOZK11 != null)
                            {
                                WZAKYO1Row.C101 = krwKSOZK11.C1;
                                WZAKYO1Row.C111 = krwKSOZK11.C11;

                                WZAKYO1Row.A_C112 = (int)DB.WZAKYO1Row.AttributeEnum.TenkiRcvAutomatically;
                                WZAKYO1Row.A_C113 = (int)DB.WZAKYO1Row.AttributeEnum.TenkiRcvAutomatically;
                            }
                            else
                            {
                                WZAKYO1Row.C101 = 0;
                                WZAKYO1Row.C111 = string.Empty;

                                WZAKYO1Row.A_C112 = (int)DB.WZAKYO1Row.AttributeEnum.TenkiRcvManually;
                                WZAKYO1Row.C112 = 0;
                                WZAKYO1Row.A_C113 = (int)DB.WZAKYO1Row.AttributeEnum.TenkiRcvManually;
                                WZAKYO1Row.C113 = 0;
                            }
                        }

                    }
                    else
                    {
                        // A single SZAIRI1 row, looked up by the first row's C1, supplies the C124
                        // amount from which every F2-false row takes its share.
                        SZAIRI1Row_ = CalculateCommon.IsSZAIRI1Row(D, (int)dr[0]["C1"]);
                        for (int i = 0; i < dr.Length; i++)
                        {
                            WZAKYO1Row = dr[i] as DB.WZAKYO1Row;

                            if (WZAKYO1Row.F2 == false)
                            {
                                // BeginEdit keeps this row's changes as proposed values until
                                // EndEdit, so the catch below can discard them if a later step
                                // fails.
                                WZAKYO1Row.BeginEdit();
                                krwKSOZK11 = CalculateCommon.IsKSOZK11Row(D, WZAKYO1Row.C102);
                                if (krwKSOZK11 != null)
                                {
                                    WZAKYO1Row.C101 = krwKSOZK11.C1;
                                    WZAKYO1Row.C111 = krwKSOZK11.C11;
                                }
                                else
                                {
                                    WZAKYO1Row.C101 = 0;
                                    WZAKYO1Row.C111 = string.Empty;
                                }

                                // Read from C112/C113 before those fields may be cleared below.
                                decVariable = SozokuUtility.KojinWariai(WZAKYO1Row.C112, WZAKYO1Row.C113);

                                // Grows both arrays by one slot for each F2-false row and copies
                                // the earlier entries; the last index is this row's slot.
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


                                // With no KSOZK11 match the key C102 is also cleared. The row
                                // records 0/0 in the fractions and 0 in C215, so it adds nothing
                                // to the total.
                                if (WZAKYO1Row.C111 == string.Empty)
                                {
                                    WZAKYO1Row.A_C112 = (int)DB.WZAKYO1Row.AttributeEnum.TenkiRcvManually;
                                    WZAKYO1Row.A_C113 = (int)DB.WZAKYO1Row.AttributeEnum.TenkiRcvManually;
                                    WZAKYO1Row.A_C215 = (int)DB.WZAKYO1Row.AttributeEnum.TenkiRcvManually;
                                    WZAKYO1Row.C101 = 0;
                                    WZAKYO1Row.C102 = 0;
                                    WZAKYO1Row.C112 = 0;
                                    WZAKYO1Row.C113 = 0;
                                    WZAKYO1Row.C215 = 0M;

                                    nums[nums.Length - 1] = WZAKYO1Row.C112;
                                    dens[nums.Length - 1] = WZAKYO1Row.C113;
                                }
                                else
                                {
                                    WZAKYO1Row.A_C112 = (int)DB.WZAKYO1Row.AttributeEnum.TenkiRcvAutomatically;
                                    WZAKYO1Row.A_C113 = (int)DB.WZAKYO1Row.AttributeEnum.TenkiRcvAutomatically;

                                    nums[nums.Length - 1] = WZAKYO1Row.C112;
                                    dens[nums.Length - 1] = WZAKYO1Row.C113;

                                    // For the row with C2 equal to 1, a manual C215 is kept;
                                    // otherwise C215 becomes C124 × C112 / C113 rounded to 0
                                    // decimals, or all of C124 when KojinWariai returns 0.
                                    // Example: C124 = 900,000 with C112 = 2 and C113 = 3 gives
                                    // 600,000.
                                    if (WZAKYO1Row.C2 == 1)
                                    {
                                        if (WZAKYO1Row.A_C215 != (int)DB.WZAKYO1Row.AttributeEnum.NumManually)
                                        {
                                            WZAKYO1Row.A_C215 = (int)DB.WZAKYO1Row.AttributeEnum.NumAutomatically;
                                            if (decVariable != 0)
                                            {
                                                //算出金額 ＝ 第２表．１面．計Ａ５０①１ ×（申告税額に対する相続税の 課税価格の人 ／申告税額に対する相続税の課税価格の合計）
                                                WZAKYO1Row.C215 = (Hand.Fendevio.Lambda.Utility.Round((SZAIRI1Row_.C124 * WZAKYO1Row.C112 / WZAKYO1Row.C113),0));
                                            }
                                            else
                                            {
                                                WZAKYO1Row.C215 = (Hand.Fendevio.Lambda.Utility.Round(SZAIRI1Row_.C124,0));
                                            }

                                        }

                                    }
                                    else
                                    {
                                        // Other rows are recomputed only when C112 and C113 are
                                        // both nonzero and C215 is not manual. Otherwise the
                                        // attribute becomes TenkiRcvAutomatically, and C215 keeps
                                        // its value, which still counts in the total.
                                        if (WZAKYO1Row.C112 * WZAKYO1Row.C113 != 0)
                                        {
                                            if (WZAKYO1Row.A_C215 != (int)DB.WZAKYO1Row.AttributeEnum.NumManually)
                                            {
                                                WZAKYO1Row.A_C215 = (int)DB.WZAKYO1Row.AttributeEnum.NumAutomatically;

                                                //算出金額 ＝ 第２表．１面．計Ａ５０①１ ×（申告税額に対する相続税の 課税価格の人 ／申告税額に対する相続税の課税価格の合計）
                                                WZAKYO1Row.C215 = (Hand.Fendevio.Lambda.Utility.Round((SZAIRI1Row_.C124 * WZAKYO1Row.C112 / WZAKYO1Row.C113),0));

                                            }

                                        }
                                        else
                                        {
                                            WZAKYO1Row.A_C215 = (int)DB.WZAKYO1Row.AttributeEnum.TenkiRcvAutomatically;
                                        }
                                    }
                                }

                                // Added for every F2-false row however C215 was set, manual
                                // amounts included.
                                decCalculatedValue += WZAKYO1Row.C215;
                                WZAKYO1Row.EndEdit();
                            }
                            else
                            {

                                WZAKYO1Row.BeginEdit();
                                // F2-true rows add nothing to the totals; the label in C211 picks
                                // the code. Only the rental category leaves a code that is already
                                // marked manual in place.
                                switch (WZAKYO1Row.C211)
                                {
                                    case "特定事業用宅地等":
                                        WZAKYO1Row.A_C231 = (int)DB.WZAKYO1Row.AttributeEnum.TenkiRcvManually;
                                        WZAKYO1Row.C231 = "Ａ";
                                        break;
                                    case "特定居住用宅地等":
                                        WZAKYO1Row.A_C231 = (int)DB.WZAKYO1Row.AttributeEnum.TenkiRcvManually;
                                        WZAKYO1Row.C231 = "Ｅ";
                                        break;
                                    case "特定同族会社事業用宅地等":
                                        WZAKYO1Row.A_C231 = (int)DB.WZAKYO1Row.AttributeEnum.TenkiRcvManually;
                                        WZAKYO1Row.C231 = "Ｂ";
                                        break;
                                    case "貸付事業用宅地等":
                                        if (WZAKYO1Row.A_C231 != (int)DB.WZAKYO1Row.AttributeEnum.NumManually)
                                        {
                                            WZAKYO1Row.A_C231 = (int)DB.WZAKYO1Row.AttributeEnum.NumAutomatically;
                                            WZAKYO1Row.C231 = "Ｃ";
                                        }
                                        break;
                                    default:
                                        // Any other label keeps C231 under automatic transfer
                                        // while the row has C111 text, and clears it to manual
                                        // otherwise.
                                        if (WZAKYO1Row.C111 != string.Empty)
                                            WZAKYO1Row.A_C231 = (int)DB.WZAKYO1Row.AttributeEnum.TenkiRcvAutomatically;
                                        else
                                        {
                                            WZAKYO1Row.A_C231 = (int)DB.WZAKYO1Row.AttributeEnum.TenkiRcvManually;
                                            WZAKYO1Row.C231 = string.Empty;
                                        }
                                        break;
                                }
                                WZAKYO1Row.EndEdit();

                            }
                        }



                        // The remainder is C124 minus the summed C215. For example, C124 = 900,000
                        // with one row at 600,000 leaves 300,000.
                        D["SZAKYO_T_1_1_4"].C = SZAIRI1Row_.C124 - decCalculatedValue;
                        // Only the fractions of F2-false rows, in sort order, are passed to
                        // SumLcm.
                        D["SZAKYO_T_1_1_5"].C = SozokuUtility.SumLcm(nums, dens);


                    }


                }
                catch
                {
                    // WZAKYO1Row is the last row taken from the array, so only that row's pending
                    // edit is cancelled and rows already ended keep their changes. The bare throw
                    // hands the original exception to the outer handler.
                    if (WZAKYO1Row != null) WZAKYO1Row.CancelEdit();
                    throw;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
