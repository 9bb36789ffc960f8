/*
 * Recalculates the HHZ000 form's sheets in the dataset held by D.T, one C1 key at a time, changing
 * rows in place. Calculate walks every HHZ0KN1 row. The two NODATABASE methods first copy
 * on-screen values from D into the matching HHZ0101 or HHZ0501 row and then recalculate that key.
 * RowCalculate fetches the key's row from each sheet table, pads the HHZ0102, HHZ0502 and HHZ0503
 * detail tables to fixed row counts, fills HTOTIK1 and then calls the per-sheet calculations in a
 * fixed order. The class keeps no fields, so all shared state lives in the DataSet; calculation
 * errors are rethrown, while padding errors are ignored.
 */
using System;
using System.Linq;
using Hand.Fendevio.Lambda;
using DB = Hand.Fendevio.Sozok29.DB;

namespace Hand.Fendevio.Sozok29
{
    public partial class CalculateHHZ000 : Hand.Fendevio.Lambda.ICalculate
    {

        public string FormName { get { return "HHZ000"; } }
        
        /// <summary>
        /// DataTable.Select returns an array fixed at this call, so HHZ0KN1 rows added while the
        /// loop runs are not visited. A C1 value held by two rows is recalculated twice.
        /// </summary>
        public void Calculate(DataManager D, EventArgs eventArgs_)
        {
            System.Data.DataRow[] selectedRows_ = null;
            // Every company row in HHZ0KN1 is recalculated, in C10 order. An exception stops
            // the loop and is passed on to the caller.
            selectedRows_ = D.T.Tables["HHZ0KN1"].Select(string.Empty, "C10");
            for (int i = 0; i < selectedRows_.Length; i++)
            {
                // C1 must hold an int. Any other type throws here and ends the loop.
                RowCalculate(D, eventArgs_, (int)selectedRows_[i]["C1"]);
            }
        }

        /// <summary>
        /// The key comes from D["HHZ010_T_0_0_0"], as text in the filter and as an int for
        /// RowCalculate. Only the first matching HHZ0101 row is updated. With no match, nothing is
        /// written and no recalculation runs.
        /// </summary>
        public void Calculate_NODATABASE_HHZ0101(DataManager D, EventArgs eventArgs_)
        {
            System.Data.DataRow[] selectedHHZ0101Row_ = null;
            DB.HHZ0101Row _HHZ0101Row = null;
            try
            {
                selectedHHZ0101Row_ = D.T.Tables["HHZ0101"].Select("C1=" + D["HHZ010_T_0_0_0"].S);
                if (selectedHHZ0101Row_.Length != 0)
                {
                    // A row that is not a typed HHZ0101Row gives null here, and the next
                    // assignment throws NullReferenceException.
                    _HHZ0101Row = selectedHHZ0101Row_[0] as DB.HHZ0101Row;

                    _HHZ0101Row.C71 = D["HHZ010_T_1_1_1"].S;        //役職名
                    _HHZ0101Row.C81 = D["HHZ010_T_1_1_2"].C;		//納期の特例(金額)
                    // Fields 1_1_3, 1_1_5 and 1_1_6 each feed two columns: the A value, narrowed
                    // to byte, goes to A_C10x, and the C value goes to the matching C10x below.
                    _HHZ0101Row.A_C101 = (byte)D["HHZ010_T_1_1_3"].A; ///(パーセント) P
                    _HHZ0101Row.A_C103 = (byte)D["HHZ010_T_1_1_5"].A;   //日割勤務P
                    _HHZ0101Row.A_C104 = (byte)D["HHZ010_T_1_1_6"].A; //収入金額P

                    _HHZ0101Row.C101 = D["HHZ010_T_1_1_3"].C;
                    _HHZ0101Row.C103 = D["HHZ010_T_1_1_5"].C;		
                    _HHZ0101Row.C104 = D["HHZ010_T_1_1_6"].C;    //収入金額

                    // The whole key is recalculated, not only HHZ0101, so every sheet that reads
                    // these inputs is refreshed.
                    this.RowCalculate(D, eventArgs_, D["HHZ010_T_0_0_0"].I);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        

        /// <summary>
        /// The key is read from the HHZ010 field HHZ010_T_0_0_0, although the values come from
        /// HHZ050 fields. Fields 1_1_1 to 1_1_11 fill the C10x, C30x, C31x and C32x groups, and
        /// fields 2_1_1 to 2_1_3 fill the C20x group. Each field sets an A_ byte column and a value
        /// column.
        /// </summary>
        public void Calculate_NODATABASE_HHZ0501(DataManager D, EventArgs eventArgs_)
        {
            System.Data.DataRow[] selectedRows_ = null;
            DB.HHZ0501Row _HHZ0501Row = null;
            try
            {
                selectedRows_ = D.T.Tables["HHZ0501"].Select("C1=" + D["HHZ010_T_0_0_0"].S);
                if (selectedRows_.Length != 0)
                {
                    _HHZ0501Row = selectedRows_[0] as DB.HHZ0501Row;

                    _HHZ0501Row.A_C102 = (byte)D["HHZ050_T_1_1_1"].A;     //①イ(1人目)
                    _HHZ0501Row.C102 =D["HHZ050_T_1_1_1"].C;
                    _HHZ0501Row.A_C103 = (byte)D["HHZ050_T_1_1_2"].A;     //①ロ(1人目)
                    _HHZ0501Row.C103 =D["HHZ050_T_1_1_2"].C;
                    _HHZ0501Row.A_C104 = (byte)D["HHZ050_T_1_1_3"].A;     //①ハ(1人目)
                    // In each group, the third item (ハ) is stored from .S as text, while the first
                    // two are stored from .C.
                    _HHZ0501Row.C104 = D["HHZ050_T_1_1_3"].S;

                    _HHZ0501Row.A_C302 = (byte)D["HHZ050_T_1_1_4"].A;   //②イ(1人目)
                    _HHZ0501Row.C302 =D["HHZ050_T_1_1_4"].C;
                    _HHZ0501Row.A_C303 = (byte)D["HHZ050_T_1_1_5"].A;   //②ロ(1人目)
                    _HHZ0501Row.C303 =D["HHZ050_T_1_1_5"].C;
                    _HHZ0501Row.A_C304 = (byte)D["HHZ050_T_1_1_6"].A;   //②ハ(1人目)
                    _HHZ0501Row.C304 = D["HHZ050_T_1_1_6"].S;

                    _HHZ0501Row.A_C312 = (byte)D["HHZ050_T_1_1_7"].A;   //③イ(1人目)
                    _HHZ0501Row.C312 =D["HHZ050_T_1_1_7"].C;
                    _HHZ0501Row.A_C314 = (byte)D["HHZ050_T_1_1_8"].A;   //③ハ(1人目)
                    _HHZ0501Row.C314 = D["HHZ050_T_1_1_8"].S;

                    _HHZ0501Row.A_C322 = (byte)D["HHZ050_T_1_1_9"].A;   //④イ(1人目)
                    _HHZ0501Row.C322 =D["HHZ050_T_1_1_9"].C;
                    _HHZ0501Row.A_C323 = (byte)D["HHZ050_T_1_1_10"].A;   //④ロ(1人目)
                    _HHZ0501Row.C323 =D["HHZ050_T_1_1_10"].C;
                    _HHZ0501Row.A_C324 = (byte)D["HHZ050_T_1_1_11"].A;   //④ハ(1人目)
                    _HHZ0501Row.C324 = D["HHZ050_T_1_1_11"].S;


                    _HHZ0501Row.A_C202 = (byte)D["HHZ050_T_2_1_1"].A;     //①イ(2人目)
                    _HHZ0501Row.C202 =D["HHZ050_T_2_1_1"].C;
                    _HHZ0501Row.A_C203 = (byte)D["HHZ050_T_2_1_2"].A;     //①ロ(2人目)
                    _HHZ0501Row.C203 =D["HHZ050_T_2_1_2"].C;
                    _HHZ0501Row.A_C204 = (byte)D["HHZ050_T_2_1_3"].A;     //①ハ(2人目)
                    _HHZ0501Row.C204 = D["HHZ050_T_2_1_3"].S;

                    // Runs the same full-key recalculation as the HHZ0101 entry point. With no
                    // HHZ0501 row for the key, nothing is copied and nothing is recalculated.
                    this.RowCalculate(D, eventArgs_, D["HHZ010_T_0_0_0"].I);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Recalculates one key. It first looks up the key's row in eleven tables, then pads the
        /// detail tables, then sets HTOTIK1, and then runs the sheet calculations. Every call
        /// receives the same row objects, so a call sees any values that earlier calls wrote to
        /// them. Any exception is rethrown, which stops the remaining steps for this key.
        /// </summary>
        public void RowCalculate(DataManager D, EventArgs eventArgs_, int Key_)
        {
            System.Data.DataRow[] selectedRows_ = null;
            DB.HTOTIK1Row _HTOTIK1Row = null;
            DB.HHZ0KN1Row _HHZ0KN1Row = null;
            DB.HHZ0101Row _HHZ0101Row = null;
            DB.HHZ0121Row _HHZ0121Row = null;
            DB.HHZ0201Row _HHZ0201Row = null;
            DB.HHZ0301Row _HHZ0301Row = null;
            DB.HHZ0401Row _HHZ0401Row = null;
            DB.HHZ0501Row _HHZ0501Row = null;
            DB.HHZ0601Row _HHZ0601Row = null;
            DB.HHZ0701Row _HHZ0701Row = null;
            DB.HHZ0801Row _HHZ0801Row = null;

            try
            {

                // Key_ is an int, so this is a numeric compare. If several rows share C1, only the
                // first one is used. A missing row stays null, and every step that needs it is
                // skipped.
                selectedRows_ = D.T.Tables["HHZ0KN1"].Select("C1=" + Key_);
                if (selectedRows_.Length != 0)
                    _HHZ0KN1Row = selectedRows_[0] as DB.HHZ0KN1Row;


                selectedRows_ = D.T.Tables["HTOTIK1"].Select("C1=" + Key_);
                if (selectedRows_.Length != 0)
                    _HTOTIK1Row = selectedRows_[0] as DB.HTOTIK1Row;

                selectedRows_ = D.T.Tables["HHZ0101"].Select("C1=" + Key_);
                if (selectedRows_.Length != 0)
                    _HHZ0101Row = selectedRows_[0] as DB.HHZ0101Row;

                selectedRows_ = D.T.Tables["HHZ0121"].Select("C1=" + Key_);
                if (selectedRows_.Length != 0)
                    _HHZ0121Row = selectedRows_[0] as DB.HHZ0121Row;

                selectedRows_ = D.T.Tables["HHZ0201"].Select("C1=" + Key_);
                if (selectedRows_.Length != 0)
                    _HHZ0201Row = selectedRows_[0] as DB.HHZ0201Row;

                selectedRows_ = D.T.Tables["HHZ0301"].Select("C1=" + Key_);
                if (selectedRows_.Length != 0)
                    _HHZ0301Row = selectedRows_[0] as DB.HHZ0301Row;

                selectedRows_ = D.T.Tables["HHZ0401"].Select("C1=" + Key_);
                if (selectedRows_.Length != 0)
                    _HHZ0401Row = selectedRows_[0] as DB.HHZ0401Row;

                selectedRows_ = D.T.Tables["HHZ0501"].Select("C1=" + Key_);
                if (selectedRows_.Length != 0)
                    _HHZ0501Row = selectedRows_[0] as DB.HHZ0501Row;

                selectedRows_ = D.T.Tables["HHZ0601"].Select("C1=" + Key_);
                if (selectedRows_.Length != 0)
                    _HHZ0601Row = selectedRows_[0] as DB.HHZ0601Row;

                selectedRows_ = D.T.Tables["HHZ0701"].Select("C1=" + Key_);
                if (selectedRows_.Length != 0)
                    _HHZ0701Row = selectedRows_[0] as DB.HHZ0701Row;

                selectedRows_ = D.T.Tables["HHZ0801"].Select("C1=" + Key_);
                if (selectedRows_.Length != 0)
                    _HHZ0801Row = selectedRows_[0] as DB.HHZ0801Row;

                //***添付書付表の初期化***
                this.MakeDefult_HHZ0121Row(D, Key_);        //分納付とか不具合多いので
                // Padding runs before the HTOTIK1 lookup below. When a detail table's row count
                // had to change, its rows for this key are renumbered from 1, so the C3=1 row
                // exists.
                this.MakeDefult_HHZ050Row(D, Key_);         //①～④の明細とか不具合多いので

                if (_HTOTIK1Row != null)
                {
                    if (_HHZ0101Row != null)
                    {
                        // C4 is set only when both the HTOTIK1 and HHZ0101 rows exist; otherwise
                        // C4 keeps its stored value.
                        _HTOTIK1Row.C4 = _HHZ0101Row.C15 + _HHZ0101Row.C16;
                    }
                    if (_HHZ0101Row != null)
                    {
                        // HHZ0101's C1 equals Key_, so this picks the key's first HHZ0102 detail
                        // row by its C3 number.
                        selectedRows_ = D.T.Tables["HHZ0102"].Select("C1=" + _HHZ0101Row.C1.ToString() + " AND C3=1");
                        if (selectedRows_.Length != 0)
                        {
                            // A DBNull C11 makes this cast throw, which ends RowCalculate before
                            // any sheet calculation runs.
                            _HTOTIK1Row.C5 = (string)selectedRows_[0]["C11"];
                        }
                    }
                }

                if (_HHZ0101Row != null)
                {
                    // First pass of HHZ0101 (phase 1). HHZ0401, HHZ0501, HHZ0201 and HHZ0601 are
                    // run in phase 1 and later again in phase 2, with other sheets in between. The
                    // last step is HHZ0101 phase 2.
                    RowCalculate_HHZ0101Row(D, _HHZ0101Row, _HHZ0201Row, _HHZ0301Row, _HHZ0601Row, 1);
                }

                if (_HHZ0121Row != null)
                {
                    RowCalculate_HHZ0121Row(D, _HHZ0121Row);
                }

                if (_HHZ0401Row != null)
                {
                    RowCalculate_HHZ0401Row(D, _HHZ0101Row, _HHZ0121Row, _HHZ0201Row, _HHZ0401Row, _HHZ0501Row, 1);
                }

                if (_HHZ0501Row != null)
                {
                    RowCalculate_HHZ0501Row(D, _HHZ0101Row, _HHZ0121Row, _HHZ0201Row, _HHZ0301Row, _HHZ0401Row, _HHZ0501Row, 1);
                }

                if (_HHZ0201Row != null)
                {
                    RowCalculate_HHZ0201Row(D, _HHZ0101Row, _HHZ0121Row, _HHZ0201Row, _HHZ0401Row, _HHZ0501Row, 1);
                }

                if (_HHZ0401Row != null)
                {
                    RowCalculate_HHZ0401Row(D, _HHZ0101Row, _HHZ0121Row, _HHZ0201Row, _HHZ0401Row, _HHZ0501Row, 2);
                }

                if (_HHZ0201Row != null)
                {
                    RowCalculate_HHZ0201Row(D, _HHZ0101Row, _HHZ0121Row, _HHZ0201Row, _HHZ0401Row, _HHZ0501Row, 2);
                }

                // Runs after the second HHZ0201 pass, so the C800 it reads is the value after both
                // HHZ0201 calls.
                if (_HHZ0KN1Row != null && _HHZ0201Row != null)
                {
                    RowCalculate_HHZ0KN1(D, _HHZ0KN1Row, _HHZ0201Row);
                }

                if (_HHZ0501Row != null)
                {
                    RowCalculate_HHZ0501Row(D, _HHZ0101Row, _HHZ0121Row, _HHZ0201Row, _HHZ0301Row, _HHZ0401Row, _HHZ0501Row, 2);
                }

                if (_HHZ0301Row != null)
                {
                    RowCalculate_HHZ0301Row(D, _HHZ0101Row, _HHZ0121Row, _HHZ0201Row, _HHZ0301Row, _HHZ0401Row, _HHZ0501Row);
                }

                if (_HHZ0601Row != null)
                {
                    RowCalculate_HHZ0601Row(D, _HHZ0101Row, _HHZ0121Row, _HHZ0201Row, _HHZ0301Row, _HHZ0401Row, _HHZ0501Row, _HHZ0601Row, _HHZ0701Row, _HHZ0801Row, 1);
                }
                if (_HHZ0701Row != null)
                {
                    RowCalculate_HHZ0701Row(D, _HHZ0101Row, _HHZ0121Row, _HHZ0201Row, _HHZ0301Row, _HHZ0401Row, _HHZ0501Row, _HHZ0601Row, _HHZ0701Row);
                }

                if (_HHZ0801Row != null)
                {
                    RowCalculate_HHZ0801Row(D, _HHZ0101Row, _HHZ0121Row, _HHZ0201Row, _HHZ0301Row, _HHZ0401Row, _HHZ0501Row, _HHZ0601Row, _HHZ0701Row, _HHZ0801Row);
                }

                if (_HHZ0601Row != null)
                {
                    RowCalculate_HHZ0601Row(D, _HHZ0101Row, _HHZ0121Row, _HHZ0201Row, _HHZ0301Row, _HHZ0401Row, _HHZ0501Row, _HHZ0601Row, _HHZ0701Row, _HHZ0801Row, 2);
                }

                if (_HHZ0101Row != null)
                {
                    // Last step, after every other sheet for this key has been calculated.
                    RowCalculate_HHZ0101Row(D, _HHZ0101Row, _HHZ0201Row, _HHZ0301Row, _HHZ0601Row, 2);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #region "HHZ0KN1"
        /// <summary>
        /// Sets flags showing which attached sheets apply. C21 to C23 are always 1, and C24 to C29
        /// depend only on the HHZ0201 C800 category text. The caller calls this only when
        /// _HHZ0201Row exists.
        /// </summary>
        private void RowCalculate_HHZ0KN1(DataManager D, DB.HHZ0KN1Row _HHZ0KN1Row, DB.HHZ0201Row _HHZ0201Row)
        {
            try
            {
                _HHZ0KN1Row.C21 = 1;        //給与所得＝必ず１となる
                _HHZ0KN1Row.C22 = 1;        //退職所得＝必ず１となる
                _HHZ0KN1Row.C23 = 1;        //報酬＝必ず１となる

                // Matching is exact string equality. Resulting C24 to C29 values: "一般の評価会社" gives
                // 1,1,1,0,0,0. "清算中の会社" gives all 0. "開業前又は休業中の会社" or "開業後３年未満の会社" gives
                // 0,0,1,1,0,0. "株式保有特定会社" gives 0,1,1,1,1,1. Any other text gives 0,1,1,1,0,0.
                if (_HHZ0201Row.C800 == "一般の評価会社")//会社規模判定結果・・・特別仕様なのでハードコード
                {
                    _HHZ0KN1Row.C24 = 1;
                }
                else
                {
                    _HHZ0KN1Row.C24 = 0;
                }
                if (_HHZ0201Row.C800 == "清算中の会社" || _HHZ0201Row.C800 == "開業前又は休業中の会社" || _HHZ0201Row.C800 == "開業後３年未満の会社")//会社規模判定結果・・・特別仕様なのでハードコード
                {
                    _HHZ0KN1Row.C25 = 0;
                }
                else
                {
                    _HHZ0KN1Row.C25 = 1;
                }
                if (_HHZ0201Row.C800 == "清算中の会社")//会社規模判定結果・・・特別仕様なのでハードコード
                {
                    _HHZ0KN1Row.C26 = 0;
                }
                else
                {
                    _HHZ0KN1Row.C26 = 1;
                }
                if (_HHZ0201Row.C800 == "清算中の会社" || _HHZ0201Row.C800 == "一般の評価会社")//会社規模判定結果・・・特別仕様なのでハードコード
                {
                    _HHZ0KN1Row.C27 = 0;
                }
                else
                {
                    _HHZ0KN1Row.C27 = 1;
                }
                if (_HHZ0201Row.C800 == "株式保有特定会社")//会社規模判定結果・・・特別仕様なのでハードコード
                {
                    _HHZ0KN1Row.C28 = 1;
                }
                else
                {
                    _HHZ0KN1Row.C28 = 0;
                }
                // C29 always ends up equal to C28.
                if (_HHZ0201Row.C800 == "株式保有特定会社")//会社規模判定結果・・・特別仕様なのでハードコード
                {
                    _HHZ0KN1Row.C29 = 1;
                }
                else
                {
                    _HHZ0KN1Row.C29 = 0;
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion



        /// <summary>
        /// Ensures the key has 11 HHZ0102 rows numbered 1 to 11 by C3. Any exception is swallowed
        /// without a trace, so a failure part way leaves the rows added so far and RowCalculate
        /// carries on.
        /// </summary>
        private void MakeDefult_HHZ0121Row(DataManager D, int C1_)
        {
            object resObj = null;
            DB.HHZ0102DataTable _HHZ0102DataTable = null;
            DB.HHZ0102Row row = null;
            System.Data.DataRow[] selectedRows_ = null;
            int ViewIDx = 1;
            try
            {
                // If D.T is not the typed DB dataset, this gives null. The later AddHHZ0102Row
                // then throws, which is swallowed, so no row is added.
                _HHZ0102DataTable = (D.T as DB).HHZ0102;
                selectedRows_ = D.T.Tables["HHZ0102"].Select("C1=" + C1_);
                // Exactly 11 rows are left as they are, C3 numbers included. More than 11 adds no
                // rows but still renumbers them all.
                if (selectedRows_.Length != 11)
                {
                    for (int i = selectedRows_.Length; i < 11; i++)
                    {
                        row = _HHZ0102DataTable.NewHHZ0102Row();
                        // VIEWIDX is the maximum over the whole table, not just this key, so each
                        // new row gets the next table-wide number. An empty table starts at 1.
                        resObj = D.T.Tables["HHZ0102"].Compute("MAX(VIEWIDX)", string.Empty);
                        row.VIEWIDX = resObj is DBNull ? 1 : (int)resObj + 1;
                        row.C1 = C1_;

                        // This is re-evaluated after each added row. Example: existing C3 values
                        // 1, 2 and 5 give new rows 6, 7 and so on.
                        resObj = D.T.Tables["HHZ0102"].Compute("MAX(C3)", "C1=" + C1_);
                        row.C3 = resObj is DBNull ? 1 : (int)resObj + 1;

                        _HHZ0102DataTable.AddHHZ0102Row(row);
                    }
                    //行ごとVIEWIDXが変ここまで来たら連番化する
                    selectedRows_ = D.T.Tables["HHZ0102"].Select("C1=" + C1_, "C3");
                    for (int i = 0; i < selectedRows_.Length; i++)
                    {
                        selectedRows_[i]["C3"] = ViewIDx;
                        ViewIDx++;
                    }
                }
            }
            catch { }
        }
        
        /// <summary>
        /// Same padding as for HHZ0102, applied to HHZ0502 and then HHZ0503, with 20 rows per key
        /// in each table. Exceptions are swallowed.
        /// </summary>
        private void MakeDefult_HHZ050Row(DataManager D, int C1_)
        {
            object resObj = null;
            //H23/4/28分納付・会社規模等不具合対応のため
            System.Data.DataRow defRows_ = null;
            System.Data.DataRow[] selectedRows_ = null;
            // One try encloses both tables, so an exception while padding HHZ0502 also skips
            // HHZ0503.
            string[] tbl_ = new string[] { "HHZ0502", "HHZ0503" };
            int ViewIDx = 1;
            try
            {
                foreach (string s in tbl_)
                {
                    // Numbering restarts for each table, so both tables number this key's rows
                    // from 1.
                    ViewIDx = 1;
                    selectedRows_ = D.T.Tables[s].Select("C1=" + C1_);
                    // As with HHZ0102, more than 20 rows adds nothing but triggers renumbering,
                    // and exactly 20 leaves the rows untouched.
                    if (selectedRows_.Length != 20)
                    {
                        for (int j = selectedRows_.Length; j < 20; j++)
                        {
                            // An untyped row: only VIEWIDX, C1 and C3 are set by name, and the
                            // other columns keep their defaults.
                            defRows_ = D.T.Tables[s].NewRow();
                            resObj = D.T.Tables[s].Compute("MAX(VIEWIDX)", string.Empty);
                            defRows_["VIEWIDX"] = resObj is DBNull ? 1 : (int)resObj + 1;
                            defRows_["C1"] = C1_;
                            resObj = D.T.Tables[s].Compute("MAX(C3)", "C1=" + C1_);
                            defRows_["C3"] = resObj is DBNull ? 1 : (int)resObj + 1;
                            D.T.Tables[s].Rows.Add(defRows_);
                        }
                        //行ごとVIEWIDXが変ここまで来たら連番化する
                        selectedRows_ = D.T.Tables[s].Select("C1=" + C1_, "C3");
                        // Example: 18 existing rows with C3 values 1 to 17 and 19 gain two rows,
                        // 20 and 21, and the renumbering then makes them 1 to 20.
                        for (int j = 0; j < selectedRows_.Length; j++)
                        {
                            selectedRows_[j]["C3"] = ViewIDx;
                            ViewIDx++;
                        }
                    }
                }
            }
            catch
            {
                //なにもしない
            }
        }
    }
}
