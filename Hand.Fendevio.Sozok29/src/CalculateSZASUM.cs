/*
 * Computes the SZASUM1 rows of a DB from the SZAIRI1, SZAKYO1 and KSOZK11 tables. Calculate first
 * brings SZASUM1 in line with KSOZK11 through ClearMakeUserMeisai, which drops rows for heirs no
 * longer listed and uses MeisaiAdd to add a 26-row block for each new heir. MakeSZASUMDictionary
 * then indexes the rows. Calculate re-accumulates C14 and C11 and splits each C4 = 0 row's C14
 * into heir C12 values by the KSOZK11 ratio C32/C33, with the C4 = 1 row taking the remainder. It
 * then rolls item C12 values up into the 全て rows and sets C13 = C11 + C12. The dictionaries are
 * instance state rebuilt on every Calculate, so the sync has to run before indexing.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Lib = Hand.Fendevio.Lambda.Utility;

namespace Hand.Fendevio.Sozok29
{
    public class CalculateSZASUM : Lambda.ICalculate
    {
        /// <summary>
        /// Holds the C4 = 0 rows, keyed "C2,C3" (category and item). These rows are the ones that
        /// collect C14 totals and whose C14 is split among heirs.
        /// </summary>
        private Dictionary<string, DB.SZASUM1Row> szasumDictionaryforC14 = new Dictionary<string, DB.SZASUM1Row>();
        /// <summary>
        /// Holds every SZASUM1 row, keyed "C2,C6,C3". A duplicate combination makes Dictionary.Add
        /// throw during indexing.
        /// </summary>
        private Dictionary<string, DB.SZASUM1Row> szasumDictionaryforC11 = new Dictionary<string, DB.SZASUM1Row>();
        /// <summary>
        /// Holds the C4 = 1 rows, keyed "C2,C3". Each one takes the remainder after the other
        /// heirs' shares are subtracted from it.
        /// </summary>
        private Dictionary<string, DB.SZASUM1Row> szasumDictionaryforFirstMan = new Dictionary<string, DB.SZASUM1Row>();
        /// <summary>
        /// Maps KSOZK11 C2 to its row, so a SZASUM1 row's C6 can find its share numerator C32 and
        /// denominator C33.
        /// </summary>
        private Dictionary<int, DB.KSOZK11Row> ksozkDictionary = new Dictionary<int, DB.KSOZK11Row>();

        public string FormName
        {
            get { return "SZASUM"; }
        }

        /// <summary>
        /// Rebuilds all four dictionaries from the current tables. It must run after rows are added
        /// or removed, or the lookups would hold stale or detached rows.
        /// </summary>
        private void MakeSZASUMDictionary(Lambda.DataManager dm_)
        {
            this.szasumDictionaryforC14.Clear();
            this.szasumDictionaryforC11.Clear();
            this.szasumDictionaryforFirstMan.Clear();
            foreach (DB.SZASUM1Row sumRow in ((DB)dm_.T).SZASUM1)
            {
                // A C4 != 0 row is cleared here and left out of the C14 index, so only C4 = 0 rows
                // ever hold a C14 total.
                if (sumRow.C4 != 0)
                {
                    sumRow.C14 = 0;
                }
                else
                {
                    this.szasumDictionaryforC14.Add(sumRow.C2 + "," + sumRow.C3, sumRow);
                }
                if (sumRow.C4 == 1)
                {
                    this.szasumDictionaryforFirstMan.Add(sumRow.C2 + "," + sumRow.C3, sumRow);
                }
                this.szasumDictionaryforC11.Add(sumRow.C2 + "," + sumRow.C6 + "," + sumRow.C3, sumRow);
            }
            this.ksozkDictionary.Clear();
            foreach (DB.KSOZK11Row ksozkRow in ((DB)dm_.T).KSOZK11)
            {
                this.ksozkDictionary.Add(ksozkRow.C2, ksozkRow);
            }
        }

        /// <summary>
        /// The order of passes matters. C14 and C11 must be complete before the share split, and
        /// each C12 must be final before the roll-up and the C13 sum.
        /// </summary>
        public void Calculate(Lambda.DataManager D, EventArgs eventArgs_)
        {
            try
            {
                this.ClearMakeUserMeisai(D);
                this.MakeSZASUMDictionary(D);
                DB data = (DB)D.T;
                DB.SZASUM1Row target = null;
                DB.KSOZK11Row ksozkRow = null;
                foreach (DB.SZASUM1Row sumRow in data.SZASUM1)
                {
                    sumRow.C11 = 0;
                    // A row whose A_C12 is 3 keeps its existing C12, and the later passes also
                    // skip overwriting it.
                    if (sumRow.A_C12 != 3)
                    {
                        sumRow.C12 = 0;
                    }
                    sumRow.C13 = 0;
                    sumRow.C14 = 0;
                }
                foreach (DB.SZAIRI1Row iriRow in data.SZAIRI1)
                {
                    // An entry with a blank C101 still counts toward its category's 全て row below.
                    // It just has no specific item row to add to.
                    if (iriRow.C101.Trim() != "")
                    {
                        if (this.szasumDictionaryforC14.TryGetValue(iriRow.C2 + "," + iriRow.C101, out target))
                        {
                            target.C14 += iriRow.C213;
                        }
                    }
                    // The key literal has to match the 全て string written by MeisaiAdd character
                    // for character, including the ideographic spaces, or the lookup misses.
                    if (this.szasumDictionaryforC14.TryGetValue(iriRow.C2 + ",全\u3000\u3000\u3000\u3000て", out target))
                    {
                        target.C14 += iriRow.C213;
                    }
                }
                // Each SZAKYO1 amount C219 can land in up to four C11 cells: its own heir and
                // item, its heir's 全て row, the same item under heir 1, and heir 1's 全て row. Here
                // SZAKYO1 C3 matches SZASUM1 C2, C102 matches C6, and C6 matches C3.
                foreach (DB.SZAKYO1Row kyoRow in data.SZAKYO1)
                {
                    if ((kyoRow.C6 != ""))
                    {
                        if (this.szasumDictionaryforC11.TryGetValue(kyoRow.C3 + "," + kyoRow.C102 + "," + kyoRow.C6, out target))
                        {
                            target.C11 += kyoRow.C219;
                        }
                    }
                    if (this.szasumDictionaryforC11.TryGetValue(kyoRow.C3 + "," + kyoRow.C102 + ",全\u3000\u3000\u3000\u3000て", out target))
                    {
                        target.C11 += kyoRow.C219;
                    }
                    if (this.szasumDictionaryforC11.TryGetValue(kyoRow.C3 + ",1," + kyoRow.C6, out target))
                    {
                        target.C11 += kyoRow.C219;
                    }
                    if (this.szasumDictionaryforC11.TryGetValue(kyoRow.C3 + ",1,全\u3000\u3000\u3000\u3000て", out target))
                    {
                        target.C11 += kyoRow.C219;
                    }
                }
                foreach (DB.SZASUM1Row ownRow in data.SZASUM1.Select("C4=0"))
                {
                    ownRow.A_C12 = 1;
                }
                // For heir rows (C4 > 0), this derives C12 from the matching C4 = 0 row's C14.
                // A_C12 is set to 4 when a match exists and the row is not pinned at 3.
                foreach (DB.SZASUM1Row heirRow in data.SZASUM1.Select("C4>0", null))
                {
                    // Categories 1, 3, 4 and 7 are the ones MeisaiAdd fills with several items.
                    // Their 全て heir rows are skipped here and get C12 only from the roll-up passes
                    // below. Single-item categories compute C12 directly on their 全て row.
                    if (((heirRow.C2 == 1) || (heirRow.C2 == 3)) || ((heirRow.C2 == 4) || (heirRow.C2 == 7)))
                    {
                        if (heirRow.C3 == "全\u3000\u3000\u3000\u3000て")
                        {
                            heirRow.A_C12 = 1;
                            continue;
                        }
                    }
                    if (this.szasumDictionaryforC14.TryGetValue(heirRow.C2 + "," + heirRow.C3, out target))
                    {
                        if (heirRow.A_C12 != 3)
                        {
                            heirRow.A_C12 = 4;
                        }
                        if (heirRow.C4 == 1)
                        {
                            if (heirRow.A_C12 != 3)
                            {
                                heirRow.C12 += target.C14;
                            }
                        }
                        else
                        {
                            if ((heirRow.A_C12 != 3) && this.ksozkDictionary.TryGetValue(heirRow.C6, out ksozkRow))
                            {
                                // The share is C14 × C32 / C33, passed through Lib.CalcDivision
                                // and Lib.Round with 0 digits. For a C14 of 1000 and two other
                                // heirs at 1/3 each, each gets the rounded 1000/3. The C4 = 1 row
                                // ends with 1000 minus both shares, so any rounding difference
                                // lands on that row.
                                heirRow.C12 = Lib.Round(Lib.CalcDivision(target.C14 * ksozkRow.C32, ksozkRow.C33), 0);
                            }
                            // This reuses target for the C4 = 1 row with the same category and
                            // item. Its C12 is reduced by this heir's share even if the share
                            // itself was left unchanged because A_C12 is 3.
                            if (this.szasumDictionaryforFirstMan.TryGetValue(heirRow.C2 + "," + heirRow.C3, out target))
                            {
                                if (target.A_C12 != 3)
                                {
                                    target.C12 -= heirRow.C12;
                                }
                            }
                        }
                    }
                }
                // Adds each heir item row's C12 into that heir's 全て row for the same category (key
                // C2,C6,全て), and into the same item under heir 1 (key C2,1,C3).
                foreach (DB.SZASUM1Row itemRow in data.SZASUM1.Select("C3<>'全\u3000\u3000\u3000\u3000て' AND C4>0"))
                {
                    if (this.szasumDictionaryforC11.TryGetValue(itemRow.C2 + "," + itemRow.C6 + ",全\u3000\u3000\u3000\u3000て", out target))
                    {
                        target.C12 += itemRow.C12;
                    }
                    if (this.szasumDictionaryforC11.TryGetValue(itemRow.C2 + ",1," + itemRow.C3, out target))
                    {
                        target.C12 += itemRow.C12;
                    }
                }
                // Adds each heir's 全て row C12 into heir 1's 全て row for the same category.
                foreach (DB.SZASUM1Row allRow in data.SZASUM1.Select("C3='全\u3000\u3000\u3000\u3000て' AND C4>0"))
                {
                    if (this.szasumDictionaryforC11.TryGetValue(allRow.C2 + ",1,全\u3000\u3000\u3000\u3000て", out target))
                    {
                        target.C12 += allRow.C12;
                    }
                }
                // Runs last, so C13 reflects both C11 from SZAKYO1 and the fully rolled-up C12.
                foreach (DB.SZASUM1Row totalRow in data.SZASUM1)
                {
                    totalRow.C13 = totalRow.C11 + totalRow.C12;
                }
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Brings the heir-specific SZASUM1 rows (C4 &lt;&gt; 0) in line with the KSOZK11 rows
        /// whose C1 &lt;&gt; 0. Any exception, such as a duplicate KSOZK11 C2, is swallowed, and
        /// the sync stops where it failed.
        /// </summary>
        private void ClearMakeUserMeisai(Lambda.DataManager D)
        {
            bool invokeEvent = false;
            Dictionary<int, DB.KSOZK11Row> heirs = new Dictionary<int, DB.KSOZK11Row>();
            Dictionary<int, DB.KSOZK11Row> missingHeirs = new Dictionary<int, DB.KSOZK11Row>();
            List<DB.SZASUM1Row> removeRows = new List<DB.SZASUM1Row>();
            DB.KSOZK11Row heir = null;
            try
            {
                // Both maps start with every listed heir keyed by C2. Entries are removed from
                // missingHeirs as matching SZASUM1 rows are found, so what remains needs new rows.
                foreach (DB.KSOZK11Row ksozkRow in ((DB)D.T).KSOZK11.Select("C1<>0"))
                {
                    heirs.Add(ksozkRow.C2, ksozkRow);
                    missingHeirs.Add(ksozkRow.C2, ksozkRow);
                }
                foreach (DB.SZASUM1Row sumRow in ((DB)D.T).SZASUM1.Select("C4<>0"))
                {
                    if (heirs.TryGetValue(sumRow.C6, out heir))
                    {
                        if (missingHeirs.ContainsKey(sumRow.C6))
                        {
                            missingHeirs.Remove(sumRow.C6);
                        }
                        // This refreshes the row's C4 and C10 from the KSOZK11 row whose C2 equals
                        // the row's C6.
                        sumRow.C4 = heir.C1;
                        sumRow.C10 = heir.C11;
                    }
                    else
                    {
                        removeRows.Add(sumRow);
                    }
                }
                // Removal runs as a separate pass after matching. D.InvokeEvent is turned off
                // around each removal and restored in finally, even when the removal fails.
                foreach (DB.SZASUM1Row removeRow in removeRows)
                {
                    invokeEvent = D.InvokeEvent;
                    try
                    {
                        D.InvokeEvent = false;
                        ((DB)D.T).SZASUM1.Rows.Remove(removeRow);
                    }
                    catch
                    {
                    }
                    finally
                    {
                        D.InvokeEvent = invokeEvent;
                    }
                }
                // The next VIEWIDX and C1 continue after the current maxima. Compute returns
                // DBNull on an empty table, so numbering then starts at 1.
                object maxValue = ((DB)D.T).SZASUM1.Compute("Max(VIEWIDX)", null);
                int viewIndex = maxValue is DBNull ? 1 : (int)maxValue + 1;
                maxValue = ((DB)D.T).SZASUM1.Compute("Max(C1)", null);
                int c1 = maxValue is DBNull ? 1 : (int)maxValue + 1;
                foreach (KeyValuePair<int, DB.KSOZK11Row> pair in missingHeirs)
                {
                    invokeEvent = D.InvokeEvent;
                    try
                    {
                        D.InvokeEvent = false;
                        MeisaiAdd(D, ref viewIndex, ref c1, pair.Value);
                    }
                    catch
                    {
                    }
                    finally
                    {
                        D.InvokeEvent = invokeEvent;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Appends one block of rows for a single heir. Categories 1 to 8 contribute 6, 1, 5, 6, 1,
        /// 1, 5 and 1 items, 26 rows in all. Each category starts with 全て. viewIndex_ and c1_ are
        /// passed by ref so the caller's numbering keeps going across several heirs. Errors are
        /// swallowed, and any rows already added stay in the table with the counters advanced.
        /// </summary>
        public static void MeisaiAdd(Lambda.DataManager D, ref int viewIndex_, ref int c1_, DB.KSOZK11Row KSOZK11Row_)
        {
            DB.SZASUM1Row row = null;
            DB.SZASUM1DataTable szasumTable = ((DB)D.T).SZASUM1;
            try
            {
                for (int i = 1; i <= 8; i++)
                {
                    string[] strArray;
                    switch (i)
                    {
                        case 1:
                            {
                                string[] landItems = new string[] { 
                                    "全\u3000\u3000\u3000\u3000て,\u3000\u3000 田,\u3000\u3000 畑,宅\u3000\u3000\u3000\u3000地,山\u3000\u3000\u3000\u3000林,その他の土地"
                                };
                                // Item names are split on ',', and their embedded ideographic
                                // spaces are kept. The names become C3 values that Calculate's
                                // dictionary keys and Select filters must match exactly.
                                strArray = landItems[0].Split(new char[] { ',' });
                                break;
                            }
                        case 2:
                            {
                                string[] allItems = new string[] { 
                                    "全\u3000\u3000\u3000\u3000て"
                                };
                                strArray = allItems[0].Split(new char[] { ',' });
                                break;
                            }
                        case 3:
                            {
                                string[] businessItems = new string[] { 
                                    "全\u3000\u3000\u3000\u3000て,減価償却資産,棚 卸 資 産,売\u3000 掛\u3000 金,その他の財産"
                                };
                                strArray = businessItems[0].Split(new char[] { ',' });
                                break;
                            }
                        case 4:
                            {
                                string[] securityItems = new string[] { 
                                    "全\u3000\u3000\u3000\u3000て,同族配当還元,同族その他,その他の株式,公債及び社債,受 益 証 券"
                                };
                                strArray = securityItems[0].Split(new char[] { ',' });
                                break;
                            }
                        case 5:
                        case 6:
                            {
                                string[] allItems = new string[] { 
                                    "全\u3000\u3000\u3000\u3000て"
                                };
                                strArray = allItems[0].Split(new char[] { ',' });
                                break;
                            }
                        case 7:
                            {
                                string[] otherItems = new string[] { 
                                    "全\u3000\u3000\u3000\u3000て,生命保険金等,退職手当金等,立\u3000\u3000\u3000\u3000木,そ\u3000 の\u3000 他"
                                };
                                strArray = otherItems[0].Split(new char[] { ',' });
                                break;
                            }
                        case 8:
                            {
                                string[] allItems = new string[] { 
                                    "全\u3000\u3000\u3000\u3000て"
                                };
                                strArray = allItems[0].Split(new char[] { ',' });
                                break;
                            }
                        // The loop bound keeps i within 1 to 8, so this branch is not reached.
                        default:
                            return;
                    }
                    foreach (string str in strArray)
                    {
                        row = szasumTable.NewSZASUM1Row();
                        row.BeginEdit();
                        row.VIEWIDX = viewIndex_;
                        row.C1 = c1_;
                        row.C2 = i;
                        row.C3 = str;
                        // C4 takes the heir's C1 and C6 takes the heir's C2. ClearMakeUserMeisai
                        // matches on C6 and MakeSZASUMDictionary uses it in the C11 key.
                        row.C4 = KSOZK11Row_.C1;
                        row.C6 = KSOZK11Row_.C2;
                        row.C10 = KSOZK11Row_.C11;
                        row.EndEdit();
                        szasumTable.AddSZASUM1Row(row);
                        viewIndex_++;
                        c1_++;
                    }
                }
            }
            catch
            {
            }
        }
    }
}
