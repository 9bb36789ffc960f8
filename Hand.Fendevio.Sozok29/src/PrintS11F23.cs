/*
 * Builds the print rows for the second-quarter list and sets its page count. SetSelectedItems
 * first calls MakeDataTable, which makes empty copies of the S11F231 and S11F232 tables. It then
 * calls an IsSetRow_S11F232 overload, which pairs one header row per page with two detail rows per
 * page and adds up the pages by ref. The draw class then prints these rows: OnDataManager points
 * fixed-value fields at the current page's header row, and Exec_judgeJyoken shortens listed texts
 * and extends the C10 field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.Sozok29.Print;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 第２四半期用リストの印刷クラス
    /// </summary>
    class PrintS11F23 : SozokuPrintClass
    {
        #region 定数
        /// <summary>
        /// 第２四半期用リスト合計欄印刷時のリストの1ページあたり出力件数
        /// </summary>
        private const int PAGE_S11F232 = 2;
        #endregion

        /// <summary>
        /// 第２四半期用リスト印刷用データテーブル
        /// </summary>
        DataTable _DataTableS11F231;
        /// <summary>
        /// 第２四半期用リスト印刷合計欄データテーブル
        /// </summary>
        DataTable _DataTableS11F232;

        /// <summary>
        /// 印刷クラスS11F23
        /// </summary>
        /// <param name="id_">呼出し元画面のＩＤ</param>
        /// <param name="dm_"></param>
        public PrintS11F23(string id_, DataManager dm_): base(id_, dm_)
        {
            // Registers the draw class that receives the rows built by IsSetRow_S11F232 and prints
            // them with the SozokPrn29.dll layout.
            drawClasses.Add(new DrawS11F23(id_, "SozokPrn29.dll", dm_));
            DBID = "S11F231";
        }

        /// <summary>
        /// 印刷候補データテーブル生成
        /// </summary>
        protected override void MakeDataTable()
        {
            // Any failure, such as a missing table, is swallowed and leaves both fields as they
            // were before the call.
            try
            {
                // Copy brings the S11F231 schema along with its rows, and the Rows.Clear that
                // follows leaves an empty table. Its NewRow then gives print rows with the same
                // columns without adding anything to the DataManager tables. S11F232 is handled
                // the same way below.
                this._DataTableS11F231 = DataManager.T.Tables["S11F231"].Copy();
                this._DataTableS11F231.Rows.Clear();
                this._DataTableS11F232 = DataManager.T.Tables["S11F232"].Copy();
                this._DataTableS11F232.Rows.Clear();
            }
            catch { }
        }

        /// <summary>
        /// 全件を印刷対象とする処理
        /// </summary>
        public override void SetSelectedItems()
        {
            // MaxPage starts at zero and is raised by ref inside IsSetRow_S11F232, which returns
            // the header and detail arrays in the same call.
            int MaxPage = 0;

            try
            {
                // This must run before the builders, because they create every print row with
                // NewRow on the tables made here.
                this.MakeDataTable();       //印刷データテーブル生成
                foreach (SozokuDrawClass dc in drawClasses)
                {
                    dc.DataRows = IsSetRow_S11F232(ref MaxPage);   //ヘッダー部に出力対象データを設定
                    // The page count summed by the builder tells the draw class how many pages to
                    // print.
                    dc.SetMaxPageNo(MaxPage);           //詳細の出力リスト数に印刷最大ページ数を設定
                }
            }
            catch { }
        }

        /// <summary>
        /// 条件を印刷対象とする処理
        /// </summary>
        /// <param name="columnName_"></param>
        /// <param name="value_"></param>
        public override void SetSelectedItems(string columnName_, int value_)
        {
            int MaxPage = 0;

            try
            {
                this.MakeDataTable();
                foreach (SozokuDrawClass dc in drawClasses)
                {
                    // Only value_ is used, as the C1 key of the one list entry to print;
                    // columnName_ plays no part.
                    dc.DataRows = IsSetRow_S11F232(ref MaxPage, value_);
                    dc.SetMaxPageNo(MaxPage);
                }
            }
            catch { }
        }

        /// <summary>
        /// 印刷時の設定による第２四半期用リストの印刷ページ制御①
        /// </summary>
        /// <param name="MaxPage_">第２四半期用リストの印刷ページ数</param>
        /// <returns>印刷対象レコード</returns>
        private DataRow[][] IsSetRow_S11F232(ref int MaxPage_)
        {
            // Builds two parallel arrays. RowsArray[0] gets one header row per printed page and
            // RowsArray[1] gets two detail rows per page, so page n uses header n-1 and detail
            // rows 2(n-1) and 2(n-1)+1.
            DB.SELECT1Row selRow;
            DB.S11F231Row rowS11F231;   //メイン行
            DataRow[] drS11F232;        //子行
            DataRow[][] RowsArray = new DataRow[2][];  //列挙した印刷対象行を格納して返すリスト
            int PageNumber = 0;         //1明細あたり印刷ページ数
            // S231cnt and S232cnt are the next free slot in each array and keep counting across
            // list entries.
            int S231cnt = 0;
            int S232cnt = 0;
            // The current InvokeEvent setting is saved so that finally can restore it after events
            // are switched off for the build.
            bool sfe = base.DataManager.InvokeEvent;

            try
            {
                // Entries come from SELECT1 rows with C1=2, taken in C2 order. C233 of each entry
                // is the key of its S11F231 row and of its S11F232 child rows.
                base.DataManager.InvokeEvent = false;
                //印刷対象リスト
                foreach (DataRow dr in base.DataManager.T.Tables["SELECT1"].Select("C1=2", "C2"))
                {
                    //会社情報の[代表者の属性]による印刷対象判定
                    selRow = dr as DB.SELECT1Row;
                    // A null result means the list row is skipped in both arrays and in MaxPage_,
                    // so the header and detail pages stay aligned.
                    rowS11F231 = CalculateCommon.IsS11F231Row(DataManager, selRow.C233);
                    if (rowS11F231 == null)
                    {
                        continue;
                    }
                    //子行
                    drS11F232 = DataManager.T.Tables["S11F232"].Select("C1=" + selRow.C233.ToString() + " AND F1=true", "C2");

                    // PageNumber comes from PageHantei with PAGE_S11F232 and the child row count.
                    // It is the number of pages this entry adds, so the header array, the detail
                    // array and MaxPage_ all grow by it.
                    PageNumber = PrintSozokuCommonCls.PageHantei(PAGE_S11F232, drS11F232.Length);

                    if (RowsArray[0] == null)
                    {
                        RowsArray[0] = new DataRow[PageNumber];
                    }
                    else
                    {
                        // The receiver is read before the argument runs, so the old array is
                        // copied into the start of a new array that is PageNumber slots longer,
                        // and the new array then replaces it. Existing rows keep their positions.
                        RowsArray[0].CopyTo(RowsArray[0] = new DataRow[RowsArray[0].Length + PageNumber], 0);
                    }
                    for (int x = 0; x < PageNumber; x++)
                    {
                        // The first page of an entry gets every header column; continuation pages
                        // get only C10 and C11, so the other header fields print blank there.
                        if (x == 0)
                        {
                            RowsArray[0][S231cnt] = this._DataTableS11F231.NewRow();
                            // ItemArray is assigned from a copy of the source values, so the print
                            // row holds the same data without being added to any table.
                            RowsArray[0][S231cnt].ItemArray = (object[])rowS11F231.ItemArray.Clone();
                        }
                        else
                        {
                            RowsArray[0][S231cnt] = this._DataTableS11F231.NewRow();
                            RowsArray[0][S231cnt]["C10"] = rowS11F231.C10;
                            RowsArray[0][S231cnt]["C11"] = rowS11F231.C11;
                        }
                        S231cnt++;
                    }
                    if (RowsArray[1] == null)
                    {
                        RowsArray[1] = new DataRow[PageNumber * 2];
                    }
                    else
                    {
                        // Grows the detail array in the same way, by two slots for each page of
                        // the entry.
                        RowsArray[1].CopyTo(RowsArray[1] = new DataRow[RowsArray[1].Length + (PageNumber * 2)], 0);
                    }

                    // Real child rows fill the first slots and blank rows pad the rest out to
                    // whole pages. For example, with PageNumber 2 and three child rows, slots 0 to
                    // 2 hold copies and slot 3 is blank. Child rows beyond PageNumber * 2 are not
                    // copied.
                    for (int x = 0; x < PageNumber * 2; x++)
                    {//ctr=出力行位置
                        if (drS11F232.Length > x)
                        {
                            RowsArray[1][S232cnt] = this._DataTableS11F232.NewRow();
                            RowsArray[1][S232cnt].ItemArray = (object[])drS11F232[x].ItemArray.Clone();
                        }
                        else
                        {
                            RowsArray[1][S232cnt] = this._DataTableS11F232.NewRow();
                        }
                        S232cnt++;
                    }
                    // MaxPage_ grows by the pages of this entry only; entries skipped for a
                    // missing header add nothing.
                    MaxPage_ += PageNumber;

                }
                // When no SELECT1 entry qualifies, both arrays become empty rather than null, so
                // callers can read Length.
                if (RowsArray[0] == null)
                {
                    RowsArray[0] = new DataRow[0];
                }
                if (RowsArray[1] == null)
                {
                    RowsArray[1] = new DataRow[0];
                }
                // At least one page is reported, even when there is no data.
                MaxPage_ = (MaxPage_ == 0) ? 1 : MaxPage_;
            }
            catch { }
            finally
            {
                // Restores the saved event setting even when the build stopped on a swallowed
                // exception.
                base.DataManager.InvokeEvent = sfe;
            }
            return RowsArray;
        }

        /// <summary>
        /// 印刷時の設定による第２四半期用リストの印刷ページ制御②
        /// </summary>
        /// <param name="MaxPage_">第２四半期用リストの印刷ページ数</param>
        /// <param name="Key_">第２四半期リストのキー</param>
        /// <returns>印刷対象レコード</returns>
        private DataRow[][] IsSetRow_S11F232(ref int MaxPage_, int Key_)
        {
            // Uses the same layout as the list-wide overload, but only for the entry whose key is
            // Key_, and starts from empty arrays.
            DB.S11F231Row rowS11F231;   //メイン行
            DataRow[] drS11F232;        //子行
            DataRow[][] RowsArray = new DataRow[2][];  //列挙した印刷対象行を格納して返すリスト
            int PageNumber = 0;                 //1明細あたり印刷ページ数
            int S231cnt = 0;
            int S232cnt = 0;
            bool sfe = base.DataManager.InvokeEvent;

            try
            {
                base.DataManager.InvokeEvent = false;
                // Header rows are added only when an S11F231 row exists for the key. The detail
                // rows and the page count below are added in either case.
                rowS11F231 = CalculateCommon.IsS11F231Row(DataManager, Key_);
                // Child rows are the S11F232 rows with C1 equal to the key and F1 true, in C2
                // order.
                drS11F232 = DataManager.T.Tables["S11F232"].Select("C1=" + Key_.ToString() + " AND F1=true", "C2");

                PageNumber = PrintSozokuCommonCls.PageHantei(PAGE_S11F232, drS11F232.Length);

                if (rowS11F231 != null)
                {
                    if (RowsArray[0] == null)
                    {
                        RowsArray[0] = new DataRow[PageNumber];
                    }
                    else
                    {
                        RowsArray[0].CopyTo(RowsArray[0] = new DataRow[RowsArray[0].Length + PageNumber], 0);
                    }
                    for (int x = 0; x < PageNumber; x++)
                    {
                        if (x == 0)
                        {
                            RowsArray[0][S231cnt] = _DataTableS11F231.NewRow();
                            RowsArray[0][S231cnt].ItemArray = (object[])rowS11F231.ItemArray.Clone();
                        }
                        else
                        {
                            RowsArray[0][S231cnt] = _DataTableS11F231.NewRow();
                            RowsArray[0][S231cnt]["C10"] = rowS11F231.C10;
                            RowsArray[0][S231cnt]["C11"] = rowS11F231.C11;
                        }
                        S231cnt++;
                    }
                }

                if (RowsArray[1] == null)
                {
                    RowsArray[1] = new DataRow[PageNumber * 2];
                }
                else
                {
                    RowsArray[1].CopyTo(RowsArray[1] = new DataRow[RowsArray[1].Length + (PageNumber * 2)], 0);
                }

                for (int x = 0; x < PageNumber * 2; x++)
                {//ctr=出力行位置
                    if (drS11F232.Length > x)
                    {
                        RowsArray[1][S232cnt] = _DataTableS11F232.NewRow();
                        RowsArray[1][S232cnt].ItemArray = (object[])drS11F232[x].ItemArray.Clone();
                    }
                    else
                    {
                        RowsArray[1][S232cnt] = _DataTableS11F232.NewRow();
                    }
                    S232cnt++;
                }
                MaxPage_ += PageNumber;
            }
            catch { }
            finally
            {
                base.DataManager.InvokeEvent = sfe;
            }
            return RowsArray;
        }

        /// <summary>
        /// 印刷：第２四半期用
        /// </summary>
        private class DrawS11F23 : SozokuDrawClass
        {
            /// <summary>
            /// 印刷：第２四半期用
            /// </summary>
            /// <param name="id_"></param>
            /// <param name="printdll_"></param>
            /// <param name="dm_"></param>
            public DrawS11F23(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                // Exec_judgeJyoken is hooked to onJudgeJyoken so the base draw class can send
                // output fields through it.
                onJudgeJyoken += new DrawClass.judgeJyoken(Exec_judgeJyoken);
            }

            /// <summary>
            /// データマネージャーから引いた値が１枚目の場合は、データをクリアして出力する。
            /// ２枚目以降の場合は、２枚目のデータを出力する。
            /// </summary>
            public override void OnDataManager(ref OutRecClass outrec_, int recno_)
            {
                // With more than one page, fixed-value fields whose 要素１ is "1" are read with
                // record CurPageNo - 1 instead of recno_. This matches the one-header-row-per-page
                // layout of DataRows[0]; on page 3, for example, record 2 is read.
                if (MaxPageNo != 1
                    && outrec_.FieldName._データ種類 == DataKind._固定値
                    && outrec_.FieldName.要素１ == "1")
                {
                    base.OnDataManager(ref outrec_, CurPageNo - 1);
                }
                else
                {
                    base.OnDataManager(ref outrec_, recno_);
                }
            }

            private void Exec_judgeJyoken(ref OutRecClass outrec_, DataManager dm_, int recno_)
            {
                // Any exception, such as a failed cast, is swallowed so the field prints with
                // whatever text it already has.
                try
                {
                    string sFieldName = outrec_.FieldName.ToString(); //フィールド名
                    switch (sFieldName)
                    {
                        //文字列省略表示対象
                        case "S11F23_D_1_C12":
                        case "S11F23_D_1_C21":
                        case "S11F23_D_1_C22":
                        case "S11F23_D_1_C24":
                        case "S11F23_D_1_C25":
                        case "S11F23_D_1_C26":
                        case "S11F23_D_1_C27":
                        case "S11F23_D_2_C21":
                        case "S11F23_D_2_C22":
                        case "S11F23_D_2_C24":
                        case "S11F23_D_2_C25":
                        case "S11F23_D_2_C26":
                        case "S11F23_D_2_C27":
                        case "S11F23_D_2_C41":
                        case "S11F23_D_2_C42":
                        case "S11F23_D_2_C43":
                        case "S11F23_D_2_C44":
                        case "S11F23_D_2_C46":
                        case "S11F23_D_2_C61":
                        case "S11F23_D_2_C62":
                        case "S11F23_D_2_C64":
                        case "S11F23_D_2_C65":
                        case "S11F23_D_2_C66":
                        case "S11F23_D_2_C67":

                            // The listed detail fields are cut by StringCut with 15 and false.
                            // outrec_ goes by ref, so StringCut may change the field record too.
                            outrec_.Text[0] = SozokuUtility.StringCut(outrec_.Text[0], 15, false, ref outrec_);
                            break;
                        // The C10 field gets C11 of the current page's header row appended to its
                        // text, and CurPageNo - 1 picks that row in DataRows[0].
                        case "S11F23_D_1_C10":
                        //後続入力履歴の合計額(第２四半期提出用)
                            outrec_.Text[0] += ((DB.S11F231Row)base.DataRows[0][CurPageNo - 1]).C11;
                            break;
                    }
                }
                catch { }
            }
        }
    }
}
