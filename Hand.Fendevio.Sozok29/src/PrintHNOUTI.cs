/*
 * Prints the HNOUTI1 table, sorted by "C10", through one draw class whose hooks adjust single
 * fields as they are output. The draw class trims one text field and turns C133 and C134 into a
 * ratio text joined by "／". Its Zero hook reports whether field C136 has a positive C22 or C31 on
 * its row.
 */
using System;
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Sozok29.Print;

namespace Hand.Fendevio.Sozok29 {
    // 帳票印刷処理
    // 概況
    internal class PrintHNOUTI : SozokuPrintClass {
        public PrintHNOUTI(string id_, DataManager dm_)
            : base(id_, dm_) {
            drawClasses.Add(new DrawHNOUTI(id_, "SozokPrn29.dll", dm_));
            base.DBID = "HNOUTI1";
            base.SortCol = "C10";
        }
        /************************************************/
        // 帳票・描画
        // 概況書
        class DrawHNOUTI : SozokuDrawClass {
            public DrawHNOUTI(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_) {
                // The hooks are assigned in the constructor so the base drawing code can call them
                // for each output field.
                onJudgeJyoken = new judgeJyoken(JyokenPrint);
                onJyokenZero = new JyokenZero(Zero);
                onDataRowNo = new DataRowNo(GetDataRowNo);
            }
            void JyokenPrint(ref OutRecClass outrec_, DataManager dm_, int recno_) {
                switch (outrec_.FieldName.ToString()) {
                    case "HNOUTI_D_1_C14":
                        outrec_.Text[0] = outrec_.Text[0].Trim();
                        return;
                    case "PRINT_Wariai":
                        break;
                    default:
                        return ;
                }
                // Only "PRINT_Wariai" reaches this line; every other field has already returned
                // without reading the row.
                DB.HNOUTI1Row dr = (DB.HNOUTI1Row)DataRows[0][recno_];
                // The product is non-zero only when both values are non-zero: 1 and 0 give 0, so
                // the ratio field is hidden.
                if (SozokuUtility.StringToDecimal(dr.C133) * SozokuUtility.StringToDecimal(dr.C134) != 0) {
                    // "Title" keeps its text, and only "Data" gets the ratio text.
                    switch (outrec_.Jyoken.個別判定要素) {
                        case "Title":
                            break;
                        case "Data":
                            outrec_.Text[0] =
                                SozokuUtility.StringWariai(dr.C133) + "／"
                                + SozokuUtility.StringWariai(dr.C134);
                            break;
                        default:
                            break;
                    }
                }
                else {
                    outrec_.IsPrint = false;
                }
            }
            /// <summary>
            /// 印刷しない場合は非印刷にする
            /// </summary>
            /// <param name="fieldname_"></param>
            /// <param name="dm_"></param>
            /// <param name="recno_"></param>
            /// <returns></returns>
            private bool Zero(FieldNameClass fieldname_, DataManager dm_, int recno_) {
                DB.HNOUTI1Row dr = null;
                switch (fieldname_.ToString()) {
                    case "HNOUTI_D_1_C136":
                        dr = (DB.HNOUTI1Row)DataRows[0][recno_];
                        // True comes only from this field with either column above zero; any other
                        // field, or this one with both at zero or below, falls through to false.
                        if (dr.C22 > 0 || dr.C31 > 0) {
                            return true;
                        }
                        break;
                }
                return false;
            }
        }
    }
}
