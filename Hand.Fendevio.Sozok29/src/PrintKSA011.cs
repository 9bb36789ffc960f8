/*
 * Prints the KSA011 heir form from KSA0111 rows, limited to heirs marked in KZYUZO1. The
 * constructor records the C2 key of each KZYUZO1 row whose C93 is 1. SetSelectedItems keeps only
 * the requested items whose value is in that list, and it adds a DrawKSA011 only when at least one
 * item remains. While drawing, the handlers fill in field text, decide per-record checks in Zero,
 * and, in test mode, hide or reshape fields in OnEditData.
 */
using System;
using System.Collections.Generic;

using static Hand.Fendevio.Sozok29.DB;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.Sozok29.Print;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 入力確認用フラグ
    /// </summary>
    internal class PrintKSA011 : SozokuPrintClass
    {
        /// <summary>
        /// Holds the C2 keys of the KZYUZO1 rows with C93 = 1. It is filled once in the constructor
        /// and read by SetSelectedItems.
        /// </summary>
        private List<int> KZYUZO1_OK_C2_List = new List<int>();

        public PrintKSA011(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            DBID = "KSA0111";

            foreach (KZYUZO1Row dr in (KZYUZO1Row[])DataManager.T.Tables["KZYUZO1"].Select("C93=1"))
            {
                KZYUZO1_OK_C2_List.Add(dr.C2);
            }
        }

        public override void SetSelectedItems(List<string> columnNameList_, List<int> valueList_)
        {
            List<string> _columnNameList = new List<string>();
            List<int> _valueList = new List<int>();

            // Both lists are walked together by index, so valueList_ must be at least as long as
            // columnNameList_. For example, names [a, b] with values [5, 7], when only 7 is in the
            // key list, leave [b] and [7].
            for (int i = 0; i < columnNameList_.Count; i++)
            {
                //既存該当相続人は印刷しない
                if (KZYUZO1_OK_C2_List.IndexOf(valueList_[i]) > -1)
                {
                    _columnNameList.Add(columnNameList_[i]);
                    _valueList.Add(valueList_[i]);
                }
            }

            // If nothing survives the filter, no draw class is added and the base selection, keyed
            // on column "C1", is skipped.
            if (_columnNameList.Count > 0)
            {
                drawClasses.Add(new DrawKSA011("KSA011", "SozokPrn29.dll", DataManager));

                base.SetSelectedItems(_columnNameList, _valueList, "C1");
            }
        }

        //入力一覧表に「（相続人状況一覧）（出力）」の表示しか行わないので
        // 空のDrawClassを作成する。
        public DrawClass CreateEmptyDrawClass()
        {
            drawClasses.Add(new DrawKSA011("KSA011", "SozokPrn29.dll", DataManager));
            // Returns the first entry of drawClasses. That entry is the one just added only if the
            // list was empty before this call.
            return (DrawClass)drawClasses[0];
        }

        private class DrawKSA011 : SozokuDrawClass
        {
            public DrawKSA011(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                onDataRowNo += new DataRowNo(GetDataRowNo);
                onJudgeJyoken += new judgeJyoken(JyokenPrint);
                onJyokenZero += new JyokenZero(Zero);
            }

            /// <summary>
            /// 条件付き印刷
            /// </summary>
            /// <param name="outrec_"></param>
            /// <returns></returns>
            private void JyokenPrint(ref OutRecClass outrec_, DataManager dm_, int recno_)
            {
                switch (outrec_.FieldName.ToString())
                {
                    case "PRINT_SYUSEI":
                        // Records past the end of the row set, such as a totals line, print blank.
                        // Otherwise the current row's C2 looks up its KZYUZO1 row, and （修正） prints
                        // when that row's C31 equals 修正.
                        if (DataRows[0].Length > recno_)
                        {
                            //合計の場合など修正なしの場合はない
                            String syusei = ((KZYUZO1Row[])DataManager.T.Tables["KZYUZO1"].Select("C2=" + ((KSA0111Row)DataRows[0][recno_]).C2.ToString()))[0].C31;
                            outrec_.Text[0] = syusei == "修正" ? "（修正）" : "";
                        }
                        else
                        {
                            outrec_.Text[0] = "";
                        }
                        break;
                    case "KSA011_D_1_C110":
                    case "KSA011_D_1_C210":
                        // The relationship code is converted by
                        // PrintSozokuCommonCls.Convert_ZokugaraNum, which is also given the field
                        // name.
                        outrec_.Text[0] = PrintSozokuCommonCls.Convert_ZokugaraNum(outrec_.Text[0], outrec_.FieldName.ToString());
                        break;
                    case "KSA011_D_1_C106":
                    case "KSA011_D_1_C206":
                        // The text is replaced by the era number from Utility.GengoNo, or left
                        // blank when that number is 0 or less.
                        int gengoID = Utility.GengoNo(outrec_.Text[0]);
                        String[] printField_ = outrec_.Text;
                        int position_ = 0;
                        String setvalue_ = String.Format("{0}", gengoID > 0 ? gengoID.ToString() : "");
                        printField_[position_] = setvalue_;
                        break;
                    case "KSA011_D_1_C107":
                    case "KSA011_D_1_C108":
                    case "KSA011_D_1_C109":
                    case "KSA011_D_1_C207":
                    case "KSA011_D_1_C208":
                    case "KSA011_D_1_C209":
                    case "KSA011_D_1_C602":
                    case "KSA011_D_1_C603":
                    case "KSA011_D_1_C604":
                        int _num = 0;
                        // These fields print only when they parse as a non-zero integer. "12"
                        // prints as it is, while "0", blank or non-numeric text sets IsPrint to
                        // false.
                        if (!Int32.TryParse(outrec_.Text[0], out _num) || _num == 0)
                        {
                            outrec_.IsPrint = false;
                        }
                        break;
                    default:
                        break;
                }
            }

            /// <summary>
            /// 0の場合印字しない
            /// </summary>
            /// <returns></returns>
            private Boolean Zero(FieldNameClass fieldname_, DataManager dm_, int recno_)
            {
                String str = fieldname_.ToString();
                // Each case checks values in the current record, not the field text. C302 returns
                // true when C41 is 1. C401 and C501 return true when C190 is non-zero, and C402
                // and C502 when C290 is non-zero. C490 needs C190 non-zero with both C401 and C402
                // zero. C311 returns true when C302 is non-zero. All other fields return false.
                switch (str)
                {
                    case "KSA011_D_1_C302":
                        if ((byte)DataRows[0][recno_]["C41"] == 1)
                            return true;
                        break;
                    case "KSA011_D_1_C401":
                    case "KSA011_D_1_C501":
                        if ((decimal)DataRows[0][recno_]["C190"] != 0)
                            return true;
                        break;
                    case "KSA011_D_1_C402":
                    case "KSA011_D_1_C502":
                        if ((decimal)DataRows[0][recno_]["C290"] != 0)
                            return true;
                        break;
                    case "KSA011_D_1_C490":
                        if ((decimal)DataRows[0][recno_]["C190"] != 0 &&
                            (decimal)DataRows[0][recno_]["C401"] == 0 &&
                            (decimal)DataRows[0][recno_]["C402"] == 0)
                            return true;
                        break;
                    case "KSA011_D_1_C311":
                        if ((decimal)DataRows[0][recno_]["C302"] != 0)
                            return true;
                        break;
                    default:
                        break;
                }
                return false;
            }

            /// <summary>
            /// 入力確認フラグ：修正
            /// </summary>
            /// <param name="outrec_"></param>
            public override void OnEditData(ref OutRecClass outrec_)
            {
                // Nothing is changed outside test mode. In test mode the correction mark is
                // hidden, and the C103 and C203 fields are reshaped and filled with 15 box
                // characters.
                if (IsTest)
                {
                    switch (outrec_.FieldName.ToString())
                    {
                        case "PRINT_SYUSEI":
                            outrec_.IsPrint = false;
                            break;
                        case "KSA011_D_1_C103":
                        case "KSA011_D_1_C203":   //入力確認時だけ調整
                            // The box moves 1 to the left and grows by 2.15, so X 10 with width 20
                            // becomes X 9 with width 22.15, and the right edge moves out from 30
                            // to 31.15.
                            outrec_.Range = new System.Drawing.RectangleF(outrec_.Range.Location.X - 1f, outrec_.Range.Location.Y, outrec_.Range.Width + 2.15f, outrec_.Range.Height);
                            outrec_.Text[0] = "□□□□□□□□□□□□□□□";
                            break;
                        default:
                            break;
                    }
                }
            }
        }
    }
}
