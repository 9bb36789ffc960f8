/*
 * Builds the row lists for a paged listing that pairs each SZAKYO1 row with its SZAIRI1 row and
 * hands them to a nested draw class. SetSelectedItems filters SZAKYO1 rows, pads each C101 group
 * with blank rows to a whole page of ROWNUM_PERPAGE rows, and then appends the SZAIRI1 rows that
 * match MIBUNKATSU_WHERE. When only some rows are selected, it also records the page numbers those
 * pages would have in the full listing, so the printed numbers match. The draw class reads these
 * parallel arrays through field callbacks, which hide, relabel or total individual fields page by
 * page.
 */
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using static Hand.Fendevio.Lambda.Print.DrawClass;
using Hand.Fendevio.Sozok29.Print;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace Hand.Fendevio.Sozok29
{
    internal class PrintSZAIRI : SozokuPrintClass
    {
        //１画面での１ページあたりのデータの行数
        public static int ROWNUM_PERPAGE = 15;

        //未分割財産。他と紐付かいてない（1対nの「1」にないが、SZAKYO1テーブルで「n」に登録されている）
        //という意味で、未分割財産という名称
        private static readonly string MIBUNKATSU_WHERE = "(C213<>0) OR (C213=0 AND ((C151=0) OR (C124=0 AND C151<>0 AND C161>0 AND C161<1)) AND " + SozokCommonCls.SZAIRI1_Where + ")";

        /// <summary>
        /// Registers exactly one DrawSZAIRI. SetSelectedItems later fetches it as drawClasses[0].
        /// </summary>
        public PrintSZAIRI(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            this.drawClasses.Add(new DrawSZAIRI(id_, "SozokPrn29.dll", dm_));
        }

        #region 宣言
        /// <summary>
        /// Detached copies of the two table schemas with no rows. They exist only to create the
        /// blank padding rows below.
        /// </summary>
        private DataTable _DataTableSZAIRI1;
        private DataTable _DataTableSZAKYO1;

        /// <summary>
        /// Shared blank rows. The same instance is added many times as padding, so any change to
        /// one of them appears in every padding slot.
        /// </summary>
        DB.SZAIRI1Row _SZAIRI1EmptyRow;
        DB.SZAKYO1Row _SZAKYO1EmptyRow;

        #endregion

        /// <summary>
        /// Copies each table, clears its rows and creates one new detached row from it. Nothing is
        /// added back to the shared dataset.
        /// </summary>
        protected override void MakeDataTable()
        {
            try
            {
                _DataTableSZAIRI1 = DataManager.T.Tables["SZAIRI1"].Copy();
                _DataTableSZAIRI1.Rows.Clear();
                _SZAIRI1EmptyRow = (DB.SZAIRI1Row)_DataTableSZAIRI1.NewRow();

                _DataTableSZAKYO1 = DataManager.T.Tables["SZAKYO1"].Copy();
                _DataTableSZAKYO1.Rows.Clear();
                _SZAKYO1EmptyRow = (DB.SZAKYO1Row)_DataTableSZAKYO1.NewRow();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Set only by the parameterless SetSelectedItems. When it is false, the lists passed in
        /// decide which rows are printed.
        /// </summary>
        public bool PrintAll;

        //呼び出し元：PrintFactoryクラスのPrintAllBook
        public override void SetSelectedItems()
        {
            //全て印刷フラグ
            PrintAll = true;
            // Passes empty lists. Because PrintAll is already true, the early return in the
            // overload does not fire and the filter stays at C101<>0.
            this.SetSelectedItems(new List<string>(), new List<int>());
        }

        /// <summary>
        /// 印刷対象のPrintAllBook（0XXX.xml）の当該枚数を算出し、描画処理枚数へセットします。
        /// </summary>
        public override void SetSelectedItems(List<string> columnNameList_, List<int> valueList_)
        {
            // With PrintAll false and no column filters, nothing is built and DrawSZAIRI keeps
            // whatever DataRows and MaxPageNo it already had.
            if (!this.PrintAll && columnNameList_.Count <= 0)
            {
                //印刷しない
                return;
            }

            //データテーブルの生成
            this.MakeDataTable();
            //全てを印刷するか指定した行のみ印刷する？
            DrawSZAIRI drawPrin = (DrawSZAIRI)this.drawClasses[0];

            //指定した番号の行のみ印刷
            if (!this.PrintAll)
            {
                //PageDicにデータの位置を入れておいて、OutputResultのフィールド取り込み部PrintKyodoSahで
                //そこから計算して、ページ番号を取得する

                Dictionary<string, int> dictionary = drawPrin.PageDictionary;

                // Walks every C101<>0 row, not just the selected ones, so that the page numbers
                // recorded here are the ones the full listing would use.
                List<DB.SZAKYO1Row> dataList = new List<DB.SZAKYO1Row>((DB.SZAKYO1Row[])base.DataManager.T.Tables["SZAKYO1"].Select("C101<>0", "C101,C3,C4"));

                int prev_c101 = -100;
                int c101_index = 0;

                int index = 0;

                DB.SZAKYO1Row dataRow = null;

                for (int i = 0; i < dataList.Count; i++)
                {
                    dataRow = dataList[i];

                    // A new page starts on the first row, on a change of C101, or once 15 rows of
                    // the current group have been counted. For example, 17 rows with C101=1
                    // followed by 3 with C101=2 give pages 1 and 2 for group 1 and page 3 for
                    // group 2.
                    if (prev_c101 == -100 || (prev_c101 != -100 && prev_c101 != dataRow.C101 || c101_index / ROWNUM_PERPAGE >= 1))
                    {
                        c101_index = 0;
                        index++;
                        // The key is built from the first row of each page. JyokenPrint rebuilds
                        // the same key from the first row of the page being printed.
                        dictionary.Add("SZAKYO1_" + dataRow.C101.ToString() + "_" + dataRow.C1.ToString(), index);
                    }

                    prev_c101 = dataRow.C101;

                    c101_index++;
                }

                //未分割
                List<DB.SZAIRI1Row> dataList_mibunkatsu = new List<DB.SZAIRI1Row>((DB.SZAIRI1Row[])(base.DataManager.T as DB).SZAIRI1.Select(MIBUNKATSU_WHERE, "C2,C3"));

                // The pages for the MIBUNKATSU_WHERE rows continue the numbering after the last
                // SZAKYO1 page. The first page gets the value of index after this increment.
                if (dataList_mibunkatsu.Count > 0)
                {
                    index++;

                    // The loop runs once per page of these rows, using a ceiling division; for 16
                    // rows, (16+14)/15 = 2 pages. Each page is keyed by the C1 of its first row,
                    // at positions 0, 15, 30 and so on.
                    for (int i = 0, length = (dataList_mibunkatsu.Count + PrintSZAIRI.ROWNUM_PERPAGE - 1) / PrintSZAIRI.ROWNUM_PERPAGE; i < length; i++)
                    {
                        dictionary.Add("SZAIRI1_" + dataList_mibunkatsu[i * ROWNUM_PERPAGE].C1.ToString(), index);
                        index++;
                    }
                }
            }
            //基準情報設定     
            string where = "(C101<>0)";
            //条件がある場合は条件を考慮
            if (!this.PrintAll)
            {
                // Builds "(C101<>0) AND (a OR b ...)". Each name is concatenated directly with its
                // value, so the name string must already carry the comparison the filter needs.
                for (int i = 0; i < columnNameList_.Count; i++)
                {
                    if (i == 0)
                    {
                        where += " AND (";
                    }
                    else
                    {
                        where += " OR ";
                    }

                    where += columnNameList_[i] + valueList_[i].ToString();

                    if (i == columnNameList_.Count - 1)
                    {
                        where += ")";
                    }
                }
            }

            //(C101<>0)なら圧縮対象 C101<>0でないのは呼び出し先によって使われ方が異なる
            List<DB.SZAKYO1Row> dataList1 = new List<DB.SZAKYO1Row>((DB.SZAKYO1Row[])base.DataManager.T.Tables["SZAKYO1"].Select(where, "C101,C3,C4"));

            //SZAIRI1テーブルは圧縮対象外のため実際の財産データを取得 C1を元に検索する
            Dictionary<int, DB.SZAIRI1Row> dataDictionary = new Dictionary<int, DB.SZAIRI1Row>();
            if (dataList1.Count > 0)
            {
                for (int i = 0; i < dataList1.Count; i++)
                {
                    // Looks up the SZAIRI1 rows whose C1 equals the SZAKYO1 row's C2. If several
                    // rows share a C1, only the first one is kept.
                    var match_data_rows = (DB.SZAIRI1Row[])(base.DataManager.T as DB).SZAIRI1.Select("C1=" + dataList1[i]["C2"].ToString());

                    foreach (var row in match_data_rows)
                    {
                        if (!dataDictionary.ContainsKey(row.C1))
                            dataDictionary.Add(row.C1, row);
                    }
                }
            }

            List<DB.SZAIRI1Row> resultDataList = new List<DB.SZAIRI1Row>();
            //圧縮対象データをセットリストへセットする
            foreach (DB.SZAKYO1Row dataRow in dataList1)
            {
                // Produces exactly one entry per dataList1 row, using the blank row when there is
                // no match. The index-by-index pairing in the loop below depends on this
                // one-to-one order.
                if (dataDictionary.ContainsKey(dataRow.C2))
                    resultDataList.Add(dataDictionary[dataRow.C2]);
                else
                    resultDataList.Add(_SZAIRI1EmptyRow);
            }

            //未分割データをセットリストへセットする
            if (PrintAll || valueList_.Contains(-1))
            {
                // A value of -1 in the selection list asks for these rows even when not printing
                // everything. They are placed after position dataList1.Count, which is the point
                // the final loop starts reading from.
                resultDataList.AddRange((DB.SZAIRI1Row[])(base.DataManager.T as DB).SZAIRI1.Select(MIBUNKATSU_WHERE, "C2,C3"));
            }

            //resultDataList1：SZAIRI1用 resultDataList2：SZAKYO1用
            List<DB.SZAIRI1Row> resultDataList1 = new List<DB.SZAIRI1Row>();
            List<DB.SZAKYO1Row> resultDataList2 = new List<DB.SZAKYO1Row>();

            bool invokeEvent = base.DataManager.InvokeEvent;
            try
            {
                // Sets the shared blank row's C1 to 0 while the manager's InvokeEvent flag is off.
                // The finally block restores the flag's previous value even if the assignment
                // throws.
                base.DataManager.InvokeEvent = false;
                _SZAIRI1EmptyRow.C1 = 0;
            }
            finally
            {
                base.DataManager.InvokeEvent = invokeEvent;
            }

            // -100 marks "no previous row", so the first row never counts as a change of C101.
            int prevC101 = -100;// -100を初期値
            int count = 0;//出力件数

            DB.SZAKYO1Row dataRow1 = null;//要領
            //(ページ単位で)CZ101が違えばCZ101の差の行数埋める処理
            for (int i = 0; i < dataList1.Count; i++)//要領の数まで回して
            {
                dataRow1 = dataList1[i];

                //該当要領にだけ表示して違う番号の要領では表示しない
                if (prevC101 != -100 && prevC101 != dataRow1.C101)
                {
                    //余り行
                    if ((count % ROWNUM_PERPAGE) > 0)
                    {
                        // Pads the group just finished up to a multiple of 15, so each C101 group
                        // starts at the top of a page. A group of 17 rows gets 15 - 2 = 13 blank
                        // pairs, which makes 30 rows. MaxPageNo is later set to ceil(rows / 15),
                        // or 1 when there are no rows.
                        for (int j = 0; j < ROWNUM_PERPAGE - (count % ROWNUM_PERPAGE); j++)
                        {
                            resultDataList1.Add(_SZAIRI1EmptyRow);
                            resultDataList2.Add(_SZAKYO1EmptyRow);
                        }
                    }

                    // The count is per group, so the remainder above is measured within the
                    // current C101 group only.
                    count = 0;//カウントリセット
                }

                //財産の方
                resultDataList1.Add(resultDataList[i]);

                //要領の方
                resultDataList2.Add(dataRow1);

                prevC101 = dataRow1.C101;//過去番号入れとく・該当行と差を判定したいがテーブルを持ち回れないので保持

                count++;

                // The last group is padded here too, so the rows that follow always start on a
                // fresh page.
                if (i == dataList1.Count - 1)//要領最後の行？
                {
                    if (((count % ROWNUM_PERPAGE)) > 0)
                    {
                        //余り行を埋める
                        for (int j = 0; j < ROWNUM_PERPAGE - (count % ROWNUM_PERPAGE); j++)
                        {
                            resultDataList1.Add(_SZAIRI1EmptyRow);
                            resultDataList2.Add(_SZAKYO1EmptyRow);
                        }
                    }
                }
            }

            //未分割財産を出力する
            for (int i = dataList1.Count; i < resultDataList.Count; i++)
            {
                // These rows get blank SZAKYO1 partners and are not padded. Their last page may be
                // partly filled, and the ceiling in the page count still covers it.
                resultDataList1.Add(resultDataList[i]);
                resultDataList2.Add(_SZAKYO1EmptyRow);
            }

            //データセット
            drawPrin.DataRows = new DataRow[2][];
            //財産     
            drawPrin.DataRows[0] = resultDataList1.ToArray();
            //要領  
            drawPrin.DataRows[1] = resultDataList2.ToArray();

            //枚数設定
            ((DrawSZAIRI)this.drawClasses[0]).MaxPageNo = (resultDataList1.Count == 0) ? 1 : (resultDataList1.Count + PrintSZAIRI.ROWNUM_PERPAGE - 1) / PrintSZAIRI.ROWNUM_PERPAGE;
        }

        /// <summary>
        /// SZAIRI1の描画クラス
        /// </summary>
        private class DrawSZAIRI : SozokuDrawClass
        {
            /// <summary>
            /// Holds keys only when SetSelectedItems ran with a partial selection. An empty
            /// dictionary makes PRINT_PageNo print CurPageNo directly.
            /// </summary>
            public Dictionary<string, int> PageDictionary;

            /// <summary>
            /// Hooks the two callbacks into the base class events. Field output for this form
            /// passes through JyokenPrint and Zero.
            /// </summary>
            public DrawSZAIRI(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                onJudgeJyoken += new judgeJyoken(JyokenPrint);
                onJyokenZero += new JyokenZero(Zero);

                this.PageDictionary = new Dictionary<string, int>();
            }

            /// <summary>
            /// Adjusts one output field before it is printed. recno_ is used as an index into
            /// DataRows, so recno_ % 15 == 0 identifies the first row of a page.
            /// </summary>
            private void JyokenPrint(ref OutRecClass outrec_, DataManager dm_, int recno_)
            {
                switch (outrec_.FieldName.ToString())
                {
                    case "PRINT_PageNo":
                        //全てではない場合
                        if (this.PageDictionary.Count > 0)
                        {
                            int pageNo = 0;

                            // Looks at the SZAKYO1 row at the top of the current page. A nonzero
                            // C101 means a grouped page, which is looked up by its SZAKYO1 key;
                            // otherwise the page is one of the appended SZAIRI1 pages, which is
                            // looked up by C1. If no key is found, the text is left unchanged.
                            if ((int)DataRows[1][(this.CurPageNo - 1) * PrintSZAIRI.ROWNUM_PERPAGE]["C101"] != 0)
                            {
                                if (this.PageDictionary.TryGetValue("SZAKYO1_" + DataRows[1][(this.CurPageNo - 1) * PrintSZAIRI.ROWNUM_PERPAGE]["C101"].ToString() + "_" + DataRows[1][(this.CurPageNo - 1) * PrintSZAIRI.ROWNUM_PERPAGE]["C1"].ToString(), out pageNo))
                                {
                                    outrec_.Text[0] = pageNo.ToString();
                                }
                            }
                            else if (this.PageDictionary.TryGetValue("SZAIRI1_" + DataRows[0][(this.CurPageNo - 1) * PrintSZAIRI.ROWNUM_PERPAGE]["C1"].ToString(), out pageNo))
                            {
                                outrec_.Text[0] = pageNo.ToString();
                            }
                        }
                        else
                        {
                            outrec_.Text[0] = this.CurPageNo.ToString();
                        }
                        break;

                    case "SZAIRI_D_1_C2":
                        // Replaces the stored code "1" to "8" with its fixed label. Any other
                        // value prints as empty.
                        switch (outrec_.Text[0])
                        {
                            case "1":
                                outrec_.Text[0] = "土地";
                                break;
                            case "2":
                                outrec_.Text[0] = "家屋、構築物";
                                break;
                            case "3":
                                outrec_.Text[0] = "事業用財産"; 
                                break;
                            case "4":
                                outrec_.Text[0] = "有価証券";
                                break;
                            case "5":
                                outrec_.Text[0] = "現金預貯金等";
                                break;
                            case "6":
                                outrec_.Text[0] = "家庭用財産";
                                break;
                            case "7":
                                outrec_.Text[0] = "その他の財産";
                                break;
                            case "8":
                                outrec_.Text[0] = "代償財産";
                                break;
                            default:
                                outrec_.Text[0] = string.Empty;
                                break;
                        }
                        break;
                    case "SZAIRI_D_1_C171":
                    case "SZAIRI_D_1_C172":
                        // Both fields are hidden unless C171 and C172 are both nonzero. Otherwise
                        // Jyoken.個別判定要素 selects a fixed separator or label, and any other nonempty
                        // text is reformatted by StringWariai.
                        if (SozokuUtility.StringToDecimal(DataRows[0][recno_]["C171"].ToString()) == 0 || SozokuUtility.StringToDecimal(DataRows[0][recno_]["C172"].ToString()) == 0)
                        {
                            outrec_.IsPrint = false;
                        }
                        else
                        {
                            if (outrec_.Jyoken.個別判定要素 == "／")
                                outrec_.Text[0] = "／";
                            else if (outrec_.Jyoken.個別判定要素 == "持分")
                                outrec_.Text[0] = "（持分）";
                            else if (outrec_.Text[0] != string.Empty)
                                outrec_.Text[0] = SozokuUtility.StringWariai(outrec_.Text[0]);
                        }
                        break;
                    case "SZAIRI_D_1_C122":            
                        // The length check comes first so that recno_ never indexes past
                        // DataRows[0]. The "×" variant additionally needs C123 to be nonzero.
                        if (DataRows[0].Length <= recno_ || SozokuUtility.StringToDecimal(DataRows[0][recno_]["C122"].ToString()) == 0)
                        {
                            outrec_.IsPrint = false;
                        }
                        else if (outrec_.Jyoken.個別判定要素 == "×")
                        {
                            if (DataRows[0].Length <= recno_)
                                outrec_.IsPrint = false;
                            else if (SozokuUtility.StringToDecimal(DataRows[0][recno_]["C122"].ToString()) == 0 || SozokuUtility.StringToDecimal(DataRows[0][recno_]["C123"].ToString()) == 0)
                                outrec_.IsPrint = false;
                        }
                        else if (outrec_.Text[0] != string.Empty)
                        {
                            outrec_.Text[0] = SozokuUtility.StringWariai(outrec_.Text[0]);
                        }
                        break;
                    case "SZAIRI_D_1_C123":
                        // The value is hidden when it is zero. Otherwise nonempty text is
                        // reformatted by StringWariai.
                        if (SozokuUtility.StringToDecimal(outrec_.Text[0]) == 0)
                        {
                            outrec_.IsPrint = false;
                        }
                        else if (outrec_.Text[0] != string.Empty)
                        {
                            outrec_.Text[0] = SozokuUtility.StringWariai(outrec_.Text[0]);
                        }
                        break;
                    case "SZAIRI_D_1_C118":
                    case "SZAIRI_D_1_C120":
                        // Only nonzero, nonempty text is reformatted. This overload also receives
                        // the output record by reference.
                        if (SozokuUtility.StringToDecimal(outrec_.Text[0]) != 0 && outrec_.Text[0] != string.Empty)
                        {
                            outrec_.Text[0] = SozokuUtility.StringWariai(outrec_.Text[0], false, ref outrec_);
                        }
                        break;
                    case "SZAKYO_D_2_C101":
                    case "SZAKYO_D_2_C111":
                        // The group-level values print once, on the first row of each page.
                        if (recno_ % ROWNUM_PERPAGE != 0)
                        {
                            outrec_.IsPrint = false;
                        }
                        break;
                    case "PRINT_Mibunkatsu":
                        // The label prints only on the first row of a page whose SZAKYO1 row has
                        // C101 = 0, which marks the pages of appended SZAIRI1 rows.
                        if (recno_ % ROWNUM_PERPAGE != 0 || (int)DataRows[1][recno_]["C101"] != 0)
                        {
                            outrec_.IsPrint = false;
                        }
                        else
                        {
                            outrec_.Text[0] = "未分割財産";
                        }
                        break;
                    case "SZAIRI_D_1_C213":
                        // This field is suppressed on rows that belong to a C101 group.
                        if ((int)DataRows[1][recno_]["C101"] != 0)
                        {
                            outrec_.IsPrint = false;
                        }
                        break;
                    case "PRINT_GokeiKingaku":
                    case "PRINT_GokeiKagaku":

                        decimal totalKingaku = 0;

                        var isMibunkatsu = false;
                        // A total is computed only on the last page, or when the C102 of the first
                        // row on this page differs from that on the next page. On other pages the
                        // total stays 0, and the "#,###" format prints 0 as an empty string.
                        if (CurPageNo == MaxPageNo || ((int)DataRows[1][(this.CurPageNo - 1) * PrintSZAIRI.ROWNUM_PERPAGE]["C102"] != (int)DataRows[1][(this.CurPageNo * PrintSZAIRI.ROWNUM_PERPAGE)]["C102"]))
                        {
                            isMibunkatsu = true;
                        }

                        var key = (int)DataRows[1][(this.CurPageNo - 1) * PrintSZAIRI.ROWNUM_PERPAGE]["C102"];
                        if (isMibunkatsu)
                        {         
                            if (outrec_.FieldName.ToString() == "PRINT_GokeiKingaku")
                            {
                                if (key > 0)
                                {
                                    // For a positive key, this sums C220 over every SZAIRI1 row in
                                    // DataRows[0] whose C1 matches the C2 of an SZAKYO1 row with
                                    // the same C102. Only the first match for each SZAKYO1 row is
                                    // counted.
                                    for (int j = 0; j < DataRows[1].Length; j++)
                                    {
                                        var saigai1 = (DB.SZAKYO1Row)DataRows[1][j];
                                        if (key == saigai1.C102)
                                        {
                                            foreach (var row in (DB.SZAIRI1Row[])DataRows[0])
                                            {
                                                if (row.C1 == saigai1.C2)
                                                {
                                                    totalKingaku += row.C220;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // With key 0 or below, the sum is taken over the whole SZAIRI1
                                    // table using the same filter that chose the appended rows.
                                    var backObj =
                                            DataManager.T.Tables["SZAIRI1"].Compute("SUM(C220)", MIBUNKATSU_WHERE);

                                    // Compute returns DBNull when no rows match. The type check
                                    // turns that case into 0 instead of failing the cast.
                                    totalKingaku += (backObj.GetType() == typeof(decimal)) ? (decimal)backObj : 0;
                                }
                            }
                            else if (outrec_.FieldName.ToString() == "PRINT_GokeiKagaku")
                            {
                                object backObj = null;

                                if (key > 0)
                                {
                                    // This total is read from the full SZAKYO1 table by C102, so
                                    // it does not depend on which rows were selected.
                                    backObj =
                                        DataManager.T.Tables["SZAKYO1"].Compute("SUM(C219)", "C102=" + key);
                                }
                                else
                                {
                                    backObj =
                                        DataManager.T.Tables["SZAIRI1"].Compute("SUM(C213)", MIBUNKATSU_WHERE);
                                }

                                totalKingaku += (backObj.GetType() == typeof(decimal)) ? (decimal)backObj : 0;
                            }
                        }
                        outrec_.Text[0] = totalKingaku.ToString("#,###");
                        break;
                    default:
                        break;
                }
            }

            /// <summary>
            /// For SZAIRI_D_1_C220, returns false when IsEmptyRow reports the row as empty across
            /// C1, C2, C3, C103 and C104. Every other field and row returns true.
            /// </summary>
            private bool Zero(FieldNameClass fieldname_, DataManager dm_, int recno_)
            {
                if (fieldname_.ToString() == "SZAIRI_D_1_C220")
                {
                    if (PrintSozokuCommonCls.IsEmptyRow(DataRows[0][recno_], DataManager.T.Tables["SZAIRI1"], new string[] { "C1", "C2", "C3", "C103", "C104" }))
                        return false;
                }
                return true;
            }
        }
    }
}
