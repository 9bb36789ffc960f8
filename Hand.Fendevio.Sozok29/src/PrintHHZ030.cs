/*
 * Adjusts HHZ030 fields from HHZ0301 rows in DataRows[0]. It splits amounts into integer and
 * fractional text, hides fields whose gating amount is zero, and runs the shared HANTEI/PATTERN
 * step. SetSelectedItems appends HHZ0101 and then HHZ0121 for the one draw class, and Zero casts
 * DataRows[1] to HHZ0101Row and DataRows[2] to HHZ0121Row, so those casts rely on that order. Zero
 * also selects from the HHZ0501 table of the DataManager by C1 and branches on the C401 text of
 * the HHZ0121 row.
 */
using System;
using System.Data;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using static Hand.Fendevio.Lambda.Print.DrawClass;
using Hand.Fendevio.Sozok29.Print;

namespace Hand.Fendevio.Sozok29
{
    class PrintHHZ030 : SozokuPrintClass
    {
        public PrintHHZ030(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            this.drawClasses.Add(new DrawHHZ030("HHZ030", "SozokPrn29.dll", dm_));
            this.DBID = "HHZ0301";
            this.SortCol = "VIEWIDX";
        }

        public override void SetSelectedItems(string columnName_, int value_)
        {
            base.SetSelectedItems(columnName_, value_);
            SetSelectedItems_Append(columnName_, value_, "C10", "HHZ0101", this.drawClasses[0]);
            SetSelectedItems_Append(columnName_, value_, "VIEWIDX", "HHZ0121", this.drawClasses[0]);
        }

        private class DrawHHZ030 : SozokuDrawClass
        {
            public DrawHHZ030(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                onJudgeJyoken += new judgeJyoken(this.JyokenPrint);
                onJyokenZero += new JyokenZero(this.Zero);
            }
            
            private void JyokenPrint(ref OutRecClass outrec_, DataManager dm_, int recno_)
            {
                // Every record reads row recno_ of DataRows[0] before any field is matched.
                DB.HHZ0301Row row = (DB.HHZ0301Row)DataRows[0][recno_];
                switch (outrec_.FieldName.ToString())
                {
                    case "HHZ030_D_1_C302":
                        // Without braces, the else binds to the inner if, so an empty Text[0] is
                        // left as is. 整数部 cuts at the decimal point ("98.5" becomes "98"), while
                        // 小数部 uses GetSenStrFromKingaku on the raw column and clears IsMinus.
                        if (outrec_.Text[0] != string.Empty)
                            if (outrec_.Jyoken.個別判定要素 == "整数部")
                                outrec_.Text[0] = outrec_.Text[0].Substring(0, outrec_.Text[0].IndexOf("."));
                            else if (outrec_.Jyoken.個別判定要素 == "小数部")
                            {
                                outrec_.Text[0] = PrintSozokuCommonCls.GetSenStrFromKingaku(row.C302);
                                outrec_.IsMinus = false;
                            }
                        break;
                    case "HHZ030_D_1_C602":
                        if (outrec_.Text[0] != string.Empty)
                            if (outrec_.Jyoken.個別判定要素 == "整数部")
                                outrec_.Text[0] = outrec_.Text[0].Substring(0, outrec_.Text[0].IndexOf("."));
                            else if (outrec_.Jyoken.個別判定要素 == "小数部")
                            {
                                outrec_.Text[0] = PrintSozokuCommonCls.GetSenStrFromKingaku(row.C602);
                                outrec_.IsMinus = false;
                            }
                        break;
                    case "HHZ030_D_1_C701":
                        if (outrec_.Text[0] != string.Empty)
                            if (outrec_.Jyoken.個別判定要素 == "整数部")
                                outrec_.Text[0] = outrec_.Text[0].Substring(0, outrec_.Text[0].IndexOf("."));
                            else if (outrec_.Jyoken.個別判定要素 == "小数部")
                            {
                                outrec_.Text[0] = PrintSozokuCommonCls.GetSenStrFromKingaku(row.C701);
                                outrec_.IsMinus = false;
                            }
                        break;
                    case "HHZ030_D_1_C702":
                        if (outrec_.Text[0] != string.Empty)
                            if (outrec_.Jyoken.個別判定要素 == "整数部")
                                outrec_.Text[0] = outrec_.Text[0].Substring(0, outrec_.Text[0].IndexOf("."));
                            else if (outrec_.Jyoken.個別判定要素 == "小数部")
                            {
                                outrec_.Text[0] = PrintSozokuCommonCls.GetSenStrFromKingaku(row.C702);
                                outrec_.IsMinus = false;
                            }
                        break;
                    case "HHZ030_D_1_C710":
                        if (outrec_.Text[0] != string.Empty)
                            if (outrec_.Jyoken.個別判定要素 == "整数部")
                                outrec_.Text[0] = outrec_.Text[0].Substring(0, outrec_.Text[0].IndexOf("."));
                            else if (outrec_.Jyoken.個別判定要素 == "小数部")
                            {
                                outrec_.Text[0] = PrintSozokuCommonCls.GetSenStrFromKingaku(row.C710);
                                outrec_.IsMinus = false;
                            }
                        break;
                    // The Jyoken tag names the column that gates this field. A C421 field tagged
                    // C411, C511 or C531 is hidden when that column is zero, and a field with
                    // another tag is left alone.
                    case "HHZ030_D_1_C421":
                        switch (outrec_.Jyoken.個別判定要素)
                        {
                            case "C411":
                                if (row.C411 == new decimal(0))
                                    outrec_.IsPrint = false;
                                break;
                            case "C511":
                                if (row.C511 == new decimal(0))
                                    outrec_.IsPrint = false;
                                break;
                            case "C531":
                                if (row.C531 == new decimal(0))
                                    outrec_.IsPrint = false;
                                break;
                        }
                        break;
                    case "HHZ030_D_1_C422":
                        // C422 uses the same gating, with columns C412 and C413.
                        if (outrec_.Jyoken.個別判定要素 == "C412")
                        {
                            if (row.C412 == new decimal(0))
                                outrec_.IsPrint = false;
                        }
                        else if (outrec_.Jyoken.個別判定要素 == "C413")
                        {
                            if (row.C413 == new decimal(0))
                                outrec_.IsPrint = false;
                        }
                        break;
                    // These fields are matched by the exact names PRINT_C710 to PRINT_C740 and
                    // print only when the amount of the same number is non-zero.
                    case "PRINT_C710":
                        if (row.C710 == new decimal(0))
                            outrec_.IsPrint = false;
                        break;
                    case "PRINT_C720":
                        if (row.C720 == new decimal(0))
                            outrec_.IsPrint = false;
                        break;
                    case "PRINT_C730":
                        if (row.C730 == new decimal(0))
                            outrec_.IsPrint = false;
                        break;
                    case "PRINT_C740":
                        if (row.C740 == new decimal(0))
                            outrec_.IsPrint = false;
                        break;
                }
                // This step overrides IsPrint for PATTERN-tagged fields, whatever the switch above
                // decided. Any exception here is swallowed.
                try
                {
                    switch (outrec_.Jyoken.個別判定要素)
                    {
                        case "HANTEI":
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

            /// <summary>
            /// Returns true for a listed field only when its condition holds. Unlisted fields and
            /// conditions that fail give false.
            /// </summary>
            private bool Zero(FieldNameClass fieldname_, DataManager dm_, int recno_)
            {
                DB.HHZ0301Row row = (DB.HHZ0301Row)DataRows[0][recno_];
                // row2 and row3 are filled only in the cases that read them.
                DB.HHZ0121Row row2 = null;
                DB.HHZ0501Row[] rows;
                DB.HHZ0101Row row3;
                switch (fieldname_.ToString())
                {
                    case "HHZ030_D_1_C102":
                        // The filter text is built from row.C1, and only the first matching
                        // HHZ0501 row's F1 counts. No match gives false.
                        rows = (DB.HHZ0501Row[])DataManager.T.Tables["HHZ0501"].Select("C1=" + row.C1);
                        if (rows.Length > 0 && rows[0].F1)
                            return true;
                        break;

                    case "HHZ030_D_1_C210":
                        row2 = (DB.HHZ0121Row)DataRows[2][recno_];
                        // The C401 text picks the group. 大会社 passes C210, the three 中会社 rates pass
                        // C211, C213 and C220, and 小会社 passes C221 to C230. Any other text gives
                        // false.
                        if (row2.C401 == "大会社")
                            return true;
                        break;
                    case "HHZ030_D_1_C211":
                    case "HHZ030_D_1_C213":
                    case "HHZ030_D_1_C220":
                        row2 = (DB.HHZ0121Row)DataRows[2][recno_];
                        switch (row2.C401)
                        {
                                case "中会社（0.90）":
                                case "中会社（0.75）":
                                case "中会社（0.60）":
                                return true;
                        }
                        break;
                    case "HHZ030_D_1_C221":
                    case "HHZ030_D_1_C222":
                    case "HHZ030_D_1_C223":
                    case "HHZ030_D_1_C230":
                        row2 = (DB.HHZ0121Row)DataRows[2][recno_];
                        if (row2.C401 == "小会社")
                            return true;
                        break;
                    case "HHZ030_D_1_C310":
                        // C310 passes when C302 is non-zero.
                        if (row.C302 != new decimal(0))
                            return true;
                        break;

                    case "HHZ030_D_1_C501":
                    case "HHZ030_D_1_C503":
                    case "HHZ030_D_1_C521":
                    case "HHZ030_D_1_C523":
                    case "HHZ030_D_1_C541":
                    case "HHZ030_D_1_C660":
                        row3 = (DB.HHZ0101Row)DataRows[1][recno_];
                        // Passes when either C210 or C310 of the HHZ0101 row is zero, so C210 = 0
                        // with C310 = 5 gives true.
                        if (row3.C210 == 0 || row3.C310 == 0)
                            return true;
                        break;
                    default:
                        return false;
                }
                // Cases that break without returning end here with false.
                return false;
            }
        }
    }
}
