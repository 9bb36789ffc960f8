/*
 * Prints the 第11表 次葉 list of small-site land rows. It takes SZAKYO1 rows linked to the SZAIRI1
 * rows with C201=1, keeping only those whose C211 is one of the four KUBUNMEI names.
 * SetSelectedItems builds two arrays: DataRows[0] is the flat list at five rows per page, and
 * DataRows[1] is a grid holding two rows per category per page, padded with one blank dummy row.
 * TakuchiNoList runs parallel to the grid and gives each grid slot its 1-based position in the
 * flat list. JyokenPrint formats ratios, hides zero values and moves the last category's slots
 * down.
 */
using System;
using System.Collections;
using System.Data;
using System.Collections.Generic;

using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.Sozok29.Print;

using System.Drawing;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 相続税の申告書の第11表（次葉）A～Jのリストの印刷クラス
    /// </summary>
    class PrintS11F2S : SozokuPrintClass
    {
        #region 定数
        /// <summary>配列 要素２特定小規模宅地等の１か所めの表題対象
        /// <para>[ 2,特定小規模宅地等の１か所目(相続開始) ]</para>
        /// </summary>
        public static string[] KUBUNMEI = { "特定事業用宅地等", "特定同族会社事業用宅地等", "貸付事業用宅地等", "特定居住用宅地等" };
        /// <summary>1ページ分生成するデータテーブルの行数[PL5]</summary>
        public static int ROWNUM_PERPAGE_21 = 5;
        /// <summary>1区分あたりに印刷する行数</summary>
        public static int ROWNUM_PERKUBUN_22 = 2;
        #endregion

        /// <summary>
        /// 相続税の申告書の第11表（次葉）A～Jのリストの印刷クラス
        /// </summary>
        /// <param name="id_"></param>
        /// <param name="dm_"></param>
        public PrintS11F2S(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            // Registers the single draw class that SetSelectedItems later reads back as
            // drawClasses[0].
            drawClasses.Add(new DrawS11F2S(id_, "SozokPrn29.dll", dm_));
            this.DBID = "SZAIRI1";
        }

        /// <summary>
        /// 全件を印刷対象とする処理
        /// </summary>
        public override void SetSelectedItems()
        {
            // Num_Banks is the number of categories, four with the current KUBUNMEI.
            int Num_Banks = KUBUNMEI.GetUpperBound(0) + 1;
            // Maps each category name to the list of its matching rows, in the order they are
            // found.
            Hashtable htCategory = new Hashtable();
            foreach (String kubun in KUBUNMEI)
            {
                htCategory.Add(kubun, new List<DB.SZAKYO1Row>());
            }

            DB.SZAKYO1Row[] rowList;
            // Only SZAIRI1 rows with C201=1 are used, taken in C211 order.
            DB.SZAIRI1Row[] szAiRiList = DataManager.T.Tables["SZAIRI1"].Select("C201=1", "C211") as DB.SZAIRI1Row[];

            {
                List<DB.SZAKYO1Row> filteredRows = new List<DB.SZAKYO1Row>();
                foreach (DB.SZAIRI1Row szAiRiRow in szAiRiList)
                {
                    // SZAKYO1 rows link to their SZAIRI1 row through C2 = C1 and are taken in C5
                    // order. The flat list is therefore ordered by SZAIRI1 first and by C5 within
                    // each.
                    rowList = DataManager.T.Tables["SZAKYO1"].Select("C2=" + szAiRiRow.C1.ToString(), "C5") as DB.SZAKYO1Row[];
                    foreach (DB.SZAKYO1Row row in rowList)
                    {
                        // Rows whose C211 is not a KUBUNMEI name are left out of both the flat
                        // list and the category lists.
                        if (Array.IndexOf(KUBUNMEI, row.C211) >= 0)
                        {
                            filteredRows.Add(row);
                            ((List<DB.SZAKYO1Row>)htCategory[row.C211]).Add(row);
                        }
                    }
                }
                {
                    SozokuDrawClass dc = (SozokuDrawClass)drawClasses[0];
                    dc.DataRows = new DataRow[2][];
                    dc.DataRows[0] = new DataRow[filteredRows.Count];
                    // DataRows[0] is the flat list in discovery order; the number printed for a
                    // row is its position here plus one.
                    dc.DataRows[0] = filteredRows.ToArray();
                    // Five rows per page, rounded up. For example, 12 rows give (11)/5+1 = 3
                    // pages, and 0 rows give (-1)/5+1 = 1, because integer division truncates
                    // toward zero.
                    dc.MaxPageNo = (filteredRows.Count - 1) / ROWNUM_PERPAGE_21 + 1;
                    {
                        int kubunLineCount = 1;
                        foreach (string kubun in KUBUNMEI)
                        {
                            // Finds the most two-row blocks any category needs, and never less
                            // than 1. For example, counts 5, 0, 1 and 2 give 3, 1, 1 and 1, so
                            // kubunLineCount is 3.
                            kubunLineCount = Math.Max((((List<DB.SZAKYO1Row>)htCategory[kubun]).Count - 1) / 2 + 1, kubunLineCount);
                        }
                        // Each grid page holds Num_Banks categories times two rows; with
                        // kubunLineCount 3 that is 3 * 4 * 2 = 24 slots.
                        dc.DataRows[1] = new DataRow[kubunLineCount * Num_Banks * ROWNUM_PERKUBUN_22];
                        {
                            //Dummy
                            DB.SZAKYO1DataTable dbSrc = DataManager.T.Tables["SZAKYO1"].Copy() as DB.SZAKYO1DataTable;
                            dbSrc.Rows.Clear();
                            {
                                // One detached empty row from the cleared copy is shared by every
                                // padding slot. The page count is then raised to kubunLineCount
                                // when the grid needs more pages than the flat list.
                                DB.SZAKYO1Row newRow = (DB.SZAKYO1Row)dbSrc.NewRow();

                                //ダミーデータ出力数設定
                                if (kubunLineCount > dc.MaxPageNo) dc.MaxPageNo = kubunLineCount;
                                foreach (string handl in KUBUNMEI)
                                {
                                    // Pads each category list to (kubunLineCount + 1) * 2 entries
                                    // so the reads below never run past its end. With
                                    // kubunLineCount 3, a category holding 5 rows gets 3 dummy
                                    // rows.
                                    for (int diff = (kubunLineCount + 1) * ROWNUM_PERKUBUN_22 - ((List<DB.SZAKYO1Row>)htCategory[handl]).Count, i = 1; i <= diff; i++)
                                    {
                                        ((List<DB.SZAKYO1Row>)htCategory[handl]).Add(newRow);
                                    }
                                }

                                for (int PageIndex = 1; PageIndex <= kubunLineCount; PageIndex++)
                                {
                                    // index is where the page starts in the grid, for example 8
                                    // for page 2.
                                    int index = ROWNUM_PERKUBUN_22 * Num_Banks * (PageIndex - 1);
                                    for (int i = 0; i <= KUBUNMEI.GetUpperBound(0); i++)
                                    {
                                        for (int j = 0; j < ROWNUM_PERKUBUN_22; j++)
                                        {
                                            DB.SZAKYO1Row baseRow = ((List<DB.SZAKYO1Row>)htCategory[KUBUNMEI[i]])[(PageIndex - 1) * 2 + j];
                                            // Category i fills slots i*2 and i*2+1 of its page,
                                            // taken from list items (page-1)*2 and (page-1)*2+1.
                                            // For page 2, category 3 (i=2) and j=1, slot 13
                                            // receives list item 3.
                                            dc.DataRows[1][index + i * ROWNUM_PERKUBUN_22 + j] = baseRow;

                                            // The entry is appended in the same order as the grid
                                            // slots, so TakuchiNoList[k] belongs to
                                            // DataRows[1][k]. Dummy rows are not in the flat list
                                            // and get an empty string.
                                            if (filteredRows.IndexOf(baseRow) >= 0)
                                                ((DrawS11F2S)dc).TakuchiNoList.Add((filteredRows.IndexOf(baseRow) + 1).ToString());
                                            else
                                                ((DrawS11F2S)dc).TakuchiNoList.Add(string.Empty);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 条件を印刷対象とする処理
        /// </summary>
        /// <param name="columnNameList"></param>
        /// <param name="valueList"></param>
        public override void SetSelectedItems(List<string> columnNameList, List<int> valueList)
        {
            //今現在は登録した分だけは印刷する。

            SetSelectedItems();
        }

        /// <summary>
        /// 印刷：相続税の取得費以外の経費に係る計算明細書（第11表の次葉）印刷クラス
        /// </summary>
        private class DrawS11F2S : SozokuDrawClass
        {
            /// <summary>
            /// Holds one label per DataRows[1] slot, which is either the row's 1-based number in
            /// DataRows[0] or empty for padding.
            /// </summary>
            public List<String> TakuchiNoList { get; set; }

            /// <summary>
            /// 印刷：相続税の取得費以外の経費に係る計算明細書（第11表の次葉）印刷クラス
            /// </summary>
            /// <param name="id_"></param>
            /// <param name="printdll_"></param>
            /// <param name="dm_"></param>
            public DrawS11F2S(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                // The list starts empty here and only SetSelectedItems adds to it.
                TakuchiNoList = new List<String>();

                onJudgeJyoken += new DrawClass.judgeJyoken(JyokenPrint);
            }          

            /// <summary>
            /// [A・D・G]：相続税の取得費以外の経費に係る計算明細書（第11表の次葉）で印字条件部の判定を行うメソッド
            /// </summary>
            /// <param name="outrec_"></param>
            /// <param name="dm_"></param>
            /// <param name="recno_"></param>
            private void JyokenPrint(ref OutRecClass outrec_, DataManager dm_, int recno_)
            {
                int pointPosi = 0;
                string printCont = string.Empty;
                string absCont = string.Empty;
                RectangleF debug;

                string sFieldName = outrec_.FieldName.ToString(); //フィールド名

                switch (sFieldName)
                {
                    // Flat-list records get their 1-based number, and records past the end of
                    // DataRows[0] are hidden.
                    case "PRINT_TakuchiNo1":
                        if (base.DataRows[0].Length > recno_)
                            outrec_.Text[0] = (recno_ + 1).ToString();
                        else
                            outrec_.IsPrint = false;
                        break;
                    // Grid records show the number stored for their slot, and slots past the list
                    // print empty.
                    case "PRINT_TakuchiNo2":
                        if (TakuchiNoList.Count > recno_)
                            outrec_.Text[0] = TakuchiNoList[recno_];
                        else
                            outrec_.Text[0] = string.Empty;    
                        break;
                    // Records past the flat list are left as they are, and a zero value is hidden.
                    // When the text has a decimal point and more than 8 characters before it, only
                    // the integer part is printed with grouping, so "123456789.5" becomes
                    // "123,456,789". Otherwise StringWariai formats the text, and any result
                    // longer than 11 characters is cut to 11; a cut result such as "12,345,678."
                    // then loses its trailing point.
                    case "SZAKYO_D_1_C214":
                        if (base.DataRows[0].Length <= recno_)
                            break;
                        if (SozokuUtility.StringToDecimal(outrec_.Text[0]) == 0)
                        {
                            outrec_.IsPrint = false;
                            break;
                        }

                        printCont = outrec_.Text[0];
                        pointPosi = printCont.IndexOf('.');
                        if (pointPosi >= 0)
                        {
                            //110520 整数部が0以外の場合はそのままで印字したい
                            if (printCont.Substring(0, pointPosi).Length > 8)
                            {
                                absCont = printCont.Substring(0, pointPosi);
                                printCont = SozokuUtility.StringToDecimal(absCont).ToString("###,###,###,###,###,###,##0");
                            }
                            else
                            {
                                printCont = SozokuUtility.StringWariai(printCont);
                                //11桁切り出し
                                if (printCont.Length > 11)
                                {                    
                                    printCont = printCont.Substring(0, 11);
                                    pointPosi = printCont.IndexOf('.');
                                    //小数点のみの場合小数点を消す
                                    if ((printCont.Length - 1) == pointPosi) printCont = printCont.Substring(0, printCont.Length - 1);
                                }
                            }
                            outrec_.Text[0] = printCont;
                        }
                        else
                            outrec_.Text[0] = SozokuUtility.StringWariai(outrec_.Text[0]);
                        break;
                    case "SZAKYO_D_1_C216":
                    case "SZAKYO_D_2_C216":
                        // Zero values are hidden, and other values are formatted by StringWariai.
                        if (SozokuUtility.StringToDecimal(outrec_.Text[0]) == 0)
                        {
                            outrec_.IsPrint = false;
                            break;
                        }
                        outrec_.Text[0] = SozokuUtility.StringWariai(outrec_.Text[0]);
                        break;

                    case "S11F21_T_1_1_2":
                    case "S11F21_T_1_1_1":
                    case "S11F21_T_1_1_7":
                    case "S11F21_T_1_1_4":
                    case "S11F21_T_1_1_8":
                        // 個別判定要素 "1" prints only when S11F21_T_1_1_6 is zero, and "2" only when it
                        // is not zero.
                        switch (outrec_.Jyoken.個別判定要素)
                        {
                            case "1":
                                if (base.DataManager["S11F21_T_1_1_6"].C != 0)
                                    outrec_.IsPrint = false;
                                break;
                            case "2":
                                if (base.DataManager["S11F21_T_1_1_6"].C == 0)
                                    outrec_.IsPrint = false;
                                break;
                        }

                        if (SozokuUtility.StringToDecimal(outrec_.Text[0]) == 0)
                            outrec_.IsPrint = false;

                        if (outrec_.IsPrint)
                        {
                            // Formatting follows the C214 case, but commas are removed first, the
                            // integer-part limit is 10 characters and the cut length is 13.
                            printCont = outrec_.Text[0].Replace(",", string.Empty);
                            pointPosi = printCont.IndexOf('.');
                            if (pointPosi >= 0)
                            {
                                //110520 整数部が0以外の場合はそのままで印字したい
                                if (printCont.Substring(0, pointPosi).Length > 10)
                                {
                                    absCont = printCont.Substring(0, pointPosi);
                                    printCont = SozokuUtility.StringToDecimal(absCont).ToString("###,###,###,###,###,###,##0");
                                }
                                else
                                {
                                    printCont = SozokuUtility.StringWariai(printCont);
                                    //13桁切り出し
                                    if (printCont.Length > 13)
                                    {
                                        printCont = printCont.Substring(0, 13);
                                        pointPosi = printCont.IndexOf('.');
                                        //小数点のみの場合小数点を消す
                                        if ((printCont.Length - 1) == pointPosi) printCont = printCont.Substring(0, printCont.Length - 1);
                                    }
                                }
                                outrec_.Text[0] = printCont;
                            }
                            else
                                outrec_.Text[0] = SozokuUtility.StringWariai(outrec_.Text[0]);
                        }
                        break;
                }

                //後半の区分は印字位置を下にずらす
                if (outrec_.FieldName.ToString() == "PRINT_TakuchiNo2" || outrec_.FieldName.要素１ == "2")
                {
                    // Each grid page spans KUBUNMEI.Length * 2 = 8 slots. Remainders 6 and 7, the
                    // slots of the fourth category, are printed 0.6 lower. For example, recno_ 14
                    // gives 14 % 8 = 6, so it moves down.
                    if (recno_ % (PrintS11F2S.KUBUNMEI.Length * PrintS11F2S.ROWNUM_PERKUBUN_22) >= 6)
                    {
                        debug = outrec_.Range;
                        RectangleF setRange = new RectangleF(debug.X, outrec_.Range.Y + 0.6f, outrec_.Range.Width, outrec_.Range.Height);
                        outrec_.Range = setRange;
                    }
                }
            }
        }

    }
}
