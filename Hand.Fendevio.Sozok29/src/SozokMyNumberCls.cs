/*
 * Keeps the people in KSOZK11 (two person slots per row), KZYUZO1 and S010F12 linked to the
 * NUMBER1 ID table in D.CipherD through a local ID and a cloud ID, and builds the WSOZO1 table
 * used for display and upload. An upload runs MakeTempDB to merge people by local ID into WSOZO1,
 * then copies rows with a valid birth date into D.LinkD.mynumberT.mynumber. A download queues the
 * cloud IDs of one screen in that same table. SetMyNumberKey builds a name-merged WSOZO1 view with
 * link states A to E, and the name-search helpers copy keys between people with the same name.
 * Most methods save D.InvokeEvent, switch it off while editing and restore it in finally.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.FendevioCipher;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// Links the people on the return (deceased, successor heirs, heirs list, bequest recipients)
    /// to local and cloud personal-ID keys. Each source row holds a local ID in C100 (C1100 for
    /// successors) and a cloud ID in C200 (C1200 for successors). Every method swallows exceptions,
    /// so a failure part-way leaves the rows edited so far in place.
    /// </summary>
    public class SozokMyNumberCls
    {
        /// <summary>
        /// マイナンバーIDの紐づけ状態
        /// </summary>
        public enum MYNUBERKEYTYPE : int
        {
            /// <summary>
            /// Link state of a row's local and cloud IDs. Only some values are tested: the setters
            /// use 5, 6 and 7, and the search uses 2, 3 and 5, with everything else treated as "has
            /// a cloud ID".
            /// </summary>
            None = 0,
            /// <summary>
            /// IsLocalCloudKeySettingHantei returns this value, 3, 4, 5 or None; it never produces
            /// 2, 6 or 7, which appear only as search or setter conditions.
            /// </summary>
            ローカルクラウド両方有 = 1,
            ローカルクラウドどちらか有 = 2,
            ローカル有 = 3,
            クラウド有 = 4,
            ローカルクラウド両方無 = 5,
            /// <summary>
            /// In the setters this type adds a test for an empty local-ID column, so only rows that
            /// have no local ID yet receive the new key.
            /// </summary>
            ローカル無 = 6,
            クラウド無 = 7,
        }

        /// <summary>
        /// 注意IDリスト作成
        /// </summary>
        /// <param name="cautionIDList_">Out　注意IDリスト</param>
        public static void CationIDListSet(ref List<string> cautionIDList_)
        {
            // List.Add accepts duplicates, so calling this twice repeats every entry.
            cautionIDList_.Add("TEZ000"); //手数料
            cautionIDList_.Add("TEZ020"); //手数料
            // Together with TEZ000, these six screen IDs are the ones MakeCloudDownLoad handles,
            // apart from its extra S01001 and S010S1 cases.
            cautionIDList_.Add("S010F1"); //相続人
            cautionIDList_.Add("S01000"); //承継相続人
            cautionIDList_.Add("S010S0"); //受贈者追加
            cautionIDList_.Add("KSA010"); //受遺者
        }

        /// <summary>
        /// マイナンバーID納品リスト作成
        /// </summary>
        /// <param name="MynumberIDList_">Out　マイナンバーID納品リスト</param>
        public static void MynumberIDListSet(Dictionary<string, string[]> MynumberIDList_)
        {
            // Dictionary.Add throws on a duplicate key. A repeat call is swallowed and stops at
            // the first entry that already exists.
            try
            {
                // Each key is one of the four field names that SearchSameNameKey and both
                // SearchSameNameKeySetting overloads recognise; each value starts as a two-slot
                // array of empty strings for the caller to fill.
                MynumberIDList_.Add("KSOZK1_D_1_C11", new string[] { string.Empty, string.Empty });
                MynumberIDList_.Add("KSOZK1_D_1_C1014", new string[] { string.Empty, string.Empty });
                MynumberIDList_.Add("KZYUZO_D_1_C17", new string[] { string.Empty, string.Empty });
                MynumberIDList_.Add("S010F1_D_2_C108", new string[] { string.Empty, string.Empty });
            }
            catch
            {
            }
        }

        /// <summary>
        /// 変更チェックリスト作成
        /// </summary>
        /// <param name="ModificationCheckListLocal_">Out　変更チェックリスト</param>
        public static void ModificationCheckListLocalSet(Dictionary<string, string> ModificationCheckListLocal_)
        {
        }

        /// <summary>
        /// マイナンバーIDリスト作成
        /// </summary>
        /// <param name="MynumberIDListCloud_">Out　マイナンバーIDリスト</param>
        public static void MynumberIDListCloudSet(Dictionary<string, string> MynumberIDListCloud_)
        {
        }

        /// <summary>
        /// アップロード・ダウンロード用のマイナンバーデータを作成する
        /// </summary>
        /// <param name="mode_">モード</param>
        /// <param name="menutype_">メニュータイプ</param>
        /// <param name="D">DataManager</param>
        /// <param name="id_">画面ID</param>
        /// <param name="title_">画面タイトル</param>
        /// <param name="rangeItems_">範囲項目</param>
        /// <param name="rowIndex_">行番号</param>
        /// <returns>正常終了：true、年号エラーがあればfalse</returns>
        public static bool MakeXmlData(modeType mode_, menuType menutype_, DataManager D, string id_, string title_, bool[] rangeItems_, int rowIndex_)
        {
            // Only the upload branch sets this flag, so a download, or any mode other than Upload
            // and Download, leaves it false and the method returns true.
            bool AuthorityErrFlag = false;

            try
            {
                // The mode decides the direction: Upload fills the cloud upload table from WSOZO1,
                // and Download queues cloud IDs for the screen given by id_.
                if (mode_ == modeType.Upload)
                {
                    // The upload is treated as "before first cloud sync" only on this menu, when
                    // the cloud flag is 0 and a data ID exists. In that case unlinked IDs from the
                    // ID table are included.
                    AuthorityErrFlag = MakeCloudUpdata(D, menutype_ == menuType.ChromaDisplay && D.CipherD["X_Cloud"].I == 0 && D["X_DataID"].S != string.Empty);
                }
                else if (mode_ == modeType.Download)
                {
                    // On this menu the download step is skipped and false is returned.
                    if (menutype_ == menuType.ChromaDisplay)
                    {
                        return false;
                    }

                    // The true or false from MakeCloudDownLoad is not kept, so after a download
                    // this method returns true even when that helper stopped part-way.
                    MakeCloudDownLoad(D, id_, title_, rangeItems_);
                }
            }
            catch
            {
            }

            // False only when the upload found rows with an invalid birth date. A failure part-way
            // returns whatever flag had been set so far.
            return !AuthorityErrFlag;
        }

        /// <summary>
        /// クラウドIDをデータに戻す
        /// </summary>
        /// <param name="menutype_">メニュータイプ</param>
        /// <param name="D">DataManager</param>
        public static void SetReturnCloudId(menuType menutype_, DataManager D)
        {
            // The caller's event setting is kept so finally can put it back after the edits below
            // have been made with events off.
            bool oldInvokeEvent = D.InvokeEvent;
            bool IsNumberEmpty = true;
            // value_ is reused for every lookup; TryGetValue overwrites it each time and sets it
            // to null on a miss, and nothing is written in that case.
            string[] value_ = null;

            DB.KSOZK11Row KSOZK11row = null;
            DB.KZYUZO1Row KZYUZO1row = null;
            DB.S010F12Row S010F12row = null;

            try
            {
                D.InvokeEvent = false;

                // Emptiness is checked before any edits, so the branch below depends on the
                // table's state when the method was entered.
                if (menutype_ == menuType.ChromaDisplay && D.CipherD["X_Cloud"].I == 0 && D.CipherD.T.Tables["NUMBER1"] != null)
                {
                    IsNumberEmpty = D.CipherD.T.Tables["NUMBER1"].Rows.Count <= 0;
                }

                //故人情報
                foreach (System.Data.DataRow dr in D.T.Tables["KSOZK11"].Select("C1<>0 AND (C100<>'' OR C1100<>'')", "C1"))
                {
                    KSOZK11row = dr as DB.KSOZK11Row;

                    // myHash is looked up by local ID here. Element 0 of the value is written back
                    // as the cloud ID.
                    if (KSOZK11row.C100 != string.Empty && D.myHash.TryGetValue(KSOZK11row.C100, out value_))
                    {
                        KSOZK11row.C200 = value_[0];
                    }

                    // The successor slot is looked up on its own with C1100 as key and written to
                    // C1200, so one row can get a cloud ID in either slot, in both or in neither.
                    if (KSOZK11row.C1100 != string.Empty && D.myHash.TryGetValue(KSOZK11row.C1100, out value_))
                    {
                        KSOZK11row.C1200 = value_[0];
                    }
                }

                //受遺者情報
                foreach (System.Data.DataRow dr in D.T.Tables["KZYUZO1"].Select("C100<>''", "C1"))
                {
                    KZYUZO1row = dr as DB.KZYUZO1Row;

                    // The Select filter already drops rows with an empty C100, so this lookup
                    // needs no emptiness test, unlike the two-slot deceased loop.
                    if (D.myHash.TryGetValue(KZYUZO1row.C100, out value_))
                    {
                        KZYUZO1row.C200 = value_[0];
                    }
                }

                //相続人情報
                foreach (System.Data.DataRow dr in D.T.Tables["S010F12"].Select("C100<>''", "VIEWIDX"))
                {
                    S010F12row = dr as DB.S010F12Row;

                    // Heir-list rows are read in VIEWIDX order rather than C1; the order does not
                    // change the result because each row is written independently.
                    if (D.myHash.TryGetValue(S010F12row.C100, out value_))
                    {
                        S010F12row.C200 = value_[0];
                    }
                }

                //クラウド未同期のときのみマイナンバーテーブルを更新する
                if (menutype_ != menuType.ChromaDisplay || D.CipherD["X_Cloud"].I != 0)
                {
                    return;
                }

                // By this point the person rows are already updated; a missing NUMBER1 table only
                // skips the ID-table refresh.
                if (D.CipherD.T.Tables["NUMBER1"] == null)
                {
                    return;
                }

                // An empty ID table is filled from myHash with just the local and cloud IDs.
                if (IsNumberEmpty)
                {
                    foreach (KeyValuePair<string, string[]> pair in D.myHash)
                    {
                        // Only the two ID columns are filled. Every other column of the new row
                        // keeps the table default, and no VIEWIDX is assigned here.
                        DataRow newRow = D.CipherD.T.Tables["NUMBER1"].NewRow();
                        newRow.BeginEdit();
                        newRow["mynumber_id"] = pair.Key;
                        newRow["mynumber_id_cloud"] = pair.Value[0];
                        newRow.EndEdit();

                        // One row is added per myHash entry, in the dictionary's enumeration
                        // order, unless an exception stops the loop.
                        D.CipherD.T.Tables["NUMBER1"].Rows.Add(newRow);
                    }
                }
                else
                {
                    // A non-empty table is updated in place: no rows are added or removed, so
                    // local IDs in myHash that NUMBER1 lacks are not inserted by this branch.
                    foreach (DataRow numberRow in D.CipherD.T.Tables["NUMBER1"].Rows)
                    {
                        numberRow.BeginEdit();

                        // Every column is visited, and the switch below decides for each one
                        // whether to keep it, refresh it or clear it.
                        foreach (DataColumn column in numberRow.Table.Columns)
                        {
                            switch (column.ColumnName)
                            {
                                // Display order, name and local ID are kept. Only the cloud ID is
                                // refreshed, and only when myHash knows the local ID.
                                case "VIEWIDX":
                                case "name":
                                case "mynumber_id":
                                    continue;

                                case "mynumber_id_cloud":
                                    // The key is the row's own mynumber_id, which this loop never
                                    // changes, so the lookup is the same whichever column comes
                                    // first.
                                    if (D.myHash.TryGetValue(numberRow["mynumber_id"].ToString(), out value_))
                                    {
                                        numberRow[column.ColumnName] = value_[0];
                                    }
                                    continue;
                            }

                            //その他の項目はクリアする
                            try
                            {
                                // String columns such as mynumber and deletedate become empty.
                                // Other columns are given 0; a column type that cannot take 0
                                // throws, and the catch below skips just that column.
                                if (column.DataType == typeof(string))
                                {
                                    numberRow[column.ColumnName] = "";
                                }
                                else
                                {
                                    numberRow[column.ColumnName] = 0;
                                }
                            }
                            catch
                            {
                            }
                        }

                        // EndEdit commits all column changes of this row together, after every
                        // column has been handled.
                        numberRow.EndEdit();
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // The caller's event setting is restored on every exit path, including the early
                // returns above.
                D.InvokeEvent = oldInvokeEvent;
            }
        }

        /// <summary>
        /// マイナンバーデータのクラウドIDをデータに設定する
        /// </summary>
        /// <param name="menutype_">メニュータイプ</param>
        /// <param name="D">DataManager</param>
        public static void SetCloudIdFromMyNumberDataToLambda(menuType menutype_, DataManager D)
        {
            // Saved before the try so the finally block can restore the exact value the caller
            // had.
            bool oldInvokeEvent = D.InvokeEvent;

            DataRow numberRow = null;

            DB.KSOZK11Row KSOZK11row = null;
            DB.KZYUZO1Row KZYUZO1row = null;
            DB.S010F12Row S010F12row = null;

            try
            {
                D.InvokeEvent = false;

                //故人情報
                foreach (System.Data.DataRow dr in D.T.Tables["KSOZK11"].Select("C1<>0 AND (C100<>'' OR C1100<>'')", "C1"))
                {
                    KSOZK11row = dr as DB.KSOZK11Row;

                    if (KSOZK11row.C100 != string.Empty)
                    {
                        // A two-argument call binds to the overload without the optional
                        // parameter, so NUMBER1 is searched by mynumber_id (the local ID), not by
                        // cloud ID.
                        numberRow = GetMyNumberDataRow(D, KSOZK11row.C100);
                        if (numberRow != null)
                        {
                            // The cloud ID is read from the ID-table row whose local ID matches. A
                            // person with no such row keeps their current cloud ID.
                            KSOZK11row.C200 = (string)numberRow["mynumber_id_cloud"];
                        }
                    }

                    // The successor slot is matched on C1100 and updated in C1200, independently
                    // of the deceased slot above.
                    if (KSOZK11row.C1100 != string.Empty)
                    {
                        numberRow = GetMyNumberDataRow(D, KSOZK11row.C1100);
                        if (numberRow != null)
                        {
                            KSOZK11row.C1200 = (string)numberRow["mynumber_id_cloud"];
                        }
                    }
                }

                //受遺者情報
                foreach (System.Data.DataRow dr in D.T.Tables["KZYUZO1"].Select("C100<>''", "C1"))
                {
                    KZYUZO1row = dr as DB.KZYUZO1Row;

                    numberRow = GetMyNumberDataRow(D, KZYUZO1row.C100);
                    if (numberRow != null)
                    {
                        // The (string) cast throws if mynumber_id_cloud holds DBNull; the outer
                        // catch then ends the whole pass and leaves the later rows unchanged.
                        KZYUZO1row.C200 = (string)numberRow["mynumber_id_cloud"];
                    }
                }

                //相続人情報
                foreach (System.Data.DataRow dr in D.T.Tables["S010F12"].Select("C100<>''", "VIEWIDX"))
                {
                    S010F12row = dr as DB.S010F12Row;

                    numberRow = GetMyNumberDataRow(D, S010F12row.C100);
                    if (numberRow != null)
                    {
                        S010F12row.C200 = (string)numberRow["mynumber_id_cloud"];
                    }
                }
            }
            catch
            {
            }
            finally
            {
                D.InvokeEvent = oldInvokeEvent;
            }
        }

        /// <summary>
        /// クラウドから取得したマイナンバーをマイナンバーテーブルに入れる
        /// </summary>
        /// <param name="D">DataManager</param>
        public static void SetMyNumberFromCloudToMyNumberData(DataManager D)
        {
            // The data ID is read once and written into every added row, so all rows from one call
            // carry the same data_id.
            string dataID = D["X_DataID"].S;

            // Rows are only appended here; nothing in NUMBER1 is removed first, so whether the
            // table starts empty is up to the caller.
            DataTable DT_ = D.CipherD.T.Tables["NUMBER1"];
            DataRow Row;
            int i = 1;

            try
            {
                // Here myHash is keyed by cloud ID. Value 0 is the number, 1 the delete date and 2
                // the name. Entries with an empty number are skipped, and display order starts at
                // 1 in iteration order.
                foreach (KeyValuePair<string, string[]> pair in D.myHash)
                {
                    if (pair.Value[0].ToString() != "")
                    {
                        Row = DT_.NewRow();
                        Row.BeginEdit();
                        // Numbers go only to added rows, so skipped entries leave no gaps.
                        // Example: entries whose numbers are '', 'n1' and 'n2', in that order,
                        // give the last two rows VIEWIDX 1 and 2.
                        Row["VIEWIDX"] = i++;
                        // The dictionary key becomes the cloud ID; mynumber_id, the local ID, is
                        // not set by this method.
                        Row["mynumber_id_cloud"] = pair.Key;
                        Row["data_id"] = dataID;
                        Row["name"] = pair.Value[2];
                        Row["mynumber"] = pair.Value[0];
                        Row["deletedate"] = pair.Value[1];
                        Row.EndEdit();

                        // A failure part-way keeps the rows already added, because the catch does
                        // not undo them.
                        DT_.Rows.Add(Row);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 個人番号のデータの ID id_ の行に、人の名前とデータの ID を入れる (行がなければ何もしない)
        /// </summary>
        private static void SetMyNumberDataName(DataManager D, string id_, string name_, string dataID_)
        {
            // An empty id returns at once without a table search; otherwise the two-argument
            // lookup finds the first NUMBER1 row with that mynumber_id.
            DataRow row = id_ == string.Empty ? null : GetMyNumberDataRow(D, id_);
            if (row == null) return;
            // Only name and data_id change; the row's IDs, number and delete date are left as they
            // were.
            row["name"] = name_;
            row["data_id"] = dataID_;
        }

        /// <summary>
        /// データからマイナンバーデータへの反映チェック
        /// </summary>
        /// <param name="D">DataManager</param>
        public static void SetDataFromLambdaToMyNumberData(DataManager D)
        {
            bool oldInvokeEvent = D.InvokeEvent;
            bool IsExists = false;

            // Every NUMBER1 row touched below gets this same data ID.
            string dataID = D["X_DataID"].S;
            DataTable NUmberTable_ = D.CipherD.T.Tables["NUMBER1"];

            DB.KSOZK11Row KSOZK11row = null;
            DB.KZYUZO1Row KZYUZO1row = null;
            DB.S010F12Row S010F12row = null;

            try
            {
                //故人情報
                foreach (System.Data.DataRow dr in D.T.Tables["KSOZK11"].Select("C1<>0 AND (C11<>'' OR C1014<>'')", "C1"))
                {
                    // A deceased-table row is picked when either slot has a name; each slot is
                    // then tested for its own name and local ID.
                    KSOZK11row = dr as DB.KSOZK11Row;

                    // A linked person gives its name and the data ID to its ID-table row.
                    IsExists = KSOZK11row.C11 != string.Empty && KSOZK11row.C100 != string.Empty;
                    if (IsExists) SetMyNumberDataName(D, KSOZK11row.C100, KSOZK11row.C11, dataID);
                    IsExists = KSOZK11row.C1014 != string.Empty && KSOZK11row.C1100 != string.Empty;
                    if (IsExists) SetMyNumberDataName(D, KSOZK11row.C1100, KSOZK11row.C1014, dataID);
                }

                //受遺者情報
                foreach (System.Data.DataRow dr in D.T.Tables["KZYUZO1"].Select("C17<>''", "C1"))
                {
                    KZYUZO1row = dr as DB.KZYUZO1Row;

                    IsExists = KZYUZO1row.C200 != string.Empty;
                    // The Select guarantees a name in C17 but not a local ID; an empty C100
                    // reaches SetMyNumberDataName, which then returns without changes.
                    SetMyNumberDataName(D, KZYUZO1row.C100, KZYUZO1row.C17, dataID);
                }

                //相続人情報
                foreach (System.Data.DataRow dr in D.T.Tables["S010F12"].Select("C108<>''", "VIEWIDX"))
                {
                    S010F12row = dr as DB.S010F12Row;

                    IsExists = S010F12row.C200 != string.Empty;
                    // Heir-list rows run last. When one local ID is used in several tables, the
                    // heir-list name overwrites a recipient name, which had already overwritten a
                    // deceased-table name.
                    SetMyNumberDataName(D, S010F12row.C100, S010F12row.C108, dataID);
                }
            }
            catch
            {
            }
            finally
            {
                D.InvokeEvent = oldInvokeEvent;
            }
        }

        /// <summary>
        /// Clears the cloud ID of every KSOZK11, KZYUZO1 and S010F12 row that has a local ID. With
        /// IsLocalDel true, it first clears each local ID whose cloud ID no NUMBER1 row holds.
        /// </summary>
        public static void DeleteMyNumberIDFromLambda(Lambda.DataManager D, bool IsLocalDel)
        {
            bool oldInvokeEvent = D.InvokeEvent;

            System.Data.DataRow[] dataRows = null;
            
            DB.KSOZK11Row KSOZK11row = null;
            DB.KZYUZO1Row KZYUZO1row = null;
            DB.S010F12Row S010F12row = null;

            try
            {
                // Events are turned off so that clearing the ID columns does not set off the
                // field-change handlers.
                D.InvokeEvent = false;

                //故人情報
                dataRows = D.T.Tables["KSOZK11"].Select("C1<>0 AND (C100<>'' OR C1100<>'')", "C1");

                // Only rows with a local ID in either slot are visited, so a row holding a cloud
                // ID but no local ID keeps its cloud ID.
                foreach (System.Data.DataRow dr in dataRows)
                {
                    KSOZK11row = dr as DB.KSOZK11Row;

                    //ローカルも削除するモードであれば、ローカルを削除する
                    if (IsLocalDel)
                    {
                        // In local-delete mode, the local ID of a deceased or successor entry is
                        // cleared when no ID-table row holds its cloud ID.
                        if (!string.Equals(KSOZK11row.C200, string.Empty))
                        {
                            if (GetMyNumberDataRow(D, KSOZK11row.C200, string.Empty) == null)
                            {
                                KSOZK11row.C100 = string.Empty;
                            }
                        }

                        // The successor slot is tested on its own: C1200 is looked up in NUMBER1,
                        // and C1100 is cleared on a miss.
                        if (!string.Equals(KSOZK11row.C1200, string.Empty))
                        {
                            if (GetMyNumberDataRow(D, KSOZK11row.C1200, string.Empty) == null)
                            {
                                KSOZK11row.C1100 = string.Empty;
                            }
                        }
                    }

                    // Cloud IDs are always cleared, whatever the mode.
                    KSOZK11row.C200 = string.Empty;
                    KSOZK11row.C1200 = string.Empty;
                }

                //受遺者情報
                dataRows = D.T.Tables["KZYUZO1"].Select("C100<>''", "C1");
                // Only recipients with a local ID are visited; the filter is on C100 alone.
                foreach (System.Data.DataRow dr in dataRows)
                {
                    KZYUZO1row = dr as DB.KZYUZO1Row;

                    //ローカルも削除するモードであれば、ローカルを削除する
                    if (IsLocalDel)
                    {
                        if (!string.Equals(KZYUZO1row.C200, string.Empty))
                        {
                            // As for the persons, the local ID is cleared when no ID-table row
                            // holds that cloud ID.
                            if (GetMyNumberDataRow(D, KZYUZO1row.C200, string.Empty) == null)
                            {
                                KZYUZO1row.C100 = string.Empty;
                            }
                        }
                    }

                    // The cloud ID is cleared only after the local-ID test above, because that
                    // test reads C200; clearing it first would leave nothing to look up, and no
                    // local ID would ever be removed.
                    KZYUZO1row.C200 = string.Empty;
                }
                //相続人情報
                dataRows = D.T.Tables["S010F12"].Select("C100<>''", "VIEWIDX");
                foreach (System.Data.DataRow dr in dataRows)
                {
                    S010F12row = dr as DB.S010F12Row;

                    //ローカルも削除するモードであれば、ローカルを削除する
                    if (IsLocalDel)
                    {
                        if (!string.Equals(S010F12row.C200, string.Empty))
                        {
                            if (GetMyNumberDataRow(D, S010F12row.C200, string.Empty) == null)
                            {
                                S010F12row.C100 = string.Empty;
                            }
                        }
                    }

                    // The order is the same as for the other tables: the lookup by cloud ID comes
                    // first, then the cloud ID is cleared.
                    S010F12row.C200 = string.Empty;
                }
            }
            catch
            {
            }
            finally
            {
                D.InvokeEvent = oldInvokeEvent;
            }
        }

        /// <summary>
        /// Returns true as soon as one table has a named person without a cloud ID. It checks
        /// KSOZK11 (both slots), then KZYUZO1, then S010F12. A local ID is not required, and any
        /// exception gives false.
        /// </summary>
        public static bool CheckNewMyNumberId(Lambda.DataManager D)
        {
            object obj = null;

            try
            {
                //故人情報検索
                obj = D.T.Tables["KSOZK11"].Compute("COUNT(VIEWIDX)", "C1<> 0 AND ((C11 <> '' AND C200='') OR (C1014<>'' AND C1200=''))");
                // COUNT returns an int, so the cast holds. The DBNull check only guards against an
                // empty result.
                if (!(obj is DBNull) && ((int)obj > 0))
                    return true;

                //受遺者情報検索
                obj = D.T.Tables["KZYUZO1"].Compute("COUNT(VIEWIDX)", "C17<> '' AND C200=''");
                // A recipient counts when C17 holds a name and C200 is empty; C100 is not tested.
                if (!(obj is DBNull) && ((int)obj > 0))
                    return true;

                //相続人情報検索
                obj = D.T.Tables["S010F12"].Compute("COUNT(VIEWIDX)", "C108<> '' AND C200=''");
                if (!(obj is DBNull) && ((int)obj > 0))
                    return true;
            }
            catch
            {
            }

            // False both when every named person has a cloud ID and when a Compute call throws.
            return false;
        }

        /// <summary>
        /// アップロード用のマイナンバーデータを作成する。
        /// </summary>
        /// <param name="D">Lamda Project</param>
        /// <param name="CloudChange_">クラウド同期前かどうか</param>
        /// <returns>年号エラーがあればtrue</returns>
        private static bool MakeCloudUpdata(DataManager D, bool CloudChange_)
        {
            DataRow[] dataRows = null;
            DataRow newRow;

            DB.WSOZO1Row wsozo1Row;

            // Upload rows are appended to this table; nothing here clears it, so repeated calls
            // add to the rows already present.
            DataTable mynumberTable = D.LinkD.mynumberT.mynumber;

            // Becomes true when at least one WSOZO1 row fails the birth-date check; later rows are
            // still processed.
            bool AuthorityErrFlag = false;

            DateTime retDatetime;

            // The Japanese culture is paired with the Gregorian calendar so that delete dates
            // parse as Western-calendar dates rather than by era.
            System.Globalization.CultureInfo Info_ = new System.Globalization.CultureInfo("ja-JP", false);
            Info_.DateTimeFormat.Calendar = new System.Globalization.GregorianCalendar();

            try
            {
                // No upload rows are built when the temporary table could not be built.
                if (MakeTempDB(D, Info_, CloudChange_))
                {
                    // WSOZO1 is read in VIEWIDX order, so the upload rows follow the numbering
                    // MakeTempDB gave them.
                    foreach (System.Data.DataRow dr in D.T.Tables["WSOZO1"].Select(string.Empty, "VIEWIDX"))
                    {
                        wsozo1Row = dr as DB.WSOZO1Row;

                        // A row whose birth date fails the era check is not uploaded. It is
                        // recorded with its name and era-date text in ListAuthorityErr, and the
                        // method then returns true.
                        if (Utility.WarekiCloudCheck(wsozo1Row.C12, wsozo1Row.C13, wsozo1Row.C14, wsozo1Row.C15, out retDatetime))
                        {
                            //一時用テーブル作成
                            newRow = mynumberTable.NewRow();
                            newRow.BeginEdit();

                            // name, name_kn and address take the merged WSOZO1 values C11, C10 and
                            // C18; C18 already has its line breaks removed.
                            newRow["name"] = wsozo1Row.C11;
                            newRow["name_kn"] = wsozo1Row.C10;
                            newRow["address"] = wsozo1Row.C18;

                            // A birth date equal to DateTime.MinValue counts as "no date", so the
                            // column is left unset.
                            if (retDatetime.CompareTo(DateTime.MinValue) > 0)
                            {
                                newRow["birth"] = retDatetime;
                            }

                            // Both IDs are sent; C200 can be empty for a person who has a local ID
                            // but no cloud ID.
                            newRow["mynumber_id"] = wsozo1Row.C100;
                            newRow["mynumber_id_cloud"] = wsozo1Row.C200;
                            // Every row gets the same customer ID from D.LinkD.
                            newRow["customer_id"] = D.LinkD.CustomerID;

                            // C1000 holds the number text that MakeTempDB copied from NUMBER1; it
                            // is empty when no NUMBER1 row matched the local ID.
                            newRow["mynumber"] = wsozo1Row.C1000;

                            // An empty or unparsable delete date leaves the column unset instead
                            // of failing the row.
                            if (!string.Equals(wsozo1Row.C1001, string.Empty) && DateTime.TryParse(wsozo1Row.C1001, out retDatetime))
                            {
                                // retDatetime is reused: it held the birth date above and now
                                // holds the delete date, parsed here with the current culture
                                // rather than with the Info_ culture used in MakeTempDB.
                                newRow["deletedate"] = retDatetime;
                            }

                            newRow.EndEdit();

                            mynumberTable.Rows.Add(newRow);
                        }
                        else
                        {
                            AuthorityErrFlag = true;
                            // The message joins C12 directly to the year, month and day, each
                            // followed by its 年, 月 or 日 marker. Example: C12 'E' with 13, 4 and 1
                            // gives 'E13年4月1日'.
                            D.ListAuthorityErr.Add(new string[] { wsozo1Row.C11, string.Format("{0}{1}年{2}月{3}日", wsozo1Row.C12, wsozo1Row.C13, wsozo1Row.C14, wsozo1Row.C15) });
                        }
                        // C1000 is blanked on every WSOZO1 row, uploaded or not, once the row has
                        // been handled, so the number text stays only in the upload table.
                        wsozo1Row.C1000 = string.Empty;
                    }
                }
            }
            catch
            {
            }

            return AuthorityErrFlag;
        }

        /// <summary>
        /// ダウンロード用のマイナンバーIDを作成する。
        /// </summary>
        /// <param name="D">Lamda Project</param>
        /// <param name="id_">画面ID</param>
        /// <param name="title_">画面タイトル</param>
        /// <param name="rangeItems_">範囲項目</param>
        /// <returns></returns>
        private static bool MakeCloudDownLoad(DataManager D, string id_, string title_, bool[] rangeItems_)
        {
            DataRow newRow;
            DataRow[] dataRows = null;
            DB.KSOZK11Row KSOZK11row = null;
            DB.S010F12Row S010F12row = null;
            DB.KZYUZO1Row KZYUZO1row = null;

            string cmd_;
            DataTable mynumberTable = D.LinkD.mynumberT.mynumber;
            // This list lives only for the current call, so IDs are deduplicated per screen, not
            // across calls.
            List<string> mynumberIdlist = new List<string>();
            try
            {
                // Only the screen IDs listed below produce download requests. Any other ID adds
                // nothing and still returns true.
                switch(id_)
                {
                    case "S01000":
                    case "S01001":
                    case "S010S0":
                    case "S010S1":
                    case "TEZ000":
                    case "TEZ020":
                        // A slot is taken only when it has both a name and a cloud ID; a cloud ID
                        // without a name is not requested.
                        cmd_        = "C1<>0 AND ((C11<>'' AND C200<>'') OR (C1014 <> '' AND C1200<>''))";
                        // No sort order is given, so rows come in the table's own order, and that
                        // order decides whose name is recorded for a shared cloud ID.
                        dataRows    = D.T.Tables["KSOZK11"].Select(cmd_);

                        for(int i=0 ; i<dataRows.Length ; i++)
                        {
                            KSOZK11row = dataRows[i] as DB.KSOZK11Row;

                            if(!string.Equals(KSOZK11row.C200, string.Empty) && !mynumberIdlist.Contains(KSOZK11row.C200))
                            {
                                // A cloud ID is requested once even when several people share it.
                                // mynumberIdlist covers both name columns of the deceased table.
                                mynumberIdlist.Add(KSOZK11row.C200);
                                //一時用テーブル作成
                                newRow = mynumberTable.NewRow();
                                // Every requested ID is also recorded with the screen title and
                                // the person's name, so the caller can report IDs the cloud did
                                // not return.
                                D.ListNotExistMynumber.Add(new string[] { title_, KSOZK11row.C11, KSOZK11row.C200 });

                                newRow.BeginEdit();

                                newRow["mynumber_id_cloud"] = KSOZK11row.C200;

                                newRow.EndEdit();

                                mynumberTable.Rows.Add(newRow);
                            }

                            // The successor check shares mynumberIdlist with the deceased slot, so
                            // a cloud ID already requested for a deceased name is not requested or
                            // listed again under the successor name.
                            if (!string.Equals(KSOZK11row.C1200, string.Empty) && !mynumberIdlist.Contains(KSOZK11row.C1200))
                            {
                                mynumberIdlist.Add(KSOZK11row.C1200);
                                //一時用テーブル作成
                                newRow = mynumberTable.NewRow();
                                D.ListNotExistMynumber.Add(new string[] { title_, KSOZK11row.C1014, KSOZK11row.C1200 });

                                newRow.BeginEdit();

                                newRow["mynumber_id_cloud"] = KSOZK11row.C1200;

                                newRow.EndEdit();

                                mynumberTable.Rows.Add(newRow);
                            }
                        }

                        break;

                        // The Select already requires a non-empty C200, so unlike the deceased
                        // case there is no separate empty test before the duplicate check.
                        case "S010F1":
                        cmd_            = "C108<>'' AND C200<>''";
                        dataRows        = D.T.Tables["S010F12"].Select(cmd_);

                        for(int i=0 ; i<dataRows.Length ; i++)
                        {
                            S010F12row = dataRows[i] as DB.S010F12Row;

                            if(!mynumberIdlist.Contains(S010F12row.C200))
                            {
                                mynumberIdlist.Add(S010F12row.C200);

                                //一時用テーブル作成
                                newRow = mynumberTable.NewRow();
                                // Each entry holds the screen title, the heir name from C108 and
                                // the requested cloud ID, in the same order as the other cases.
                                D.ListNotExistMynumber.Add(new string[] { title_, S010F12row.C108, S010F12row.C200 });

                                newRow.BeginEdit();

                                newRow["mynumber_id_cloud"] = S010F12row.C200;

                                newRow.EndEdit();

                                mynumberTable.Rows.Add(newRow);
                            }
                        }
                        break;

                        // Recipients are chosen the same way, by a name in C17 and a cloud ID in
                        // C200.
                        case "KSA010":
                        cmd_        = "C17<>'' AND C200<>''";
                        dataRows    = D.T.Tables["KZYUZO1"].Select(cmd_);

                        for(int i=0 ; i<dataRows.Length ; i++)
                        {
                            KZYUZO1row = dataRows[i] as DB.KZYUZO1Row;

                            if(!mynumberIdlist.Contains(KZYUZO1row.C200))
                            {
                                mynumberIdlist.Add(KZYUZO1row.C200);

                                //一時用テーブル作成
                                newRow = mynumberTable.NewRow();
                                D.ListNotExistMynumber.Add(new string[] { title_, KZYUZO1row.C17, KZYUZO1row.C200 });

                                newRow.BeginEdit();

                                newRow["mynumber_id_cloud"] = KZYUZO1row.C200;

                                newRow.EndEdit();

                                mynumberTable.Rows.Add(newRow);
                            }
                        }
                        break;
                }
            }
            catch
            {
                // Rows added before the failure stay in mynumberTable and ListNotExistMynumber;
                // only the result turns false.
                return false;
            }

            // True also when id_ matched no case and nothing was added.
            return true;
        }

        /// <summary>
        /// 閲覧ように一時テーブルを作成する
        /// </summary>
        /// <param name="D"></param>
        /// <param name="Info_">日付の書式情報</param>
        /// <param name="CloudChange_">クラウド同期前かどうか</param>
        private static bool MakeTempDB(DataManager D, System.Globalization.CultureInfo Info_, bool CloudChange_)
        {
            bool oldInvokeEvent = D.InvokeEvent;

            bool RetIsVal = false;

            object viewIdx_; //最大表示順を格納する
            DateTime retDatetime;

            DB.WSOZO1Row wsozo1Row = null;

            DB.KSOZK11Row KSOZK11row = null;
            DB.S010F12Row S010F12row = null;
            DB.KZYUZO1Row KZYUZO1row = null;

            DataRow[] dataRows = null;
            DataRow newRow;

            // Holds every local ID placed in WSOZO1 during this call, across the four person
            // passes and the NUMBER1 pass. Contains on it decides whether a person merges into an
            // existing row.
            List<string> mynumberidList = new List<string>();

            try
            {
                D.InvokeEvent = false;

                // The temporary table is rebuilt from scratch on every upload. Rows are merged by
                // local ID through mynumberidList.
                D.T.Tables["WSOZO1"].Rows.Clear();

                //故人情報
                dataRows = D.T.Tables["KSOZK11"].Select("C1<>0 AND C11<>'' AND C100<>''", "C1");
                //使われているマイナンバーを一時テーブルに入れる
                for(int i=0 ; i<dataRows.Length ; i++)
                {
                    //判定用変数
                    RetIsVal = false;
                    // Resetting wsozo1Row sends a new local ID to the create-row branch below.
                    wsozo1Row = null;

                    KSOZK11row = dataRows[i] as DB.KSOZK11Row;
                    // When the local ID was already seen, the existing temporary row is reused,
                    // and only its empty fields are filled from this person.
                    if(mynumberidList.Contains(KSOZK11row.C100))
                    {
                        wsozo1Row = IsWSOZO1Row(D, KSOZK11row.C100);
                    }
                    else
                    {
                        mynumberidList.Add(KSOZK11row.C100);
                    }

                    if(wsozo1Row == null)
                    {
                        RetIsVal = true;
                        // NewRow gives a detached row with the table's column defaults; it joins
                        // WSOZO1 only at the Rows.Add further down.
                        wsozo1Row = D.T.Tables["WSOZO1"].NewRow() as DB.WSOZO1Row;

                        //一時テーブル用表示順
                        viewIdx_            = D.T.Tables["WSOZO1"].Compute("MAX(VIEWIDX)", string.Empty);
                        // Display order is the current maximum plus one. On an empty table MAX
                        // returns DBNull, so the first row gets 1.
                        wsozo1Row.VIEWIDX   = (!(viewIdx_ is DBNull) ? (int)viewIdx_ + 1 : 1);

                        wsozo1Row.C10 = KSOZK11row.C10;
                        wsozo1Row.C11 = KSOZK11row.C11;
                        wsozo1Row.C12 = KSOZK11row.C12;
                        wsozo1Row.C13 = KSOZK11row.C13;
                        wsozo1Row.C14 = KSOZK11row.C14;
                        wsozo1Row.C15 = KSOZK11row.C15;
                        // The two address parts are joined and CR/LF are removed, so a multi-line
                        // address becomes a single line.
                        wsozo1Row.C18 = KSOZK11row.C18 + KSOZK11row.C19;
                        wsozo1Row.C18 = wsozo1Row.C18.Replace("\r", "");
                        wsozo1Row.C18 = wsozo1Row.C18.Replace("\n", "");
                        wsozo1Row.C100 = KSOZK11row.C100;
                        wsozo1Row.C200 = KSOZK11row.C200;

                        // The lookup is by local ID. Without a NUMBER1 row, the number and delete
                        // date stay empty, and the person is still uploaded.
                        newRow = GetMyNumberDataRow(D, KSOZK11row.C100);
                        if(newRow != null)
                        {
                            // These casts throw on DBNull; the outer catch then returns false, so
                            // MakeCloudUpdata builds no upload rows at all.
                            wsozo1Row.C1000 = (string)newRow["mynumber"];
                            // The delete date is parsed with the Gregorian ja-JP culture. Only a
                            // date later than DateTime.MinValue is stored, written as yyyy/MM/dd.
                            if (DateTime.TryParse((string)newRow["deletedate"], Info_, System.Globalization.DateTimeStyles.None, out retDatetime) 
                                && retDatetime.CompareTo(DateTime.MinValue) > 0)
                            {
                                // Example: a delete date parsed as 5 March 2020 is stored as year
                                // 2020, month 03 and day 05 in yyyy/MM/dd form; an unparsable text
                                // leaves C1001 empty.
                                wsozo1Row.C1001 = retDatetime.ToString("yyyy/MM/dd");
                            }
                        }
                    }
                    else
                    {
                        // Merging keeps the earlier person's value for each field and fills only
                        // what is still empty, so the earliest pass (the deceased slot first) wins
                        // on conflicts.
                        if(string.Equals(wsozo1Row.C10, string.Empty))
                        {
                            wsozo1Row.C10 = KSOZK11row.C10;
                        }

                        if(string.Equals(wsozo1Row.C11, string.Empty))
                        {
                            wsozo1Row.C11 = KSOZK11row.C11;
                        }

                        // C12 is text, so it is tested against the empty string, while C13 to C15
                        // below are numbers.
                        if(string.Equals(wsozo1Row.C12, string.Empty))
                        {
                            wsozo1Row.C12 = KSOZK11row.C12;
                        }

                        // For the numeric date parts, 0 counts as "not set", the same way an empty
                        // string does for the text fields.
                        if(int.Equals(wsozo1Row.C13,0))
                        {
                            wsozo1Row.C13 = KSOZK11row.C13;
                        }

                        if(int.Equals(wsozo1Row.C14,0))
                        {
                            wsozo1Row.C14 = KSOZK11row.C14;
                        }

                        if(int.Equals(wsozo1Row.C15,0))
                        {
                            wsozo1Row.C15 = KSOZK11row.C15;
                        }

                        // The address is rebuilt only when the stored one is empty, with the same
                        // join and line-break removal as for a new row.
                        if(string.Equals(wsozo1Row.C18,string.Empty))
                        {
                            wsozo1Row.C18 = KSOZK11row.C18 + KSOZK11row.C19;
                            wsozo1Row.C18 = wsozo1Row.C18.Replace("\r", "");
                            wsozo1Row.C18 = wsozo1Row.C18.Replace("\n", "");
                        }

                        if(string.Equals(wsozo1Row.C100,string.Empty))
                        {
                            wsozo1Row.C100 = KSOZK11row.C100;
                        }

                        if(string.Equals(wsozo1Row.C200,string.Empty))
                        {
                            // A cloud ID is taken from a later person only when the merged row has
                            // none yet.
                            wsozo1Row.C200 = KSOZK11row.C200;
                        }

                        newRow = GetMyNumberDataRow(D, KSOZK11row.C100);
                        if(newRow != null)
                        {
                            // The number and delete date are filled from NUMBER1 only when still
                            // empty; the lookup uses the same local ID as the row's first person,
                            // so it finds the same NUMBER1 row.
                            if(string.Equals(wsozo1Row.C1000,string.Empty))
                            {
                                wsozo1Row.C1000 = (string)newRow["mynumber"];
                            }

                            if(string.Equals(wsozo1Row.C1001, string.Empty))
                            {
                                if (DateTime.TryParse((string)newRow["deletedate"], Info_, System.Globalization.DateTimeStyles.None, out retDatetime)
                                    && retDatetime.CompareTo(DateTime.MinValue) > 0)
                                {
                                    wsozo1Row.C1001 = retDatetime.ToString("yyyy/MM/dd");
                                }
                            }
                        }
                    }

                    // Only newly created rows are added. A reused row is already in the table, and
                    // adding it again would throw.
                    if(RetIsVal)
                    {
                        D.T.Tables["WSOZO1"].Rows.Add(wsozo1Row);
                    }
                }

                // The second pass covers the successor slot. It shares mynumberidList with the
                // first pass, so a successor whose C1100 equals a deceased C100 merges into that
                // row.
                dataRows = D.T.Tables["KSOZK11"].Select("C1<>0 AND C1014<>'' AND C1100<>''", "C1");
                //使われているマイナンバーを一時テーブルに入れる
                for(int i=0 ; i<dataRows.Length ; i++)
                {
                    //判定用変数
                    RetIsVal = false;
                    wsozo1Row = null;

                    KSOZK11row = dataRows[i] as DB.KSOZK11Row;
                    if(mynumberidList.Contains(KSOZK11row.C1100))
                    {
                        wsozo1Row = IsWSOZO1Row(D, KSOZK11row.C1100);
                    }
                    else
                    {
                        mynumberidList.Add(KSOZK11row.C1100);
                    }

                    if(wsozo1Row == null)
                    {
                        RetIsVal = true;
                        wsozo1Row = D.T.Tables["WSOZO1"].NewRow() as DB.WSOZO1Row;

                        //一時テーブル用表示順
                        viewIdx_            = D.T.Tables["WSOZO1"].Compute("MAX(VIEWIDX)", string.Empty);
                        wsozo1Row.VIEWIDX   = (!(viewIdx_ is DBNull) ? (int)viewIdx_ + 1 : 1);

                        // Successor rows carry no birth-date columns, so C12 to C15 stay at their
                        // defaults. A later person with the same ID can still fill them.
                        wsozo1Row.C10 = KSOZK11row.C1012;
                        wsozo1Row.C11 = KSOZK11row.C1014;
                        // The successor address comes from C1017 and C1018, joined and flattened
                        // as for the deceased.
                        wsozo1Row.C18 = KSOZK11row.C1017 + KSOZK11row.C1018;
                        wsozo1Row.C18 = wsozo1Row.C18.Replace("\r", "");
                        wsozo1Row.C18 = wsozo1Row.C18.Replace("\n", "");
                        wsozo1Row.C100 = KSOZK11row.C1100;
                        wsozo1Row.C200 = KSOZK11row.C1200;

                        newRow = GetMyNumberDataRow(D, KSOZK11row.C1100);
                        if(newRow != null)
                        {
                            wsozo1Row.C1000 = (string)newRow["mynumber"];
                            if (DateTime.TryParse((string)newRow["deletedate"], Info_, System.Globalization.DateTimeStyles.None, out retDatetime)
                                && retDatetime.CompareTo(DateTime.MinValue) > 0)
                            {
                                wsozo1Row.C1001 = retDatetime.ToString("yyyy/MM/dd");
                            }
                        }
                    }
                    else
                    {
                        // From a successor only the kana, name, address and IDs can be merged;
                        // there are no date parts to fill.
                        if(string.Equals(wsozo1Row.C10, string.Empty))
                        {
                            wsozo1Row.C10 = KSOZK11row.C1012;
                        }

                        if(string.Equals(wsozo1Row.C11, string.Empty))
                        {
                            wsozo1Row.C11 = KSOZK11row.C1014;
                        }

                        if(string.Equals(wsozo1Row.C18,string.Empty))
                        {
                            wsozo1Row.C18 = KSOZK11row.C1017 + KSOZK11row.C1018;
                            wsozo1Row.C18 = wsozo1Row.C18.Replace("\r", "");
                            wsozo1Row.C18 = wsozo1Row.C18.Replace("\n", "");
                        }

                        if(string.Equals(wsozo1Row.C100,string.Empty))
                        {
                            wsozo1Row.C100 = KSOZK11row.C1100;
                        }

                        if(string.Equals(wsozo1Row.C200,string.Empty))
                        {
                            wsozo1Row.C200 = KSOZK11row.C1200;
                        }

                        newRow = GetMyNumberDataRow(D, KSOZK11row.C1100);
                        if(newRow != null)
                        {
                            if(string.Equals(wsozo1Row.C1000,string.Empty))
                            {
                                wsozo1Row.C1000 = (string)newRow["mynumber"];
                            }

                            if(string.Equals(wsozo1Row.C1001, string.Empty))
                            {
                                if (DateTime.TryParse((string)newRow["deletedate"], Info_, System.Globalization.DateTimeStyles.None, out retDatetime)
                                    && retDatetime.CompareTo(DateTime.MinValue) > 0)
                                {
                                    wsozo1Row.C1001 = retDatetime.ToString("yyyy/MM/dd");
                                }
                            }
                        }
                    }

                    if(RetIsVal)
                    {
                        D.T.Tables["WSOZO1"].Rows.Add(wsozo1Row);
                    }
                }

                // The third pass takes heir-list rows with a name and a local ID, in C1 order;
                // C1<>0 is required here too.
                dataRows = D.T.Tables["S010F12"].Select("C1<>0 AND C108<>'' AND C100<>''", "C1");
                //使われているマイナンバーを一時テーブルに入れる
                for(int i=0 ; i<dataRows.Length ; i++)
                {
                    //判定用変数
                    RetIsVal = false;
                    // wsozo1Row and RetIsVal are reset for each person, as in the earlier passes.
                    wsozo1Row = null;

                    S010F12row = dataRows[i] as DB.S010F12Row;

                    if(mynumberidList.Contains(S010F12row.C100))
                    {
                        wsozo1Row = IsWSOZO1Row(D, S010F12row.C100);
                    }
                    else
                    {
                        mynumberidList.Add(S010F12row.C100);
                    }

                    if(wsozo1Row == null)
                    {
                        RetIsVal = true;
                        wsozo1Row = D.T.Tables["WSOZO1"].NewRow() as DB.WSOZO1Row;

                        //一時テーブル用表示順
                        viewIdx_            = D.T.Tables["WSOZO1"].Compute("MAX(VIEWIDX)", string.Empty);
                        wsozo1Row.VIEWIDX   = (!(viewIdx_ is DBNull) ? (int)viewIdx_ + 1 : 1);

                        // Heir-list columns map as kana C107, name C108 and birth-date parts C113
                        // to C116.
                        wsozo1Row.C10 = S010F12row.C107;
                        wsozo1Row.C11 = S010F12row.C108;
                        wsozo1Row.C12 = S010F12row.C113;
                        wsozo1Row.C13 = S010F12row.C114;
                        wsozo1Row.C14 = S010F12row.C115;
                        wsozo1Row.C15 = S010F12row.C116;
                        // The heir address comes from C105 and C106.
                        wsozo1Row.C18 = S010F12row.C105 + S010F12row.C106;
                        wsozo1Row.C18 = wsozo1Row.C18.Replace("\r", "");
                        wsozo1Row.C18 = wsozo1Row.C18.Replace("\n", "");
                        wsozo1Row.C100 = S010F12row.C100;
                        wsozo1Row.C200 = S010F12row.C200;

                        newRow = GetMyNumberDataRow(D, S010F12row.C100);
                        if(newRow != null)
                        {
                            wsozo1Row.C1000 = (string)newRow["mynumber"];
                            if (DateTime.TryParse((string)newRow["deletedate"], Info_, System.Globalization.DateTimeStyles.None, out retDatetime)
                                && retDatetime.CompareTo(DateTime.MinValue) > 0)
                            {
                                wsozo1Row.C1001 = retDatetime.ToString("yyyy/MM/dd");
                            }
                        }
                    }
                    else
                    {
                        if(string.Equals(wsozo1Row.C10, string.Empty))
                        {
                            wsozo1Row.C10 = S010F12row.C107;
                        }

                        if(string.Equals(wsozo1Row.C11, string.Empty))
                        {
                            wsozo1Row.C11 = S010F12row.C108;
                        }

                        if(string.Equals(wsozo1Row.C12, string.Empty))
                        {
                            wsozo1Row.C12 = S010F12row.C113;
                        }

                        if(int.Equals(wsozo1Row.C13,0))
                        {
                            wsozo1Row.C13 = S010F12row.C114;
                        }

                        if(int.Equals(wsozo1Row.C14,0))
                        {
                            wsozo1Row.C14 = S010F12row.C115;
                        }

                        if(int.Equals(wsozo1Row.C15,0))
                        {
                            wsozo1Row.C15 = S010F12row.C116;
                        }

                        if(string.Equals(wsozo1Row.C18,string.Empty))
                        {
                            wsozo1Row.C18 = S010F12row.C105 + S010F12row.C106;
                            wsozo1Row.C18 = wsozo1Row.C18.Replace("\r", "");
                            wsozo1Row.C18 = wsozo1Row.C18.Replace("\n", "");
                        }

                        if(string.Equals(wsozo1Row.C100,string.Empty))
                        {
                            wsozo1Row.C100 = S010F12row.C100;
                        }

                        if(string.Equals(wsozo1Row.C200,string.Empty))
                        {
                            wsozo1Row.C200 = S010F12row.C200;
                        }

                        newRow = GetMyNumberDataRow(D, S010F12row.C100);
                        if(newRow != null)
                        {
                            if(string.Equals(wsozo1Row.C1000,string.Empty))
                            {
                                wsozo1Row.C1000 = (string)newRow["mynumber"];
                            }

                            if(string.Equals(wsozo1Row.C1001, string.Empty))
                            {
                                if (DateTime.TryParse((string)newRow["deletedate"], Info_, System.Globalization.DateTimeStyles.None, out retDatetime)
                                    && retDatetime.CompareTo(DateTime.MinValue) > 0)
                                {
                                    wsozo1Row.C1001 = retDatetime.ToString("yyyy/MM/dd");
                                }
                            }
                        }
                    }

                    if(RetIsVal)
                    {
                        D.T.Tables["WSOZO1"].Rows.Add(wsozo1Row);
                    }
                }

                // The fourth pass takes recipients with a name in C17 and a local ID, in C1 order,
                // with no C1<>0 test.
                dataRows = D.T.Tables["KZYUZO1"].Select("C17<>'' AND C100<>''", "C1");
                //使われているマイナンバーを一時テーブルに入れる
                for(int i=0 ; i<dataRows.Length ; i++)
                {
                    //判定用変数
                    RetIsVal = false;
                    wsozo1Row = null;

                    KZYUZO1row = dataRows[i] as DB.KZYUZO1Row;
                    if(mynumberidList.Contains(KZYUZO1row.C100))
                    {
                        wsozo1Row = IsWSOZO1Row(D, KZYUZO1row.C100);
                    }
                    else
                    {
                        mynumberidList.Add(KZYUZO1row.C100);
                    }

                    if(wsozo1Row == null)
                    {
                        RetIsVal = true;
                        wsozo1Row = D.T.Tables["WSOZO1"].NewRow() as DB.WSOZO1Row;

                        //一時テーブル用表示順
                        viewIdx_            = D.T.Tables["WSOZO1"].Compute("MAX(VIEWIDX)", string.Empty);
                        wsozo1Row.VIEWIDX   = (!(viewIdx_ is DBNull) ? (int)viewIdx_ + 1 : 1);

                        // Recipient columns map as kana C16, name C17, birth-date parts C18 to
                        // C21, and address C24 plus C25.
                        wsozo1Row.C10 = KZYUZO1row.C16;
                        wsozo1Row.C11 = KZYUZO1row.C17;
                        wsozo1Row.C12 = KZYUZO1row.C18;
                        wsozo1Row.C13 = KZYUZO1row.C19;
                        wsozo1Row.C14 = KZYUZO1row.C20;
                        wsozo1Row.C15 = KZYUZO1row.C21;
                        wsozo1Row.C18 = KZYUZO1row.C24 + KZYUZO1row.C25;
                        wsozo1Row.C18 = wsozo1Row.C18.Replace("\r", "");
                        wsozo1Row.C18 = wsozo1Row.C18.Replace("\n", "");
                        wsozo1Row.C100 = KZYUZO1row.C100;
                        wsozo1Row.C200 = KZYUZO1row.C200;

                        newRow = GetMyNumberDataRow(D, KZYUZO1row.C100);
                        if(newRow != null)
                        {
                            wsozo1Row.C1000 = (string)newRow["mynumber"];
                            if (DateTime.TryParse((string)newRow["deletedate"], Info_, System.Globalization.DateTimeStyles.None, out retDatetime)
                                && retDatetime.CompareTo(DateTime.MinValue) > 0)
                            {
                                wsozo1Row.C1001 = retDatetime.ToString("yyyy/MM/dd");
                            }
                        }
                    }
                    else
                    {
                        if(string.Equals(wsozo1Row.C10, string.Empty))
                        {
                            wsozo1Row.C10 = KZYUZO1row.C16;
                        }

                        if(string.Equals(wsozo1Row.C11, string.Empty))
                        {
                            wsozo1Row.C11 = KZYUZO1row.C17;
                        }

                        if(string.Equals(wsozo1Row.C12, string.Empty))
                        {
                            wsozo1Row.C12 = KZYUZO1row.C18;
                        }

                        if(int.Equals(wsozo1Row.C13,0))
                        {
                            wsozo1Row.C13 = KZYUZO1row.C19;
                        }

                        if(int.Equals(wsozo1Row.C14,0))
                        {
                            wsozo1Row.C14 = KZYUZO1row.C20;
                        }

                        if(int.Equals(wsozo1Row.C15,0))
                        {
                            wsozo1Row.C15 = KZYUZO1row.C21;
                        }

                        if(string.Equals(wsozo1Row.C18,string.Empty))
                        {
                            wsozo1Row.C18 = KZYUZO1row.C24 + KZYUZO1row.C25;
                            wsozo1Row.C18 = wsozo1Row.C18.Replace("\r", "");
                            wsozo1Row.C18 = wsozo1Row.C18.Replace("\n", "");
                        }

                        if(string.Equals(wsozo1Row.C100,string.Empty))
                        {
                            wsozo1Row.C100 = KZYUZO1row.C100;
                        }

                        if(string.Equals(wsozo1Row.C200,string.Empty))
                        {
                            wsozo1Row.C200 = KZYUZO1row.C200;
                        }

                        newRow = GetMyNumberDataRow(D, KZYUZO1row.C100);
                        if(newRow != null)
                        {
                            if(string.Equals(wsozo1Row.C1000,string.Empty))
                            {
                                wsozo1Row.C1000 = (string)newRow["mynumber"];
                            }

                            if(string.Equals(wsozo1Row.C1001, string.Empty))
                            {
                                if (DateTime.TryParse((string)newRow["deletedate"], Info_, System.Globalization.DateTimeStyles.None, out retDatetime)
                                    && retDatetime.CompareTo(DateTime.MinValue) > 0)
                                {
                                    wsozo1Row.C1001 = retDatetime.ToString("yyyy/MM/dd");
                                }
                            }
                        }
                    }

                    if(RetIsVal)
                    {
                        D.T.Tables["WSOZO1"].Rows.Add(wsozo1Row);
                    }
                }

                //マイナンバーが新規発行されたものを入れる
                //クラウド同期前であれば、ここで処理
                if(CloudChange_)
                {
                    // Select() with no arguments returns all rows in table order, so the added
                    // rows get the next VIEWIDX values in that order.
                    foreach (System.Data.DataRow dr in D.CipherD.T.Tables["NUMBER1"].Select())
                    {
                        // Only local IDs not used by any person above are added, and each at most
                        // once.
                        if (!mynumberidList.Contains((string)dr["mynumber_id"]))
                        {
                            mynumberidList.Add((string)dr["mynumber_id"]);
                            wsozo1Row = D.T.Tables["WSOZO1"].NewRow() as DB.WSOZO1Row;

                            //一時テーブル用表示順
                            viewIdx_            = D.T.Tables["WSOZO1"].Compute("MAX(VIEWIDX)", string.Empty);
                            // MAX(VIEWIDX) is recomputed for each added row, so these rows
                            // continue the numbering after the person rows.
                            wsozo1Row.VIEWIDX   = (!(viewIdx_ is DBNull) ? (int)viewIdx_ + 1 : 1);

                            // These rows carry only the name, IDs, number and delete date; kana,
                            // address and birth-date parts keep their column defaults.
                            wsozo1Row.C11 = (string)dr["name"];
                            wsozo1Row.C100 = (string)dr["mynumber_id"];
                            wsozo1Row.C200 = (string)dr["mynumber_id_cloud"];
                            wsozo1Row.C1000 = (string)dr["mynumber"];

                            if (DateTime.TryParse((string)dr["deletedate"], Info_, System.Globalization.DateTimeStyles.None, out retDatetime)
                                && retDatetime.CompareTo(DateTime.MinValue) > 0)
                            {
                                wsozo1Row.C1001 = retDatetime.ToString("yyyy/MM/dd");
                            }

                            D.T.Tables["WSOZO1"].Rows.Add(wsozo1Row);
                        }
                    }
                }
            }
            catch
            {
                // Any failure makes the caller skip building the upload table entirely. The event
                // flag is still restored in finally.
                return false;
            }
            finally
            {
                D.InvokeEvent = oldInvokeEvent;
            }

            // Reached only when every pass finished without an exception.
            return true;
        }

        /// <summary>
        /// マイナンバーがすでに一時テーブルに作成されているかチェックする
        /// </summary>
        /// <param name="D"></param>
        /// <param name="Key_"></param>
        /// <returns></returns>
        private static DB.WSOZO1Row IsWSOZO1Row(DataManager D, string Key_)
        {
            DataRow[] dataRows = null;

            try
            {
                // The key is placed inside a quoted filter literal. A failing Select is swallowed
                // and returns null, the same as "not found".
                dataRows = D.T.Tables["WSOZO1"].Select("C100='" + Key_ + "'");
            }
            catch
            { }

            if (dataRows != null)
            {
                if (dataRows.Length > 0)
                {
                    // MakeTempDB adds one row per local ID, so there it finds at most one match;
                    // the first match is returned.
                    return dataRows[0] as DB.WSOZO1Row;
                }
                else
                {
                    return null;
                }
            }

            // Also reached when Select threw, so callers cannot tell a failed search from no
            // match.
            return null;
        }

        /// <summary>
        /// 同姓同名を一括で紐づける
        /// </summary>
        /// <param name="isClear_">クリアするかどうか</param>
        /// <param name="isAllClear_">すべてクリアするかどうか</param>
        /// <param name="D">DataManager</param>
        public static void SetMyNumberKey(bool isClear_, bool isAllClear_, DataManager D)
        {
            // SetMyNumberDB fills this with one NUMBER1 row per local ID; it is cleared in finally
            // once the work is done.
            Dictionary<string, DataRow> MyNumberDictionary = new Dictionary<string, DataRow>();
            DataTable DT_T = new DataTable();

            //イベントを実行させないフラグをたてる
            bool oldInvokeEvent = D.InvokeEvent;
            // Passed by ref through the three tab methods, so work rows are numbered 1, 2, 3 and
            // onward across all sources. Example: two deceased rows without successors and one
            // recipient give VIEWIDX 1, 2 and 3.
            int ViewIdx_ = 1;

            // Events are turned off before the try; the finally below puts the saved value back.
            D.InvokeEvent = false;

            try
            {
                // The display table is emptied first. MakeMyNumberWarkTable only adds rows and
                // relies on starting from empty when it checks for duplicate names.
                D.T.Tables["WSOZO1"].Clear();

                // The copy gives a work table with the same columns. Its rows are cleared so it
                // starts empty.
                DT_T = D.T.Tables["WSOZO1"].Copy();
                // Rows.Clear empties the copy only; the live WSOZO1 table was already cleared
                // above.
                DT_T.Rows.Clear();

                // In clear mode no ID lookup is built and no display table is made, so only the
                // clearing inside the three tab methods runs.
                if (!isClear_)
                    SetMyNumberDB(D, ref MyNumberDictionary);

                // The order here fixes the VIEWIDX numbering of the work rows: deceased, then
                // successors and heir list, then recipients.
                SetMyNumberKey_SozokuninTab(isClear_, isAllClear_, D, MyNumberDictionary, ref DT_T, ref ViewIdx_);
                SetMyNumberKey_SyoukeisouzokuninTab(isClear_, isAllClear_, D, MyNumberDictionary, ref DT_T, ref ViewIdx_);
                SetMyNumberKey_JyuzousyaTab(isClear_, isAllClear_, D, MyNumberDictionary, ref DT_T, ref ViewIdx_);

                // Displayed rows are built only after all three tabs have written their work rows,
                // because merging compares every work row by name.
                if (!isClear_)
                    MakeMyNumberWarkTable(D, DT_T);
            }
            catch
            {
            }
            finally
            {
                // The finally block restores the event flag even if building the tables fails.
                MyNumberDictionary.Clear();

                D.InvokeEvent = oldInvokeEvent;
            }
        }

        /// <summary>
        /// 同じ名前を持つ対象テーブルの作成
        /// </summary>
        /// <param name="D">DataManager</param>
        /// <param name="FieldName_">参照フィールド名</param>
        /// <param name="Name_">検索する名前文字列</param>
        /// <param name="LocalKey_">ローカルのId</param>
        /// <param name="whereType_">紐づけの条件タイプ</param>
        /// <param name="Where_">検索条件</param>
        public static void SearchSameNameKeySetting(DataManager D, string FieldName_, string Name_, string LocalKey_, MYNUBERKEYTYPE whereType_, string Where_)
        {
            // MyPattern marks the source table of the edited field. The extra condition Where_
            // applies only to that table. For the deceased-name field MyPattern stays -1, so
            // Where_ is ignored and the deceased table (pattern 1) is not searched.
            int MyPattern = -1;
            int[] Patterns = null;

            switch (FieldName_)
            {
                case "KSOZK1_D_1_C11": //相続人名称
                    Patterns = new int[] { 2, 3, 4 };
                    break;

                case "KSOZK1_D_1_C1014": //承継相続人名称
                    MyPattern = 2;
                    Patterns = new int[] { 1, 2, 3, 4 };
                    break;

                // Example: for this field with Where_ 'VIEWIDX<>3', patterns 1, 2 and 4 search
                // without Where_, and pattern 3 searches S010F12 with C108<>'', the link-type
                // condition and ' AND VIEWIDX<>3'.
                case "S010F1_D_2_C108": //相続人名称
                    MyPattern = 3;
                    Patterns = new int[] { 1, 2, 3, 4 };
                    break;

                // Recipients set MyPattern to 4, so Where_ narrows only the KZYUZO1 search.
                case "KZYUZO_D_1_C17": //受遺者名称
                    MyPattern = 4;
                    Patterns = new int[] { 1, 2, 3, 4 };
                    break;
            }

            // An unknown field name leaves Patterns null. The foreach then throws inside a try
            // that swallows it, so nothing is set.
            SearchEnableSameNameOtherTableMyNumberKeySetting(D, Name_, Patterns, MyPattern, whereType_, Where_, LocalKey_);
        }

        /// <summary>
        /// マイナンバーIDの設定
        /// </summary>
        /// <param name="D">DataManager</param>
        /// <param name="TargetRow_">対象のデータ行</param>
        /// <param name="FieldName_">マイナンバーのフィールド名</param>
        /// <param name="LocalKey_">ローカルID</param>
        public static void MyNumberKeySetting(DataManager D, DataRow TargetRow_, string FieldName_, string LocalKey_)
        {
            //イベントを実行させないフラグをたてる
            bool oldInvokeEvent = D.InvokeEvent;

            try
            {
                D.InvokeEvent = false;

                // FieldName_ can be any column name of the row; an unknown name throws, and the
                // catch leaves the row unchanged.
                TargetRow_[FieldName_] = LocalKey_;
            }
            catch
            {
            }
            finally
            {
                D.InvokeEvent = oldInvokeEvent;

                // Modified is set in finally, so it is set even when the assignment failed.
                if (!D.Modified)
                    D.Modified = true;
            }
        }

        /// <summary>
        /// 同じ名前を持つ対象テーブルの作成
        /// </summary>
        /// <param name="D"></param>
        /// <param name="Name_"></param>
        /// <param name="Pattern_"></param>
        /// <param name="MyPattern"></param>
        /// <param name="WhereType_"></param>
        /// <param name="AddWhere_"></param>
        /// <param name="LocalKey_"></param>
        private static void SearchEnableSameNameOtherTableMyNumberKeySetting(DataManager D, string Name_, int[] Pattern_, int MyPattern, MYNUBERKEYTYPE WhereType_, string AddWhere_, string LocalKey_)
        {
            //イベントを実行させないフラグをたてる
            bool oldInvokeEvent = D.InvokeEvent;

            string Filter = string.Empty;
            // Where_tmp is rebuilt for each pattern, so a condition from one table never carries
            // over to the next.
            string Where_tmp = string.Empty;
            DataRow[] Rows_;

            try
            {
                D.InvokeEvent = false;

                // Patterns 1 and 2 both read KSOZK11 but through different name and ID columns, so
                // one row can get both its deceased and its successor local ID set when both names
                // equal Name_.
                foreach (int x in Pattern_)
                {

                    switch (x)
                    {
                        case 1: //故人情報/相続人名称

                            //ローカルクラウドの紐つけの条件
                            switch (WhereType_)
                            {
                                // Example: with クラウド無, a deceased row named Name_ that already has
                                // a cloud ID is skipped, while a row with an empty C200 gets
                                // LocalKey_ even if it had another local ID.
                                case MYNUBERKEYTYPE.クラウド無:
                                    Where_tmp = " AND C200=''";
                                    break;

                                case MYNUBERKEYTYPE.ローカル無:
                                    Where_tmp = " AND C100=''";
                                    break;

                                case MYNUBERKEYTYPE.ローカルクラウド両方無:
                                    Where_tmp = " AND (C100='' AND C200='')";
                                    break;
                                default:
                                    Where_tmp = "";
                                    break;
                            }
                            // WhereType_ limits which rows may be overwritten. Any other type
                            // gives no extra condition, so every row with the same name gets the
                            // key.
                            Filter = "C1<>0 AND C11<>''" + Where_tmp + ((MyPattern == x && AddWhere_ != string.Empty) ? " AND " + AddWhere_ : string.Empty);
                            // Every matching row is written, so the sort order does not change the
                            // outcome here.
                            Rows_ = D.T.Tables["KSOZK11"].Select(Filter, "C1");

                            for (int i = 0; i < Rows_.Length; i++)
                            {
                                // Names must match exactly, with an ordinal, case-sensitive
                                // comparison and no trimming.
                                if (((string)Rows_[i]["C11"]).CompareTo(Name_) == 0)
                                {
                                    // Only the local ID is written; the row's cloud ID stays as it
                                    // was.
                                    Rows_[i]["C100"] = LocalKey_;
                                }
                            }
                            break;

                        case 2: //故人情報/承継相続人名称

                            //ローカルクラウドの紐つけの条件
                            switch (WhereType_)
                            {
                                case MYNUBERKEYTYPE.クラウド無:
                                    Where_tmp = " AND C1200=''";
                                    break;

                                case MYNUBERKEYTYPE.ローカル無:
                                    Where_tmp = " AND C1100=''";
                                    break;

                                case MYNUBERKEYTYPE.ローカルクラウド両方無:
                                    Where_tmp = " AND (C1100='' AND C1200='')";
                                    break;
                                default:
                                    Where_tmp = "";
                                    break;
                            }
                            // Successor rows are filtered on C1014, and their link condition uses
                            // C1100 and C1200.
                            Filter = "C1<>0 AND C1014<>''" + Where_tmp + ((MyPattern == x && AddWhere_ != string.Empty) ? " AND " + AddWhere_ : string.Empty);
                            Rows_ = D.T.Tables["KSOZK11"].Select(Filter, "C1");

                            for (int i = 0; i < Rows_.Length; i++)
                            {
                                // string.CompareTo is culture-sensitive; 0 means the two names
                                // compare as equal.
                                if (((string)Rows_[i]["C1014"]).CompareTo(Name_) == 0)
                                {
                                    Rows_[i]["C1100"] = LocalKey_;
                                }
                            }

                            break;

                        case 3: //相続人一覧/相続人名称

                            //ローカルクラウドの紐つけの条件
                            switch (WhereType_)
                            {
                                case MYNUBERKEYTYPE.クラウド無:
                                    Where_tmp = " AND C200=''";
                                    break;

                                case MYNUBERKEYTYPE.ローカル無:
                                    Where_tmp = " AND C100=''";
                                    break;

                                case MYNUBERKEYTYPE.ローカルクラウド両方無:
                                    Where_tmp = " AND (C100='' AND C200='')";
                                    break;

                                default:
                                    Where_tmp = "";
                                    break;
                            }
                            // The heir-list filter has no C1<>0 test, unlike the two KSOZK11
                            // patterns.
                            Filter = "C108<>''" + Where_tmp + ((MyPattern == x && AddWhere_ != string.Empty) ? " AND " + AddWhere_ : string.Empty);
                            // S010F12 is sorted by C1 here, while other heir-list loops in this
                            // class sort by VIEWIDX; every match is written either way.
                            Rows_ = D.T.Tables["S010F12"].Select(Filter, "C1");

                            for (int i = 0; i < Rows_.Length; i++)
                            {
                                if (((string)Rows_[i]["C108"]).CompareTo(Name_) == 0)
                                {
                                    Rows_[i]["C100"] = LocalKey_;
                                }
                            }
                            break;

                        case 4: //受遺者／名称

                            //ローカルクラウドの紐つけの条件
                            switch (WhereType_)
                            {
                                case MYNUBERKEYTYPE.クラウド無:
                                    Where_tmp = " AND C200=''";
                                    break;

                                case MYNUBERKEYTYPE.ローカル無:
                                    Where_tmp = " AND C100=''";
                                    break;

                                case MYNUBERKEYTYPE.ローカルクラウド両方無:
                                    Where_tmp = " AND (C100='' AND C200='')";
                                    break;

                                default:
                                    Where_tmp = "";
                                    break;
                            }
                            // Recipients follow the heir-list shape: the name is in C17 and the
                            // link columns are C100 and C200.
                            Filter = "C17<>''" + Where_tmp + ((MyPattern == x && AddWhere_ != string.Empty) ? " AND " + AddWhere_ : string.Empty);
                            Rows_ = D.T.Tables["KZYUZO1"].Select(Filter, "C1");

                            for (int i = 0; i < Rows_.Length; i++)
                            {
                                if (((string)Rows_[i]["C17"]).CompareTo(Name_) == 0)
                                {
                                    Rows_[i]["C100"] = LocalKey_;
                                }
                            }
                            break;
                    }
                }
            }
            catch
            {
            }
            finally
            {
                D.InvokeEvent = oldInvokeEvent;
            }
        }

        /// <summary>
        /// マイナンバーIDをキーにしたマイナンバーDBを作成する
        /// </summary>
        /// <param name="D">DataManager</param>
        /// <param name="MyNumberDictionary_">マイナンバーIDをキーにしたマイナンバーDB</param>
        private static void SetMyNumberDB(DataManager D, ref Dictionary<string, DataRow> MyNumberDictionary_)
        {
            DataRow[] dataRows;

            // The dictionary is cleared even when there is no ID table, so callers then see no
            // matches.
            MyNumberDictionary_.Clear();

            try
            {
                // Without NUMBER1 the dictionary stays empty, so every person with a local ID
                // later gets state D.
                if (IsNUMBER1Table(D))
                {
                    dataRows = D.CipherD.T.Tables["NUMBER1"].Select(string.Empty, "VIEWIDX");

                    for (int i = 0; i < dataRows.Length; i++)
                    {
                        // Rows are taken in display order. A duplicate local ID keeps the first
                        // row.
                        if (!MyNumberDictionary_.ContainsKey(dataRows[i]["mynumber_id"].ToString()))
                        {
                            // Example: if the rows with VIEWIDX 1 and 4 both hold local ID K, K
                            // maps to the VIEWIDX 1 row, and its name is the one compared when
                            // choosing between states B and C.
                            MyNumberDictionary_.Add(dataRows[i]["mynumber_id"].ToString(), dataRows[i]);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// マイナンバーの一時テーブルを作成する
        /// </summary>
        /// <param name="D">DataManager</param>
        /// <param name="WSOZO1_">WORKテーブル</param>
        private static void MakeMyNumberWarkTable(DataManager D, DataTable WSOZO1_)
        {
            int TabelViewIdx = 1;

            int BNum = 0;
            int DNum = 0;

            // Collects the local IDs of displayed B and D rows; an ID that appears twice marks one
            // local ID shown under two names.
            List<string> List_ = new List<string>();

            DB.WSOZO1Row Row_ = null;
            string NewId = string.Empty;

            DataRow DisplayationName = null;
            DataRow NewRow = null;
            DataRow AddRow = null;
            try
            {
                // Work rows are taken in C998 order (0 deceased, 2 successor or heir list, 3
                // recipient), so for a shared name the earliest source decides which row is shown.
                foreach (DataRow dr in WSOZO1_.Select(string.Empty, "C998"))
                {
                    DisplayationName = dr;

                    // The displayed table only gains rows here, so a name already shown is
                    // skipped. This leaves one displayed row per distinct name.
                    if (!IsEnableSameName(D, DisplayationName))
                    {
                        // When several work rows share the name, a merged row built from the first
                        // of them is shown, with table flags for every source that holds the name.
                        NewRow = IsMixMyNumber(D, WSOZO1_, DisplayationName);

                        //行の追加
                        AddRow = D.T.Tables["WSOZO1"].NewRow();
                        // The row is copied by value so the display table owns its own row; the
                        // work-table row is not attached to it.
                        AddRow.ItemArray = (object[])NewRow.ItemArray.Clone();
                        // The displayed VIEWIDX replaces the work-table numbering, so displayed
                        // rows are numbered 1, 2, 3 with no gaps for merged names.
                        AddRow["VIEWIDX"] = TabelViewIdx;

                        D.T.Tables["WSOZO1"].Rows.Add(AddRow);

                        // Only states B (ID and name match) and D (no match) keep an existing
                        // local ID. Their IDs are collected to find one local ID used under two
                        // different names.
                        switch ((string)AddRow["C102"])
                        {
                            case "B":
                            case "D":
                                // The (string) cast reads the copied C100, which is the local ID
                                // from the first work row with this name.
                                List_.Add((string)AddRow["C100"]);
                                break;
                        }

                        TabelViewIdx++;
                    }
                }


                // This second pass runs after every displayed row is in place, so IndexOf and
                // LastIndexOf see the whole list of collected IDs.
                for (int i = 0; i < D.T.Tables["WSOZO1"].Rows.Count; i++)
                {
                    // Rows are read back from the display table, so the E updates below change the
                    // displayed rows directly.
                    Row_ = D.T.Tables["WSOZO1"].Rows[i] as DB.WSOZO1Row;
                    switch (Row_.C102)
                    {
                        case "B":
                            BNum = List_.IndexOf(Row_.C100);
                            DNum = List_.LastIndexOf(Row_.C100);

                            // A first index that differs from the last index means the same local
                            // ID was collected from two displayed names. Example: "Sato" and
                            // "Suzuki" both carry ID X, so List_ is [X, X], IndexOf gives 0 and
                            // LastIndexOf gives 1, and both rows get their own new ID with state
                            // E.
                            if (BNum >= 0 && DNum >= 0)
                            {
                                if (BNum != DNum)
                                {
                                    NewId = Hand.Fendevio.FendevioCipher.CipherUtility.UuidCreate();

                                    Row_.BeginEdit();

                                    // C101 takes the new ID and C102 becomes E; C100 still holds
                                    // the shared local ID.
                                    Row_.C101 = NewId;
                                    Row_.C102 = "E";

                                    Row_.EndEdit();
                                }
                            }
                            break;

                        // D rows use the same test over the same list, so a B row and a D row that
                        // share a local ID both become E.
                        case "D":
                            BNum = List_.IndexOf(Row_.C100);
                            DNum = List_.LastIndexOf(Row_.C100);

                            if (BNum >= 0 && DNum >= 0)
                            {
                                if (BNum != DNum)
                                {
                                    NewId = Hand.Fendevio.FendevioCipher.CipherUtility.UuidCreate();

                                    Row_.BeginEdit();

                                    Row_.C101 = NewId;
                                    Row_.C102 = "E";

                                    Row_.EndEdit();
                                }
                            }
                            break;
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// 同姓同名があるかどうか
        /// </summary>
        /// <param name="D">DataManager</param>
        /// <param name="TargetRow_">比較対象の名前の行</param>
        /// <returns></returns>
        private static bool IsEnableSameName(DataManager D, DataRow TargetRow_)
        {
            DataRow[] Rows_;
            try
            {
                // The display table is scanned in full for each work row, so the cost grows with
                // the number of shown rows times the number of work rows.
                Rows_ = D.T.Tables["WSOZO1"].Select(string.Empty, "VIEWIDX");

                for (int i = 0; i < Rows_.Length; i++)
                {
                    // The comparison is against names already shown. The first shown row with an
                    // equal name means "already present".
                    if (TargetRow_["C11"].ToString().CompareTo((string)Rows_[i]["C11"]) == 0)
                    {
                        return true;
                    }
                }
            }
            catch
            {
            }

            // false also when the Select or a cast throws.
            return false;
        }

        /// <summary>
        /// 同姓同名の行をまとめて表示用の行を返す
        /// </summary>
        /// <param name="D">DataManager</param>
        /// <param name="WSOZO1_">WORKテーブル</param>
        /// <param name="TargetRow_">対象行</param>
        /// <returns></returns>
        private static DataRow IsMixMyNumber(DataManager D, DataTable WSOZO1_, DataRow TargetRow_)
        {
            // A scratch table with WSOZO1's columns that collects copies of every work row sharing
            // the target's name.
            DataTable DT_ = new DataTable();
            DataRow[] Rows_;
            DataRow DR_1 = null;
            DataRow numberRow_ = null;

            // Index 0 is KSOZK11's deceased slot, index 1 the successor slot and S010F12, and
            // index 2 KZYUZO1, matching the C996 values set by the tab methods.
            bool[] EnableTableName_ = new bool[] { false, false, false };

            try
            {
                // Copy followed by Rows.Clear gives an empty table with WSOZO1's columns, so the
                // cloned ItemArrays below fit its rows.
                DT_ = D.T.Tables["WSOZO1"].Copy();
                DT_.Rows.Clear();

                // The sort order C998, C1, C2 must match the one used in the second Select below,
                // so the row copied first is the same row each time.
                Rows_ = WSOZO1_.Select(string.Empty, "C998,C1,C2");

                for (int j = 0; j < Rows_.Length; j++)
                {
                    // Names are compared with string.CompareTo on their text, so only names that
                    // compare equal are gathered.
                    if (Rows_[j]["C11"].ToString().CompareTo(TargetRow_["C11"].ToString()) == 0)
                    {
                        DR_1 = DT_.NewRow();
                        DR_1.ItemArray = (object[])Rows_[j].ItemArray.Clone();
                        // Copies are added, so collecting the matches does not change the work
                        // table itself.
                        DT_.Rows.Add(DR_1);
                    }
                }

                // A name found once uses the target row itself, so the flags and display name are
                // written onto the work-table row the caller passed in.
                if (DT_.Rows.Count == 1)
                {
                    numberRow_ = TargetRow_;  //名前が一意
                    // C996 holds the source index 0, 1 or 2 (set in the SetMyNumberKey_* methods).
                    // It indexes the three-slot flag array directly, so a new source needs a
                    // larger array.
                    EnableTableName_[(int)numberRow_["C996"]] = true;
                }
                else
                {
                    //紐づく相手がいる
                    Rows_ = DT_.Select(string.Empty, "C998,C1,C2");
                    for (int j = 0; j < Rows_.Length; j++)
                    {
                        if(j == 0)
                        {
                            // For a shared name a new detached row is built from the first match,
                            // so the merged display name does not change the work rows.
                            numberRow_ = WSOZO1_.NewRow();
                            numberRow_.ItemArray = (object[])Rows_[j].ItemArray.Clone();
                            EnableTableName_[(int)Rows_[j]["C996"]] = true;
                        }
                        else
                        {
                            // Example: a name found in KSOZK11's deceased slot (C996 0) and in
                            // KZYUZO1 (C996 2) sets the flags true, false, true, which
                            // TableNameidHantei turns into code 9.
                            EnableTableName_[(int)Rows_[j]["C996"]] = true;
                        }
                    }
                }

                //表示名の置き換え
                TableNameidHantei(EnableTableName_, ref numberRow_);
            }
            catch
            { }
            finally
            {
                // The returned row was never added to DT_: it is either the caller's work row or a
                // detached WSOZO1_ row, so clearing DT_ leaves it intact.
                DT_.Rows.Clear();
            }

            // Null if an exception came before numberRow_ was set; the caller's ItemArray read
            // then throws, and its catch ends the display build.
            return numberRow_;
        }

        /// <summary>
        /// どのテーブルにあるか判定する
        /// </summary>
        /// <param name="EnableTableName_">テーブルのある/なしフラグ（0:故人情報 1:承継相続人・相続人一覧 2:受遺者）</param>
        /// <param name="TargetRow_">表示名の行</param>
        private static void TableNameidHantei(bool[] EnableTableName_, ref DataRow TargetRow_)
        {
            // Codes 2, 3 and 4 mark a single source. 8, 9, 10 and 14 mark combinations. If no flag
            // is set, code 0 and an empty name are written.
            int TbaleNameId = 0;
            string TabelName = string.Empty;

            if (EnableTableName_[0] && !EnableTableName_[1] && !EnableTableName_[2])
            {
                // Only index 0 set means the name comes only from KSOZK11's deceased slot.
                TbaleNameId = 2;
                TabelName = "相続人情報";
            }
            else if (!EnableTableName_[0] && EnableTableName_[1] && !EnableTableName_[2])
            {
                TbaleNameId = 3;
                TabelName = "承継相続人";
            }
            else if (!EnableTableName_[0] && !EnableTableName_[1] && EnableTableName_[2])
            {
                TbaleNameId = 4;
                TabelName = "受贈者情報";
            }
            else if (EnableTableName_[0] && EnableTableName_[1] && !EnableTableName_[2])
            {
                // Indexes 0 and 1 together, for example a name used both in KSOZK11's deceased
                // slot and as a successor or heir, give 8.
                TbaleNameId = 8;
                TabelName = "複　数";
            }
            else if (EnableTableName_[0] && !EnableTableName_[1] && EnableTableName_[2])
            {
                TbaleNameId = 9;
                TabelName = "複　数";
            }
            else if (!EnableTableName_[0] && EnableTableName_[1] && EnableTableName_[2])
            {
                TbaleNameId = 10;
                TabelName = "複　数";

            }
            else if (EnableTableName_[0] && EnableTableName_[1] && EnableTableName_[2])
            {
                // All three flags give 14; every multi-source code shares the same display text
                // and differs only in C999.
                TbaleNameId = 14;
                TabelName = "複　数";
            }

            // The row passed in is edited in place; the reference itself is not reassigned.
            TargetRow_["C997"] = TabelName;
            TargetRow_["C999"] = TbaleNameId;
        }

        /// <summary>
        /// 故人情報/相続人名称のマイナンバーIDを紐づける
        /// </summary>
        /// <param name="isClear_">クリアするかどうか</param>
        /// <param name="isAllClear_">すべてクリアするかどうか</param>
        /// <param name="D">DataManager</param>
        /// <param name="MyNumberDictionary_">マイナンバーDB</param>
        /// <param name="WSOZO1_">WORKテーブル</param>
        /// <param name="ViewIdx_">WORKテーブルの表示順</param>
        private static void SetMyNumberKey_SozokuninTab(bool isClear_, bool isAllClear_, DataManager D, Dictionary<string, DataRow> MyNumberDictionary_, ref DataTable WSOZO1_, ref int ViewIdx_)
        {
            string MyNumberState = string.Empty;

            DataRow Row_ = null;
            DataRow[] Rows_;

            DB.KSOZK11Row KSOZK11row = null;

            try
            {
                // Every KSOZK11 row with C1<>0 is taken, even with an empty C11; in build mode
                // such rows give work rows with an empty name, which later merge into one
                // displayed row.
                Rows_ = D.T.Tables["KSOZK11"].Select("C1<>0", "C1");

                foreach (DataRow dr in Rows_)
                {
                    KSOZK11row = dr as DB.KSOZK11Row;

                    if (isClear_)
                    {
                        // Clear mode looks only at rows that have a local ID, because rows without
                        // one have nothing to clear.
                        if (KSOZK11row.C100 != string.Empty)
                        {
                            // Clearing happens only when there is no ID table or a full clear was
                            // asked for. Otherwise, in clear mode, the existing links stay.
                            if (D.CipherD.T.Tables["NUMBER1"] == null || isAllClear_)
                            {
                                // BeginEdit and EndEdit make the local-ID and cloud-ID changes a
                                // single row edit.
                                KSOZK11row.BeginEdit();
                                KSOZK11row.C100 = string.Empty;
                                KSOZK11row.C200 = string.Empty;
                                KSOZK11row.EndEdit();
                            }
                        }
                    }
                    else
                    {
                        // An empty local ID means state A; otherwise the NUMBER1 dictionary
                        // decides between B, C and D.
                        if (KSOZK11row.C100 == string.Empty)
                        {
                            MyNumberState = "A";
                        }
                        else
                        {
                            // The four-argument overload takes the ID first and the name second,
                            // the reverse of the three-argument overload, and reads the dictionary
                            // built by SetMyNumberDB.
                            switch (IsNUMBEREnableNameNumberId(KSOZK11row.C100, KSOZK11row.C11, D, MyNumberDictionary_))
                            {
                                case 1: //名前、マイナンバーIDが合致
                                    MyNumberState = "B";
                                    break;

                                case 2: //マイナンバーIDが合致
                                    MyNumberState = "C";
                                    break;

                                default: //どちらも合致しない
                                    MyNumberState = "D";
                                    break;
                            }
                        }

                        // One work row is written per deceased row whether or not an ID exists.
                        // State A (no local ID) and state C (ID found under another name) get a
                        // new ID in C101 further down.
                        Row_ = WSOZO1_.NewRow();
                        Row_["VIEWIDX"] = ViewIdx_;
                        Row_["C1"] = KSOZK11row.C1;
                        Row_["C2"] = KSOZK11row.C2;
                        Row_["C10"] = KSOZK11row.C10;
                        // Successor and heir-list rows are shifted by 100, and recipient rows by
                        // 200, so the C1 sort keeps the sources grouped in that order.
                        Row_["C11"] = KSOZK11row.C11;
                        Row_["C26"] = KSOZK11row.C26;
                        // C100 keeps the current local ID, which is empty for state A.
                        Row_["C100"] = KSOZK11row.C100;
                        Row_["C102"] = MyNumberState;
                        // C996 is the flag-array index used by IsMixMyNumber. C998 is the group
                        // sort key. The two numberings differ on purpose: 0/1/2 versus 0/2/3.
                        Row_["C996"] = 0;

                        //一時テーブルの同姓同名の重複のみのテーブル情報
                        Row_["C998"] = 0;

                        // Only A and C get a new ID. B and D keep their existing local ID and
                        // leave C101 empty, so MakeMyNumberWarkTable can still give D rows a new
                        // ID when their ID is shared.
                        switch (MyNumberState)
                        {
                            case "A":
                                Row_["C101"] = Hand.Fendevio.FendevioCipher.CipherUtility.UuidCreate();
                                break;
                            case "C":
                                Row_["C101"] = Hand.Fendevio.FendevioCipher.CipherUtility.UuidCreate();
                                break;
                        }

                        // ViewIdx_ advances only for rows actually added, so clear mode leaves the
                        // counter unchanged.
                        WSOZO1_.Rows.Add(Row_);

                        ViewIdx_++;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 承継相続人・相続人一覧の相続人名称のマイナンバーIDを紐づける
        /// </summary>
        /// <param name="isClear_">クリアするかどうか</param>
        /// <param name="isAllClear_">すべてクリアするかどうか</param>
        /// <param name="D">DataManager</param>
        /// <param name="MyNumberDictionary_">マイナンバーDB</param>
        /// <param name="WSOZO1_">WORKテーブル</param>
        /// <param name="ViewIdx_">WORKテーブルの表示順</param>
        private static void SetMyNumberKey_SyoukeisouzokuninTab(bool isClear_, bool isAllClear_, DataManager D, Dictionary<string, DataRow> MyNumberDictionary_, ref DataTable WSOZO1_, ref int ViewIdx_)
        {
            string MyNumberState = string.Empty;

            DataRow Row_ = null;
            DataRow[] Rows_;

            DB.KSOZK11Row KSOZK11row = null;
            DB.S010F12Row S010F12row = null;

            try
            {
                // Unlike the deceased pass, only rows with a successor name are taken, so KSOZK11
                // rows without a successor add no work row here.
                Rows_ = D.T.Tables["KSOZK11"].Select("C1<>0 AND C1014<>''", "C1");

                foreach (DataRow dr in Rows_)
                {
                    KSOZK11row = dr as DB.KSOZK11Row;

                    if (isClear_)
                    {
                        if (KSOZK11row.C1100 != string.Empty)
                        {
                            if (D.CipherD.T.Tables["NUMBER1"] == null || isAllClear_)
                            {
                                KSOZK11row.BeginEdit();
                                KSOZK11row.C1100 = string.Empty;
                                KSOZK11row.C1200 = string.Empty;
                                KSOZK11row.EndEdit();
                            }
                        }
                    }
                    else
                    {
                        int Value_;

                        if (KSOZK11row.C1100 == string.Empty)
                        {
                            MyNumberState = "A";
                        }
                        else
                        {
                            // The state rules are the same as for the deceased slot, applied to
                            // the successor's C1100 and C1014.
                            Value_ = IsNUMBEREnableNameNumberId(KSOZK11row.C1100, KSOZK11row.C1014, D, MyNumberDictionary_);
                            switch (Value_)
                            {
                                case 1: //名前、マイナンバーIDが合致
                                    MyNumberState = "B";
                                    break;

                                case 2: //マイナンバーIDが合致
                                    MyNumberState = "C";
                                    break;

                                default: //どちらも合致しない
                                    MyNumberState = "D";
                                    break;
                            }
                        }

                        Row_ = WSOZO1_.NewRow();
                        Row_["VIEWIDX"] = ViewIdx_;

                        // Successor rows have no row-number column of their own, so C2 is fixed at
                        // 0 and C26 is left empty.
                        Row_["C1"] = 100 + KSOZK11row.C1;
                        Row_["C2"] = 0;
                        // C10 and C11 take the successor's kana from C1012 and name from C1014,
                        // the same columns MakeTempDB uses.
                        Row_["C10"] = KSOZK11row.C1012;
                        Row_["C11"] = KSOZK11row.C1014;
                        Row_["C26"] = string.Empty;
                        Row_["C100"] = KSOZK11row.C1100;
                        Row_["C102"] = MyNumberState;
                        // Successors and heirs share flag index 1 and sort group 2.
                        Row_["C996"] = 1;

                        //一時テーブルの同姓同名の重複のみのテーブル情報
                        Row_["C998"] = 2;

                        switch (MyNumberState)
                        {
                            case "A":
                                Row_["C101"] = Hand.Fendevio.FendevioCipher.CipherUtility.UuidCreate();
                                break;
                            case "C":
                                Row_["C101"] = Hand.Fendevio.FendevioCipher.CipherUtility.UuidCreate();
                                break;
                        }

                        WSOZO1_.Rows.Add(Row_);

                        ViewIdx_++;
                    }
                }

                // Heir-list rows need only a name; they are read in VIEWIDX order and appended
                // after the successor rows.
                Rows_ = D.T.Tables["S010F12"].Select("C108<>''", "VIEWIDX");

                foreach (DataRow dr in Rows_)
                {
                    S010F12row = dr as DB.S010F12Row;

                    if (isClear_)
                    {
                        if (S010F12row.C100 != string.Empty)
                        {
                            if (D.CipherD.T.Tables["NUMBER1"] == null || isAllClear_)
                            {
                                S010F12row.BeginEdit();
                                S010F12row.C100 = string.Empty;
                                S010F12row.C200 = string.Empty;
                                S010F12row.EndEdit();
                            }
                        }
                    }
                    else
                    {
                        if (S010F12row.C100 == string.Empty)
                        {
                            MyNumberState = "A";
                        }
                        else
                        {
                            switch (IsNUMBEREnableNameNumberId(S010F12row.C100, S010F12row.C108, D, MyNumberDictionary_))
                            {
                                case 1: //名前、マイナンバーIDが合致
                                    MyNumberState = "B";
                                    break;

                                case 2: //マイナンバーIDが合致
                                    MyNumberState = "C";
                                    break;

                                default: //どちらも合致しない
                                    MyNumberState = "D";
                                    break;
                            }
                        }

                        Row_ = WSOZO1_.NewRow();
                        Row_["VIEWIDX"] = ViewIdx_;

                        // Heir-list rows take their order from C8 rather than C1, still shifted by
                        // 100 so they sort with the successors.
                        Row_["C1"] = 100 + S010F12row.C8;
                        Row_["C2"] = S010F12row.C2;
                        Row_["C10"] = S010F12row.C107;
                        Row_["C11"] =  S010F12row.C108;
                        // C26 joins C111 and C112 here; the deceased pass copies C26 as it is, and
                        // the successor and recipient passes leave it empty.
                        Row_["C26"] =  S010F12row.C111 + S010F12row.C112;
                        Row_["C100"] =  S010F12row.C100;
                        Row_["C102"] = MyNumberState;
                        Row_["C996"] = 1;

                        //一時テーブルの同姓同名の重複のみのテーブル情報
                        Row_["C998"] = 2;

                        switch (MyNumberState)
                        {
                            case "A":
                                Row_["C101"] = Hand.Fendevio.FendevioCipher.CipherUtility.UuidCreate();
                                break;
                            case "C":
                                Row_["C101"] = Hand.Fendevio.FendevioCipher.CipherUtility.UuidCreate();
                                break;
                        }

                        WSOZO1_.Rows.Add(Row_);

                        ViewIdx_++;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 受遺者情報/名称のマイナンバーIDを紐づける
        /// </summary>
        /// <param name="isClear_">クリアするかどうか</param>
        /// <param name="isAllClear_">すべてクリアするかどうか</param>
        /// <param name="D">DataManager</param>
        /// <param name="MyNumberDictionary_">マイナンバーDB</param>
        /// <param name="WSOZO1_">WORKテーブル</param>
        /// <param name="ViewIdx_">WORKテーブルの表示順</param>
        private static void SetMyNumberKey_JyuzousyaTab(bool isClear_, bool isAllClear_, DataManager D, Dictionary<string, DataRow> MyNumberDictionary_, ref DataTable WSOZO1_, ref int ViewIdx_)
        {
            string MyNumberState = string.Empty;

            DataRow Row_ = null;
            DataRow[] Rows_;

            DB.KZYUZO1Row KZYUZO1row = null;

            try
            {
                // Recipients need a name in C17 and are read in C1 order.
                Rows_ = D.T.Tables["KZYUZO1"].Select("C17<>''", "C1");

                foreach (DataRow dr in Rows_)
                {
                    KZYUZO1row = dr as DB.KZYUZO1Row;

                    if (isClear_)
                    {
                        if (KZYUZO1row.C100 != string.Empty)
                        {
                            if (D.CipherD.T.Tables["NUMBER1"] == null || isAllClear_)
                            {
                                KZYUZO1row.BeginEdit();
                                KZYUZO1row.C100 = string.Empty;
                                KZYUZO1row.C200 = string.Empty;
                                KZYUZO1row.EndEdit();
                            }
                        }
                    }
                    else
                    {
                        if (KZYUZO1row.C100 == string.Empty)
                        {
                            MyNumberState = "A";
                        }
                        else
                        {
                            switch (IsNUMBEREnableNameNumberId(KZYUZO1row.C100, KZYUZO1row.C17, D, MyNumberDictionary_))
                            {
                                case 1: //名前、マイナンバーIDが合致
                                    MyNumberState = "B";
                                    break;

                                case 2: //マイナンバーIDが合致
                                    MyNumberState = "C";
                                    break;

                                default: //どちらも合致しない
                                    MyNumberState = "D";
                                    break;
                            }
                        }

                        Row_ = WSOZO1_.NewRow();
                        Row_["VIEWIDX"] = ViewIdx_;

                        Row_["C1"] = 200 + KZYUZO1row.C1;
                        Row_["C2"] = KZYUZO1row.C2;
                        Row_["C10"] = KZYUZO1row.C16;
                        Row_["C11"] = KZYUZO1row.C17;
                        Row_["C26"] = string.Empty;
                        Row_["C100"] = KZYUZO1row.C100;
                        Row_["C102"] = MyNumberState;
                        // Recipients use flag index 2 and sort group 3, so they come last when
                        // work rows are merged.
                        Row_["C996"] = 2;

                        //一時テーブルの同姓同名の重複のみのテーブル情報
                        Row_["C998"] = 3;

                        switch (MyNumberState)
                        {
                            case "A":
                                Row_["C101"] = Hand.Fendevio.FendevioCipher.CipherUtility.UuidCreate();
                                break;
                            case "C":
                                Row_["C101"] = Hand.Fendevio.FendevioCipher.CipherUtility.UuidCreate();
                                break;
                        }

                        WSOZO1_.Rows.Add(Row_);

                        ViewIdx_++;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// マイナンバーテーブルの所有者のキー判別
        /// </summary>
        /// <param name="Name_">名前</param>
        /// <param name="MyNumberId_">マイナンバーID</param>
        /// <param name="D">DataManager</param>
        /// <returns>0：一致なし　1：名前とマイナンバーIDが一致　2：マイナンバーIDが一致</returns>
        public static int IsNUMBEREnableNameNumberId(string Name_, string MyNumberId_, DataManager D)
        {
            string Expression_ = string.Empty;
            object obj = null;

            try
            {
                // Without an ID table the result is always 0.
                if (IsNUMBER1Table(D))
                {
                    //名前とマイナンバーIDが一致
                    Expression_ = "mynumber_id='" + MyNumberId_ + "' AND name='" + Name_ + "'";
                    // The check for a name-and-ID match must come first. Otherwise every ID match
                    // would return 2.
                    obj = D.CipherD.T.Tables["NUMBER1"].Compute("COUNT(mynumber_id)", Expression_);

                    // A DBNull or a count below 1 means no row has both this ID and this name.
                    if (((obj is DBNull)) || ((int)obj < 1))
                    {
                    }
                    else
                    {
                        return 1;
                    }

                    //マイナンバーIDが一致
                    Expression_ = "mynumber_id='" + MyNumberId_ + "'";
                    // Reached only when no row matched on both; any row with this ID but another
                    // name gives 2.
                    obj = D.CipherD.T.Tables["NUMBER1"].Compute("COUNT(mynumber_id)", Expression_);

                    if (((obj is DBNull)) || ((int)obj < 1))
                    {
                    }
                    else
                    {
                        return 2;
                    }
                }
            }
            catch
            {
            }

            // 0 also covers a missing table and a failed Compute.
            return 0;
        }

        /// <summary>
        /// マイナンバーテーブルの所有者のキー判別
        /// </summary>
        /// <param name="MyNumberId_">マイナンバーID</param>
        /// <param name="Name_">名前</param>
        /// <param name="D">DataManager</param>
        /// <param name="MyNumberDictionary_">マイナンバーDB</param>
        /// <returns>0：一致なし　1：名前とマイナンバーIDが一致　2：マイナンバーIDが一致</returns>
        public static int IsNUMBEREnableNameNumberId(string MyNumberId_, string Name_, DataManager D, Dictionary<string, DataRow> MyNumberDictionary_)
        {
            DataRow NumberRow_ = null;

            try
            {
                if (IsNUMBER1Table(D))
                {
                    // 1 means the stored row for this local ID has the same name. 2 means the ID
                    // exists under another name. 0 means the ID is unknown or there is no ID
                    // table.
                    if (MyNumberDictionary_.ContainsKey(MyNumberId_))
                    {
                        if (MyNumberDictionary_.TryGetValue(MyNumberId_, out NumberRow_))
                        {
                            //名前の一致チェック
                            if (Name_.CompareTo(NumberRow_["name"].ToString()) == 0)
                            {
                                // Example: if K maps to a row named 'A', a person named 'A' with
                                // local ID K gets 1 (state B), and a person named 'B' with K gets
                                // 2 (state C).
                                return 1;
                            }

                            return 2;
                        }
                    }
                }
            }
            catch
            {
            }

            return 0;
        }

        /// <summary>
        /// マイナンバーテーブルに名前があるかどうか
        /// </summary>
        /// <param name="Where_">検索条件</param>
        /// <param name="Name_">名前</param>
        /// <param name="D">DataManager</param>
        /// <returns>0：条件に一致する行が無い　1：名前がある　2：名前が無い</returns>
        public static int IsNUMBEREnableName(string Where_, string Name_, DataManager D)
        {
            DataRow[] rows;

            // 0 means no row matched the filter. 1 means one of the matching rows has this name. 2
            // covers both "no matching name" and "no ID table".
            if (IsNUMBER1Table(D))
            {
                // Where_ is passed to Select as given. This method has no try, so a bad filter or
                // a DBNull name throws to the caller.
                rows = D.CipherD.T.Tables["NUMBER1"].Select(Where_, string.Empty);

                if (rows.Length == 0)
                {
                    return 0;
                }

                foreach (DataRow dr in rows)
                {
                    // The first row in the filtered set with an equal name gives 1; later rows are
                    // not examined.
                    if (((string)dr["name"]).CompareTo(Name_) == 0)
                    {
                        return 1;
                    }
                }
            }

            return 2;
        }

        /// <summary>
        /// マイナンバーテーブルに名前があるかどうか
        /// </summary>
        /// <param name="Where_">検索条件</param>
        /// <param name="Name_">名前</param>
        /// <param name="D">DataManager</param>
        /// <param name="TargetRow_">名前が一致したマイナンバーテーブルの行</param>
        /// <returns>0：条件に一致する行が無い　1：名前がある　2：名前が無い</returns>
        public static int IsNUMBEREnableName(string Where_, string Name_, DataManager D, ref DataRow TargetRow_)
        {
            DataRow[] rows;

            if (IsNUMBER1Table(D))
            {
                // The search is the same as in the overload above; only the handling of a match
                // differs.
                rows = D.CipherD.T.Tables["NUMBER1"].Select(Where_, string.Empty);

                if (rows.Length == 0)
                {
                    return 0;
                }

                foreach (DataRow dr in rows)
                {
                    if (((string)dr["name"]).CompareTo(Name_) == 0)
                    {
                        // TargetRow_ is set only on a match and is otherwise left as the caller
                        // passed it.
                        TargetRow_ = dr;
                        return 1;
                    }
                }
            }

            return 2;
        }

        /// <summary>
        /// マイナンバーテーブルに検索対象があるかどうか
        /// </summary>
        /// <param name="Expression_">集計式</param>
        /// <param name="Filter_">集計条件</param>
        /// <param name="D">DataManager</param>
        /// <returns>集計結果が1以上ならtrue</returns>
        private static bool IsEnableNUMBER1(string Expression_, string Filter_, DataManager D)
        {
            object obj = null;

            if (IsNUMBER1Table(D))
            {
                // Compute takes whatever aggregate and filter the caller gives, and the (int) cast
                // expects an int result. There is no try here, so errors reach the caller.
                obj = D.CipherD.T.Tables["NUMBER1"].Compute(Expression_, Filter_);
                // COUNT-style expressions return an int. A DBNull or zero result means "none".
                if ((obj is DBNull) || ((int)obj <= 0))
                {
                    return false;
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// マイナンバーテーブルがあるかどうかを判定します
        /// </summary>
        /// <param name="D">DataManager</param>
        /// <returns></returns>
        private static bool IsNUMBER1Table(DataManager D)
        {
            int index_;

            //マイナンバーのテーブルがあるかどうか
            index_ = D.CipherD.T.Tables.IndexOf("NUMBER1");

            // IndexOf returns -1 for an unknown table name, so this probe needs no exception for a
            // missing table; other methods test Tables["NUMBER1"] for null, which gives the same
            // answer.
            return (index_ != -1);
        }

        /// <summary>
        /// マイナンバーの所有者と一致するデータを返す
        /// </summary>
        /// <param name="D"></param>
        /// <param name="id_"></param>
        /// <returns></returns>
        public static DataRow GetMyNumberDataRow(DataManager D, string id_)
        {
            string cmd_ = string.Empty;
            try
            {
                // An empty ID returns null without a query. The first matching row wins.
                if (!string.Equals(id_, string.Empty) && IsNUMBER1Table(D))
                {
                    // Without a sort argument rows come in table order, so rows_[0] is the first
                    // row in that order with this mynumber_id.
                    cmd_ = "mynumber_id = '" + id_ + "'";
                    DataRow[] rows_ = D.CipherD.T.Tables["NUMBER1"].Select(cmd_, string.Empty);
                    if (rows_.Length > 0)
                        return rows_[0];
                }
            }
            catch
            {
            }            
            // Null for an empty ID, a missing table, no match or a failed Select.
            return null;
        }

        /// <summary>
        /// クラウドIDからマイナンバーデータを返す
        /// </summary>
        /// <param name="D"></param>
        /// <param name="cloudid_"></param>
        /// <param name="id_"></param>
        /// <returns></returns>
        public static DataRow GetMyNumberDataRow(DataManager D, string cloudid_, string id_="")
        {
            string cmd_ = string.Empty;
            try
            {
                // This overload is chosen whenever a third argument is passed. Its third argument
                // is not used, and it searches by cloud ID.
                if (!string.Equals(cloudid_, string.Empty) && IsNUMBER1Table(D))
                {
                    // The search has the same shape as the overload above but runs on
                    // mynumber_id_cloud.
                    cmd_ = "mynumber_id_cloud = '" + cloudid_ + "'";
                    DataRow[] rows_ = D.CipherD.T.Tables["NUMBER1"].Select(cmd_, string.Empty);
                    if (rows_.Length > 0)
                        return rows_[0];
                }
            }
            catch
            {
            }
            return null;
        }
        
        #region 従来のマイナンバー関係

        /// <summary>
        /// ローカルIDとクラウドIDの紐づけパターンを判定する
        /// </summary>
        /// <param name="InRow_">マイナンバーが紐づけられている行</param>
        /// <param name="LocalKeyFieldName_">ローカルIDのフィールド名</param>
        /// <param name="CloudKeyFieldName_">クラウドIDのフィールド名</param>
        /// <returns></returns>
        public static MYNUBERKEYTYPE IsLocalCloudKeySettingHantei(DataRow InRow_, string LocalKeyFieldName_, string CloudKeyFieldName_)
        {
            // The four checks below cover every empty and non-empty pair, so for two string
            // columns one of them always returns.
            try
            {
                // A null row, or a column that is not a string (for example DBNull), gives None.
                if (InRow_ != null)
                {
                    //ローカルのマイナンバーIDがあり、クラウドのマイナンバーIDがある
                    if ((string)InRow_[LocalKeyFieldName_] != string.Empty && (string)InRow_[CloudKeyFieldName_] != string.Empty)
                    {
                        return MYNUBERKEYTYPE.ローカルクラウド両方有;
                    }

                    //ローカルのマイナンバーIDがあり、クラウドのマイナンバーIDがない
                    if ((string)InRow_[LocalKeyFieldName_] != string.Empty && (string)InRow_[CloudKeyFieldName_] == string.Empty)
                    {
                        // Example: a local ID 'L1' with an empty cloud column returns ローカル有.
                        return MYNUBERKEYTYPE.ローカル有;
                    }

                    //ローカルのマイナンバーIDがなく、クラウドのマイナンバーIDがある
                    if ((string)InRow_[LocalKeyFieldName_] == string.Empty && (string)InRow_[CloudKeyFieldName_] != string.Empty)
                    {
                        return MYNUBERKEYTYPE.クラウド有;
                    }

                    //ローカルのマイナンバーIDがなく、クラウドのマイナンバーIDがない
                    if ((string)InRow_[LocalKeyFieldName_] == string.Empty && (string)InRow_[CloudKeyFieldName_] == string.Empty)
                    {
                        return MYNUBERKEYTYPE.ローカルクラウド両方無;
                    }
                }
            }
            catch
            { }

            return MYNUBERKEYTYPE.None;
        }

        /// <summary>
        /// 同じ名前を持つ行のローカルIDとクラウドIDを検索する
        /// </summary>
        /// <param name="D">DataManager</param>
        /// <param name="FieldName_">参照フィールド名</param>
        /// <param name="Name_">検索する名前文字列</param>
        /// <param name="WherePattern_">紐づけの条件タイプ</param>
        /// <param name="Where_">検索条件</param>
        /// <param name="LocalKey_">ローカルID</param>
        /// <param name="CloudKey_">クラウドID</param>
        /// <returns>見つかればtrue</returns>
        public static bool SearchSameNameKey(DataManager D, string FieldName_, string Name_, MYNUBERKEYTYPE WherePattern_, string Where_,
                                         ref string LocalKey_, ref string CloudKey_)
        {
            int MyPattern = -1;
            int[] Patterns = null;

            // The pattern mapping matches SearchSameNameKeySetting. An unknown field gives null
            // patterns, and the method then returns false.
            switch (FieldName_)
            {
                case "KSOZK1_D_1_C11": //相続人名称
                    Patterns = new int[] { 2, 3, 4 };
                    break;

                case "KSOZK1_D_1_C1014": //承継相続人名称
                    MyPattern = 2;
                    Patterns = new int[] { 1, 2, 3, 4 };
                    break;

                case "S010F1_D_2_C108": //相続人名称
                    MyPattern = 3;
                    Patterns = new int[] { 1, 2, 3, 4 };
                    break;

                case "KZYUZO_D_1_C17": //受遺者名称
                    MyPattern = 4;
                    Patterns = new int[] { 1, 2, 3, 4 };
                    break;
            }

            // LocalKey_ and CloudKey_ change only when a match is found, so on false the caller's
            // values are left as they were.
            return SearchEnableSameNameOtherTable(D, Name_, Patterns, MyPattern, WherePattern_, Where_, ref LocalKey_, ref CloudKey_);
        }

        /// <summary>
        /// 同じ名前を持つ行にローカルIDとクラウドIDを設定する
        /// </summary>
        /// <param name="D">DataManager</param>
        /// <param name="FieldName_">参照フィールド名</param>
        /// <param name="Name_">検索する名前文字列</param>
        /// <param name="LocalKey_">ローカルID</param>
        /// <param name="CloudKey_">クラウドID</param>
        /// <param name="whereType_">紐づけの条件タイプ</param>
        /// <param name="Where_">検索条件</param>
        public static void SearchSameNameKeySetting(DataManager D, string FieldName_, string Name_, string LocalKey_, string CloudKey_
                                                    , MYNUBERKEYTYPE whereType_, string Where_)
        {
            int MyPattern = -1;
            int[] Patterns = null;

            switch (FieldName_)
            {
                case "KSOZK1_D_1_C11": //相続人名称
                    Patterns = new int[] { 2, 3, 4 };
                    break;

                case "KSOZK1_D_1_C1014": //承継相続人名称
                    MyPattern = 2;
                    Patterns = new int[] { 1, 2, 3, 4 };
                    break;

                case "S010F1_D_2_C108": //相続人名称
                    MyPattern = 3;
                    Patterns = new int[] { 1, 2, 3, 4 };
                    break;

                case "KZYUZO_D_1_C17": //受遺者名称
                    MyPattern = 4;
                    Patterns = new int[] { 1, 2, 3, 4 };
                    break;
            }

            // This overload uses the same field-to-pattern mapping as the others but writes the
            // local and cloud keys together.
            SearchEnableSameNameOtherTableMyNumberKeySetting(D, Name_, Patterns, MyPattern, whereType_, Where_, LocalKey_, CloudKey_);
        }

        /// <summary>
        /// ローカルIDとクラウドIDの設定
        /// </summary>
        /// <param name="D">DataManager</param>
        /// <param name="TargetRow_">対象のデータ行</param>
        /// <param name="LocalKeyFieldName_">ローカルIDのフィールド名</param>
        /// <param name="CloudKeyFieldName_">クラウドIDのフィールド名</param>
        /// <param name="LocalKey_">ローカルID</param>
        /// <param name="CloudKey_">クラウドID</param>
        public static void MyNumberKeySetting(DataManager D, DataRow TargetRow_, string LocalKeyFieldName_ ,string CloudKeyFieldName_, string LocalKey_, string CloudKey_)
        {
            //イベントを実行させないフラグをたてる
            bool oldInvokeEvent = D.InvokeEvent;

            try
            {
                D.InvokeEvent = false;

                // If this assignment throws, the cloud key below is not written; if the cloud one
                // throws, the local key is already set.
                TargetRow_[LocalKeyFieldName_] = LocalKey_;
                TargetRow_[CloudKeyFieldName_] = CloudKey_;
            }
            catch
            {
            }
            finally
            {
                D.InvokeEvent = oldInvokeEvent;

                if (!D.Modified)
                    D.Modified = true;
            }
        }

        /// <summary>
        /// 同じ名前を持つ他テーブルの行にローカルIDとクラウドIDを設定する
        /// </summary>
        /// <param name="D"></param>
        /// <param name="Name_"></param>
        /// <param name="Pattern_"></param>
        /// <param name="MyPattern"></param>
        /// <param name="WhereType_"></param>
        /// <param name="AddWhere_"></param>
        /// <param name="LocalKey_"></param>
        /// <param name="CloudKey_"></param>
        private static void SearchEnableSameNameOtherTableMyNumberKeySetting(DataManager D, string Name_, int[] Pattern_, int MyPattern,
                                                                             MYNUBERKEYTYPE WhereType_, string AddWhere_,
                                                                             string LocalKey_, string CloudKey_)
        {
            //イベントを実行させないフラグをたてる
            bool oldInvokeEvent = D.InvokeEvent;

            string Filter = string.Empty;
            string Where_tmp = string.Empty;
            DataRow[] Rows_;

            try
            {
                D.InvokeEvent = false;

                // Patterns are handled in array order, and every matching row in each table is
                // written; unlike the search, this loop does not stop at the first table.
                foreach (int x in Pattern_)
                {

                    switch (x)
                    {
                        case 1: //故人情報/相続人名称

                            //ローカルクラウドの紐つけの条件
                            switch (WhereType_)
                            {
                                case MYNUBERKEYTYPE.クラウド無:
                                    Where_tmp = " AND C200=''";
                                    break;

                                // With ローカル無, only rows lacking a local ID are written, but they
                                // get both keys, replacing any cloud ID they already had.
                                case MYNUBERKEYTYPE.ローカル無:
                                    Where_tmp = " AND C100=''";
                                    break;

                                case MYNUBERKEYTYPE.ローカルクラウド両方無:
                                    Where_tmp = " AND (C100='' AND C200='')";
                                    break;
                                default:
                                    Where_tmp = "";
                                    break;
                            }
                            Filter = "C1<>0 AND C11<>''" + Where_tmp + ((MyPattern == x && AddWhere_ != string.Empty) ? " AND " + AddWhere_ : string.Empty);
                            // The local and cloud keys are written together, so both sides of the
                            // link stay paired on every same-name row.
                            Rows_ = D.T.Tables["KSOZK11"].Select(Filter, "C1");

                            for (int i = 0; i < Rows_.Length; i++)
                            {
                                if (((string)Rows_[i]["C11"]).CompareTo(Name_) == 0)
                                {
                                    Rows_[i]["C100"] = LocalKey_;
                                    Rows_[i]["C200"] = CloudKey_;
                                }
                            }
                            break;

                        case 2: //故人情報/承継相続人名称

                            //ローカルクラウドの紐つけの条件
                            switch (WhereType_)
                            {
                                case MYNUBERKEYTYPE.クラウド無:
                                    Where_tmp = " AND C1200=''";
                                    break;

                                case MYNUBERKEYTYPE.ローカル無:
                                    Where_tmp = " AND C1100=''";
                                    break;

                                case MYNUBERKEYTYPE.ローカルクラウド両方無:
                                    Where_tmp = " AND (C1100='' AND C1200='')";
                                    break;
                                default:
                                    Where_tmp = "";
                                    break;
                            }
                            // Successor rows receive the pair in C1100 and C1200.
                            Filter = "C1<>0 AND C1014<>''" + Where_tmp + ((MyPattern == x && AddWhere_ != string.Empty) ? " AND " + AddWhere_ : string.Empty);
                            Rows_ = D.T.Tables["KSOZK11"].Select(Filter, "C1");

                            for (int i = 0; i < Rows_.Length; i++)
                            {
                                if (((string)Rows_[i]["C1014"]).CompareTo(Name_) == 0)
                                {
                                    Rows_[i]["C1100"] = LocalKey_;
                                    Rows_[i]["C1200"] = CloudKey_;
                                }
                            }

                            break;

                        case 3: //相続人一覧/相続人名称

                            //ローカルクラウドの紐つけの条件
                            switch (WhereType_)
                            {
                                case MYNUBERKEYTYPE.クラウド無:
                                    Where_tmp = " AND C200=''";
                                    break;

                                case MYNUBERKEYTYPE.ローカル無:
                                    Where_tmp = " AND C100=''";
                                    break;

                                case MYNUBERKEYTYPE.ローカルクラウド両方無:
                                    Where_tmp = " AND (C100='' AND C200='')";
                                    break;

                                default:
                                    Where_tmp = "";
                                    break;
                            }
                            // Heir-list rows have no C1<>0 test and are sorted by C1.
                            Filter = "C108<>''" + Where_tmp + ((MyPattern == x && AddWhere_ != string.Empty) ? " AND " + AddWhere_ : string.Empty);
                            Rows_ = D.T.Tables["S010F12"].Select(Filter, "C1");

                            for (int i = 0; i < Rows_.Length; i++)
                            {
                                if (((string)Rows_[i]["C108"]).CompareTo(Name_) == 0)
                                {
                                    Rows_[i]["C100"] = LocalKey_;
                                    Rows_[i]["C200"] = CloudKey_;
                                }
                            }
                            break;

                        case 4: //受遺者／名称

                            //ローカルクラウドの紐つけの条件
                            switch (WhereType_)
                            {
                                case MYNUBERKEYTYPE.クラウド無:
                                    Where_tmp = " AND C200=''";
                                    break;

                                case MYNUBERKEYTYPE.ローカル無:
                                    Where_tmp = " AND C100=''";
                                    break;

                                case MYNUBERKEYTYPE.ローカルクラウド両方無:
                                    Where_tmp = " AND (C100='' AND C200='')";
                                    break;

                                default:
                                    Where_tmp = "";
                                    break;
                            }
                            Filter = "C17<>''" + Where_tmp + ((MyPattern == x && AddWhere_ != string.Empty) ? " AND " + AddWhere_ : string.Empty);
                            Rows_ = D.T.Tables["KZYUZO1"].Select(Filter, "C1");

                            for (int i = 0; i < Rows_.Length; i++)
                            {
                                if (((string)Rows_[i]["C17"]).CompareTo(Name_) == 0)
                                {
                                    Rows_[i]["C100"] = LocalKey_;
                                    Rows_[i]["C200"] = CloudKey_;
                                }
                            }
                            break;
                    }
                }
            }
            catch
            {
            }
            finally
            {
                D.InvokeEvent = oldInvokeEvent;
            }
        }

        /// <summary>
        /// 同じ名前を持つ他テーブルの行からローカルIDとクラウドIDを取得する
        /// </summary>
        /// <param name="D"></param>
        /// <param name="Name_"></param>
        /// <param name="Pattern_"></param>
        /// <param name="MyPattern"></param>
        /// <param name="WherePattern_"></param>
        /// <param name="AddWhere_"></param>
        /// <param name="LocalKey_"></param>
        /// <param name="CloudKey_"></param>
        /// <returns>見つかればtrue</returns>
        private static bool SearchEnableSameNameOtherTable(DataManager D, string Name_, int[] Pattern_, int MyPattern, 
                                                           MYNUBERKEYTYPE WherePattern_, string AddWhere_,
                                                           ref string LocalKey_, ref string CloudKey_)
        {
            // Set once a matching row is found; it both ends the search and becomes the result.
            bool IsEnable_ = false;
            
            string Filter = string.Empty;
            string Where_ = string.Empty;
            DataRow[] Rows_;

            try
            {
                // Patterns are tried in array order. For the deceased-name field the order is 2,
                // 3, 4, so a successor match is preferred over heir-list and recipient matches.
                foreach (int x in Pattern_)
                {

                    switch (x)
                    {
                        case 1: //故人情報/相続人名称

                            //ローカルクラウドの紐つけの条件
                            switch (WherePattern_)
                            {
                                case MYNUBERKEYTYPE.ローカルクラウド両方無:
                                    // The both-empty search can match a row with empty keys, so a
                                    // true result may still hand back two empty strings.
                                    Where_ = "(C100='' AND C200='')";
                                    break;

                                case MYNUBERKEYTYPE.ローカルクラウドどちらか有:
                                    // Example: a row with local ID 'L1' and no cloud ID matches
                                    // どちらか有 and yields LocalKey_ 'L1' and CloudKey_ ''.
                                    Where_ = "(C100<>'' OR C200<>'')";
                                    break;

                                case MYNUBERKEYTYPE.ローカル有:
                                    Where_ = "C100<>''";
                                    break;

                                default:
                                    Where_ = "C200<>''";
                                    break;
                            }
                            // Unlike the setter, every pattern requires a condition. Types not
                            // listed fall back to "has a cloud ID".
                            Filter = "C1<>0 AND C11<>'' AND " + Where_ + ((MyPattern == x && AddWhere_ != string.Empty) ? " AND " + AddWhere_ : string.Empty);
                            Rows_ = D.T.Tables["KSOZK11"].Select(Filter, "C1");

                            for (int i = 0; i < Rows_.Length; i++)
                            {
                                if (((string)Rows_[i]["C11"]).CompareTo(Name_) == 0)
                                {
                                    // The first row in C1 order supplies the keys. The search
                                    // stops at the first table with a hit, in pattern order.
                                    LocalKey_ = (string)Rows_[i]["C100"];
                                    CloudKey_ = (string)Rows_[i]["C200"];
                                    IsEnable_ = true;
                                    // This break leaves only the row loop; the switch break after
                                    // it and the IsEnable_ check at the end of the pattern loop
                                    // stop the rest of the search.
                                    break;
                                }
                            }
                            break;

                        case 2: //故人情報/承継相続人名称

                            //ローカルクラウドの紐つけの条件
                            switch (WherePattern_)
                            {
                                case MYNUBERKEYTYPE.ローカルクラウド両方無:
                                    Where_ = "(C1100='' AND C1200='')";
                                    break;

                                case MYNUBERKEYTYPE.ローカルクラウドどちらか有:
                                    Where_ = "(C1100<>'' OR C1200<>'')";
                                    break;

                                case MYNUBERKEYTYPE.ローカル有:
                                    Where_ = "C1100<>''";
                                    break;

                                default:
                                    Where_ = "C1200<>''";
                                    break;
                            }
                            // Successor rows are read through C1014, C1100 and C1200.
                            Filter = "C1<>0 AND C1014<>'' AND " + Where_ + ((MyPattern == x && AddWhere_ != string.Empty) ? " AND " + AddWhere_ : string.Empty);
                            Rows_ = D.T.Tables["KSOZK11"].Select(Filter, "C1");

                            for (int i = 0; i < Rows_.Length; i++)
                            {
                                if (((string)Rows_[i]["C1014"]).CompareTo(Name_) == 0)
                                {
                                    LocalKey_ = (string)Rows_[i]["C1100"];
                                    CloudKey_ = (string)Rows_[i]["C1200"];
                                    IsEnable_ = true;
                                    break;
                                }
                            }

                            break;

                        case 3: //相続人一覧/相続人名称

                            //ローカルクラウドの紐つけの条件
                            switch (WherePattern_)
                            {
                                case MYNUBERKEYTYPE.ローカルクラウド両方無:
                                    Where_ = "(C100='' AND C200='')";
                                    break;

                                case MYNUBERKEYTYPE.ローカルクラウドどちらか有:
                                    Where_ = "(C100<>'' OR C200<>'')";
                                    break;

                                case MYNUBERKEYTYPE.ローカル有:
                                    Where_ = "C100<>''";
                                    break;

                                default:
                                    Where_ = "C200<>''";
                                    break;
                            }
                            Filter = "C108<>'' AND " + Where_ + ((MyPattern == x && AddWhere_ != string.Empty) ? " AND " + AddWhere_ : string.Empty);
                            // S010F12 is sorted by C1, so the heir with the lowest C1 and a
                            // matching name supplies the keys.
                            Rows_ = D.T.Tables["S010F12"].Select(Filter, "C1");

                            for (int i = 0; i < Rows_.Length; i++)
                            {
                                if (((string)Rows_[i]["C108"]).CompareTo(Name_) == 0)
                                {
                                    LocalKey_ = (string)Rows_[i]["C100"];
                                    CloudKey_ = (string)Rows_[i]["C200"];
                                    IsEnable_ = true;
                                    break;
                                }
                            }
                            break;

                        case 4: //受遺者／名称

                            //ローカルクラウドの紐つけの条件
                            switch (WherePattern_)
                            {
                                case MYNUBERKEYTYPE.ローカルクラウド両方無:
                                    Where_ = "(C100='' AND C200='')";
                                    break;

                                case MYNUBERKEYTYPE.ローカルクラウドどちらか有:
                                    Where_ = "(C100<>'' OR C200<>'')";
                                    break;

                                case MYNUBERKEYTYPE.ローカル有:
                                    Where_ = "C100<>''";
                                    break;

                                default:
                                    Where_ = "C200<>''";
                                    break;
                            }
                            Filter = "C17<>'' AND " + Where_ + ((MyPattern == x && AddWhere_ != string.Empty) ? " AND " + AddWhere_ : string.Empty);
                            Rows_ = D.T.Tables["KZYUZO1"].Select(Filter, "C1");

                            for (int i = 0; i < Rows_.Length; i++)
                            {
                                if (((string)Rows_[i]["C17"]).CompareTo(Name_) == 0)
                                {
                                    LocalKey_ = (string)Rows_[i]["C100"];
                                    CloudKey_ = (string)Rows_[i]["C200"];
                                    IsEnable_ = true;
                                    break;
                                }
                            }
                            break;
                    }

                    // Example: with patterns 1, 2, 3, 4 and the name present in tables 2 and 4,
                    // the keys come from pattern 2, and table 4 is never searched.
                    if (IsEnable_)
                    {
                        break;
                    }
                }                
            }
            catch
            {
            }

            // False when nothing matched, when Pattern_ is null, or when a Select or a cast threw.
            return IsEnable_;
        }

        #endregion
    }
}
