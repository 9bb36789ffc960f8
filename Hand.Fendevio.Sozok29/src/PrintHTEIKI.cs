/*
 * Prints the HTEIKI1 table sorted by "C10" through one draw class whose JyokenPrint reformats five
 * numeric text fields with StringToDecimalFormat just before output.
 */
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Sozok29.Print;

namespace Hand.Fendevio.Sozok29 {
    // 帳票印刷処理
    // 第11の2表　相続時精算課税分の贈与財産価額及び特定贈与財産価額の明細書（続）
    internal class PrintHTEIKI : SozokuPrintClass {
        public PrintHTEIKI(string id_, DataManager dm_)
            : base(id_, dm_) {
            drawClasses.Add(new DrawHTEIKI(id_, "SozokPrn29.dll", dm_));
            base.DBID = "HTEIKI1";
            base.SortCol = "C10";
        }
        /************************************************/
        // 帳票・描画
        // 第11の2表
        class DrawHTEIKI : SozokuDrawClass {
            public DrawHTEIKI(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_) {
                    onJudgeJyoken = new judgeJyoken(JyokenPrint);
                    onDataRowNo = new DataRowNo(GetDataRowNo);
            }
            /// <summary>
            /// JyokenPrint runs for each output field, but only the text of the five listed fields
            /// changes.
            /// </summary>
            void JyokenPrint(ref OutRecClass outrec_, DataManager dm_, int recno_) {
                switch (outrec_.FieldName.ToString()) {
                    case "HTEIKI_D_1_C122":
                    case "HTEIKI_D_1_C142"://共同：法定相続分
                    case "HTEIKI_D_1_C172":
                    case "HTEIKI_D_1_C212":
                    case "HTEIKI_D_1_C222":
                        // Empty text is not passed to the formatter and stays empty. Other field
                        // names pass through unchanged, and the data row is never read.
                        if (outrec_.Text[0] != string.Empty) {
                            outrec_.Text[0] = SozokuUtility.StringToDecimalFormat(outrec_.Text[0]);
                        }
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
