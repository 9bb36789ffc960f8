/*
 * Adjusts HHZ020 fields from HHZ0201 rows in DataRows[0]. It splits amounts into integer and
 * fractional text, shows or hides fields by the category text in C800 and by flag columns, and
 * then runs the shared HANTEI/PATTERN step. Unlike the other forms, DrawHHZ020 is added only when
 * SetSelectedItems runs, not in the constructor. DrawHHZ020 registers two handlers: JyokenPrint
 * edits each output record, and Zero answers onJyokenZero for a field using the same C800
 * categories and the columns C301, C410, C610, C620 and C710.
 */
using System;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using static Hand.Fendevio.Lambda.Print.DrawClass;
using Hand.Fendevio.Sozok29.Print;

namespace Hand.Fendevio.Sozok29
{
    class PrintHHZ020 : SozokuPrintClass
    {
        public PrintHHZ020(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            this.DBID = "HHZ0201";
            this.SortCol = "VIEWIDX";
        }

        public override void SetSelectedItems(string columnName_, int value_)
        {
            // Each call adds another DrawHHZ020 built from the DataManager property.
            // SetSelectedItems_Append then targets drawClasses[0], the first one added.
            drawClasses.Add(new DrawHHZ020("HHZ020", "SozokPrn29.dll", DataManager));
            base.SetSelectedItems(columnName_, value_);
            SetSelectedItems_Append(columnName_, value_, "C10", "HHZ0101", this.drawClasses[0]);
        }



        private class DrawHHZ020 : SozokuDrawClass
        {
            public DrawHHZ020(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                onJudgeJyoken += new judgeJyoken(this.JyokenPrint);
                onJyokenZero += new JyokenZero(this.Zero);
            }

            private void JyokenPrint(ref OutRecClass outrec_, DataManager dm_, int recno_)
            {
                DB.HHZ0201Row row = (DB.HHZ0201Row)DataRows[0][recno_];
                switch (outrec_.FieldName.ToString())
                { 
                    case "HHZ020_D_1_C101":
                        // The Jyoken tag picks which half prints. 整数部 keeps the text before the
                        // decimal point, so "1234.56" becomes "1234". 小数部 replaces the text with
                        // GetSenStrFromKingaku of the raw C101 value and clears IsMinus on that
                        // part.
                        if (outrec_.Text[0] != string.Empty)
                        {
                            if (outrec_.Jyoken.個別判定要素 == "小数部")
                            {
                                outrec_.Text[0] = PrintSozokuCommonCls.GetSenStrFromKingaku(row.C101);
                                outrec_.IsMinus = false;
                            }
                            else if (outrec_.Jyoken.個別判定要素 == "整数部")
                                outrec_.Text[0] = outrec_.Text[0].Substring(0, outrec_.Text[0].IndexOf("."));
                        }
                        break;
                    case "HHZ020_D_1_C111":
                        if (outrec_.Text[0] != string.Empty)
                        {
                            if (outrec_.Jyoken.個別判定要素 == "小数部")
                            {
                                outrec_.Text[0] = PrintSozokuCommonCls.GetSenStrFromKingaku(row.C111);
                                outrec_.IsMinus = false;
                            }
                            else if (outrec_.Jyoken.個別判定要素 == "整数部")
                                outrec_.Text[0] = outrec_.Text[0].Substring(0, outrec_.Text[0].IndexOf("."));
                        }
                        break;
                    case "HHZ020_D_1_C202":
                    case "HHZ020_D_1_C203":
                        // For C202 and C203, only the general and one-element categories keep the
                        // field, and those cases return at once, which skips the pattern step at
                        // the end. Every other C800 value hides the field and falls through to
                        // that step.
                        switch (row.C800)
                        {
                            case "一般の評価会社":
                            case "比準要素数１の会社":
                               return;
                            default:
                                outrec_.IsPrint = false;
                                break;
                        }
                        break;
                    case "HHZ020_D_1_C1219":
                        // C1219 also allows 株式保有特定会社, and here too the early return skips the
                        // pattern step.
                        switch (row.C800)
                        {
                            case "一般の評価会社":
                            case "比準要素数１の会社":
                            case "株式保有特定会社":
                                return; 
                            default:
                                outrec_.IsPrint = false;
                                break;
                        }
                        break;
                    case "HHZ020_D_1_C302":
                        // Without braces, the else binds to the inner if, so, as with C101,
                        // nothing changes when Text[0] is empty.
                        if (outrec_.Text[0] != string.Empty)
                            if (outrec_.Jyoken.個別判定要素 == "小数部")
                            {
                                outrec_.Text[0] = PrintSozokuCommonCls.GetSenStrFromKingaku(row.C302);
                                outrec_.IsMinus = false;
                            }
                            else if (outrec_.Jyoken.個別判定要素 == "整数部")
                                outrec_.Text[0] = outrec_.Text[0].Substring(0, outrec_.Text[0].IndexOf("."));
                        break;
                    case "HHZ020_D_1_C303":
                        if (outrec_.Text[0] != string.Empty)
                            if (outrec_.Jyoken.個別判定要素 == "小数部")
                            {
                                outrec_.Text[0] = PrintSozokuCommonCls.GetSenStrFromKingaku(row.C303);
                                outrec_.IsMinus = false;
                            }
                            else if (outrec_.Jyoken.個別判定要素 == "整数部")
                                outrec_.Text[0] = outrec_.Text[0].Substring(0, outrec_.Text[0].IndexOf("."));
                        break;
                    case "HHZ020_D_1_C410":
                        // C410, C610 and C620 print only when their A_ column is exactly 2.
                        if(row.A_C410 != 2)
                            outrec_.IsPrint = false;
                        break;
                    case "HHZ020_D_1_C501":
                        if (outrec_.Text[0] != string.Empty)
                            if (outrec_.Jyoken.個別判定要素 == "小数部")
                            {
                                outrec_.Text[0] = PrintSozokuCommonCls.GetSenStrFromKingaku(row.C501);
                                outrec_.IsMinus = false;
                            }
                            else if (outrec_.Jyoken.個別判定要素 == "整数部")
                                outrec_.Text[0] = outrec_.Text[0].Substring(0, outrec_.Text[0].IndexOf("."));
                        break;
                    case "HHZ020_D_1_C502":
                        if (outrec_.Text[0] != string.Empty)
                            if (outrec_.Jyoken.個別判定要素 == "小数部")
                            {
                                outrec_.Text[0] = PrintSozokuCommonCls.GetSenStrFromKingaku(row.C502);
                                outrec_.IsMinus = false;
                            }
                            else if (outrec_.Jyoken.個別判定要素 == "整数部")
                                outrec_.Text[0] = outrec_.Text[0].Substring(0, outrec_.Text[0].IndexOf("."));
                        break;
                    case "HHZ020_D_1_C503":
                        if (outrec_.Text[0] != string.Empty)
                            if (outrec_.Jyoken.個別判定要素 == "小数部")
                            {
                                outrec_.Text[0] = PrintSozokuCommonCls.GetSenStrFromKingaku(row.C503);
                                outrec_.IsMinus = false;
                            }
                            else if (outrec_.Jyoken.個別判定要素 == "整数部")
                                outrec_.Text[0] = outrec_.Text[0].Substring(0, outrec_.Text[0].IndexOf("."));
                        break;
                    case "HHZ020_D_1_C620":
                        if (row.A_C620 != 2)
                            outrec_.IsPrint = false;
                        break;
                    case "HHZ020_D_1_C610":
                        if (row.A_C610 != 2)
                            outrec_.IsPrint = false;
                        break;
                    case "HHZ020_D_1_C220":
                        // C220 is hidden first and shown again only for the matching tag. C220 = 1
                        // shows the 非該当 field, 2 shows the 該当 field, and any other value leaves
                        // both hidden.
                        outrec_.IsPrint = false;
                        switch (row.C220)
                        {
                            case 1:
                                if (outrec_.Jyoken.個別判定要素 == "非該当")
                                    outrec_.IsPrint = true;
                                break;
                            case 2:
                                if (outrec_.Jyoken.個別判定要素 == "該当")
                                    outrec_.IsPrint = true;
                                break;
                        }
                        break;
                }
                // This step runs after the field switch for every record except the early returns
                // above. A PATTERN1 or PATTERN2 tag overrides any IsPrint the switch set, and any
                // exception is swallowed.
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
            /// Returns true for a listed field only when its condition holds, and false otherwise,
            /// including for every unlisted field.
            /// </summary>
            private bool Zero(FieldNameClass fieldname_, DataManager dm_, int recno_)
            {
               DB.HHZ0201Row row = (DB.HHZ0201Row)DataRows[0][recno_];
                 switch (fieldname_.ToString())
                 { 
                     case "HHZ020_D_1_C101":
                     case "HHZ020_D_1_C102":
                     case "HHZ020_D_1_C103":
                     case "HHZ020_D_1_C111":
                     case "HHZ020_D_1_C112":
                     case "HHZ020_D_1_C113":
                         // The amount fields C101 to C113 pass for three C800 categories, one more
                         // than C202 and C203 below.
                         switch (row.C800)
                         {
                             case "一般の評価会社":
                             case "比準要素数１の会社":
                             case "株式保有特定会社":
                                 return true;
                             default:
                                 return false;
                         }
                     case "HHZ020_D_1_C202":
                     case "HHZ020_D_1_C203":
                         switch (row.C800)
                         {
                             case "一般の評価会社":
                             case "比準要素数１の会社":
                                 return true;
                             default:
                                 return false;
                         }
                     case "HHZ020_D_1_C302":
                     case "HHZ020_D_1_C303":
                         // C302 and C303 pass when C301 is non-zero. A zero C301 leaves the switch
                         // and reaches the final false.
                         if (row.C301 != new decimal(0))
                             return true;
                         break;
                     case "HHZ020_D_1_C501":
                     case "HHZ020_D_1_C502":
                     case "HHZ020_D_1_C503":
                         // All four columns must equal 1, so C410 = 1, C610 = 1, C620 = 2 and C710
                         // = 1 give false.
                         if (row.C410 == 1 && row.C610 == 1 && row.C620 == 1 && row.C710 == 1)
                             return true;
                         break;
                     default:
                         return false;
                 }
                 return false;
            }
        }

    }
}
