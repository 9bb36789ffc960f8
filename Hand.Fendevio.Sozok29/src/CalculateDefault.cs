/*
 * Builds, tops up, clears and copies rows in the tables reached through D.T, and fills some screen
 * fields through D's string indexer. Default builders add numbered blank rows to stored tables
 * such as SZAIRI1, SZAKYO1, KSOZK11 and SZASUM1, or to tables named by the caller. The
 * MakeWorkTable methods fill work tables such as WZAKYO1, WKYOFU1, WKYOIK1, WKYOIK2, WSELTB1 and
 * S11F232 from stored rows, and several then pad them to a fixed count. New key values are
 * generally the column's maximum plus one, or 1 on an empty table, so numbering continues past
 * existing rows. Many methods save D.InvokeEvent, set it false while rows change and restore it in
 * a finally block. Every method body sits in a try with an empty catch, so a failure ends the
 * method quietly and keeps whatever rows were already added.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Common;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// Holds only static members. Its shared state is the public static filter strings and label
    /// arrays at the bottom, which any caller can reassign and which MakeWorkTable_WKYOIK2 and the
    /// WSELTB1 builder read on each call.
    /// </summary>
    public class CalculateDefault
    {      
        /// <summary>
        /// 相関図入力「ワークテーブル」削除プログラム
        /// </summary>
        /// <param name="D"></param>
        public static void Clear_WZAKYO1(DataManager D)
        {
            // Keeps the caller's InvokeEvent value so the finally block can put it back whether
            // Clear succeeds or throws; a caller that already had it off keeps it off.
            bool _invokeEvent;

            _invokeEvent = D.InvokeEvent;
            try
            {
                //'オブジェクトを停止します。
                D.InvokeEvent = false;

                // DataTable.Clear removes every row of WZAKYO1 in one call. If no table has that
                // name the indexer yields null, the call throws, and the empty catch leaves
                // everything as it was.
                D.T.Tables["WZAKYO1"].Clear();
            }
            catch
            {

            }
            finally
            {
                D.InvokeEvent = _invokeEvent;
            }
        }

        /// <summary>
        /// Uses the same save, switch-off and restore sequence as Clear_WZAKYO1, applied to
        /// WKYOIK1. MakeWorkTable_WKYOIK1 appends without clearing, so this is the method that lets
        /// that work table start from empty.
        /// </summary>
        public static void Clear_WKYOIK1(DataManager D)
        {
            bool _invokeEvent;

            _invokeEvent = D.InvokeEvent;
            try
            {
                //'オブジェクトを停止します。
                D.InvokeEvent = false;

                // Removes all WKYOIK1 rows while InvokeEvent is off.
                D.T.Tables["WKYOIK1"].Clear();
            }
            catch
            {

            }
            finally
            {
                D.InvokeEvent = _invokeEvent;
            }
        }

        /// <summary>
        /// Uses the same sequence for WSELTB1. The WSELTB1 builders themselves call WSELTB1_Clear
        /// instead, which empties the table through Rows.Clear.
        /// </summary>
        public static void Clear_WSELTB1(DataManager D)
        {
            bool _invokeEvent;

            _invokeEvent = D.InvokeEvent;
            try
            {
                //'オブジェクトを停止します。
                D.InvokeEvent = false;

                D.T.Tables["WSELTB1"].Clear();
            }
            catch
            {

            }
            finally
            {
                D.InvokeEvent = _invokeEvent;
            }
        }
    

        /// <summary>
        /// 16表デフォルトデータ作成
        /// </summary>
        /// <param name="D"></param>
        public static void DefaultKSOZK1_SUM(DataManager D)
        {
            // Creates the single default KSOZK11 row and then the SZASUM1 rows tied to it; the row
            // variable stays null until the table is known to be empty.
            DB.KSOZK11Row row = null;

            try
            {

                // Any existing KSOZK11 row ends the method, so the default row and its SZASUM1
                // rows are made at most once per empty table. Calling it again after rows exist
                // does nothing.
                if ((D.T as DB).KSOZK11.Rows.Count != 0)
                {
                    return;
                }
                // A row already holding VIEWIDX 1 also stops the method before anything is added.
                if ((D.T as DB).KSOZK11.Select("VIEWIDX=1").Length != 0)
                {
                    return;
                }

                // NewKSOZK11Row creates a detached row with the table's schema; it only joins the
                // table at AddKSOZK11Row below.
                row = (D.T as DB).KSOZK11.NewKSOZK11Row();

                row.BeginEdit();

                // The row gets VIEWIDX 1, C1 0 and C2 1. C1 0 keeps it out of MakeS11F232, which
                // selects KSOZK11 rows with C1<>0. C1 and C2 are handed on as C4 and C6 of every
                // SZASUM1 row.
                row.VIEWIDX = 1;
                row.C1 = 0;
                row.C2 = 1;
                // The same fixed label text is written into C10 of each SZASUM1 row built from
                // this one.
                row.C11 = "(各人の合計)";

                // C43 to C46 all start with one fixed text value.
                row.C43 = "作成しない";
                row.C44 = "作成しない";
                row.C45 = "作成しない";
                row.C46 = "作成しない";

                // EndEdit closes the BeginEdit block before the row is added, so the table
                // receives a row with all fields already set.
                row.EndEdit();

                (D.T as DB).KSOZK11.AddKSOZK11Row(row);

                // Runs after the KSOZK11 row is added, passing C1 0 and C2 1. If the SZASUM1 step
                // fails, its own catch absorbs it, so the KSOZK11 row stays without a complete
                // SZASUM1 set.
                DefaultSZASUM_GOKEI(D, row.C1, row.C2);


            }
            catch
            {

            }
        }

        /// <summary>
        /// 16表総体の項目を生成する
        /// </summary>
        /// <param name="D"></param>
        /// <param name="C4_"></param>
        /// <param name="C6_"></param>
        private static void DefaultSZASUM_GOKEI(DataManager D, int C4_, int C6_)
        {
            // Appends 26 SZASUM1 rows in eight groups, each carrying the caller's C4_ and C6_;
            // existing rows are kept and numbering continues after them.
            object _obj = null;
            int _viewindex = 0;
            int _c1 = 0;


            DB.SZASUM1Row _row_cur = null;
            DB.SZASUM1DataTable _dt = null;

            try
            {
                _dt = (D.T as DB).SZASUM1;
                // VIEWIDX continues from the table's highest value. Max over an empty table
                // returns DBNull, giving 1, and a highest VIEWIDX of 40 gives 41.
                _obj = _dt.Compute("Max(VIEWIDX)", null);
                if (_obj is System.DBNull)
                {
                    _viewindex = 1;
                }
                else
                {
                    _viewindex = (int)_obj + 1;
                }

                // C1 is numbered the same way but independently, so VIEWIDX and C1 of a new row
                // can differ when earlier rows were numbered differently.
                _obj = _dt.Compute("Max(C1)", null);
                if (_obj is System.DBNull)
                {
                    _c1 = 1;
                }
                else
                {
                    _c1 = (int)_obj + 1;
                }

                // i becomes C2, the group number. Groups 1, 3, 4 and 7 get one row per
                // comma-separated label and groups 2, 5, 6 and 8 get a single row, so
                // 6+1+5+6+1+1+5+1 = 26 rows are added per call.
                for (int i = 1; i <= 8; i++)
                {
                    switch (i)
                    {
                        case 1:
                            // Split(',') yields the labels in written order and each becomes C3.
                            // On an empty table, group 1 takes VIEWIDX and C1 from 1 to 6, and
                            // group 2 then gets 7.
                            foreach (string _name in "全　　　　て,　　 田,　　 畑,宅　　　　地,山　　　　林,その他の土地".Split(','))
                            {
                                _row_cur = _dt.NewSZASUM1Row();
                                _row_cur.VIEWIDX = _viewindex;
                                _row_cur.C1 = _c1;
                                _row_cur.C2 = i;
                                _row_cur.C3 = _name;
                                _row_cur.C4 = C4_;
                                _row_cur.C6 = C6_;
                                _row_cur.C10 = "(各人の合計)";
                                _dt.AddSZASUM1Row(_row_cur);
                                // Both counters move after every row, so VIEWIDX and C1 stay
                                // consecutive across groups. The first label of every group is the
                                // same fixed text.
                                _viewindex += 1;
                                _c1 += 1;

                            }
                            break;
                        case 3:
                            // This list has five labels, so group 3 adds five rows, numbered
                            // straight after group 2's single row.
                            foreach (string _name in "全　　　　て,減価償却資産,棚 卸 資 産,売　 掛　 金,その他の財産".Split(','))
                            {
                                _row_cur = _dt.NewSZASUM1Row();
                                _row_cur.VIEWIDX = _viewindex;
                                _row_cur.C1 = _c1;
                                _row_cur.C2 = i;
                                _row_cur.C3 = _name;
                                _row_cur.C4 = C4_;
                                _row_cur.C6 = C6_;
                                _row_cur.C10 = "(各人の合計)";
                                _dt.AddSZASUM1Row(_row_cur);
                                _viewindex += 1;
                                _c1 += 1;

                            }
                            break;            
                        case 4:

                            // Six labels, so group 4 adds six rows.
                            foreach (string _name in "全　　　　て,同族配当還元,同族その他,その他の株式,公債及び社債,受 益 証 券".Split(','))
                            {
                                _row_cur = _dt.NewSZASUM1Row();
                                _row_cur.VIEWIDX = _viewindex;
                                _row_cur.C1 = _c1;
                                _row_cur.C2 = i;
                                _row_cur.C3 = _name;
                                _row_cur.C4 = C4_;
                                _row_cur.C6 = C6_;
                                _row_cur.C10 = "(各人の合計)";
                                _dt.AddSZASUM1Row(_row_cur);
                                _viewindex += 1;
                                _c1 += 1;

                            }


                            break;
                        case 7:

                            // Five labels, so group 7 adds five rows.
                            foreach (string _name in "全　　　　て,生命保険金等,退職手当金等,立　　　　木,そ　 の　 他".Split(','))
                            {
                                _row_cur = _dt.NewSZASUM1Row();
                                _row_cur.VIEWIDX = _viewindex;
                                _row_cur.C1 = _c1;
                                _row_cur.C2 = i;
                                _row_cur.C3 = _name;
                                _row_cur.C4 = C4_;
                                _row_cur.C6 = C6_;
                                _row_cur.C10 = "(各人の合計)";
                                _dt.AddSZASUM1Row(_row_cur);
                                _viewindex += 1;
                                _c1 += 1;

                            }
                            break;
                        case 2:
                        case 5:
                        case 6:
                        case 8:

                            // A string without a comma splits into one element, so groups 2, 5, 6
                            // and 8 each add one row carrying the same first label as the other
                            // groups.
                            foreach (string _name in "全　　　　て".Split(','))
                            {
                                _row_cur = _dt.NewSZASUM1Row();
                                _row_cur.VIEWIDX = _viewindex;
                                _row_cur.C1 = _c1;
                                _row_cur.C2 = i;
                                _row_cur.C3 = _name;
                                _row_cur.C4 = C4_;
                                _row_cur.C6 = C6_;
                                _row_cur.C10 = "(各人の合計)";
                                _dt.AddSZASUM1Row(_row_cur);
                                _viewindex += 1;
                                _c1 += 1;

                            }
                            break;

                    }
                }


            }
            catch
            {

            }
        }

        

        /// <summary>
        /// 15表デフォルトデータ作成
        /// </summary>
        /// <param name="D"></param>
        public static void MakeDefult_SZAIRI1(DataManager D)
        {
            // Tops each of the eight SZAIRI1 categories up to 20 rows; the two counters declared
            // here are shared across the eight calls below.
            int _viewindex = 0;
            int _c1 = 0;
            object _obj = null;

            // The eight calls below pass the two counters by ref, and each call advances them past
            // the rows it adds. Categories 1 to 8 therefore receive consecutive VIEWIDX and C1
            // blocks in category order. For example, on an empty table category 1 takes 1 to 20
            // and category 2 starts at 21.
            try
            {
                // Start values are table-wide: the highest VIEWIDX plus one, or 1 when SZAIRI1 has
                // no rows.
                _obj = (D.T as DB).SZAIRI1.Compute("Max(VIEWIDX)", null);
                if (_obj is System.DBNull)
                {
                    _viewindex = 1;
                }
                else
                {
                    _viewindex = (int)_obj + 1;
                }

                // C1 likewise continues from the table's highest C1, independently of VIEWIDX.
                _obj = (D.T as DB).SZAIRI1.Compute("Max(C1)", null);
                if (_obj is System.DBNull)
                {
                    _c1 = 1;
                }
                else
                {
                    _c1 = (int)_obj + 1;
                }


                //(1)土地 20件
                Make_DefaultRow_SZAIRI1(D, 1, ref _viewindex, ref _c1);            

                //(2)家屋、構築物 20件
                Make_DefaultRow_SZAIRI1(D, 2, ref _viewindex, ref _c1);


                //(3)機械器具、農機具、車輌運搬具、大工道具、什器備品等 20件
                Make_DefaultRow_SZAIRI1(D, 3, ref _viewindex, ref _c1);


                //(4)有価証券（株式、出資金、公社債、受益証券、法人信託）20件
                Make_DefaultRow_SZAIRI1(D, 4, ref _viewindex, ref _c1);

                //(5)現金、預貯金... 20件
                Make_DefaultRow_SZAIRI1(D, 5, ref _viewindex, ref _c1);

                //(6)家庭用動産…… 20件
                Make_DefaultRow_SZAIRI1(D, 6, ref _viewindex, ref _c1);

                //(7)立木、主要林産物… 20件
                Make_DefaultRow_SZAIRI1(D, 7, ref _viewindex, ref _c1);

                //(8)金銭債権……　20件
                Make_DefaultRow_SZAIRI1(D, 8, ref _viewindex, ref _c1);
            }
            catch
            {

            }
        }


        /// <summary>
        /// デフォルトの行を生成する
        /// </summary>
        /// <param name="D"></param>
        /// <param name="C2_"></param>
        /// <param name="viewIndex_"></param>
        /// <param name="c1_"></param>
        public static void Make_DefaultRow_SZAIRI1(DataManager D, int C2_, ref int viewIndex_, ref int c1_)
        {
            // Adds blank SZAIRI1 rows for category C2_ until it has 20, numbering VIEWIDX and C1
            // from the caller's ref counters.
            bool _invokeEvent;

            int _c3 = 0;
            int _have = 0;
            object _obj = null;
            DB.SZAIRI1Row _RowNew = null;
            DB.SZAIRI1DataTable _TBL = null;

            // InvokeEvent is switched off only when rows will be added, yet the finally block
            // restores this saved value on every path.
            _invokeEvent = D.InvokeEvent;
           


            try
            {

                _TBL = (D.T as DB).SZAIRI1;

                // The category's current row count decides how many rows to add. Seventeen
                // existing rows give 3 new ones; 20 or more give none and leave the counters
                // unchanged.
                _have = _TBL.Select("C2=" + C2_.ToString()).Length;
                if (_have < 20)
                {
                    //'オブジェクトを停止します。
                    D.InvokeEvent = false;

                    // C3 is a sequence within the category: the highest C3 among rows with this C2
                    // plus one, or 1 when the category has none. VIEWIDX and C1, by contrast, are
                    // table-wide.
                    _obj = _TBL.Compute("Max(C3)", "C2=" + C2_.ToString());
                    if (_obj is System.DBNull)
                    {
                        _c3 = 1;
                    }
                    else
                    {
                        _c3 = (int)_obj + 1;
                    }



                    // Runs 20 - _have times. _have is read once before the loop, so rows added
                    // here do not change the count.
                    for (int k = 0; k < 20 - _have; k++)
                    {

                        _RowNew = _TBL.NewSZAIRI1Row();

                        _RowNew.BeginEdit();

                        // Post-increment stores the current counter and then advances it. Because
                        // both counters are ref parameters, the caller continues from the next
                        // free value.
                        _RowNew.VIEWIDX = viewIndex_++;
                        _RowNew.C1 = c1_++;

                        _RowNew.C2 = C2_;
                        _RowNew.C3 = _c3++;

                        // Every new row starts with A_C155 set to 1, as in
                        // SZAIRI1Row_EditInsertNew.
                        _RowNew.A_C155 = 1;
                        //財産の種類（対象財産のみ）：値段の99円固定
                        switch (C2_)
                        {
                            // Categories 1, 3, 4 and 7 start C100 at 99 and all others at 0.
                            // SZAIRI1Row_EditInsertNew applies the same split, so the two switches
                            // list the same categories.
                            case 1:
                            case 3:
                            case 4:
                            case 7:

                                _RowNew.C100 = 99;

                                break;
                            default:

                                _RowNew.C100 = 0;

                                break;
                        }


                        // EndEdit finishes the row before AddSZAIRI1Row attaches it to the table.
                        _RowNew.EndEdit();


                        _TBL.AddSZAIRI1Row(_RowNew);

                    }

                }




            }
            catch
            {

            }
            finally
            {
                //'オブジェクトを開始します。
                D.InvokeEvent = _invokeEvent;
            }
        }

        /// <summary>
        /// 15表に新規行を追加する
        /// </summary>
        /// <param name="D"></param>
        /// <param name="C2_">資産の種類</param>
        public static void SZAIRI1Row_EditInsertNew(DataManager D, int C2_)
        {
            // Appends one SZAIRI1 row to category C2_, with no 20-row check and without switching
            // InvokeEvent off.
            DB.SZAIRI1Row _row = null;

            object _obj = null;

            int _viewindex = 0;
            int _c1 = 0;
            int _c3 = 0;

            try
            {
                // C3 continues within the category: with a highest C3 of 4 in category 2, the new
                // row gets 5.
                _obj = (D.T as DB).SZAIRI1.Compute("Max(C3)", "C2=" + C2_.ToString());
                if (_obj is System.DBNull)
                {
                    _c3 = 1;
                }
                else
                {
                    _c3 = (int)_obj + 1;
                }

                // VIEWIDX and C1 continue from table-wide maximums; for example, a highest VIEWIDX
                // of 160 gives 161.
                _obj = (D.T as DB).SZAIRI1.Compute("Max(VIEWIDX)", null);
                if (_obj is System.DBNull)
                {
                    _viewindex = 1;
                }
                else
                {
                    _viewindex = (int)_obj + 1;
                }

                _obj = (D.T as DB).SZAIRI1.Compute("Max(C1)", null);
                if (_obj is System.DBNull)
                {
                    _c1 = 1;
                }
                else
                {
                    _c1 = (int)_obj + 1;
                }


                _row = (D.T as DB).SZAIRI1.NewSZAIRI1Row();

                _row.BeginEdit();

                _row.VIEWIDX = _viewindex;
                _row.C1 = _c1;
                _row.C2 = C2_;
                _row.C3 = _c3;

                // The new row gets the same starting A_C155 and C100 values that
                // Make_DefaultRow_SZAIRI1 gives its rows.
                _row.A_C155 = 1;
                //財産の種類（対象財産のみ）：値段の99円固定
                switch (C2_)
                {
                    case 1:
                    case 3:
                    case 4:
                    case 7:

                        _row.C100 = 99;

                        break;
                    default:

                        _row.C100 = 0;

                        break;
                }



                _row.EndEdit();

                (D.T as DB).SZAIRI1.AddSZAIRI1Row(_row);

            }
            catch
            {

            }
        }


        /// <summary>
        /// 相関図ワークテーブル生成を生成する
        /// </summary>
        /// <param name="D"></param>
        /// <param name="C2_"></param>
        /// <param name="Select_"></param>
        public static void MakeWorkTable_WZAKYO1(DataManager D, int C2_, byte Select_)
        {
            System.Data.DataRow[] _rows = null;
            DB.SZAKYO1Row _row = null;
            DB.WZAKYO1Row _row_cur = null;
            DB.WZAKYO1DataTable _dt = null;

            int _viewindex = 1;
            object _obj = null;            


            bool _invokeEvent;


            _invokeEvent = D.InvokeEvent;

            try
            {
                //'オブジェクトを停止します。
                D.InvokeEvent = false;


                // Rows are appended to WZAKYO1 without clearing it, so rows from earlier calls
                // with other C2_ values remain.
                _dt = (D.T as DB).WZAKYO1;

                // Select_ 1 copies SZAKYO1 rows into WZAKYO1. Any other value removes the WZAKYO1
                // rows whose C1 equals C2_, which are the rows an earlier copy for the same C2_
                // produced.
                if (Select_ == 1)
                {
                    // Only SZAKYO1 rows of this C2 with a non-zero C101 are copied, in C5 order.
                    _rows = D.T.Tables["SZAKYO1"].Select("C2=" + C2_.ToString() + " AND C101<>0", "C5");
                    foreach (DataRow _item in _rows)
                    {
                        _row = _item as DB.SZAKYO1Row;

                        // VIEWIDX is the current row count plus one, recomputed on every pass so
                        // each copied row advances it: with 3 rows present, the next row gets 4.
                        _obj = D.T.Tables["WZAKYO1"].Compute("COUNT(VIEWIDX)", null);
                        if (_obj is System.DBNull)
                        {
                            _viewindex = 1;
                        }
                        else
                        {
                            _viewindex = (int)_obj + 1;
                        }


                        _row_cur = _dt.NewWZAKYO1Row();

                        _row_cur.VIEWIDX = _viewindex;
                        // C1 stores the SZAKYO1 C2 key passed in; the removal branch finds these
                        // rows again by it.
                        _row_cur.C1 = C2_;
                        // C2 takes the SZAKYO1 order number C5.
                        _row_cur.C2 = _row.C5;

                        _row_cur.C101 = _row.C101;
                        _row_cur.C102 = _row.C102;

                        _row_cur.C111 = _row.C111;
                        _row_cur.C112 = _row.C112;
                        _row_cur.C113 = _row.C113;
                        _row_cur.C211 = _row.C211;
                        _row_cur.C215 = _row.C215;

                        // C231 and A_C231 depend on the C211 text. Three fixed values each get
                        // their own fixed letter with attribute 1. The fourth keeps the stored
                        // letter when the stored attribute is 3, and otherwise gets a fixed letter
                        // with attribute 4. Other text falls to the default case.
                        switch (_row.C211)
                        {
                            case "特定事業用宅地等":
                                _row_cur.C231 = "Ａ";
                                _row_cur.A_C231 = 1;
                                break;
                            case "特定居住用宅地等":
                                _row_cur.C231 = "Ｅ";
                                _row_cur.A_C231 = 1;
                                break;
                            case "特定同族会社事業用宅地等":
                                _row_cur.C231 = "Ｂ";
                                _row_cur.A_C231 = 1;

                                break;
                            case "貸付事業用宅地等":

                                
                                // A stored A_C231 of 3 is carried over along with its letter; any
                                // other stored value is replaced by the fixed letter and attribute
                                // 4.
                                if (_row.A_C231 == 3)
                                {
                                    _row_cur.A_C231 = 3;
                                    _row_cur.C231 = _row.C231;
                                }
                                else
                                {
                                    _row_cur.C231 = "Ｃ";
                                    _row_cur.A_C231 = 4;
                                }
                             
                                break;
                            default:

                                // In the default case, a non-empty C111 keeps the stored C231 with
                                // attribute 2; an empty one clears C231 and uses attribute 1.
                                if (_row.C111 != "")
                                {
                                    _row_cur.C231 = _row.C231;
                                    _row_cur.A_C231 = 2;
                                }
                                else
                                {
                                    _row_cur.C231 = string.Empty;
                                    _row_cur.A_C231 = 1;
                                }
                                break;
                        }

                        // Read-only mode overrides whichever A_C231 the switch chose, setting it
                        // to 1.
                        if (D.IsReadOnly)
                        {
                            _row_cur.A_C231 = 1;
                        }

                        // F1 is copied from the source, while F2 is set to true on every copied
                        // row.
                        _row_cur.F1 = _row.F1;
                        _row_cur.F2 = true;

                        // The remaining A_ columns all start at 1 on copied rows, whatever the
                        // source row held.
                        _row_cur.A_C111 = 1;
                        _row_cur.A_C211 = 1;
                        _row_cur.A_C112 = 1;
                        _row_cur.A_C113 = 1;
                        _row_cur.A_C215 = 1;
                        
                    
                        _dt.AddWZAKYO1Row(_row_cur);

                    }


                
                }
                else
                {


                    // Finds, by their C1, the rows this method added earlier for C2_.
                    _rows = D.T.Tables["WZAKYO1"].Select("C1=" + C2_.ToString());

                    // Select returns an array, possibly empty. Rows are removed from the table
                    // rather than from this array, so the loop visits each match once.
                    if (_rows != null)
                    {
                        for (int i = 0; i < _rows.Length; i++)
                        {
                            // Each match goes through D.DBRowEdit with DBEditType.行消去 instead of a
                            // direct Remove, which leaves the removal itself to DataManager.
                            D.DBRowEdit(_rows[i], DBEditType.行消去);

                        }
                    }
                
                }


            }
            catch
            {

            }
            finally
            {
                //'オブジェクトを開始します。
               D.InvokeEvent = _invokeEvent;
            }
        }


        /// <summary>
        /// 11表付表2の1
        /// </summary>
        /// <param name="D"></param>
        /// <param name="C2_"></param>
        /// <param name="C3_"></param>
        public static void MakeWorkTable_WKYOFU1(DataManager D, int C2_, string C3_)
        {
            System.Data.DataRow[] _rows = null;
            DB.WKYOFU1DataTable _dt = null;
            DB.WKYOFU1Row _row = null;
            DB.S130001Row _s130001Row = null;
            DB.S130002Row _s130002Row = null;
            DB.S130004Row _row_s130004 = null;


            bool _invokeEvent;
            int _viewindex = 1;
   

            _invokeEvent = D.InvokeEvent;
                       

            try
            {
                //'オブジェクトを停止します。
                D.InvokeEvent = false;

                _dt = (D.T as DB).WKYOFU1;
                // Clearing first means WKYOFU1 holds only rows for this C2_ and C3_, plus the
                // padding added at the end.
                _dt.Clear();

                // The exact text in this comparison selects S130001 through
                // CalculateCommon.IsS130001Row; any other C3_ reads S130002 through IsS130002Row.
                if (C3_ == "債務")
                {
                    // A row must exist for C2_. With a null result the first member read throws,
                    // and the catch ends the method with WKYOFU1 already cleared.
                    _s130001Row = CalculateCommon.IsS130001Row(D, C2_);

                    // Both branches write the same field keys: _5_0_0 gets C3_, and _5_1_0 to
                    // _5_1_9 get C1, C2, C13 to C16, C29 to C31 and C23, with numbers converted
                    // through ToString.
                    D["S13000_T_5_0_0"].ESS = C3_;//債務・葬式区分 
                    D["S13000_T_5_1_0"].ESS = _s130001Row.C1.ToString();
                    D["S13000_T_5_1_1"].ESS = _s130001Row.C2;//フリガナ
                    D["S13000_T_5_1_2"].ESS = _s130001Row.C13;//債務の種類・内容
                    D["S13000_T_5_1_3"].ESS = _s130001Row.C14;//弁済すべき人の住所（所在地）
                    D["S13000_T_5_1_4"].ESS = _s130001Row.C15;//弁済すべき人の氏名（名称）
                    D["S13000_T_5_1_5"].ESS = _s130001Row.C16;//弁済すべき人住所（所在地）
                    D["S13000_T_5_1_6"].ESS = _s130001Row.C29.ToString();
                    D["S13000_T_5_1_7"].ESS = _s130001Row.C30.ToString();
                    D["S13000_T_5_1_8"].ESS = _s130001Row.C31.ToString();
                    D["S13000_T_5_1_9"].ESS = _s130001Row.C23.ToString();


                }
                else
                {
                    _s130002Row = CalculateCommon.IsS130002Row(D, C2_);


                    D["S13000_T_5_0_0"].ESS = C3_;//債務・葬式区分
                    D["S13000_T_5_1_0"].ESS = _s130002Row.C1.ToString();//順序
                    D["S13000_T_5_1_1"].ESS = _s130002Row.C2;//フリガナ
                    D["S13000_T_5_1_2"].ESS = _s130002Row.C13;//債務の種類・内容
                    D["S13000_T_5_1_3"].ESS = _s130002Row.C14;//弁済すべき人の住所（所在地）
                    D["S13000_T_5_1_4"].ESS = _s130002Row.C15;//弁済すべき人の氏名（名称）
                    D["S13000_T_5_1_5"].ESS = _s130002Row.C16;//弁済すべき人住所（所在地）
                    D["S13000_T_5_1_6"].ESS = _s130002Row.C29.ToString();
                    D["S13000_T_5_1_7"].ESS = _s130002Row.C30.ToString();
                    D["S13000_T_5_1_8"].ESS = _s130002Row.C31.ToString();
                    D["S13000_T_5_1_9"].ESS = _s130002Row.C23.ToString();

                }

                // Detail rows come from S130004 for this C2 and C3 with a non-zero C10, ordered by
                // C5. C3_ is placed between single quotes in the filter text exactly as given.
                _rows = D.T.Tables["S130004"].Select("C2=" + C2_.ToString() + " AND C3='" + C3_ + "' AND C10<>0", "C5");

                if (_rows.Length != 0)
                {
                    for (int i = 0; i < _rows.Length; i++)
                    {
                        _row_s130004 = _rows[i] as DB.S130004Row;

                        _row = _dt.NewWKYOFU1Row();

                        // VIEWIDX counts from 1 here because the table was just cleared.
                        _row.VIEWIDX = _viewindex;
                        _row.C2 = C2_;
                        _row.C3 = C3_;
                        _row.C5 = _row_s130004.C5;

                        _row.C10 = _row_s130004.C10;
                        _row.C11 = _row_s130004.C11;
                        _row.C12 = _row_s130004.C12;
                        _row.C13 = _row_s130004.C13;

                        _row.C14 = _row_s130004.C14;
                        _row.C15 = _row_s130004.C15;

                        // Read-only mode sets every listed attribute to 1. Otherwise C10 and C12
                        // get 2, and C13 to C15 keep the stored attributes.
                        if (D.IsReadOnly)
                        {
                            _row.A_C10 = 1;
                            _row.A_C12 = 1;
                            _row.A_C13 = 1;
                            _row.A_C14 = 1;
                            _row.A_C15 = 1;
                        }
                        else
                        {

                            _row.A_C10 = 2;
                            _row.A_C12 = 2;
                            _row.A_C13 = _row_s130004.A_C13;
                            _row.A_C14 = _row_s130004.A_C14;
                            _row.A_C15 = _row_s130004.A_C15;

                        }

                        _dt.AddWKYOFU1Row(_row);

                        _viewindex += 1;

                    }
                }


                // Padding to ten rows happens only in editable mode. Make_DefaultRow_WKYOFU1
                // counts all rows now in WKYOFU1, so 4 copied rows lead to 6 blank ones numbered
                // after them.
                if (!D.IsReadOnly)
                {
                    Make_DefaultRow_WKYOFU1(D, C2_, C3_);
                }

                

            }
            catch
            {

            }
            finally
            {
                //'オブジェクトを開始します。
                D.InvokeEvent = _invokeEvent;
            }
        }

        /// <summary>
        /// 相関図ワークテーブル生成を生成する
        /// </summary>
        /// <param name="D"></param>
        /// <param name="C2_"></param>
        /// <param name="Jyoken_"></param>
        public static void MakeWorkTable_WZAKYO1(DataManager D, int C2_, string Jyoken_)
        {            
            System.Data.DataRow[] _rows = null;
            DB.SZAKYO1Row _row = null;
            // The SZAIRI1 row is looked up before the try, so an exception from IsSZAIRI1Row
            // escapes this method before InvokeEvent is touched. A null result makes the first
            // field write below throw, which the catch absorbs after the table has been cleared.
            DB.SZAIRI1Row _SZAIRI1_row = CalculateCommon.IsSZAIRI1Row(D, C2_);//'「特例の対象となる宅地等」を調べる
            DB.WZAKYO1Row _row_cur = null;
            DB.WZAKYO1DataTable _dt = null;

            int _viewindex = 1;


            bool _invokeEvent;

            _invokeEvent = D.InvokeEvent;

            try
            {
                //'オブジェクトを停止します。
                D.InvokeEvent = false;

                
                //'--ワークテーブルの削除
                _dt = (D.T as DB).WZAKYO1;
                // WZAKYO1 is rebuilt from scratch for this C2_ and Jyoken_, so rows copied by the
                // Select_ overload for other items are removed too.
                _dt.Clear();


                
                // Fields _1_1_1 to _1_1_6 are filled from the SZAIRI1 row, and each is set to
                // fixCannotInput right after its value is written.
                D["SZAKYO_T_1_1_1"].ESS = _SZAIRI1_row.C102.ToString();
                D["SZAKYO_T_1_1_1"].EAA = FieldAttribute.fixCannotInput;
                D["SZAKYO_T_1_1_2"].ESS = _SZAIRI1_row.C116;
                D["SZAKYO_T_1_1_2"].EAA = FieldAttribute.fixCannotInput;
                D["SZAKYO_T_1_1_3"].ESS = _SZAIRI1_row.C117;
                D["SZAKYO_T_1_1_3"].EAA = FieldAttribute.fixCannotInput;
                D["SZAKYO_T_1_1_4"].ESS = _SZAIRI1_row.C213.ToString();
                D["SZAKYO_T_1_1_4"].EAA = FieldAttribute.fixCannotInput;
                D["SZAKYO_T_1_1_5"].ESS = _SZAIRI1_row.C161.ToString();
                D["SZAKYO_T_1_1_5"].EAA = FieldAttribute.fixCannotInput;
                D["SZAKYO_T_1_1_6"].ESS = _SZAIRI1_row.C124.ToString();
                D["SZAKYO_T_1_1_6"].EAA = FieldAttribute.fixCannotInput;

                // These two fields take C201 and C401 without any attribute change.
                D["SZAKYO_T_2_1_1"].ESS = _SZAIRI1_row.C201.ToString();//小規模
                D["SZAKYO_T_2_1_2"].ESS = _SZAIRI1_row.C401.ToString();

                // For A and B, field _1_1_6 is overwritten with C216, and for C with C220. Any
                // other Jyoken_ leaves the C124 value written above.
                switch (Jyoken_)
                {
                    case "A":
                    case "B":                     

                        D["SZAKYO_T_1_1_6"].ESS = _SZAIRI1_row.C216.ToString();
                        D["SZAKYO_T_1_1_6"].EAA = FieldAttribute.fixCannotInput;

                        break;
                    case "C":
                        
                        D["SZAKYO_T_1_1_6"].ESS = _SZAIRI1_row.C220.ToString();
                        D["SZAKYO_T_1_1_6"].EAA = FieldAttribute.fixCannotInput;

                        break;
                }


                //'減額できる限度面積計算表2
                _rows = D.T.Tables["SZAKYO1"].Select("C2=" + C2_.ToString() + " AND C101<>0", "C101");

                // Rows come from SZAKYO1 for this C2 with a non-zero C101, sorted by C101 so that
                // rows sharing a C101 are adjacent. IsGroupWZAKYO1Row depends on that order when
                // it skips over a group.
                if (_rows.Length != 0)
                {
                    for (int i = 0; i < _rows.Length; i++)
                    {
                        _row = _rows[i] as DB.SZAKYO1Row;

                        _row_cur = _dt.NewWZAKYO1Row();

                        _row_cur.VIEWIDX = _viewindex;
                        // The loop index goes by ref. For Jyoken_ C, a group of n rows with one
                        // C101 becomes a single work row and i moves forward n-1, so C101 values
                        // 1,1,1,2 give two work rows with VIEWIDX 1 and 2.
                        _row_cur = IsGroupWZAKYO1Row(D, C2_, _row.C101, Jyoken_, _row_cur, _row, ref i);
                        
                        
                        _dt.AddWZAKYO1Row(_row_cur);
                        _viewindex += 1;

                    }
                }

                
                // Only Jyoken_ A pads the table. It uses the SZAIRI1-based default builder, which
                // fills to ten rows, or adds one blank row when ten or more exist.
                if (Jyoken_ == "A")
                {
                    Make_DefaultRow_WZAKYO1(D, _SZAIRI1_row);
                
                }


            }
            catch
            {

            }
            finally
            {
                //'オブジェクトを開始します。
                D.InvokeEvent = _invokeEvent;
            }
        }

        /// <summary>
        /// 面積の計算
        /// </summary>
        /// <param name="D"></param>
        /// <param name="C2_"></param>
        /// <param name="C101_"></param>
        /// <param name="Jyoken_"></param>
        /// <param name="WZAKYO1Row_"></param>
        /// <param name="Target_"></param>
        /// <param name="Count_"></param>
        private static DB.WZAKYO1Row IsGroupWZAKYO1Row(DataManager D, int C2_, int C101_, string Jyoken_, DB.WZAKYO1Row WZAKYO1Row_, DB.SZAKYO1Row Target_, ref int Count_)
        {
            // Fills WZAKYO1Row_ from Target_ and returns it; for Jyoken_ C it may also advance the
            // caller's loop index through Count_.
            System.Data.DataRow[] _rows=null; 
            int[] _x = null;
            int[] _y = null;

            int _c112 = 0;
            int _c113 = 0;
            byte _A_C101 = 0;
            byte _A_C111 = 0;
            byte _A_C112 = 0;
            byte _A_C113 = 0;
            byte _A_C215 = 0;
            decimal _c215 = 0;
            string _columnname = string.Empty;


            try
            {
                // Jyoken_ chooses how C112, C113, C215 and the A_ values are set; any value other
                // than A, B or C leaves them all at their zero defaults.
                switch (Jyoken_)
                {
                    case "A":
                    case "B":
                        //'ＡＢを同じ扱いにします。

                        if (Jyoken_ == "B")
                        {
                            //'--Ｂだった場合の色設定 
                            _A_C101 = 1;
                            // B sets the C101 and C111 attributes to 1 and A sets them to 2; apart
                            // from this, A and B are handled alike.
                            _A_C111 = 1;
                        }
                        else
                        {
                            _A_C101 = 2;
                            _A_C111 = 2;
                        }

                        // An empty C111 zeroes C112, C113 and C215 with attribute 1. A filled one
                        // copies C112 and C113 with attribute 2 and decides C215 below.
                        if (Target_.C111 != string.Empty)//'１行ごとの限度面積が０でない
                        {
                            _A_C112 = 2;
                            _A_C113 = 2;

                            _c112 = Target_.C112;
                            _c113 = Target_.C113;

                            // For the row with C5 1, the stored C215 is kept; its attribute stays
                            // 3 if it was 3 and otherwise becomes 4.
                            if (Target_.C5 == 1)//'第1順位の時
                            {
                                //'充当金額はそのまま
                                _c215 = Target_.C215;

                                if (Target_.A_C215 == 3)
                                {
                                    _A_C215 = Target_.A_C215;

                                }
                                else
                                {
                                    _A_C215 = 4;

                                }



                            }
                            else
                            {
                                // For later rows, when C112 or C113 is zero the product is zero
                                // and C215 is copied with attribute 2. Otherwise the same 3-or-4
                                // rule as the first row applies.
                                if (Target_.C112 * Target_.C113 == 0)
                                {
                                    _c215 = Target_.C215;
                                    _A_C215 = 2;


                                }
                                else
                                {
                                    _c215 = Target_.C215;
                                    if (Target_.A_C215 == 3)
                                    {
                                        _A_C215 = Target_.A_C215;

                                    }
                                    else
                                    {
                                        _A_C215 = 4;

                                    }

                                }

                            

                            }


                        }
                        else
                        {
                            _A_C112 = 1;
                            _A_C113 = 1;
                            _A_C215 = 1;

                            _c112 = 0;
                            _c113 = 0;
                            _c215 = 0;

                        }

                        break;
                    case "C":
                        // Jyoken_ C sets every attribute to 1 and takes its values from all
                        // SZAKYO1 rows sharing this C101 and C2.
                        _A_C101 = 1;
                        _A_C111 = 1;
                        _A_C112 = 1;
                        _A_C113 = 1;
                        _A_C215 = 1;

                        //'--グループ番号を調べます。
                        _rows = D.T.Tables["SZAKYO1"].Select("C101=" + C101_.ToString() + " AND C2=" + C2_.ToString());

                        // Two or more rows form a group: their C112 and C113 are gathered into
                        // parallel arrays and their C219 values are summed into C215, so C219
                        // values of 100 and 50 give 150.
                        if (_rows.Length > 1)
                        {
                            for (int i = 0; i < _rows.Length; i++)
                            {
                                if (_x == null)
                                {
                                    _x = new int[1];
                                    _y = new int[1];
                                }
                                else
                                {
                                    // The inline assignment grows each array by one. CopyTo is
                                    // called on the old array, the new longer array is created as
                                    // its argument and assigned, and the old contents land at its
                                    // front, leaving the last slot for this row.
                                    _x.CopyTo(_x = new int[_x.Length + 1], 0);
                                    _y.CopyTo(_y = new int[_y.Length + 1], 0);
                                }


                                // Cells are cast straight to int and decimal, so these columns
                                // must hold those types. A DBNull cell throws, and the catch then
                                // returns WZAKYO1Row_ without the column assignments below.
                                _x[_x.Length - 1] = (int)_rows[i]["C112"];
                                _y[_y.Length - 1] = (int)_rows[i]["C113"];

                                _c215 += (decimal)_rows[i]["C219"];

                                // Count_ moves once per group row, including the row the caller is
                                // on.
                                Count_ += 1;

                            }



                            // SozokuUtility.Lcm receives both arrays; elements 0 and 1 of its
                            // result become C112 and C113, and it is called once for each.
                            _c112 = SozokuUtility.Lcm(_x, _y)[0];
                            _c113 = SozokuUtility.Lcm(_x, _y)[1];

                            // Subtracting one leaves Count_ on the group's last row, so the
                            // caller's i++ lands on the next group. Starting at 0 with three rows,
                            // Count_ goes to 3 and then 2.
                            Count_ -= 1;


                        }
                        else
                        {
                            // A single row copies its C112, C113 and C219 directly; with no rows,
                            // all three stay 0.
                            if (_rows.Length == 1)
                            {
                                _c112 = (int)_rows[0]["C112"];
                                _c113 = (int)_rows[0]["C113"];

                                _c215 = (decimal)_rows[0]["C219"];

                            }

                        }



                        break;
                }

                // C1 carries the C2_ key and C2 the row's C5, the same layout the Select_ overload
                // of MakeWorkTable_WZAKYO1 writes.
                WZAKYO1Row_.C1 = C2_;
                WZAKYO1Row_.C2 = Target_.C5;
                WZAKYO1Row_.C101 = Target_.C101;
                WZAKYO1Row_.C102 = Target_.C102;
                WZAKYO1Row_.C111 = Target_.C111;

                WZAKYO1Row_.C112 = _c112;
                WZAKYO1Row_.C113 = _c113;
                WZAKYO1Row_.C215 = _c215;

                WZAKYO1Row_.A_C101 = _A_C101;
                WZAKYO1Row_.A_C111 = _A_C111;
                WZAKYO1Row_.A_C112 = _A_C112;
                WZAKYO1Row_.A_C113 = _A_C113;
                WZAKYO1Row_.A_C215 = _A_C215;


            }
            catch
            {
            }

            // The row is returned even after an exception, carrying whatever was assigned before
            // it.
            return WZAKYO1Row_;

        }

        /// <summary>
        /// 相関図ワークテーブル生成（デフォルト）
        /// </summary>
        /// <param name="D"></param>
        private static void Make_DefaultRow_WZAKYO1(DataManager D)
        {      

            // Pads WZAKYO1 to ten rows with blank rows whose C1 and C101 are 0;
            // MakeWorkTable_WKYOIK1 calls it at its end.
            bool _invokeEvent;
            object _obj = null;

            int _count = 0;
            int _viewindex = 1;
            int _c2 = 1;

            DB.WZAKYO1Row _row = null;
            DB.WZAKYO1DataTable _dt = null;

            _invokeEvent = D.InvokeEvent;

            try
            {
                //'オブジェクトを停止します。
                D.InvokeEvent = false;

                _dt = (D.T as DB).WZAKYO1;
                // Select with an empty filter returns every row, so _count covers the whole table,
                // not the rows of one C1.
                _count = _dt.Select(string.Empty).Length;




                // Numbering continues after the highest VIEWIDX and C2, each starting at 1 on an
                // empty table.
                _obj = _dt.Compute("Max(VIEWIDX)",string.Empty);

                if (_obj is System.DBNull)
                {
                    _viewindex = 1;
                }
                else
                {
                    _viewindex = (int)_obj + 1;
                }

                _obj = _dt.Compute("Max(C2)",string.Empty);
                if (_obj is System.DBNull)
                {
                    _c2 = 1;
                }
                else
                {
                    _c2 = (int)_obj + 1;
                }


                // Nothing is added at ten or more rows. With 7 rows whose highest VIEWIDX and C2
                // are 7, three rows numbered 8 to 10 follow.
                if (_count < 10)
                {
                    for (int i = 0; i < 10 - _count; i++)
                    {
                        _row = _dt.NewWZAKYO1Row();

                        _row.VIEWIDX = _viewindex;
                        _row.C1 = 0;
                        _row.C2 = _c2;
                        _row.C101 = 0;

                        // Only A_C112 and A_C113 are set; other columns keep the table's column
                        // defaults.
                        _row.A_C112 = 1;
                        _row.A_C113 = 1;



                        _dt.AddWZAKYO1Row(_row);

                        _viewindex += 1;
                        _c2 += 1;

                    }
                }




            }
            catch
            {

            }
            finally
            {
                //'オブジェクトを開始します。
                D.InvokeEvent = _invokeEvent;
            }
        }

        /// <summary>
        /// 相関図ワークテーブル生成（デフォルト）
        /// </summary>
        /// <param name="D"></param>
        /// <param name="SZAIRI1Row_"></param>
        private static void Make_DefaultRow_WZAKYO1(DataManager D, DB.SZAIRI1Row SZAIRI1Row_)
        {
            // Pads WZAKYO1 like the parameterless overload, but links new rows to SZAIRI1Row_.C1
            // and sets C111 to C215 explicitly to empty or zero.
            bool _invokeEvent;
            object _obj = null;

            int _count = 0;
            int _viewindex = 1;
            int _c2 = 1;
            DB.WZAKYO1Row _row = null;
            DB.WZAKYO1DataTable _dt = null;

            _invokeEvent = D.InvokeEvent;

            try
            {
                //'オブジェクトを停止します。
                D.InvokeEvent = false;

                _dt = (D.T as DB).WZAKYO1;
                _count = _dt.Select(string.Empty).Length;
                _obj = _dt.Compute("Max(VIEWIDX)", string.Empty);

                if (_obj is System.DBNull)
                {
                    _viewindex = 1;
                }
                else
                {
                    _viewindex = (int)_obj + 1;
                }

                _obj = _dt.Compute("Max(C2)", string.Empty);

                if (_obj is System.DBNull)
                {
                    _c2 = 1;
                }
                else
                {
                    _c2 = (int)_obj + 1;
                }



                // Below ten rows, the table is filled to ten; for example, 4 rows with highest
                // VIEWIDX and C2 of 4 get six rows numbered 5 to 10.
                if (_count < 10)
                {
                    for (int i = 0; i < 10 - _count; i++)
                    {
                        _row = _dt.NewWZAKYO1Row();

                        _row.VIEWIDX = _viewindex;
                        // C1 takes the SZAIRI1 row's C1, the same key MakeWorkTable_WZAKYO1 wrote
                        // into the copied rows.
                        _row.C1 = SZAIRI1Row_.C1;
                        _row.C2 = _c2;

                        _row.C101 = 0;
                        _row.C111 = string.Empty;
                        _row.C112 = 0;
                        _row.C113 = 0;
                        _row.C215 = 0;

                        _row.A_C112 = 1;
                        _row.A_C113 = 1;
                        _row.A_C215 = 1;

                        _dt.AddWZAKYO1Row(_row);

                        _viewindex += 1;
                        _c2 += 1;

                    }
                }
                else if (_count >= 10)
                {
                    // With ten or more rows, exactly one blank row is still appended, so an empty
                    // row follows the filled ones; its VIEWIDX and C2 follow the current maximums.
                    _row = _dt.NewWZAKYO1Row();

                    _row.VIEWIDX = _viewindex;
                    _row.C1 = SZAIRI1Row_.C1;
                    _row.C2 = _c2;

                    _row.C101 = 0;
                    _row.C111 = string.Empty;
                    _row.C112 = 0;
                    _row.C113 = 0;
                    _row.C215 = 0;

                    _row.A_C112 = 1;
                    _row.A_C113 = 1;
                    _row.A_C215 = 1;

                    _dt.AddWZAKYO1Row(_row);

                }



            }
            catch
            {

            }
            finally
            {
                //'オブジェクトを開始します。
                D.InvokeEvent = _invokeEvent;
            }
        }

        /// <summary>
        /// 11表付表1「ワークテーブル」生成プログラム
        /// </summary>
        /// <param name="D"></param>
        /// <param name="C2_"></param>
        /// <param name="C3_"></param>
        private static void Make_DefaultRow_WKYOFU1(DataManager D, int C2_, string C3_)
        {
            // Pads WKYOFU1 to ten rows tagged with C2_ and C3_.
            bool _invokeEvent; 

            DB.WKYOFU1DataTable _dt = null;
            DB.WKYOFU1Row _row = null;
            
            object _obj = null;

            int _count = 0;
            int _viewindex = 1;
            int _c5 = 1;
         

            _invokeEvent = D.InvokeEvent;

            try
            {
                //'オブジェクトを停止します。
                D.InvokeEvent =false;

                _dt = (D.T as DB).WKYOFU1;
               
                // Counts every WKYOFU1 row regardless of C2 or C3; both callers clear the table
                // first, so the count reflects only their rows.
                _count = D.T.Tables["WKYOFU1"].Select(string.Empty).Length;

                _obj = D.T.Tables["WKYOFU1"].Compute("Max(VIEWIDX)", null);

                if (_obj is System.DBNull)
                {
                    _viewindex = 1;
                }
                else
                {
                    _viewindex = (int)_obj+ 1;
                }

                // C5 continues from the highest C5, so padding rows follow the copied ones in
                // order.
                _obj = D.T.Tables["WKYOFU1"].Compute("Max(C5)", null);

                if (_obj is System.DBNull)
                {
                    _c5 = 1;
                }
                else
                {
                    _c5 = (int)_obj + 1;
                }

                
                //'--１０行になるようにデフォルト行を作る   
                if (_count < 10)
                {
                    // For example, after MakeWorkTable_WKYOIK2 empties WKYOFU1, ten rows are added
                    // with C2 0, empty C3, and VIEWIDX and C5 from 1 to 10.
                    for (int i = 0; i < 10 - _count; i++)
                    {


                        
                        _row = _dt.NewWKYOFU1Row();

                        _row.VIEWIDX = _viewindex;
                        _row.C2 = C2_;
                        _row.C3 = C3_;
                        _row.C5 = _c5;

                        // Numeric columns start at 0 and C12 empty; attributes are set only for
                        // C13 to C15.
                        _row.C10 = 0;
                        _row.C11 = 0;
                        _row.C12 = string.Empty;
                        _row.C13 = 0;
                        _row.C14 = 0;
                        _row.C15 = 0;


                        _row.A_C13 = 1;
                        _row.A_C14 = 1;
                        _row.A_C15 = 1;



                        _dt.AddWKYOFU1Row(_row);

                        _viewindex += 1;
                        _c5 += 1;

                    }
                }




            }
            catch
            {

            }
            finally
            {
                //'オブジェクトを開始します。
                D.InvokeEvent = _invokeEvent;
            }
        }

        /// <summary>
        /// 15条の2選択画面「ワークテーブル」生成プログラム
        /// </summary>
        /// <param name="D"></param>
        public static void MakeWorkTable_WKYOIK1(DataManager D)
        {
            //'-----ループカウンター
            int _i = 0;
            // _j counts the rows listed for the current category and decides whether blank rows
            // follow.
            int _j = 0;
            int _count = 0;
            //'----ワークテーブルView番号
            int _ViewIndex = 1;


            bool _invokeEvent;

            _invokeEvent = D.InvokeEvent;

            DB.WKYOIK1DataTable _WKYOIK1_DataTable = null;
            DB.WKYOIK1Row _WKYOIK1_Row = null;
            DB.SZAIRI1Row _SZAIRI1_Row = null;

            try
            {
                //'オブジェクトを停止します。
                D.InvokeEvent = false;

                //'--ワークテーブルに行を作成します。1から8まで資産の種類ごと
                _WKYOIK1_DataTable = (D.T as DB).WKYOIK1;
                
                // _i runs 0 to 7 and the filter uses _i + 1, so categories 1 to 8 are appended in
                // order with one running VIEWIDX. Rows already in WKYOIK1 are kept; Clear_WKYOIK1
                // is the method that empties it.
                for (_i = 0; _i < 8; _i++)
                {
                    _j = 0;

                    // SozokCommonCls.SZAIRI1_Where is combined with exclusions for C201, C231 and
                    // C401 equal to 1 and for F1 and F2 true, so only rows passing all of them are
                    // listed.
                    foreach (DataRow _row in D.T.Tables["SZAIRI1"].Select(SozokCommonCls.SZAIRI1_Where + " AND C201<>1 AND C231<>1 AND C401<>1 AND F1<>True AND F2<>True AND C2=" + (_i + 1).ToString()))
                    {
                        _SZAIRI1_Row = _row as DB.SZAIRI1Row;

                        _WKYOIK1_Row = _WKYOIK1_DataTable.NewWKYOIK1Row();



                        _WKYOIK1_Row.VIEWIDX = _ViewIndex;
                        _WKYOIK1_Row.C1 = _SZAIRI1_Row.C1;
                        _WKYOIK1_Row.C2 = _SZAIRI1_Row.C2;
                        _WKYOIK1_Row.C3 = _SZAIRI1_Row.C3;
                        // Listed rows get C4 0 with attribute 2, while the blank rows below get
                        // attribute 1.
                        _WKYOIK1_Row.C4 = 0;
                        _WKYOIK1_Row.A_C4 = 2;
                        // C5 gets a fixed marker text when C151 is non-zero, and stays empty
                        // otherwise.
                        _WKYOIK1_Row.C5 = _SZAIRI1_Row.C151 != 0 ? "入力有" : string.Empty;
                        _WKYOIK1_Row.C100 = _SZAIRI1_Row.C100;
                       
                        // C101 to C124 are copied from the SZAIRI1 row, each with attribute 1.
                        _WKYOIK1_Row.A_C101 = 1;
                        _WKYOIK1_Row.C101 = _SZAIRI1_Row.C101;
                        _WKYOIK1_Row.A_C101 = 1;
                        _WKYOIK1_Row.C111 = _SZAIRI1_Row.C111;
                        _WKYOIK1_Row.A_C111 = 1;
                        _WKYOIK1_Row.C112 = _SZAIRI1_Row.C112;
                        _WKYOIK1_Row.A_C112 = 1;
                        _WKYOIK1_Row.C113 = _SZAIRI1_Row.C113;
                        _WKYOIK1_Row.A_C113 = 1;
                        _WKYOIK1_Row.C114 = _SZAIRI1_Row.C114;
                        _WKYOIK1_Row.A_C114 = 1;
                        _WKYOIK1_Row.C116 = _SZAIRI1_Row.C116;
                        _WKYOIK1_Row.A_C116 = 1;
                        _WKYOIK1_Row.C117 = _SZAIRI1_Row.C117;
                        _WKYOIK1_Row.A_C117 = 1;
                        _WKYOIK1_Row.C118 = _SZAIRI1_Row.C118;
                        _WKYOIK1_Row.A_C118 = 1;
                        _WKYOIK1_Row.C119 = _SZAIRI1_Row.C119;
                        _WKYOIK1_Row.A_C119 = 1;
                        _WKYOIK1_Row.C124 = _SZAIRI1_Row.C124;
                        _WKYOIK1_Row.A_C124 = 1;

                        _WKYOIK1_DataTable.AddWKYOIK1Row(_WKYOIK1_Row);

                        _ViewIndex += 1;
                        _j += 1;


                    }

                    // Blank rows are made only for a category with no listed rows. _j is then 0,
                    // so exactly ten are added; a category with even one listed row gets none.
                    if (_j == 0)
                    {
                        //'--１０件になるようにデフォルト行を作る

                        for (_count = 0; _count < 10 - _j; _count++)
                        {
                            _WKYOIK1_Row = _WKYOIK1_DataTable.NewWKYOIK1Row();

                            _WKYOIK1_Row.VIEWIDX = _ViewIndex;
                            _WKYOIK1_Row.C1 = 0;
                            // Blank rows keep the category in C2, with C1 and C3 at 0, so they are
                            // not tied to any SZAIRI1 row.
                            _WKYOIK1_Row.C2 = _i + 1;
                            _WKYOIK1_Row.C3 = 0;
                            _WKYOIK1_Row.C4 = 0;
                            _WKYOIK1_Row.A_C4 = 1;
                            _WKYOIK1_Row.C5 = string.Empty;
                            _WKYOIK1_Row.C100 = 0;
                            _WKYOIK1_Row.A_C101 = 1;
                            _WKYOIK1_Row.C101 = string.Empty;
                            _WKYOIK1_Row.A_C101 = 1;
                            _WKYOIK1_Row.C111 = string.Empty;
                            _WKYOIK1_Row.A_C111 = 1;
                            _WKYOIK1_Row.C112 = string.Empty;
                            _WKYOIK1_Row.A_C112 = 1;
                            _WKYOIK1_Row.C113 = string.Empty;
                            _WKYOIK1_Row.A_C113 = 1;
                            _WKYOIK1_Row.C114 = string.Empty;
                            _WKYOIK1_Row.A_C114 = 1;
                            _WKYOIK1_Row.C116 = string.Empty;
                            _WKYOIK1_Row.A_C116 = 1;
                            _WKYOIK1_Row.C117 = string.Empty;
                            _WKYOIK1_Row.A_C117 = 1;
                            _WKYOIK1_Row.C118 = string.Empty;
                            _WKYOIK1_Row.A_C118 = 1;
                            _WKYOIK1_Row.C119 = string.Empty;
                            _WKYOIK1_Row.A_C119 = 1;

                            _WKYOIK1_Row.C124 = 0;
                            _WKYOIK1_Row.A_C124 = 1;

                            _WKYOIK1_DataTable.AddWKYOIK1Row(_WKYOIK1_Row);

                            _ViewIndex += 1;

                        }
                    }


                }

                // After the eight categories, WZAKYO1, not WKYOIK1, is padded to ten rows by the
                // parameterless default builder.
                Make_DefaultRow_WZAKYO1(D);

            }
            catch
            {

            }
            finally
            {
                //'オブジェクトを開始します。
                D.InvokeEvent = _invokeEvent;
            }

        }

        /// <summary>
        /// 11表付表1の3「ワークテーブル」生成プログラム
        /// </summary>
        /// <param name="D"></param>
        public static void MakeWorkTable_WKYOIK2(DataManager D)
        {
            int _ViewIndex = 1;

            System.Data.DataRow[] _rows = null;
            DB.WKYOIK2DataTable _WKYOIK2_DataTable = null;
            DB.WKYOIK2Row _WKYOIK2_Row = null;
                        
            DB.S130001Row _s130001Row = null;
            DB.S130002Row _s130002Row = null;


            bool _invokeEvent;


            _invokeEvent = D.InvokeEvent;
            // Unlike most methods here, InvokeEvent is switched off before the try; the finally
            // block still restores the saved value.
            D.InvokeEvent = false;


            try
            {
                // Both WKYOIK2 and WKYOFU1 are emptied. The list is therefore rebuilt, and the ten
                // WKYOFU1 rows added at the end start at VIEWIDX and C5 1, with C2 0 and an empty
                // C3.
                _WKYOIK2_DataTable = (D.T as DB).WKYOIK2;

                //'（データ削除プログラム；ワークテーブル）
                _WKYOIK2_DataTable.Clear();
                //'（データ削除プログラム；ワークテーブル）
                D.T.Tables["WKYOFU1"].Clear();


                //'--ワークテーブルにデータを行を作成します。
                _rows = D.T.Tables["S130001"].Select(S13000_Where1, "VIEWIDX");                

                // S130001 rows passing S13000_Where1 come first in VIEWIDX order, then S130002
                // rows passing S13000_Where2, with one running VIEWIDX across both.
                foreach(DataRow _row in _rows )
                {
                    _s130001Row = _row as DB.S130001Row;

                    _WKYOIK2_Row = _WKYOIK2_DataTable.NewWKYOIK2Row();

                    _WKYOIK2_Row.VIEWIDX = _ViewIndex;

                    _WKYOIK2_Row.C1 = _s130001Row.C1;
                    _WKYOIK2_Row.C2 = _s130001Row.C2;
                    // C3 keeps the source row's VIEWIDX, not its C1.
                    _WKYOIK2_Row.C3 = _s130001Row.VIEWIDX;

                    _WKYOIK2_Row.C4 = 0;

                    // C5 gets a fixed marker when S130004 has detail rows whose C2 and C3 match
                    // this row's C1 and C2, which is what the helper's parameters C2_ and C3_
                    // receive.
                    _WKYOIK2_Row.C5 = IsWKYOIK2SelectHantei(D, _WKYOIK2_Row.C1, _WKYOIK2_Row.C2) ? "入力有" : string.Empty;

                    _WKYOIK2_Row.C10 = _s130001Row.C10;
                    _WKYOIK2_Row.C11 = _s130001Row.C11;
                    _WKYOIK2_Row.C12 = _s130001Row.C12;
                    _WKYOIK2_Row.C13 = _s130001Row.C13;
                    _WKYOIK2_Row.C14 = _s130001Row.C14;
                    _WKYOIK2_Row.C15 = _s130001Row.C15;
                    _WKYOIK2_Row.C16 = _s130001Row.C16;

                    _WKYOIK2_Row.C23 = _s130001Row.C23;




                    _WKYOIK2_DataTable.AddWKYOIK2Row(_WKYOIK2_Row);

                    _ViewIndex += 1;


                }

                _rows = D.T.Tables["S130002"].Select(S13000_Where2, "VIEWIDX");                

                foreach (DataRow _row in _rows)
                {
                    _s130002Row = _row as DB.S130002Row;

                    _WKYOIK2_Row = _WKYOIK2_DataTable.NewWKYOIK2Row();

                    _WKYOIK2_Row.VIEWIDX = _ViewIndex;

                    _WKYOIK2_Row.C1 = _s130002Row.C1;
                    _WKYOIK2_Row.C2 = _s130002Row.C2;
                    _WKYOIK2_Row.C3 = _s130002Row.VIEWIDX;

                    _WKYOIK2_Row.C4 = 0;

                    _WKYOIK2_Row.C5 = IsWKYOIK2SelectHantei(D, _WKYOIK2_Row.C1, _WKYOIK2_Row.C2) ? "入力有" : string.Empty;

                    // S130002 rows have C10 to C12 set empty, because nothing is read from that
                    // source for them.
                    _WKYOIK2_Row.C10 = string.Empty;
                    _WKYOIK2_Row.C11 = string.Empty;
                    _WKYOIK2_Row.C12 = string.Empty;
                    _WKYOIK2_Row.C13 = _s130002Row.C13;
                    _WKYOIK2_Row.C14 = _s130002Row.C14;
                    _WKYOIK2_Row.C15 = _s130002Row.C15;
                    _WKYOIK2_Row.C16 = _s130002Row.C16;

                    _WKYOIK2_Row.C23 = _s130002Row.C23;




                    _WKYOIK2_DataTable.AddWKYOIK2Row(_WKYOIK2_Row);

                    _ViewIndex += 1;


                }


                //'--ワークテーブルのデフォルト行の生成
                Make_DefaultRow_WKYOFU1(D, 0, string.Empty);




            }
            catch
            {

            }
            finally
            {
                //'オブジェクトを開始します。
                D.InvokeEvent = _invokeEvent;
            }

        }

        /// <summary>
        /// Returns true when S130004 has at least one row with C2 equal to C2_, C3 equal to C3_ and
        /// a non-zero C10, the same filter MakeWorkTable_WKYOFU1 uses to copy detail rows.
        /// </summary>
        private static bool IsWKYOIK2SelectHantei( DataManager D, int C2_, string C3_)
        {
            object _obj = null;


            
            try
            {
                // A count of 0 below means no detail rows; a DBNull result is also treated as
                // none.
                _obj = D.T.Tables["S130004"].Compute("COUNT(VIEWIDX)", "C2=" + C2_.ToString() + " AND C3='" + C3_ + "' AND C10<>0");

                if (_obj is System.DBNull )
                {
                    return false;
                }
                else
                {
                    if ((int)_obj == 0)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }


            }
            catch
            {

            }

            // Reached only after an exception, which is reported as false.
            return false;
        
        }


        /// <summary>
        /// Empties WSELTB1 through Rows.Clear with InvokeEvent off; both MakeWorkTable_WSELTB1
        /// overloads call it before building.
        /// </summary>
        public static void WSELTB1_Clear(DataManager D)
        {
            bool _invokeEvent;

            _invokeEvent = D.InvokeEvent;



            try
            {
                //'オブジェクトを停止します。
                D.InvokeEvent = false;

                D.T.Tables["WSELTB1"].Rows.Clear();

            }
            catch
            {

            }
            finally
            {
                //'オブジェクトを開始します。
                D.InvokeEvent = _invokeEvent;
            }

        }

        /// <summary>
        /// 金銭財産非課税選択画面「ワークテーブル」生成プログラム
        /// </summary>
        /// <param name="D"></param>
        /// <param name="C1_"></param>
        /// <param name="IsC5_"></param>
        public static void MakeWorkTable_WSELTB1(DataManager D, int C1_, int IsC5_)
        {   
            int _ViewIndex = 1;

            string _where = string.Empty;
            string _sort = string.Empty;
                      


            bool _invokeEvent;            

            _invokeEvent = D.InvokeEvent;


            System.Data.DataRow[] _rows = null;

            DB.SZAIRI1Row _row = null;
            DB.WSELTB1DataTable _dt = null;
            DB.WSELTB1Row _WSELTB1_Row = null;

            try
            {
                //'オブジェクトを停止します。
                D.InvokeEvent = false;

                _dt = (D.T as DB).WSELTB1;

                // Clearing first means WSELTB1 holds only this call's listing, with VIEWIDX
                // starting at 1.
                WSELTB1_Clear(D);
                

                //'--ワークテーブルに行を作成します、
                _where = "C2=1 AND C201=1 AND (C233=0 OR C233=" + C1_.ToString() + ")  AND " + SozokCommonCls.SZAIRI1_Where;
                // Lists category 1 rows with C201 1 whose C233 is 0 or equals C1_, limited by
                // SozokCommonCls.SZAIRI1_Where and sorted by C211.
                _sort = "C211";

                
                foreach (System.Data.DataRow _r in D.T.Tables["SZAIRI1"].Select(_where, _sort))
                {
                    _row = _r as DB.SZAIRI1Row;

                    _WSELTB1_Row = _dt.NewWSELTB1Row();


                    _WSELTB1_Row.VIEWIDX = _ViewIndex;
                    _WSELTB1_Row.C1 = _row.C1;

                    // C2 mirrors the row's C231.
                    _WSELTB1_Row.C2 = _row.C231;

                    // For rows with C231 1, the selector overload of MakeWorkTable_WZAKYO1 is
                    // called with value 1, appending that row's SZAKYO1 rows to WZAKYO1 keyed by
                    // its C1. WZAKYO1 is not cleared between rows.
                    if (_row.C231 == 1)
                    {
                        MakeWorkTable_WZAKYO1(D, _row.C1, _row.C231);


                    }

                    // A_C2 is 1 in read-only mode and 2 otherwise, while A_C3 is 2 only when C2 is
                    // 1.
                    _WSELTB1_Row.A_C2 = D.IsReadOnly ? (byte)1 : (byte)2;
                    _WSELTB1_Row.A_C3 = _WSELTB1_Row.C2 == 1 ? (byte)2 : (byte)1;

                    // C4 is the boolean form of C2 == 1.
                    _WSELTB1_Row.C4 = (_WSELTB1_Row.C2 == 1) ? true : false;
                    _WSELTB1_Row.C5 = IsC5_;
                    //'--対象財産のみ（対象資産=1）
                    _WSELTB1_Row.C6 = _row.C3;

                    //VARCHAR(200),--「所在場所」
                    _WSELTB1_Row.C102 = _row.C102;
                    //VARCHAR(15),--[C111] 「登記地目」
                    _WSELTB1_Row.C111 = _row.C111;
                    //INTEGER,--[C112] 「地積」
                    _WSELTB1_Row.C112 = _row.C112;
                    //INTEGER,--[C113] 「登記地積」
                    _WSELTB1_Row.C113 = _row.C113;
                    //INTEGER,--[C114] 「現況なり地目」
                    _WSELTB1_Row.C114 = _row.C114;
                    //VARCHAR(100),--[C116] 「家屋所在地番（自用）」
                    _WSELTB1_Row.C116 = _row.C116;
                    //VARCHAR(50),--[C117] 「構造（自用）」
                    _WSELTB1_Row.C117 = _row.C117;
                    //VARCHAR(50),--[C119] 「用途（自用）」
                    _WSELTB1_Row.C119 = _row.C119;
                    //INTEGER,--[C173] 「配当期待権」
                    _WSELTB1_Row.C173 = _row.C173;
                    //INTEGER,--[C202] 「小規模限度面積」
                    _WSELTB1_Row.C202 = _row.C202;
                    //INTEGER,--[C203] 「減額面積」
                    _WSELTB1_Row.C203 = _row.C203;
                    //INTEGER,--[C204] 「完了」
                    _WSELTB1_Row.C204 = _row.C204;
                    //VARCHAR(2000),--[C211] 「小規模の場所」
                    _WSELTB1_Row.C211 = _row.C211;
                    //INTEGER,--[C216] 「減額面積（差引面積）」
                    _WSELTB1_Row.C216 = _row.C216;
                    //INTEGER,--VIEWIDX
                    _WSELTB1_Row.C232 = _row.C232;
                    //VARCHAR(2000)[C411] 「備考」
                    _WSELTB1_Row.C411 = _row.C411;

                    

                    _dt.AddWSELTB1Row(_WSELTB1_Row);

                    _ViewIndex += 1;
                                        
                }




            }
            catch
            {

            }
            finally
            {
                //'オブジェクトを開始します。
                D.InvokeEvent = _invokeEvent;
            }

        }

        /// <summary>
        /// 対象財産非課税選択画面「ワークテーブル」生成プログラム
        /// </summary>
        /// <param name="D"></param>
        /// <param name="IsID_"></param>
        /// <param name="C1_"></param>
        /// <param name="IsC5_"></param>
        public static void MakeWorkTable_WSELTB1(DataManager D, string  IsID_, int C1_, int IsC5_)
        {          

            System.Data.DataRow[] _rows = null;
            System.Data.DataRow[] _rows_szakyo = null;
            DB.SZAIRI1Row _row = null;

            int _ViewIndex = 1;
            string _where = string.Empty;
            string _where_add = string.Empty;
            string _sort = string.Empty;
           
            string _columnname = string.Empty;

            object _obj = null;


            bool _invokeEvent;

            _invokeEvent = D.InvokeEvent;



            DB.WSELTB1DataTable _dt = null;
            DB.WSELTB1Row _WSELTB1_Row = null;



            try
            {
                //'オブジェクトを停止します。
                D.InvokeEvent = false;


                // The shared condition is joined with a leading AND so it can follow any case's
                // own filter.
                _where_add = " AND " + SozokCommonCls.SZAIRI1_Where;

                _dt = (D.T as DB).WSELTB1;

                // The table is cleared before the switch, so an IsID_ not handled by the switch
                // leaves WSELTB1 empty.
                WSELTB1_Clear(D);

                switch (IsID_)
                {
                    case "S11F21":

                        // S11F21 takes category 1 rows with C401 0 and F1 false, one land type at
                        // a time in _15Sort11_2_1_2 order, and by C3 within each type. The filter
                        // string ends in AND so the C101 test can follow.
                        _where = "C2=1 AND C401=0 AND F1=false AND ";
                        _sort = "C3";

                        // Each label is matched exactly against C101, so rows whose C101 is not in
                        // the array are left out, and the full-width spacing must match the stored
                        // text.
                        foreach (string strItem in _15Sort11_2_1_2)
                        {
                            _rows = D.T.Tables["SZAIRI1"].Select(_where + "C101='" + strItem + "' " + _where_add, _sort);
                            for (int i = 0; i < _rows.Length; i++)
                            {
                                _row = _rows[i] as DB.SZAIRI1Row;

                                _WSELTB1_Row = _dt.NewWSELTB1Row();


                                _WSELTB1_Row.VIEWIDX = _ViewIndex;
                                _WSELTB1_Row.C1 = _row.C1;
                                // C2 mirrors C201, and A_C2 is 1 when C2 is 1, otherwise 2.
                                _WSELTB1_Row.C2 = _row.C201;
                                _WSELTB1_Row.A_C2 = _WSELTB1_Row.C2 == 1 ? (byte)1 : (byte)2;

                                _WSELTB1_Row.C4 = (_WSELTB1_Row.C2 == 1) ? true : false;
                                _WSELTB1_Row.C5 = IsC5_;
                                _WSELTB1_Row.C6 = _row.C3;

                                _WSELTB1_Row.C102 = _row.C102;
                                _WSELTB1_Row.C111 = _row.C111;
                                _WSELTB1_Row.C112 = _row.C112;
                                _WSELTB1_Row.C113 = _row.C113;
                                _WSELTB1_Row.C114 = _row.C114;
                                _WSELTB1_Row.C116 = _row.C116;
                                _WSELTB1_Row.C117 = _row.C117;
                                _WSELTB1_Row.C119 = _row.C119;
                                _WSELTB1_Row.C173 = _row.C173;
                                _WSELTB1_Row.C202 = _row.C202;
                                _WSELTB1_Row.C203 = _row.C203;
                                _WSELTB1_Row.C204 = _row.C204;
                                _WSELTB1_Row.C211 = _row.C211;
                                _WSELTB1_Row.C216 = _row.C216;
                                _WSELTB1_Row.C232 = _row.C232;
                                _WSELTB1_Row.C411 = _row.C411;


                                _dt.AddWSELTB1Row(_WSELTB1_Row);

                                _ViewIndex += 1;

                            }
                        }

                        break;
                    case "S11F23":

                        // S11F23 filters only on C201 1, without SozokCommonCls.SZAIRI1_Where or a
                        // category condition, and sorts by C211. C2 mirrors C231 and A_C3 is fixed
                        // at 1.
                        _where = "C201=1";
                        _sort = "C211";

                        _rows = D.T.Tables["SZAIRI1"].Select(_where, _sort);
                        for (int i = 0; i < _rows.Length; i++)
                        {
                            _row = _rows[i] as DB.SZAIRI1Row;

                            _WSELTB1_Row = _dt.NewWSELTB1Row();


                            _WSELTB1_Row.VIEWIDX = _ViewIndex;
                            _WSELTB1_Row.C1 = _row.C1;

                            _WSELTB1_Row.C2 = _row.C231;

                            _WSELTB1_Row.A_C2 = _WSELTB1_Row.C2 == 1 ? (byte)1 : (byte)2;
                            _WSELTB1_Row.A_C3 = 1;

                            _WSELTB1_Row.C4 = (_WSELTB1_Row.C2 == 1) ? true : false;
                            _WSELTB1_Row.C5 = IsC5_;
                            //'--対象財産のみ（対象資産=1）
                            _WSELTB1_Row.C6 = _row.C3;

                            //VARCHAR(200),--「所在場所」
                            _WSELTB1_Row.C102 = _row.C102;
                            //VARCHAR(15),--[C111] 「登記地目」
                            _WSELTB1_Row.C111 = _row.C111;
                            //INTEGER,--[C112] 「地積」
                            _WSELTB1_Row.C112 = _row.C112;
                            //INTEGER,--[C113] 「登記地積」
                            _WSELTB1_Row.C113 = _row.C113;
                            //INTEGER,--[C114] 「現況なり地目」
                            _WSELTB1_Row.C114 = _row.C114;
                            //VARCHAR(100),--[C116] 「家屋所在地番（自用）」
                            _WSELTB1_Row.C116 = _row.C116;
                            //VARCHAR(50),--[C117] 「構造（自用）」
                            _WSELTB1_Row.C117 = _row.C117;
                            //VARCHAR(50),--[C119] 「用途（自用）」
                            _WSELTB1_Row.C119 = _row.C119;
                            //INTEGER,--[C173] 「配当期待権」
                            _WSELTB1_Row.C173 = _row.C173;
                            //INTEGER,--[C202] 「小規模限度面積」
                            _WSELTB1_Row.C202 = _row.C202;
                            //INTEGER,--[C203] 「減額面積」
                            _WSELTB1_Row.C203 = _row.C203;
                            //INTEGER,--[C204] 「完了」
                            _WSELTB1_Row.C204 = _row.C204;
                            //VARCHAR(2000),--[C211] 「小規模の場所」
                            _WSELTB1_Row.C211 = _row.C211;
                            //INTEGER,--[C216] 「減額面積（差引面積）」
                            _WSELTB1_Row.C216 = _row.C216;
                            //INTEGER,--VIEWIDX
                            _WSELTB1_Row.C232 = _row.C232;
                            //VARCHAR(2000)[C411] 「備考」
                            _WSELTB1_Row.C411 = _row.C411;


                            _dt.AddWSELTB1Row(_WSELTB1_Row);

                            _ViewIndex += 1;


                        }
                        break;
                    case "S11F40":

                        // S11F40 first lists category 7 rows with one fixed C101 label, C201 and
                        // C231 at 0 and F1 false, then category 1 rows in _15Sort11_4_1 order.
                        // Both parts use C3 order and continue the same VIEWIDX, with C2 mirroring
                        // C401.
                        _where = "C2=7 AND C101='立　　　　木' AND C201=0 AND C231=0 AND F1=false";
                        _sort = "C3";

                        _rows = D.T.Tables["SZAIRI1"].Select(_where + _where_add, _sort);
                        for (int i = 0; i < _rows.Length; i++)
                        {
                            _row = _rows[i] as DB.SZAIRI1Row;

                            _WSELTB1_Row = _dt.NewWSELTB1Row();


                            _WSELTB1_Row.VIEWIDX = _ViewIndex;
                            _WSELTB1_Row.C5 = IsC5_;
                            _WSELTB1_Row.C2 = _row.C401;
                            _WSELTB1_Row.C1 = _row.C1;
                            _WSELTB1_Row.A_C2 = _WSELTB1_Row.C2 == 1 ? (byte)1 : (byte)2;

                            _WSELTB1_Row.C4 = (_WSELTB1_Row.C2 == 1) ? true : false;
                            //'--対象財産のみ（対象資産=7）
                            _WSELTB1_Row.C6 = _row.C3;

                            //VARCHAR(200),--「所在場所」
                            _WSELTB1_Row.C102 = _row.C102;
                            //VARCHAR(15),--[C111] 「登記地目」
                            _WSELTB1_Row.C111 = _row.C111;
                            //INTEGER,--[C112] 「地積」
                            _WSELTB1_Row.C112 = _row.C112;
                            //INTEGER,--[C113] 「登記地積」
                            _WSELTB1_Row.C113 = _row.C113;
                            //INTEGER,--[C114] 「現況なり地目」
                            _WSELTB1_Row.C114 = _row.C114;
                            //VARCHAR(100),--[C116] 「家屋所在地番（自用）」
                            _WSELTB1_Row.C116 = _row.C116;
                            //VARCHAR(50),--[C117] 「構造（自用）」
                            _WSELTB1_Row.C117 = _row.C117;
                            //VARCHAR(50),--[C119] 「用途（自用）」
                            _WSELTB1_Row.C119 = _row.C119;
                            //INTEGER,--[C173] 「配当期待権」
                            _WSELTB1_Row.C173 = _row.C173;
                            //INTEGER,--[C202] 「小規模限度面積」
                            _WSELTB1_Row.C202 = _row.C202;
                            //INTEGER,--[C203] 「減額面積」
                            _WSELTB1_Row.C203 = _row.C203;
                            //INTEGER,--[C204] 「完了」
                            _WSELTB1_Row.C204 = _row.C204;
                            //VARCHAR(2000),--[C211] 「小規模の場所」
                            _WSELTB1_Row.C211 = _row.C211;
                            //INTEGER,--[C216] 「減額面積（差引面積）」
                            _WSELTB1_Row.C216 = _row.C216;
                            //INTEGER,--VIEWIDX
                            _WSELTB1_Row.C232 = _row.C232;
                            //VARCHAR(2000)[C411] 「備考」
                            _WSELTB1_Row.C411 = _row.C411;


                            _dt.AddWSELTB1Row(_WSELTB1_Row);

                            _ViewIndex += 1;


                        }

                        //'--土地（立木以外）も続けて追加する
                        _where = "C2=1 AND C201=0 AND C231=0 AND F1=false AND ";

                        // The second part reuses the C3 sort from the first and keeps incrementing
                        // the same VIEWIDX.
                        foreach (string strItem in _15Sort11_4_1)
                        {
                            _rows = D.T.Tables["SZAIRI1"].Select(_where + "C101='" + strItem + "' " + _where_add, _sort);
                            for (int i = 0; i < _rows.Length; i++)
                            {
                                _row = _rows[i] as DB.SZAIRI1Row;

                                _WSELTB1_Row = _dt.NewWSELTB1Row();


                                _WSELTB1_Row.VIEWIDX = _ViewIndex;
                                _WSELTB1_Row.C5 = IsC5_;
                                _WSELTB1_Row.C2 = _row.C401;
                                _WSELTB1_Row.C1 = _row.C1;
                                _WSELTB1_Row.A_C2 = _WSELTB1_Row.C2 == 1 ? (byte)1 : (byte)2;

                                _WSELTB1_Row.C4 = (_WSELTB1_Row.C2 == 1) ? true : false;
                                _WSELTB1_Row.C6 = _row.C3;

                                _WSELTB1_Row.C102 = _row.C102;
                                _WSELTB1_Row.C111 = _row.C111;
                                _WSELTB1_Row.C112 = _row.C112;
                                _WSELTB1_Row.C113 = _row.C113;
                                _WSELTB1_Row.C114 = _row.C114;
                                _WSELTB1_Row.C116 = _row.C116;
                                _WSELTB1_Row.C117 = _row.C117;
                                _WSELTB1_Row.C119 = _row.C119;
                                _WSELTB1_Row.C173 = _row.C173;
                                _WSELTB1_Row.C202 = _row.C202;
                                _WSELTB1_Row.C203 = _row.C203;
                                _WSELTB1_Row.C204 = _row.C204;
                                _WSELTB1_Row.C211 = _row.C211;
                                _WSELTB1_Row.C216 = _row.C216;
                                _WSELTB1_Row.C232 = _row.C232;
                                _WSELTB1_Row.C411 = _row.C411;


                                _dt.AddWSELTB1Row(_WSELTB1_Row);

                                _ViewIndex += 1;

                            }
                        }
                        break;

                    case "S12000":
                        // S12000 takes category 1 rows with C201, C231 and C401 all 0, in
                        // _15Sort12 order. It lists only rows that have SZAKYO1 rows with C2 equal
                        // to the row's C1 and C101 equal to C1_.
                        _where = "C2=1 AND C201=0 AND C231=0 AND C401=0 AND ";
                        _sort = "C3";

                        foreach (string strItem in _15Sort12)
                        {
                           
                            _rows = D.T.Tables["SZAIRI1"].Select(_where + "C101='" + strItem + "' " + _where_add,_sort);
                            for (int i = 0; i < _rows.Length; i++)
                            { 
                                _row = _rows[i] as DB.SZAIRI1Row;

                                _WSELTB1_Row = _dt.NewWSELTB1Row();


                                _WSELTB1_Row.VIEWIDX = _ViewIndex;
                                _WSELTB1_Row.C1 = _row.C1;
                                _WSELTB1_Row.C5 = IsC5_;
                                _WSELTB1_Row.C6 = _row.C3;

                                // Counts those SZAKYO1 rows. A zero count skips the row, and the
                                // WSELTB1 row already created is not added, so VIEWIDX does not
                                // advance.
                                _obj = D.T.Tables["SZAKYO1"].Compute("COUNT(VIEWIDX)", "C2=" + (_row.C1).ToString() + " AND C101=" + C1_.ToString());

                                if (!(_obj  is System.DBNull))
                                {
                                    if ((int)_obj != 0)
                                    {

                                        // C2 is 1 when at least one of those SZAKYO1 rows has
                                        // C1200 1, and 0 otherwise.
                                        _WSELTB1_Row.C2 = (int)D.T.Tables["SZAKYO1"].Compute("COUNT(VIEWIDX)", "C1200 = 1 AND C2=" + (_row.C1).ToString() + " AND C101=" + C1_.ToString()) == 0 ? (byte)0 : (byte)1;


                                        _WSELTB1_Row.A_C2 = D.IsReadOnly ? (byte)1 : (byte)2;

                                        // The first SZAKYO1 row with C1200 1 supplies C1201 and
                                        // C1202, cast to string, with attribute 2; with no such
                                        // row, both are blank with attribute 1.
                                        _rows_szakyo = D.T.Tables["SZAKYO1"].Select("C1200 = 1 AND  C2=" + (_row.C1).ToString() + " AND C101=" + C1_.ToString(),string.Empty);
                                        if (_rows_szakyo.Length == 0)
                                        {
                                            _WSELTB1_Row.A_C1201 = 1;
                                            _WSELTB1_Row.A_C1202 = 1;
                                            _WSELTB1_Row.C1201 = string.Empty;
                                            _WSELTB1_Row.C1202 = string.Empty;
                                        }
                                        else
                                        {
                                            _WSELTB1_Row.A_C1201 = 2;
                                            _WSELTB1_Row.A_C1202 = 2;
                                            _WSELTB1_Row.C1201 = (string)_rows_szakyo[0]["C1201"];
                                            _WSELTB1_Row.C1202 = (string)_rows_szakyo[0]["C1202"];
                                        }

                                        // Unlike the other cases, this one also copies C124.
                                        _WSELTB1_Row.C4 = (_WSELTB1_Row.C2== 1) ? true : false;


                                        //VARCHAR(200),--「所在場所」
                                        _WSELTB1_Row.C102 = _row.C102;
                                        //VARCHAR(15),--[C111] 「登記地目」
                                        _WSELTB1_Row.C111 = _row.C111;
                                        //INTEGER,--[C112] 「地積」
                                        _WSELTB1_Row.C112 = _row.C112;
                                        //INTEGER,--[C113] 「登記地積」
                                        _WSELTB1_Row.C113 = _row.C113;
                                        //INTEGER,--[C114] 「現況なり地目」
                                        _WSELTB1_Row.C114 = _row.C114;
                                        //VARCHAR(100),--[C116] 「家屋所在地番（自用）」
                                        _WSELTB1_Row.C116 = _row.C116;
                                        //VARCHAR(50),--[C117] 「構造（自用）」
                                        _WSELTB1_Row.C117 = _row.C117;
                                        //VARCHAR(50),--[C119] 「用途（自用）」
                                        _WSELTB1_Row.C119 = _row.C119;
                                        //INTEGER,--[C124] 「他の宅地等特例面積」
                                        _WSELTB1_Row.C124 = _row.C124;
                                        //INTEGER,--[C173] 「配当期待権」
                                        _WSELTB1_Row.C173 = _row.C173;
                                        //INTEGER,--[C202] 「小規模限度面積」
                                        _WSELTB1_Row.C202 = _row.C202;
                                        //INTEGER,--[C203] 「減額面積」
                                        _WSELTB1_Row.C203 = _row.C203;
                                        //INTEGER,--[C204] 「完了」
                                        _WSELTB1_Row.C204 = _row.C204;
                                        //VARCHAR(2000),--[C211] 「小規模の場所」
                                        _WSELTB1_Row.C211 = _row.C211;
                                        //INTEGER,--[C216] 「減額面積（差引面積）」
                                        _WSELTB1_Row.C216 = _row.C216;
                                        //INTEGER,--VIEWIDX
                                        _WSELTB1_Row.C232 = _row.C232;
                                        //VARCHAR(2000)[C411] 「備考」
                                        _WSELTB1_Row.C411 = _row.C411;


                                        _dt.AddWSELTB1Row(_WSELTB1_Row);

                                        _ViewIndex += 1;

                                      

                                    }

                                }
                                


                            }

                        }

                        break;
                }

                




            }
            catch
            {

            }
            finally
            {
                //'オブジェクトを開始します。
                D.InvokeEvent = _invokeEvent;
            }

        }

        public static void F11MakeDefultData(DataManager D, SozokCommonCls.ZaisanSelectFormType Type_, int C1_, bool New_)
        {
            try
            {
                // The SZAIRI1 row for C1_ must exist; a null result skips everything below.
                DB.SZAIRI1Row _SZAIRI1Row = CalculateCommon.IsSZAIRI1Row(D, C1_);

                object _obj = null;

                int c = 0;
                int e = 0;
                int x = 0;

                // The filter C2=C1_ picks the SZAKYO1 rows of this SZAIRI1 item; s starts as a
                // copy and gains extra conditions below.
                string _where = "C2=" + C1_.ToString();
                string s = _where;



                if (_SZAIRI1Row != null)
                {
                    // New_ true adds exactly one SZAKYO1 row, however many already exist.
                    if (New_)
                    {
                        New_SZAKYO(D, Type_, _SZAIRI1Row, _where);
                    }
                    else
                    {
                        // Otherwise the target is 20 rows for form type 第11表付表4 and 10 for every
                        // other type.
                        switch (Type_)
                        {
                            case SozokCommonCls.ZaisanSelectFormType.第11表付表4:
                                c = 20;
                                break;
                            default:
                                c = 10;
                                break;

                        }

                        e = D.T.Tables["SZAKYO1"].Select(_where ).Length;

                        // The shortfall is added one New_SZAKYO call at a time. Six rows with a
                        // target of 10 add 4, whose C5 values become 7 to 10 because each call
                        // recounts.
                        if (e < c)
                        {
                            //'		---表示項目行分作成する
                            for (int i = 0; i < c - e; i++)
                            {
                                New_SZAKYO(D, Type_, _SZAIRI1Row, _where);
                            }
                        }
                        else
                        {
                            // At or above the target, only form type 第11表付表2の1の2 acts; the other
                            // types add nothing.
                            switch (Type_)
                            {
                                case SozokCommonCls.ZaisanSelectFormType.第11表付表2の1の2:
                                    // x is the item's row count, which is the C5 of its last row
                                    // when C5 runs from 1 to n.
                                    _obj = D.T.Tables["SZAKYO1"].Compute("COUNT(C5)", _where);
                                    if (_obj is System.DBNull)
                                    {
                                        x = 1;
                                    }
                                    else
                                    { 
                                         x = (int)_obj;
                                    }

                                    // Checks whether that row has any of the listed columns
                                    // filled; if so, one more row is added. For example, 12 rows
                                    // whose C5 12 row has C111 filled get a thirteenth.
                                    s = s + " AND C5=" + x.ToString() + " AND (C111<>'' OR C112<>0 OR C113<>0 OR C211<>'' OR C212<>'' OR C231<>'' OR C214<>'' OR C215<>0 OR C216<>'' OR C217<>0)";

                                    _obj = D.T.Tables["SZAKYO1"].Compute("COUNT(VIEWIDX)",s);

                                    if (!(_obj is System.DBNull ))
                                    {
                                        if ((int)_obj >= 1)
                                        {
                                            New_SZAKYO(D, Type_, _SZAIRI1Row, _where);
                                        }
                                        
                                    }


                                    break;
                            }
                        }
                    }
                }






            }
            catch
            {

            }

        }

        public static void New_SZAKYO(DataManager D, SozokCommonCls.ZaisanSelectFormType Type_, DB.SZAIRI1Row _SZAIRI1Row, string Where_)
        {
            // Saved before the try so the finally block can restore it after the row is added or
            // an error is absorbed.
            bool _invokeEvent = D.InvokeEvent;

            object _obj = null;

            int _viewindex = 0;
            int _c1 = 0;
            int _c5 = 0;

            DB.SZAKYO1Row _row = null;
            DB.SZAKYO1DataTable _dt = null;

            try
            {
                //'オブジェクトを停止します。
                D.InvokeEvent = false;

                _dt = (D.T as DB).SZAKYO1;

                // New VIEWIDX and C1 values are the table's maximums plus one. With a highest
                // VIEWIDX of 7 the new row gets 8, even after earlier rows have been removed.
                _obj = _dt.Compute("Max(VIEWIDX)", null);

                if (_obj is System.DBNull)
                {
                    _viewindex = 1;
                }
                else
                {
                    _viewindex = (int)_obj + 1;
                }

                _obj = _dt.Compute("Max(C1)",null);
                if (_obj is System.DBNull)
                {
                    _c1 = 1;
                }
                else
                {
                    _c1 = (int)_obj + 1;
                }

                // C5 is the number of rows matching Where_ plus one, so it numbers rows within one
                // SZAIRI1 item while VIEWIDX and C1 are table-wide. With three rows for the item,
                // the new one gets 4.
                _obj = _dt.Compute("COUNT(C5)", Where_);
                if (_obj is System.DBNull)
                {
                    _c5 = 1;
                }
                else
                {
                    _c5 = (int)_obj + 1;
                }


                _row = _dt.NewSZAKYO1Row();

                _row.VIEWIDX = _viewindex;
                _row.C1 = _c1;
                // C2, C3, C4 and C6 copy the SZAIRI1 row's C1, C2, C3 and C101, tying the new row
                // to that item.
                _row.C2 = _SZAIRI1Row.C1;
                _row.C3 = _SZAIRI1Row.C2;
                _row.C4 = _SZAIRI1Row.C3;
                _row.C5 = _c5;
                _row.C6 = _SZAIRI1Row.C101;

                // C214 and C216 start as the text "0" and several attributes as 1, with A_C231 at
                // 6; the form types below adjust these.
                _row.C214 = "0";
                _row.C216 = "0";

                _row.A_C112 = 1;
                _row.A_C113 = 1;
                _row.A_C211 = 1;
                _row.A_C212 = 1;
                _row.A_C214 = 1;
                _row.A_C215 = 1;
                _row.A_C216 = 1;
                _row.A_C231 = 6;



                // 第11表付表2の1の2 blanks C214 and C216 and sets A_C217 to 1 and F1. 第11表付表2の3 sets F2.
                // 第11表付表4 blanks C214, sets A_C411 to 1 and F3, and ends with A_C217 1 because the
                // second assignment replaces the first. Other types keep the defaults.
                switch (Type_)
                {
                    case SozokCommonCls.ZaisanSelectFormType.第11表付表2の1の2:

                        _row.C214 = string.Empty;
                        _row.C216 = string.Empty;
                        _row.A_C217 = 1;
                        _row.F1 = true;
                        break;
                    case SozokCommonCls.ZaisanSelectFormType.第11表付表2の3:

                        _row.F2 = true;

                        break;
                    case SozokCommonCls.ZaisanSelectFormType.第11表付表4:

                        _row.C214 = string.Empty;
                        _row.A_C217 = 2;
                        _row.A_C411 = 1;
                        _row.A_C217 = 1;
                        _row.F3 = true;

                        break;

                }



                _dt.AddSZAKYO1Row(_row);




            }
            catch
            {

            }
            finally
            {
                //'オブジェクトを開始します。
                D.InvokeEvent = _invokeEvent;
            }

        }


        public static void MakeS11F232(DataManager D, int F11_, string Where_)
        {
            System.Data.DataRow[] _rows = null;

            int _c2 = 0;
            int _viewindex = 0;

            object _obj = null;

            DB.KSOZK11Row _row_k = null;
            DB.SZAKYO1Row _row_s = null;
            DB.S11F232DataTable _dtb = null;
            DB.S11F232Row _row_n = null;

            try 
            {
                // Appends to S11F232 without clearing it. First it adds one row per KSOZK11 row
                // with non-zero C1, in C1 order, then one row per SZAKYO1 C101 value not yet
                // present under F11_.
                _dtb = (D.T as DB).S11F232;
                // C1<>0 excludes the default KSOZK11 row made by DefaultKSOZK1_SUM.
                foreach (DataRow _row in D.T.Tables["KSOZK11"].Select("C1<>0", "C1"))
                {
                    _row_k = _row as DB.KSOZK11Row;

                    _row_n = _dtb.NewS11F232Row();

                    // VIEWIDX is the current count plus one, recomputed for each row; a DBNull
                    // result gives 0.
                    _obj = _dtb.Compute("COUNT(VIEWIDX)", null);

                    if (_obj is System.DBNull)
                    {
                        _viewindex = 0;
                    }
                    else
                    {
                        _viewindex = (int)_obj + 1;
                    }

                    _row_n.VIEWIDX = _viewindex;//VIEW行が重複して入らないように対策
                    _row_n.C1 = F11_;
                    // C2 gets the KSOZK11 C1, C3 its C2, and C10 its C11.
                    _row_n.C2 = _row_k.C1;
                    _row_n.C3 = _row_k.C2;
                    _row_n.C10 = _row_k.C11;

                    _dtb.AddS11F232Row(_row_n);

                }
                // Where_ comes from the caller and is joined with C101<>0; rows are sorted by
                // C101.
                _rows = D.T.Tables["SZAKYO1"].Select(Where_ + " AND C101<>0", "C101");
                for (int i = 0; i < _rows.Length; i++ )
                {
                    _row_s = _rows[i] as DB.SZAKYO1Row;

                    // A C101 already present as C2 under F11_, whether from the KSOZK11 pass or an
                    // earlier SZAKYO1 row, is skipped. So C101 values 3,3,5 with a KSOZK11 C1 of 3
                    // add only one row, for 5.
                    _obj = D.T.Tables["S11F232"].Compute("COUNT(VIEWIDX)", "C1=" + F11_.ToString() + " AND C2=" + _row_s.C101.ToString());
                    if (_obj is System.DBNull)
                    {
                        _c2 = 0;
                    }
                    else
                    {
                        _c2 = (int)_obj;
                    }
                    if (_c2 == 0)
                    {
                        _row_n = _dtb.NewS11F232Row();
                        _obj = _dtb.Compute("COUNT(VIEWIDX)", null);
                        if (_obj is System.DBNull)
                        {
                            _viewindex = 0;
                        }
                        else
                        {
                            _viewindex = (int)_obj + 1;
                        }

                        _row_s = _rows[i] as DB.SZAKYO1Row;

                        _row_n.VIEWIDX = _viewindex;
                        _row_n.C1 = F11_;
                        // C3 and C10 come from the SZAKYO1 C102 and C111.
                        _row_n.C2 = _row_s.C101;
                        _row_n.C3 = _row_s.C102;
                        _row_n.C10 = _row_s.C111;

                        _dtb.AddS11F232Row(_row_n);

                    }
                }




            }
            catch
            {

            }

        }


        public static void MakeS11F232(DataManager D, int F11_)
        {

            System.Data.DataRow[] _rows = null;
            int _viewindex = 0;

            DB.KSOZK11Row _row_k = null;
            DB.S11F232DataTable _dtb = null;
            DB.S11F232Row _row_n = null;

            object _obj = null;

            try
            {
                // Runs only the KSOZK11 pass of the three-parameter overload, appending one row
                // per KSOZK11 row with non-zero C1, with the same VIEWIDX rule.
                _dtb = (D.T as DB).S11F232;

                foreach (DataRow _row in D.T.Tables["KSOZK11"].Select("C1<>0", "C1"))
                {
                    _row_k = _row as DB.KSOZK11Row;

                    _row_n = _dtb.NewS11F232Row();

                    _obj = _dtb.Compute("COUNT(VIEWIDX)", null);
                    if (_obj is System.DBNull )
                    {
                        _viewindex = 0;

                    }
                    else
                    {
                        _viewindex = (int)_obj + 1;
                    }

                    
                    _row_n.VIEWIDX = _viewindex;//VIEW行が重複して入らないように対策
                    _row_n.C1 = F11_;
                    _row_n.C2 = _row_k.C1;
                    _row_n.C3 = _row_k.C2;
                    _row_n.C10 = _row_k.C11;

                    _dtb.AddS11F232Row(_row_n);

                }



            }
            catch
            {

            }

        }

        /// <summary>
        /// 15表「配偶者の生活基盤確保」「記録タブ」
        /// </summary>
        /// <param name="D"></param>
        /// <param name="BoolType_"></param>
        /// <param name="C21_"></param>
        public static void MakeWorkTable_S082A01(DataManager D, int BoolType_, int C21_)
        {
            System.Data.DataRow[] _rows = null;
            object _obj = null;

            DB.S082A01Row _row = null;

            try
            {
                //'「日付」「取引先の名称」「相続開始時の取引残高」をブランクにする
                D["S082A0_T_1_1_2"].A = FieldAttribute.fixCannotInput;
                // Fields _1_1_2 to _1_1_13 are set to fixCannotInput before values are written and
                // to fixRead afterwards; _1_1_1 is written without an attribute change.
                D["S082A0_T_1_1_3"].A = FieldAttribute.fixCannotInput;
                D["S082A0_T_1_1_4"].A = FieldAttribute.fixCannotInput;
                D["S082A0_T_1_1_5"].A = FieldAttribute.fixCannotInput;
                D["S082A0_T_1_1_6"].A = FieldAttribute.fixCannotInput;
                D["S082A0_T_1_1_7"].A = FieldAttribute.fixCannotInput;
                D["S082A0_T_1_1_8"].A = FieldAttribute.fixCannotInput;
                D["S082A0_T_1_1_9"].A = FieldAttribute.fixCannotInput;
                D["S082A0_T_1_1_10"].A = FieldAttribute.fixCannotInput;
                D["S082A0_T_1_1_11"].A = FieldAttribute.fixCannotInput;
                D["S082A0_T_1_1_12"].A = FieldAttribute.fixCannotInput;
                D["S082A0_T_1_1_13"].A = FieldAttribute.fixCannotInput;

                // BoolType_ 0 resets the fields for a new entry, 1 loads an existing S082A01 row,
                // and any other value only switches the attributes.
                switch (BoolType_)
                {
                    case 0:



                        // _1_1_1 gets the highest S082A01 C20 plus one, or 1 when the table is
                        // empty; a highest value of 5 gives 6.
                        _obj = D.T.Tables["S082A01"].Compute("MAX(C20)", null);

                        if (_obj is System.DBNull)
                        {
                            D["S082A0_T_1_1_1"].I = 1;//'オートナンバーみたいなもの
                        }
                        else
                        {
                            D["S082A0_T_1_1_1"].I = (int)_obj + 1;//'オートナンバーみたいなもの
                        }



                        // Text fields are cleared and number fields set to 0, so no values from a
                        // previously shown entry remain.
                        D["S082A0_T_1_1_2"].S = string.Empty;//'相続開始時の残高明細日付
                        D["S082A0_T_1_1_3"].S = string.Empty;//'相続開始時の残高明細名義等
                        D["S082A0_T_1_1_4"].S = string.Empty;//'相続開始時の残高明細財産の種類
                        D["S082A0_T_1_1_5"].S = string.Empty;//'相続開始時の残高明細取引先名称
                        D["S082A0_T_1_1_6"].C = 0;//’相続開始時の残高明細相当金額
                        D["S082A0_T_1_1_7"].C = 0;//’自己株式
                        D["S082A0_T_1_1_8"].I = 0;//」１００％子会社株式
                        D["S082A0_T_1_1_9"].I = 0;//親の口座、新規おやの口座判定
                        D["S082A0_T_1_1_10"].I = 0;//判定用
                        D["S082A0_T_1_1_11"].S = string.Empty;//名前を入れます
                        D["S082A0_T_1_1_12"].S = string.Empty;//名前を入れます
                        D["S082A0_T_1_1_13"].S = string.Empty;


                        break;
                    case 1:

                        // The first row whose C21 equals C21_ is loaded; with no match, every
                        // field keeps its previous value.
                        _rows = D.T.Tables["S082A01"].Select("C21=" + C21_.ToString());
                        if (_rows.Length != 0)
                        {
                            _row = _rows[0] as DB.S082A01Row;

                            D["S082A0_T_1_1_1"].I = _row.C20;//'オートナンバーみたいなもの
                            D["S082A0_T_1_1_2"].S = _row.C22;//'相続開始時の残高明細日付
                            D["S082A0_T_1_1_3"].S = _row.C51;//'相続開始時の残高明細名義等
                            D["S082A0_T_1_1_4"].S = _row.C52;//'相続開始時の残高明細財産の種類
                            D["S082A0_T_1_1_5"].S = _row.C53;//'相続開始時の残高明細取引先名称
                            D["S082A0_T_1_1_6"].C = _row.C54;//’相続開始時の残高明細相当金額
                            D["S082A0_T_1_1_7"].C = _row.C55;//’自己株式
                            D["S082A0_T_1_1_8"].I = _row.C56;//」１００％子会社株式
                            D["S082A0_T_1_1_9"].I = _row.C10;//親の口座、新規おやの口座判定
                            D["S082A0_T_1_1_10"].I = _row.C11;//判定用
                            D["S082A0_T_1_1_11"].S = _row.C12;//名前を入れます
                            D["S082A0_T_1_1_12"].S = _row.C57;//名前を入れます
                            D["S082A0_T_1_1_13"].S = _row.C58;

                        }

                        break;

                }

                //'「日付」「取引先の名称」「相続開始時の取引残高」をブランクにする
                D["S082A0_T_1_1_2"].A = FieldAttribute.fixRead;
                // Runs only if nothing above threw; after an exception, the fields keep
                // fixCannotInput.
                D["S082A0_T_1_1_3"].A = FieldAttribute.fixRead;
                D["S082A0_T_1_1_4"].A = FieldAttribute.fixRead;
                D["S082A0_T_1_1_5"].A = FieldAttribute.fixRead;
                D["S082A0_T_1_1_6"].A = FieldAttribute.fixRead;
                D["S082A0_T_1_1_7"].A = FieldAttribute.fixRead;
                D["S082A0_T_1_1_8"].A = FieldAttribute.fixRead;
                D["S082A0_T_1_1_9"].A = FieldAttribute.fixRead;
                D["S082A0_T_1_1_10"].A = FieldAttribute.fixRead;
                D["S082A0_T_1_1_11"].A = FieldAttribute.fixRead;
                D["S082A0_T_1_1_12"].A = FieldAttribute.fixRead;
                D["S082A0_T_1_1_13"].A = FieldAttribute.fixRead;


            }
            catch
            {
            }


        }


        /// <summary>
        /// 15表の7「みなし相続財産入力」画面「持ち出しタブのワークテーブル」の生成プロシージャー
        /// </summary>
        /// <param name="D"></param>
        /// <param name="BoolType_"></param>
        /// <param name="C21_"></param>
        public static void MakeWorkTable_S085A01(DataManager D, int BoolType_, int C21_)
        {
            object _obj = null;

            DB.S085A01Row _row = null;
           
            //'------------------------------------------
            try
            {
                // Seven fields are set to fixCannotInput before writing and to fixRead afterwards;
                // _1_1_20 is written without an attribute change.
                D[ "S085A0_T_1_1_22"].A = FieldAttribute.fixCannotInput;//'みなし相続財産の種類
                D[ "S085A0_T_1_1_51"].A = FieldAttribute.fixCannotInput;//'みなし相続財産の種類詳細
                D["S085A0_T_1_1_52"].A = FieldAttribute.fixCannotInput;//'保険会社名
                D["S085A0_T_1_1_10"].A = FieldAttribute.fixCannotInput;//'保険差益
                D["S085A0_T_1_1_11"].A = FieldAttribute.fixCannotInput;//'相殺額
                D["S085A0_T_1_1_12"].A = FieldAttribute.fixCannotInput;//'他の控除額
                D["S085A0_T_1_1_23"].A = FieldAttribute.fixCannotInput;//'相殺額

                // Uses the same BoolType_ scheme as MakeWorkTable_S082A01: 0 resets, 1 loads, and
                // other values only toggle attributes.
                switch (BoolType_)
                {
                    case 0:

                        // _1_1_20 gets the highest S085A01 C20 plus one, or 1 when the table is
                        // empty.
                        _obj = D.T.Tables["S085A01"].Compute("MAX(C20)", null);

                        if (_obj is System.DBNull)
                        {
                            D["S085A0_T_1_1_20"].I = 1;//'オートナンバーみたいなもの
                        }
                        else
                        {
                            D["S085A0_T_1_1_20"].I = (int)_obj + 1;//'オートナンバーみたいなもの
                        }




                        D["S085A0_T_1_1_22"].S = string.Empty;//'みなし相続財産の種類
                        D["S085A0_T_1_1_51"].S = string.Empty;//'みなし相続財産の種類詳細
                        D["S085A0_T_1_1_52"].S = string.Empty;//'会社名
                        D["S085A0_T_1_1_10"].I = 0;//'保険差益
                        D["S085A0_T_1_1_11"].I = 0;//'相殺額
                        D["S085A0_T_1_1_12"].S = string.Empty;
                        D["S085A0_T_1_1_23"].I = 0;//'他の控除額

                        break;
                    case 1:

                        // CalculateCommon.IsS085A01Row looks up the row by C21_; a null result
                        // leaves the fields as they were.
                        _row = CalculateCommon.IsS085A01Row(D, C21_);

                        if (_row != null)
                        {
                            D["S085A0_T_1_1_20"].I = _row.C20;
                            D["S085A0_T_1_1_22"].S = _row.C22;// '種類
                            D["S085A0_T_1_1_51"].S = _row.C51;// '種類詳細
                            D["S085A0_T_1_1_52"].S = _row.C52;//'会社名
                            D["S085A0_T_1_1_10"].I = _row.C10;//'保険差益
                            D["S085A0_T_1_1_11"].I = _row.C11;// '相殺額
                            D["S085A0_T_1_1_12"].S = _row.C12;// '他の控除額                                            
                            // C23 is cast to int before being assigned to I.
                            D["S085A0_T_1_1_23"].I = (int)_row.C23;// '他の控除額


                        }



                        break;

                }

                // Reached only when no exception occurred above.
                D["S085A0_T_1_1_22"].A = FieldAttribute.fixRead;//'みなし相続財産の種類
                D["S085A0_T_1_1_51"].A = FieldAttribute.fixRead;//'みなし相続財産の種類詳細
                D["S085A0_T_1_1_52"].A = FieldAttribute.fixRead;//'保険会社名
                D["S085A0_T_1_1_10"].A = FieldAttribute.fixRead;//'保険差益
                D["S085A0_T_1_1_11"].A = FieldAttribute.fixRead;//'相殺額
                D["S085A0_T_1_1_12"].A = FieldAttribute.fixRead;//'他の控除額
                D["S085A0_T_1_1_23"].A = FieldAttribute.fixRead;//'相殺額



            }
            catch
            {

            }

        }


        /// <summary>
        /// 指定された範囲のDBROWの行を作る
        /// </summary>
        /// <param name="D"></param>
        /// <param name="TableName_"></param>
        /// <param name="maxRowsCount_"></param>
        public static void CreateInitDBRows(DataManager D,string TableName_, int maxRowsCount_)
        {
            System.Data.DataRow _row;

            object  _obj = null; 
            
            bool _invokeEvent;


            _invokeEvent = D.InvokeEvent;

            try
            {
                //'オブジェクトを停止します。
                D.InvokeEvent = false;

                // Tops up the named table to maxRowsCount_ rows counted over the whole table.
                // Three rows with a maximum of 8 add 5, and a table at or above the maximum is
                // left alone.
                if (D.T.Tables[TableName_].Rows.Count < maxRowsCount_)
                {

                    for (int i = D.T.Tables[TableName_].Rows.Count; i < maxRowsCount_; i++)
                    {

                        _row = D.T.Tables[TableName_].NewRow();
                        // Recomputed on each pass, so added rows get consecutive VIEWIDX values
                        // after the current highest.
                        _obj = D.T.Tables[TableName_].Compute("MAX(VIEWIDX)",null);

                        _row["VIEWIDX"] = _obj is System.DBNull ?1:(int)_obj+1;                        


                        // Table-specific defaults follow; any table not listed gets only VIEWIDX.
                        switch (TableName_)
                        {
                            case "S040001":

                                _row["C1"] = 0;
                                _row["A_C12"] = (byte)1;

                                break;                           
                            case "S090002":
                            case "S100002":

                                _row["F1"] = false;

                                break;
                            case "S112001":

                                // C10 is the loop position plus one, counting existing rows, so a
                                // table with 3 rows gives its new rows C10 values of 4, 5 and
                                // onward.
                                _row["C10"] = (i + 1);
                                _row["A_C12"] = (byte)1;
                                _row["A_C14"] = (byte)1;
                                _row["A_C15"] = (byte)1;
                                                          


                                break;
                            case "S130001":

                                // C1 continues from the highest C1, and C2 gets a fixed label; the
                                // S130002 case below does the same with a different label.
                                _obj = D.T.Tables[TableName_].Compute("MAX(C1)", null);
                                _row["C1"] = _obj is System.DBNull ?1:(int)_obj+1;                       
                            
                                _row["C2"] = "債務";
                                _row["A_C28"] = (byte)1;

                                break;
                            case "S130002":

                                _obj = D.T.Tables[TableName_].Compute("MAX(C1)", null);
                                _row["C1"] = _obj is System.DBNull ?1:(int)_obj+1;                      
                            

                                _row["C2"] = "葬式費用";
                                _row["A_C28"] = (byte)1;

                                break;

                            case "S130003":

                                _row["A_C14"] = (byte)1;
                                _row["A_C17"] = (byte)1;


                                break;
                            case "S140001":

                                // S140001 numbers C10 from its highest value and starts C11 at 0.
                                _obj = D.T.Tables[TableName_].Compute("MAX(C10)", null);
                                _row["C10"] = _obj is System.DBNull ?1:(int)_obj+1;                           
                            
                                _row["C11"] = 0;

                                break;
                            case "WKYOFU1":

                                _row["A_C13"] = (byte)1;
                                _row["A_C14"] = (byte)1;


                                break;
                            case "HZYOZY1":
                            case "HTENTO1":
                            case "HYOKIN1":
                            case "HSANRI1":

                                // These four tables number C1 from their highest value.
                                _obj = D.T.Tables[TableName_].Compute("MAX(C1)", null);
                                _row["C1"] = _obj is System.DBNull ?1:(int)_obj+1;


                                break;                              

                        }

                        // Rows.Add attaches the row; an exception here or earlier ends the loop
                        // through the catch, and rows added earlier are kept.
                        D.T.Tables[TableName_].Rows.Add(_row);

                    }

                }
            }
            catch
            {

            }
            finally
            {
                //'オブジェクトを開始します。
                D.InvokeEvent = _invokeEvent;
            }
            
             
        }

        /// <summary>
        ///  指定された範囲のDBROWの行を作る
        /// </summary>
        /// <param name="D"></param>
        /// <param name="TableName_"></param>
        /// <param name="maxRowsCount_"></param>
        /// <param name="TabNum_"></param>
        public static void CreateInitDBRows(DataManager D, string TableName_, int maxRowsCount_,int TabNum_)
        {
            System.Data.DataRow _row;
            object _obj = null;


            bool _invokeEvent;


            _invokeEvent = D.InvokeEvent;

            try
            {
                //'オブジェクトを停止します。
                D.InvokeEvent = false;

                // Counts only rows with C1 equal to TabNum_, so each tab is filled to
                // maxRowsCount_ separately.
                if (D.T.Tables[TableName_].Select("C1=" + TabNum_.ToString()).Length < maxRowsCount_)
                {
                    
                    for (int i = D.T.Tables[TableName_].Select("C1=" + TabNum_.ToString()).Length; i < maxRowsCount_; i++)
                    {
                        _row = D.T.Tables[TableName_].NewRow();
                        // VIEWIDX is table-wide, while C5 below is numbered within the tab: a tab
                        // whose highest C5 is 2 gets 3 next.
                        _obj = D.T.Tables[TableName_].Compute("MAX(VIEWIDX)", null);

                        _row["VIEWIDX"] = _obj is System.DBNull ? 1 : (int)_obj + 1;

                        _row["C1"] = TabNum_;                        

                        _obj = D.T.Tables[TableName_].Compute("MAX(C5)","C1=" + TabNum_.ToString());

                        _row["C5"] = _obj is System.DBNull ? 1 : (int)_obj + 1;

                        // The table must have C1, C5, C10, C11, A_C14 and A_C15 columns; a missing
                        // one throws and the catch stops the loop.
                        _row["C10"]= 0;
                        _row["C11"]= 0;

                        _row["A_C14"] = (byte)1;
                        _row["A_C15"] = (byte)1;
                      

                        D.T.Tables[TableName_].Rows.Add(_row);

                    }

                }
            }
            catch
            {

            }
            finally
            {
                //'オブジェクトを開始します。
                D.InvokeEvent = _invokeEvent;
            }        

        }

        /// <summary>
        /// 指定された範囲のDBROWの行を作る
        /// </summary>
        /// <param name="D"></param>
        /// <param name="TableName_"></param>
        /// <param name="maxRowsCount_"></param>
        /// <param name="C1_"></param>
        /// <param name="Flg_"></param>
        public static void CreateInitDBRows(DataManager D, string TableName_, int maxRowsCount_, int C1_, bool Flg_)
        {
            System.Data.DataRow _row;
            object _obj = null;

            bool _invokeEvent;


            _invokeEvent = D.InvokeEvent;

            try
            {
                //'オブジェクトを停止します。
                D.InvokeEvent = false;

                // Counts only rows with C1 equal to C1_, so each C1_ group is topped up on its
                // own.
                if (D.T.Tables[TableName_].Select("C1=" + C1_.ToString()).Length < maxRowsCount_)
                {
                    
                    for (int i = D.T.Tables[TableName_].Select("C1=" + C1_.ToString()).Length; i < maxRowsCount_; i++)
                    {

                        // Only S082002 and S082003 get rows; for any other name the loop runs to
                        // the end without adding anything.
                        switch (TableName_)
                        {
                            case "S082002":


                                _row = D.T.Tables[TableName_].NewRow();
                                _obj = D.T.Tables[TableName_].Compute("MAX(VIEWIDX)", null);
                                _row["VIEWIDX"] = _obj is System.DBNull ? 1 : (int)_obj + 1;

                                _row["C1"] = C1_;
                                _obj = D.T.Tables[TableName_].Compute("MAX(C5)","C1=" + C1_.ToString());
                                // S082002 numbers C5 within C1_, while S082003 sets only VIEWIDX
                                // and C1.
                                _row["C5"] = _obj is System.DBNull ? 1 : (int)_obj + 1;

                                D.T.Tables[TableName_].Rows.Add(_row);

                                break;
                            case "S082003":

                                _row = D.T.Tables[TableName_].NewRow();
                                _obj = D.T.Tables[TableName_].Compute("MAX(VIEWIDX)", null);
                                _row["VIEWIDX"] = _obj is System.DBNull ? 1 : (int)_obj + 1;
                                _row["C1"] = C1_;

                                D.T.Tables[TableName_].Rows.Add(_row);

                                break;

                        }





                    }

                }
            }
            catch
            {

            }
            finally
            {
                //'オブジェクトを開始します。
                D.InvokeEvent = _invokeEvent;
            }
        }




        /// <summary>
        /// 指定された条件のDBROWの行を削除する
        /// </summary>
        /// <param name="D"></param>
        /// <param name="TableName_"></param>
        /// <param name="Where_"></param>
        public static void DeleteInitDBRows(DataManager D, string TableName_, string Where_)
        {
            System.Data.DataRow[] _rows = null;

            bool _invokeEvent;


            _invokeEvent = D.InvokeEvent;

            try
            {
                //'オブジェクトを停止します。
                D.InvokeEvent = false;


                // Select returns a separate array, so removing rows from the table while iterating
                // over it works; an empty Where_ matches every row.
                _rows = D.T.Tables[TableName_].Select(Where_);

                for (int i = 0; i < _rows.Length; i++)
                {
                    // DataRowCollection.Remove takes the row out of the table at once, unlike
                    // DataRow.Delete, which only marks it as deleted.
                    D.T.Tables[TableName_].Rows.Remove(_rows[i]);

                }

            }
            catch
            {

            }
            finally
            {
                //'オブジェクトを開始します。
                D.InvokeEvent = _invokeEvent;
            }


        }



        /// <summary>
        /// The field is static, so one Stopwatch instance is shared by every caller.
        /// </summary>
        public static System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();

        /// <summary>
        /// MakeWorkTable_WKYOIK2's filter for S130001: a row qualifies when any listed text column
        /// is non-empty or any listed number column is non-zero.
        /// </summary>
        public static string S13000_Where1 = "C10<>'' OR C11<>'' OR C12<>'' OR C13<>'' OR C14<>'' OR C15<>'' OR C16<>'' OR C17<>0 OR C18<>0 OR C19<>0 OR C20<>0 OR C21<>0 OR C22<>0 OR C23<>0 OR C24<>0";
        /// <summary>
        /// The S130002 counterpart, checking a shorter set of columns.
        /// </summary>
        public static string S13000_Where2 = "C13<>'' OR C14<>'' OR C15<>'' OR C16<>'' OR C17<>0 OR C18<>0 OR C19<>0 OR C23<>0 OR C24<>0";

        /// <summary>
        /// Land-type order for the S11F21 listing. Entries are compared with C101 by exact
        /// equality, so their full-width spacing must equal the stored text; the same spaced labels
        /// appear in DefaultSZASUM_GOKEI's first group.
        /// </summary>
        public static string[] _15Sort11_2_1_2 = new string[] { "宅　　　　地", "　　 田", "　　 畑", "山　　　　林", "その他の土地" };
        /// <summary>
        /// Order used by the second part of the S11F40 listing, after the category 7 rows.
        /// </summary>
        public static string[] _15Sort11_4_1 = new string[] { "山　　　　林", "その他の土地", "　　 田", "　　 畑", "宅　　　　地" };
        /// <summary>
        /// Order used by the S12000 listing.
        /// </summary>
        public static string[] _15Sort12 = new string[] { "　　 田", "　　 畑", "宅　　　　地", "山　　　　林", "その他の土地" };

    }
}
