/*
 * Decides, for each output field and record, whether a form field prints and what text it shows,
 * using HHZ0101 rows from DataRows[0] and HHZ0102 rows from DataRows[1]. PrintHHZ010 sets the main
 * table and sort column, adds one DrawHHZ010 and, on selection, calls SetSelectedItems_Append with
 * HHZ0102 for that draw class. DrawHHZ010 hooks JyokenPrint onto onJudgeJyoken. JyokenPrint
 * branches on the field's 要素１: "1" tests the HHZ0101 row, "2" tests the HHZ0102 row and turns
 * repeated values into ditto marks, and any other value runs the HANTEI/PATTERN step.
 */
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using static Hand.Fendevio.Lambda.Print.DrawClass;
using Hand.Fendevio.Sozok29.Print;

namespace Hand.Fendevio.Sozok29
{
    class PrintHHZ010 : SozokuPrintClass
    {
        public PrintHHZ010(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            this.drawClasses.Add(new DrawHHZ010("HHZ010", "SozokPrn29.dll", dm_));
            this.DBID = "HHZ0101";
            this.SortCol = "VIEWIDX";
        }

        public override void SetSelectedItems(string columnName_, int value_)
        {
            base.SetSelectedItems(columnName_, value_);
            SetSelectedItems_Append(columnName_, value_, "C3", "HHZ0102", this.drawClasses[0]);
        }

        private class DrawHHZ010 : SozokuDrawClass
        {
            public DrawHHZ010(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                // The record comes in by ref, so the IsPrint and Text[0] changes JyokenPrint makes
                // reach the caller.
                onJudgeJyoken += new judgeJyoken(this.JyokenPrint);
            }

            private void JyokenPrint(ref OutRecClass outrec_, DataManager dm_, int recno_)
            {
                // In the "1" and "2" branches IsPrint is only ever set to false, so a field that
                // no case matches keeps the IsPrint it arrived with.
                if (outrec_.FieldName.要素１ == "1")
                {
                    DB.HHZ0101Row row = (DB.HHZ0101Row)DataRows[0][recno_];
                    switch (outrec_.FieldName.ToString())
                    {
                        case "HHZ010_D_1_C202":
                        case "HHZ010_D_1_C203":
                            // C202 and C203 print only when C42 is exactly 1; C42 = 0 or 2 hides
                            // both.
                            if (row.C42 != 1)
                            {
                                outrec_.IsPrint = false;
                            }
                            break;

                        case "HHZ010_D_1_C302":
                        case "HHZ010_D_1_C310":
                            if (!row.F1)
                            {
                                outrec_.IsPrint = false;
                            }
                            break;
                        // Each field depends on the one before it: with F1 true, C302 = 1 and C303
                        // = 0, C303 prints but C304 does not.
                        case "HHZ010_D_1_C303":
                            if (!row.F1 || row.C302 != 1)
                            {
                                outrec_.IsPrint = false;
                            }
                            break;
                        case "HHZ010_D_1_C304":
                            if (!row.F1 || row.C303 != 1)
                            {
                                outrec_.IsPrint = false;
                            }
                            break;
                        // C81 has two layout variants tagged 一段 and 二段. A non-empty C71 hides the
                        // 一段 variant and an empty C71 hides the 二段 variant, so only one of them
                        // prints per row. A C81 field with any other tag is left as is.
                        case "HHZ010_D_1_C81":
                            if (row.C71 != string.Empty)
                            {
                                if (outrec_.Jyoken.個別判定要素 == "一段")
                                {
                                    outrec_.IsPrint = false;
                                }
                            }
                            else
                            {
                                if (outrec_.Jyoken.個別判定要素 == "二段")
                                {
                                    outrec_.IsPrint = false;
                                }
                            }
                            break;
                        case "HHZ010_D_1_C71":
                            // C71 prints only when it has text, in step with the 二段 choice above.
                            if (row.C71 == string.Empty)
                            {
                                outrec_.IsPrint = false;
                            }
                            break;
                    }
                }
                else if (outrec_.FieldName.要素１ == "2")
                {
                    DB.HHZ0102Row row = (DB.HHZ0102Row)DataRows[1][recno_];
                    switch (outrec_.FieldName.ToString())
                    {
                        case "HHZ010_D_2_C11":
                            // Record 0 has no predecessor, so it always shows its own C11. A later
                            // record replaces a non-empty C11 that equals the previous record's
                            // with a ditto mark, so "A","A","B" print as "A","〃","B".
                            if (recno_ > 0)
                            {
                                if (row.C11 != string.Empty)
                                {
                                    if (row.C11 == ((DB.HHZ0102Row)DataRows[1][recno_ - 1]).C11)
                                    {
                                        outrec_.Text[0] = "       〃";
                                    }
                                }
                            }
                            break;
                        case "HHZ010_D_2_C12":
                            // Unlike C11 and C13, C12 is hidden outright on the first record.
                            if (recno_ == 0)
                            {
                                outrec_.IsPrint = false;
                            }
                            else
                            {
                                if (row.C12 != string.Empty)
                                {
                                    // C12 and C13 get a ditto mark only when C11 also matches the
                                    // previous record, so a repeat under a new C11 prints in full.
                                    if (row.C12 == ((DB.HHZ0102Row)DataRows[1][recno_ - 1]).C12 && row.C11 == ((DB.HHZ0102Row)DataRows[1][recno_ - 1]).C11)
                                    {
                                        outrec_.Text[0] = "    〃";
                                    }
                                }
                            }
                            break;
                        case "HHZ010_D_2_C13":
                            if (recno_ > 0)
                            {
                                if (row.C13 != string.Empty)
                                {
                                    if (row.C13 == ((DB.HHZ0102Row)DataRows[1][recno_ - 1]).C13 && row.C11 == ((DB.HHZ0102Row)DataRows[1][recno_ - 1]).C11)
                                    {
                                        outrec_.Text[0] = "      〃";
                                    }
                                }
                            }
                            break;
                        case "HHZ010_D_2_C15":
                            // This is the same split as C81, keyed on C14: a non-empty C14 keeps
                            // only the 二段 variant of C15, and an empty C14 keeps only the 一段
                            // variant.
                            if (row.C14 != string.Empty)
                            {
                                if (outrec_.Jyoken.個別判定要素 == "一段")
                                {
                                    outrec_.IsPrint = false;
                                }
                            }
                            else
                            {
                                if (outrec_.Jyoken.個別判定要素 == "二段")
                                {
                                    outrec_.IsPrint = false;
                                }
                            }
                            break;
                        case "HHZ010_D_2_C14":
                            if (row.C14 == string.Empty)
                            {
                                outrec_.IsPrint = false;
                            }
                            
                            break;
                    }
                }
                
                else
                {
                    // Exceptions in this step, such as a failed cast or an out-of-range record,
                    // are swallowed and leave the record as it came in.
                    try
                    {
                        switch (outrec_.Jyoken.個別判定要素)
                        {
                            case "HANTEI":
                                // HANTEI passes C1 of the HHZ0101 row to HyokaPatternHantei.
                                // PATTERN1 and PATTERN2 fields print only when _PatternNum is 1 or
                                // 2 respectively, so any other value hides both.
                                DB.HHZ0101Row row = (DB.HHZ0101Row)DataRows[0][recno_];
                                HyokaPatternHantei(row.C1);
                                break;
                            case "PATTERN1":
                                outrec_.IsPrint = (this._PatternNum == 1);
                                break;
                            case "PATTERN2":
                                outrec_.IsPrint = (this._PatternNum == 2);
                                break;
                        }
                    }
                    catch { }
                }
            }
        }
    }
}
