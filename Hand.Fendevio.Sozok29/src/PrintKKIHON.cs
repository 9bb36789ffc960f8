/*
 * Prints the KKIHON form from the KSOZK11 table of DataManager.T. The print class registers one
 * DrawKKIHON under the id "KKIHON" and sets DBID to "KSOZK11". SetSelectedItems then loads the
 * rows to print into each draw class and has it derive its page count from them. While drawing,
 * the library calls JyokenPrint for each field to turn stored codes into display text, and calls
 * Zero for a per-record check on the age field.
 */
using System;
using Hand.Fendevio.Sozok29.Print;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using System.Data;
using static Hand.Fendevio.Sozok29.DB;

namespace Hand.Fendevio.Sozok29
{
    class PrintKKIHON : SozokuPrintClass
    {

        public PrintKKIHON(string id_, DataManager dm_)
            : base(id_, dm_)
        {

            //印刷クラス作成
            drawClasses.Add(new DrawKKIHON("KKIHON", "SozokPrn29.dll", dm_));
            DBID = "KSOZK11";
        }

        public override void SetSelectedItems()
        {
            foreach (SozokuDrawClass drawclass in drawClasses)
            {
                // Each draw class gets a fresh single row set: the rows whose VIEWIDX is not 1,
                // ordered by VIEWIDX. Calling this again replaces the rows instead of adding to
                // them.
                drawclass.DataRows = new DataRow[1][];
                //addなしで表示用は抜く
                drawclass.DataRows[0] = DataManager.T.Tables["KSOZK11"].Select("VIEWIDX<>1", "VIEWIDX");

                // The page count comes from the rows just selected, so it has to follow the
                // selection.
                drawclass.SetMaxPageNo(drawclass.DataRows[0].Length);
            }
        }

        private class DrawKKIHON : SozokuDrawClass
        {
            public DrawKKIHON(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                onJudgeJyoken += new judgeJyoken(JyokenPrint);
                onJyokenZero += new JyokenZero(Zero);
            }

            public override void SetMaxPageNo(int dataCount_)
            {
                //1ページごとの印刷データ数を指定して、必要印刷ページ数を算出
                int rowPerPage = 5; //page毎の表示記録数
                // Five records fit a page and the count rounds up, so 12 rows give (12 + 4) / 5 =
                // 3 pages. For zero rows, MaxPageNo is left untouched.
                if (dataCount_ > 0)
                {
                    MaxPageNo = (dataCount_ + (rowPerPage - 1)) / (rowPerPage);
                }
            }

            private void JyokenPrint(ref OutRecClass outrec_, DataManager dm_, int recno_)
            {
                // str starts empty, so in the code-mapping cases below any value other than the
                // listed codes prints as a blank field.
                String str = String.Empty;

                switch (outrec_.FieldName.ToString())
                {
                    case "PRINT_PageNo":
                        outrec_.Text[0] = CurPageNo.ToString();
                        break;
                    // These flags are stored as "1" or "0" and print as 有 or 無.
                    case "KKIHON_T_1_1_3":
                    case "KKIHON_T_1_1_4":
                        switch (outrec_.Text[0].ToString())
                        {
                            case "1":
                                str = "有";
                                break;
                            case "0":
                                str = "無";
                                break;
                            default:
                                break;
                        }
                        outrec_.Text[0] = str;
                        break;
                    // When dm_["KKIHON_T_1_1_5"] is 1, the field prints a fixed phrase. Otherwise
                    // it shows the decimal-place count from KKIHON_T_1_1_2, so 2 gives 小数点以下2桁.
                    // Both values are read from dm_, not from the record text.
                    case "KKIHON_T_1_1_5":
                        String[] printField_ = outrec_.Text;
                        int position_ = 0;
                        String setvalue_;
                        if (dm_["KKIHON_T_1_1_5"].I == 1)
                            setvalue_ = "端数を調整しない";
                        else
                            setvalue_ = String.Format("小数点以下{0}桁", dm_["KKIHON_T_1_1_2"].I);
                        printField_[position_] = setvalue_;
                        break;
                    case "KSOZK1_D_1_C34":
                    case "KSOZK1_D_1_C35":
                    case "KSOZK1_D_1_C37":
                    case "KSOZK1_D_1_C38":
                    case "KSOZK1_D_1_C39":
                    case "KSOZK1_D_1_C40":
                    case "KSOZK1_D_1_C47":
                    case "KSOZK1_D_1_C41":
                    case "KSOZK1_D_1_C42":
                    case "KSOZK1_D_1_C49":
                        // These flags map the other way round: "1" prints 非該当 and "0" prints 該当.
                        switch (outrec_.Text[0].ToString())
                        {
                            case "1":
                                str = "非該当";
                                break;
                            case "0":
                                str = "該当";
                                break;
                            default:
                                break;
                        }
                        outrec_.Text[0] = str;
                        break;
                    case "KSOZK1_D_1_C36":
                        // The text here comes from columns C36 and C50 of the current record, not
                        // from the field's own text. C36 = 0 with C50 = 0 or with C50 = 1 each
                        // selects one of the two 該当 variants, and any other combination prints
                        // 非該当.
                        if ((byte)DataRows[0][recno_]["C36"] == 0 &&
                            (byte)DataRows[0][recno_]["C50"] == 0)
                        {
                            str = "該当（管理残額なし）";
                        }
                        else if ((byte)DataRows[0][recno_]["C36"] == 0 &&
                            (byte)DataRows[0][recno_]["C50"] == 1)
                        {
                            str = "該当（管理残額あり）";
                        }
                        else
                        {
                            str = "非該当";
                        }
                        outrec_.Text[0] = str;
                        break;
                    case "KSOZK1_D_1_C1002":   //金額メモ書き
                        // Non-empty memo text is wrapped in full-width parentheses, so 100 becomes
                        // （100）. Empty text stays empty.
                        if (outrec_.Text[0] != String.Empty)
                            outrec_.Text[0] = "（" + outrec_.Text[0] + "）";
                        break;
                    default:
                        break;
                }
            }

            private Boolean Zero(FieldNameClass fieldname_, DataManager dm_, int recno_)
            {
                String str = fieldname_.ToString();
                // Returns true only for KSOZK1_D_1_C25, and only when IsValidKSOZKAgeData accepts
                // the current record cast to KSOZK11Row. Every other field returns false.
                switch (str)
                {
                    case "KSOZK1_D_1_C25":
                        if (PrintSozokuCommonCls.IsValidKSOZKAgeData((KSOZK11Row)DataRows[0][recno_], dm_))
                            return true;
                        break;
                    default:
                        break;
                }
                return false;
            }
        }
    }
}
