/*
 * Decides which fields are drawn on a form read row by row from the KZDIRZ1 table, ordered by C1.
 * The rules match PrintKZDIRS, but the field names here start with KZDIRZ_. One DrawKZDIRZ is
 * registered, and its JyokenPrint is hooked to the base condition event. For each field it either
 * switches the field off from the current row's values or fills in the 平成 text.
 */
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using static Hand.Fendevio.Lambda.Print.DrawClass;
using Hand.Fendevio.Common;

namespace Hand.Fendevio.Sozok29
{
    class PrintKZDIRZ : Print.SozokuPrintClass
    {
        public PrintKZDIRZ(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            // Only one draw class is registered, built from the printer's id_ and the
            // SozokPrn29.dll layout.
            this.drawClasses.Add(new DrawKZDIRZ(id_,"SozokPrn29.dll", dm_));
            // Rows come from the KZDIRZ1 table, ordered by C1.
            DBID = "KZDIRZ1";
            SortCol = "C1";

        }

        private class DrawKZDIRZ : Print.SozokuDrawClass
        {
            public DrawKZDIRZ(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                // Attaching both handlers in the constructor means every page drawn by this
                // instance uses them; GetDataRowNo itself lives in the base class.
                base.onDataRowNo += new DataRowNo(this.GetDataRowNo);
                base.onJudgeJyoken += new judgeJyoken(this.JyokenPrint);
            }

            /// <summary>
            /// recno_ is the index of the current row within DataRows[0], the only row group read
            /// here. Under 実体なし, IsPrint is only ever cleared and never set back to true, so a
            /// field already off stays off. Under 平成, IsPrint is overwritten either way.
            /// </summary>
            private void JyokenPrint(ref OutRecClass outrec_, DataManager dm_, int recno_)
            {
                if (outrec_.Jyoken.実体なし == true)
                {
                    switch (outrec_.FieldName.ToString())
                    {
                        case "KZDIRZ_D_1_C41":
                        case "KZDIRZ_D_1_C42":
                        case "KZDIRZ_D_1_C43":
                        case "KZDIRZ_D_1_C44":
                            // Fields C41 to C44 are hidden as a block when C42 + C43 + C44 is
                            // zero. The values 0, 0, 0 hide all four, while 0, 2, 0 keeps them.
                            // The columns must hold boxed ints for the casts to succeed.
                            if ((int)base.DataRows[0][recno_]["C42"]
                                + (int)base.DataRows[0][recno_]["C43"]
                                + (int)base.DataRows[0][recno_]["C44"] == 0)
                            {
                                outrec_.IsPrint = false;
                            }
                            break;
                        case "KZDIRZ_D_1_C45":
                        case "KZDIRZ_D_1_C46":
                        case "KZDIRZ_D_1_C47":
                        case "KZDIRZ_D_1_C48":
                            // The C45–C48 block follows the same rule over C46, C47 and C48.
                            if ((int)base.DataRows[0][recno_]["C46"]
                                + (int)base.DataRows[0][recno_]["C47"]
                                + (int)base.DataRows[0][recno_]["C48"] == 0)
                            {
                                outrec_.IsPrint = false;
                            }
                            break;
                        case "KZDIRZ_D_1_C53":
                        case "KZDIRZ_D_1_C54":
                        case "KZDIRZ_D_1_C55":
                        case "KZDIRZ_D_1_C56":
                            // C53–C56, C57–C60, C65–C68 and C69–C72 each form a block checked the
                            // same way against the sum of their last three columns.
                            if ((int)base.DataRows[0][recno_]["C54"]
                                + (int)base.DataRows[0][recno_]["C55"]
                                + (int)base.DataRows[0][recno_]["C56"] == 0)
                            {
                                outrec_.IsPrint = false;
                            }
                            break;
                        case "KZDIRZ_D_1_C57":
                        case "KZDIRZ_D_1_C58":
                        case "KZDIRZ_D_1_C59":
                        case "KZDIRZ_D_1_C60":
                            if ((int)base.DataRows[0][recno_]["C58"]
                                + (int)base.DataRows[0][recno_]["C59"]
                                + (int)base.DataRows[0][recno_]["C60"] == 0)
                            {
                                outrec_.IsPrint = false;
                            }
                            break;
                        case "KZDIRZ_D_1_C65":
                        case "KZDIRZ_D_1_C66":
                        case "KZDIRZ_D_1_C67":
                        case "KZDIRZ_D_1_C68":
                            if ((int)base.DataRows[0][recno_]["C66"]
                                + (int)base.DataRows[0][recno_]["C67"]
                                + (int)base.DataRows[0][recno_]["C68"] == 0)
                            {
                                outrec_.IsPrint = false;
                            }
                            break;
                        case "KZDIRZ_D_1_C69":
                        case "KZDIRZ_D_1_C70":
                        case "KZDIRZ_D_1_C71":
                        case "KZDIRZ_D_1_C72":
                            if ((int)base.DataRows[0][recno_]["C70"]
                                + (int)base.DataRows[0][recno_]["C71"]
                                + (int)base.DataRows[0][recno_]["C72"] == 0)
                            {
                                outrec_.IsPrint = false;
                            }
                            break;
                        // A lone amount field is hidden only when its own value equals zero.
                        case "KZDIRZ_D_1_C40":
                            if ((int)base.DataRows[0][recno_]["C40"] == 0)
                            {
                                outrec_.IsPrint = false;
                            }
                            break;
                        case "KZDIRZ_D_1_C52":
                            if ((int)base.DataRows[0][recno_]["C52"] == 0)
                            {
                                outrec_.IsPrint = false;
                            }
                            break;
                        case "KZDIRZ_D_1_C64":
                            if ((int)base.DataRows[0][recno_]["C64"] == 0)
                            {
                                outrec_.IsPrint = false;
                            }
                            break;
                        // A text field is hidden when its column is the empty string; a column
                        // holding anything but a string makes the cast throw.
                        case "KZDIRZ_D_1_C38":
                            if ((string)base.DataRows[0][recno_]["C38"] == string.Empty)
                            {
                                outrec_.IsPrint = false;
                            }
                            break;
                        case "KZDIRZ_D_1_C50":
                            if ((string)base.DataRows[0][recno_]["C50"] == string.Empty)
                            {
                                outrec_.IsPrint = false;
                            }
                            break;
                        case "KZDIRZ_D_1_C62":
                            if ((string)base.DataRows[0][recno_]["C62"] == string.Empty)
                            {
                                outrec_.IsPrint = false;
                            }
                            break;
                    }
                }
                else if (outrec_.Jyoken.個別判定要素 == "平成")
                {
                    // Both date fields get the literal 平成 in their first text slot. Each prints
                    // only when its own column is non-zero, for example C30=0 hides it and C30=1
                    // shows it.
                    switch (outrec_.FieldName.ToString())
                    {
                        case "KZDIRZ_D_1_C11":
                            outrec_.Text[0] = "平成";
                            outrec_.IsPrint = ((int)base.DataRows[0][recno_]["C11"] == 0) ? false : true;
                            break;
                        case "KZDIRZ_D_1_C30":
                            outrec_.Text[0] = "平成";
                            outrec_.IsPrint = ((int)base.DataRows[0][recno_]["C30"] == 0) ? false : true;
                            break;
                    }
                }

            }

        }
    }
}
