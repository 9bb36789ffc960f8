/*
 * Shows the rows of the S010F21 table in a RowList grid and keeps a separate vertical scroll bar,
 * in the right panel of a fixed split container, in step with the grid's own scroll area. Grid
 * scroll, wheel, resize and paint events copy the grid's scroll range into that bar, and moving
 * the bar writes its value back into the grid. Key handling overrides where focus goes when
 * leaving certain fields, searching the current or neighbouring row for a column whose A_ flag
 * equals 2. Row add, insert, paste and delete are overridden so rows with entered data need
 * confirmation, a blank input row is appended where needed, and VIEWIDX is renumbered. The
 * constructor taking a DataManager must be used, since only it assigns D and wires the scroll
 * events.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Controls;
using System.Data;
namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 第二表
    /// </summary>
    public partial class Table_S010F2 : FormMDIBaseSozok3
    {
        //--------------------------------------------------------------
        //コンストラクタ
        //--------------------------------------------------------------
        #region public Table_S010F2()
        public Table_S010F2()
            : base()
        {
            // Builds the controls only; D stays unassigned and no scroll or paint handlers are
            // attached, so the data and scroll-sync members are not usable through this
            // constructor.
            InitializeComponent();
        }
        #endregion

        //--------------------------------------------------------------
        //コンストラクタ
        //--------------------------------------------------------------
        #region public Table_S010F2(DataManager D)
        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="D">データ管理対象テーブル一式</param>
        public Table_S010F2(DataManager D)
            : base()
        {
            InitializeComponent();

            // D is assigned before any handler can run, because DBReDraw, RowAdd and the edit
            // overrides all read the S010F21 table through it.
            base.D = D;

            this.cameMaxData = 100;

            // Dragging the outer bar pushes its new value into the grid's scroll area, which is
            // the only direction in which the grid follows the outer bar.
            this.vScrollBar1.Scroll += new ScrollEventHandler(this.vScrollBar1_Scroll);
            // When the grid scrolls by itself, its range and position are copied back to the outer
            // bar and the checkbox is repositioned.
            this.rowList1.scrollArea.Scroll += new ScrollEventHandler(this.scrollArea_Scroll);
            // The grid and the form share one handler, so a size change of either recomputes the
            // bar's height and range.
            this.rowList1.SizeChanged += new EventHandler(this.rowList1_SizeChanged);
            this.SizeChanged += new EventHandler(this.rowList1_SizeChanged);
            // Visibility is re-evaluated on every paint of the grid, so SethScrollBarVisible runs
            // often and has to stay cheap.
            this.rowList1.Paint += new PaintEventHandler(this.rowList1_Paint);
            // Wheel scrolling in the grid also resynchronises the outer bar.
            rowList1.scrollArea.MouseWheel += new MouseEventHandler(scrollArea_MouseWheel);
            // Horizontal scrolling of the left panel changes whether the outer bar should show, so
            // it only re-runs the visibility check.
            this.splitContainer1.Panel1.Scroll += new ScrollEventHandler(Panel1_Scroll);
            IsAdjustMoveCell = true;
        }
       

        #endregion
        /// <summary>
        /// 拡大に伴うコントロールの変更
        /// </summary>
        public override void DPISizeChange()
        {
            // Each call subtracts 3 more from the header height, so repeated calls keep shrinking
            // the header.
            DummyScrollControl.Visible = false;
            // The grid is sized to its row width plus one system scroll bar width plus 1 pixel,
            // leaving room for the grid's own vertical bar inside it.
            rowList1.Width = rowList1.meisai.GetRowSizeEx().Width + SystemInformation.VerticalScrollBarWidth + 1;
            rowList1.HeaderHeight -= 3;
            vScrollBar1.Width = SystemInformation.VerticalScrollBarWidth;
            // The right panel is narrowed to just hold the outer bar; for example a width of 896,
            // splitter width 4, bar width 17 and bar X 4 give 896 - 4 - 17 - 4 - 5 = 866.
            splitContainer1.SplitterDistance = this.splitContainer1.Width - this.splitContainer1.SplitterWidth
                - vScrollBar1.Width - vScrollBar1.Location.X - 5;
            // A width of 0 sets no horizontal minimum; the 21-pixel height is scaled by
            // AdjustmentHeight and truncated, so a factor of 1.5 gives 31.
            AutoScrollMinSize = new Size(0, (int)(21 * Lambda.Controls.ControlsManager.GetInstance().AdjustmentHeight));
        }
        private void Panel1_Scroll(object sender, ScrollEventArgs e)
        {
            SethScrollBarVisible();
        }


        /// <summary>
        /// Mirrors the grid's vertical scroll settings into the outer bar, then updates its
        /// visibility; any exception is swallowed, leaving the remaining properties and the
        /// visibility as they were.
        /// </summary>
        protected override void SethScrollBar()
        {
            try
            {
                // The bar spans only the data rows, so header and footer heights are taken off the
                // grid height.
                int rowListHeight = this.rowList1.Height - this.rowList1.header.Height-this.rowList1.footer.Height;
                this.vScrollBar1.Size = new Size(vScrollBar1.Size.Width, rowListHeight);
                // Minimum and Maximum are copied before Value because ScrollBar.Value throws
                // ArgumentOutOfRangeException outside that range.
                this.vScrollBar1.Minimum = rowList1.scrollArea.VerticalScroll.Minimum;
                this.vScrollBar1.Maximum = rowList1.scrollArea.VerticalScroll.Maximum;
                this.vScrollBar1.LargeChange = rowList1.scrollArea.VerticalScroll.LargeChange;
                this.vScrollBar1.SmallChange = rowList1.scrollArea.VerticalScroll.SmallChange;
                this.vScrollBar1.Value = rowList1.scrollArea.VerticalScroll.Value;
                SethScrollBarVisible();
            }
            catch
            {
            }

        }

        /// <summary>
        /// Runs after every wheel event in the grid so the outer bar's position follows wheel
        /// scrolling.
        /// </summary>
        private void scrollArea_MouseWheel( object sender,MouseEventArgs e)
        {

            SethScrollBar();
        }


        /// <summary>
        /// Writes the new position into the grid and moves the checkbox; it does not call
        /// SethScrollBar, since the outer bar already holds the value.
        /// </summary>
        private void vScrollBar1_Scroll(object sender, ScrollEventArgs e)
        {
            try
            {
                // Writing VerticalScroll.Value outside the grid's range throws, and the catch then
                // skips the checkbox step as well.
                rowList1.scrollArea.VerticalScroll.Value = e.NewValue;
                scrollArea_Scroll_CheckBox(sender, e);

            }
            catch
            {
            }
        }

        /// <summary>
        /// Shows the outer bar only while the left panel has a horizontal scroll bar; if the right
        /// panel has its own vertical scroll bar, visibility is left unchanged.
        /// </summary>
        private void SethScrollBarVisible()
        {

            try
            {

                if (splitContainer1.Panel1.HorizontalScroll.Visible == true)
                {

                    if (this.splitContainer1.Panel2.VerticalScroll.Visible == true)
                        return;

                    // Visible while Maximum - 5 exceeds Value + LargeChange; with Maximum 1000 and
                    // LargeChange 800, Value 100 gives 995 > 900 and shows it, while Value 196
                    // gives 995 > 996 and hides it.
                    this.vScrollBar1.Visible = splitContainer1.Panel1.HorizontalScroll.Maximum-5 > (splitContainer1.Panel1.HorizontalScroll.Value + splitContainer1.Panel1.HorizontalScroll.LargeChange);

                    if (this.vScrollBar1.Visible)
                    {
                        // Even then the bar is kept only if the grid itself currently shows a
                        // vertical scroll bar, so there is something to scroll.
                        this.vScrollBar1.Visible = rowList1.scrollArea.VerticalScroll.Visible;
 
                    }
                }
                else
                    this.vScrollBar1.Visible = false;
            }
            catch
            {
            }


        }

        /// <summary>
        /// Order matters little here, but both steps are needed: the bar sync for the outer bar and
        /// the checkbox move for the scrolled position.
        /// </summary>
        private void scrollArea_Scroll(object sender, ScrollEventArgs e)
        {
            SethScrollBar();
            scrollArea_Scroll_CheckBox(sender, e);
        }
        /// <summary>
        /// Places laCheckBox1 at x 68 and y equal to the grid's scroll value plus 10, so a scroll
        /// value of 240 gives (68, 250); the checkbox ends hidden either way.
        /// </summary>
        private void scrollArea_Scroll_CheckBox(object sender, ScrollEventArgs e)
        {
            //スクロールバーの移動に連動して、生存フラグ用チェックボックスを移動する
            try
            {
                this.laCheckBox1.Visible = false;
                this.laCheckBox1.Location = new System.Drawing.Point(68, rowList1.scrollArea.VerticalScroll.Value + 10);
                this.laCheckBox1.Visible = false;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Repaints happen after layout changes that fire no scroll event, so visibility is checked
        /// here as well.
        /// </summary>
        private void rowList1_Paint(object sender, PaintEventArgs e)
        {
            SethScrollBarVisible();
        }


        private void rowList1_SizeChanged(object sender, EventArgs e)
        {
            SethScrollBar();
        }

        //--------------------------------------------------------------
        //データベース保存処理の後、再描画する。
        //--------------------------------------------------------------
        #region public override void DBReDraw()
        /// <summary>
        /// 画面表示前に呼ばれます。ないように合わせて変えそうなところ。
        /// </summary>
        public override void DBReDraw()
        {

            // An empty filter with sort "VIEWIDX" hands the grid every row in ascending display
            // order; the bar is then resynced because the row count changes the scroll range.
            rowList1.DataRows = D.T.Tables["S010F21"].Select(string.Empty, "VIEWIDX");
            SethScrollBar();
        }



        #endregion

        //--------------------------------------------------------------
        //繰り返し行の移動前処理
        //--------------------------------------------------------------
        #region public override bool FormMDIBase_MovingCell()
        public override void FormMDIBase_MovingCell(MoveEventArgs e_)
        {

            // Handles only the listed field numbers; any exception, for example reading past the
            // last row, is swallowed and the base method then runs unless Handled was already set.
            try
            {

                string fno = e_.FNo;


                switch (fno)
                {
                    // Shift+Return or Shift+Tab from C10 on any row but the first scans the row
                    // above in _SearchRow order and moves to the first field whose A_ column
                    // equals 2; if A_C411 is not 2 but A_C401 is, focus goes to C401 above.
                    case "S010F2_D_1_C10":

                        #region 一番上の行でShift＋(Tab又はEnter)
                        if (GetIsFirstRow() == false)
                        {

                            if (e_.KeyEventArgs.Shift && (e_.KeyEventArgs.KeyCode == Keys.Return || e_.KeyEventArgs.KeyCode == Keys.Tab))
                            {
                                foreach (string name in _SearchRow)
                                {
                                    if ((byte)rowList1.meisai.DataRows[GetActiveRowIndex() - 1]["A_" + name] == (byte)2)
                                    {
                                        MoveFieldNo("S010F2_D_1_" + name, GetActiveRowIndex() - 1);
                                        e_.Handled = true;
                                        break;
                                    }


                                }
                            }

                        }
                        #endregion

                        break;

                    // Down from C201 is left to the base method when A_C211 or A_C251 in the same
                    // row equals 2; otherwise focus jumps to C301 in the same row.
                    case "S010F2_D_1_C201":

                        #region 生存 のチェックされた次のオブジェクトへ移動
                        if (e_.KeyEventArgs.KeyCode == System.Windows.Forms.Keys.Down)
                        {
                            if ((byte)((rowList1.meisai.DataRows[GetActiveRowIndex()]["A_C211"])) == (byte)2)
                                break;
                            if ((byte)((rowList1.meisai.DataRows[GetActiveRowIndex()]["A_C251"])) == (byte)2)
                                break;

                            MoveFieldNo("S010F2_D_1_C301", GetActiveRowIndex());
                            e_.Handled = true;
                        }
                        #endregion

                        break;

                    // Plain Down from these four fields, when a next row exists, goes to the first
                    // of C201 or C301 in the next row whose A_ flag equals 2; if neither matches,
                    // the base method moves focus.
                    case "S010F2_D_1_C251":
                    case "S010F2_D_1_C252":
                    case "S010F2_D_1_C311":
                    case "S010F2_D_1_C312":
                        #region 会社受託銀行への預貯金債務の引受被相続人請求書のチェックされた次のオブジェクトへ移動
                        if (e_.KeyEventArgs.Shift == false)
                        {
                            if (e_.KeyEventArgs.KeyCode == Keys.Down)
                            {
                                if (GetIsFinalRow() == false)
                                {
                                    foreach (string name in _SearchRow1)
                                    {
                                        if ((byte)rowList1.meisai.DataRows[GetActiveRowIndex() + 1]["A_" + name] == (byte)2)
                                        {
                                            MoveFieldNo("S010F2_D_1_" + name, GetActiveRowIndex() + 1);
                                            e_.Handled = true;
                                            break;
                                        }


                                    }

                                }
                            }
                        }
                        #endregion

                        break;
                    // Same next-row search as above but over C231 and C401.
                    case "S010F2_D_1_C261":

                        #region 信託銀行への預貯非課税貯蓄申告書のチェックされた次のオブジェクトへ移動
                        if (e_.KeyEventArgs.Shift == false)
                        {
                            if (e_.KeyEventArgs.KeyCode == Keys.Down)
                            {
                                if (GetIsFinalRow() == false)
                                {
                                    foreach (string name in _SearchRow2)
                                    {
                                        if ((byte)rowList1.meisai.DataRows[GetActiveRowIndex() + 1]["A_" + name] == (byte)2)
                                        {
                                            MoveFieldNo("S010F2_D_1_" + name, GetActiveRowIndex() + 1);
                                            e_.Handled = true;
                                            break;
                                        }


                                    }

                                }
                            }
                        }
                        #endregion

                        break;

                    // Plain Down from C301 first prefers C311 in the same row when its A_ flag
                    // equals 2; the break there leaves the switch, so the next-row search is
                    // skipped.
                    case "S010F2_D_1_C301":

                        if (e_.KeyEventArgs.Shift == false)
                        {
                            if (e_.KeyEventArgs.KeyCode == Keys.Down)
                            {
                                #region 会社受託銀行への預貯金債務の引受被相続人請求書のチェックされた次のオブジェクトへ移動
                                if ((byte)((rowList1.meisai.DataRows[GetActiveRowIndex()]["A_C311"])) == (byte)2)
                                {

                                    MoveFieldNo("S010F2_D_1_C311", GetActiveRowIndex());
                                    e_.Handled = true;
                                    break;
                                }
                                #endregion

                                #region 次の行で生存のチェックが入っていたらそのフィールドに移動する
                                // Only when the same-row target did not apply does the search move
                                // on to C201 or C301 of the next row.
                                if (GetIsFinalRow() == false)
                                {
                                    foreach (string name in _SearchRow1)
                                    {
                                        if ((byte)rowList1.meisai.DataRows[GetActiveRowIndex() + 1]["A_" + name] == (byte)2)
                                        {
                                            MoveFieldNo("S010F2_D_1_" + name, GetActiveRowIndex() + 1);
                                            e_.Handled = true;
                                            break;
                                        }


                                    }

                                }

                                #endregion
                            }
                        }

                        break;

                    // Plain Down prefers C411 in the same row, otherwise C231 or C401 of the next
                    // row; the break after the same-row move also skips the last-row check below.
                    case "S010F2_D_1_C401":
                        if (e_.KeyEventArgs.Shift == false)
                        {
                            if (e_.KeyEventArgs.KeyCode == Keys.Down)
                            {
                                #region 受取人への振込のチェックされた次のオブジェクトへ移動
                                if ((byte)((rowList1.meisai.DataRows[GetActiveRowIndex()]["A_C411"])) == (byte)2)
                                {

                                    MoveFieldNo("S010F2_D_1_C411", GetActiveRowIndex());
                                    e_.Handled = true;
                                    break;
                                }
                                #endregion

                                #region 次の行で生存のチェックが入っていたらそのフィールドに移動する
                                if (GetIsFinalRow() == false)
                                {


                                    foreach (string name in _SearchRow2)
                                    {
                                        if ((byte)rowList1.meisai.DataRows[GetActiveRowIndex() + 1]["A_" + name] == (byte)2)
                                        {
                                            MoveFieldNo("S010F2_D_1_" + name, GetActiveRowIndex() + 1);
                                            e_.Handled = true;
                                            break;
                                        }


                                    }



                                }

                                #endregion
                            }
                        }
                        #region 一番下の行でタブ及びエンター
                        // On the last row a plain Tab or Return from C401 is marked handled
                        // without moving, so focus stays in the field.
                        if (GetIsFinalRow() == true)
                        {
                            if ((!e_.KeyEventArgs.Shift && e_.KeyEventArgs.KeyCode == Keys.Tab) || (!e_.KeyEventArgs.Shift && e_.KeyEventArgs.KeyCode == Keys.Return))
                            {
                                e_.Handled = true;

                            }
                        }
                        #endregion

                        break;

                    // Plain Return or Tab from C411 always goes to C10 of the next row, and the
                    // break skips the Down handling below.
                    case "S010F2_D_1_C411":
                        #region 一番下の行でタブ及びエンター
                        if (e_.KeyEventArgs.Shift == false)
                        {

                            if (e_.KeyEventArgs.KeyCode == Keys.Return || e_.KeyEventArgs.KeyCode == Keys.Tab)
                            {
                                MoveFieldNo("S010F2_D_1_C10", GetActiveRowIndex() + 1);
                                e_.Handled = true;
                                break;
                            }
                        }
                        #endregion

                        #region 受取人への振込のチェックされた次のオブジェクトへ移動
                        // Plain Down from C411 uses the same next-row search over C231 and C401.
                        if (e_.KeyEventArgs.Shift == false)
                        {
                            if (e_.KeyEventArgs.KeyCode == Keys.Down)
                            {
                                if (GetIsFinalRow() == false)
                                {


                                    foreach (string name in _SearchRow2)
                                    {
                                        if ((byte)rowList1.meisai.DataRows[GetActiveRowIndex() + 1]["A_" + name] == (byte)2)
                                        {
                                            MoveFieldNo("S010F2_D_1_" + name, GetActiveRowIndex() + 1);
                                            e_.Handled = true;
                                            break;
                                        }


                                    }

                                }

                            }
                        }
                        #endregion
                        break;


                }
            }
            catch
            {

            }
            // Default navigation runs only when no case above moved focus itself.
            if (!e_.Handled)
                base.FormMDIBase_MovingCell(e_);

        }
        /// <summary>
        /// 生存のチェックされたフィールドに移動
        /// </summary>
        string[] _SearchRow = new string[] { "C411", "C401", "C312", "C311", "C301", "C261", "C252", "C251", "C241", "C231", "C221", "C211", "C201"};
        /// <summary>
        /// Next-row targets for Down from C251, C252, C301, C311 and C312, tried in this order.
        /// </summary>
        string[] _SearchRow1 = new string[] { "C201", "C301" };
        /// <summary>
        /// Next-row targets for Down from C261, C401 and C411, tried in this order.
        /// </summary>
        string[] _SearchRow2 = new string[] { "C231", "C401" };

        #endregion

        //--------------------------------------------------------------
        //行移動時最初にフォームよりコールされるメソッド
        //--------------------------------------------------------------
        #region public override void FormMDIBase_EnterCell(object sender)
        /// <summary>
        /// 行移動時最初にフォームよりコールされるメソッド
        /// </summary>
        /// <param name="sender"></param>
        public override void FormMDIBase_EnterCell(object sender)
        {
            // The base handling runs first, then the active row index is stored for RowAdd to
            // compare against.
            base.FormMDIBase_EnterCell(sender);

            // RowAdd adds a row for C261, C312 and C411 only if the active row still equals this
            // value.
            _currentRowNum = GetActiveRowIndex();

        }
        #endregion

        /// <summary>
        /// Row index recorded at the most recent cell entry; it starts at 0 before any cell is
        /// entered.
        /// </summary>
        private int _currentRowNum = 0;

        //--------------------------------------------------------------
        //特殊な行追加を行います。
        //--------------------------------------------------------------
        #region  public override void RowAdd(int index_, string tableId_, string fieldNo_)
        /// <summary>
        /// 特殊な行追加を行います。
        /// </summary>
        /// <param name="index_">挿入する行</param>
        /// <param name="tableId_">挿入するテーブル名</param>
        /// <param name="fieldNo_">挿入するフィールドNo</param>
        public override void RowAdd(int index_, string tableId_, string fieldNo_)
        {

            // For C261, C312 and C411 a row is appended only if the active row has not changed
            // since the last cell entry; every other field only needs the table below its maximum.
            // In both cases INSERT_NEW appends at the end with no form.
            switch (fieldNo_)
            {
                case "S010F2_D_1_C261":
                case "S010F2_D_1_C312":
                case "S010F2_D_1_C411":
                    if (_currentRowNum == GetActiveRowIndex() && !IsMaxDataHantei(D, "S010F21"))
                        this.INSERT_NEW(D, null, "S010F21");
                    break;
                default:
                    if (!IsMaxDataHantei(D, "S010F21"))
                        this.INSERT_NEW(D, null, "S010F21");
                    break;
            }
        }

        #endregion

        //--------------------------------------------------------------
        //ダイアログメッセージを変更する
        //--------------------------------------------------------------
        #region protected override RowEditState ChangeRowEditStateEx()
        protected override RowEditState ChangeRowEditStateEx()
        {
            // The result is taken from the base once before the try, so the method returns a state
            // even if the later steps throw.
            RowEditState re = base.ChangeRowEditStateEx();

            try
            {
                re = base.ChangeRowEditStateEx();

                // Paste availability is adjusted in place through the ref argument before the
                // delete and top flags are set.
                this.ChangeRowEditState_IsPaste(ref re);


                // Delete is enabled on every row.
                re.IsDelete = true;

                //行の最大数であればイベント等のダイアログは出さない
                if (IsMaxDataHantei(D, "S010F21"))
                {

                    // At the maximum row count IsTop is true on every row except the first.
                    re.IsTop = !GetIsFirstRow();
                }

            }
            catch
            {


            }



            return re;

        }
        #endregion

        //--------------------------------------------------------------
        //行挿入時の挿入判定を行う
        //--------------------------------------------------------------
        #region  public override void EditInsert(DataManager D, FormMDIBase mdi_)
        /// <summary>
        /// 入力行の挿入を行う。
        /// </summary>
        /// <param name="D">データ管理対象テーブル一式</param>
        /// <param name="mdi_">フォーム</param>
        public override void EditInsert(DataManager D, FormMDIBase mdi_)
        {

            //行挿入の判定
            if (IsMaxDataHantei(D, "S010F21"))
            {
                // At the maximum, nothing is inserted and message SOZOKI007 is shown when the
                // cursor is on the final row or the last data row already holds data; otherwise
                // the base overload receives that last data row.
                if (GetIsFinalRow() || IsEnableInputData(D, this.IsFinalDataRow(D, "S010F21")))
                    D.MessageManKobetu.MessageShow("SOZOKI007");
                else
                    
                    base.EditInsert(D, mdi_, IsFinalDataRow(D, "S010F21"));
            }
            else
                //行挿入
                base.EditInsert(D, mdi_);
        }




        #endregion


        //--------------------------------------------------------------
        //貼り付け時のメッセージダイアログを表示
        //--------------------------------------------------------------
        #region public override void EditPaste(DataManager D, FormMDIBase mdi_)
        public override void EditPaste(DataManager D, FormMDIBase mdi_)
        {
            // Only a row that already holds data asks for confirmation; any answer other than "OK"
            // cancels the paste.
            if (IsEnableInputData(D, mdi_.GetActiveRow()))
            {
                if (D.MessageManKobetu.MessageShow("SOZOKI006") != "OK")
                    return;
            }

            //行挿入
            base.EditPaste(D, mdi_);
        }
        #endregion

        //--------------------------------------------------------------
        //行削除時の挿入判定を行う
        //--------------------------------------------------------------
        #region  public override void EditDelete(DataManager D, FormMDIBase mdi_)
        /// <summary>
        /// 入力済みの行かどうかを判定します。
        /// </summary> 
        /// <param name="D">データ管理対象テーブル一式</param>
        /// <param name="ActiveRow_">判定する行</param>
        public override bool IsEnableInputData(DataManager D, System.Data.DataRow ActiveRow_)
        {
            // Stays false for a null row, a row of another type, or when reading a column throws.
            bool flag = false;
            DB.S010F21Row row = null;
            try
            {
                // The is test is false for null, so a null ActiveRow_ also returns false.
                if (ActiveRow_ is DB.S010F21Row)
                    row = ActiveRow_ as DB.S010F21Row;

                if (row != null)
                {
                    // A row counts as entered if any string column is non-empty, C201 equals 1, or
                    // C301 or C401 is non-zero.
                    if (row.C10 != string.Empty || row.C11 != string.Empty || row.C201 == 1
                        || row.C211 != string.Empty || row.C221 != string.Empty || row.C231 != string.Empty
                        || row.C241 != string.Empty || row.C251 != string.Empty || row.C252 != string.Empty
                        || row.C261 != string.Empty || row.C301 != 0 || row.C311 != string.Empty || row.C312 != string.Empty
                        || row.C401 != 0 || row.C411 != string.Empty)
                        flag = true;
                }

            }
            catch
            {

            }
            return flag;
        }



        /// <summary>
        /// 行削除
        /// </summary> 
        /// <param name="D">データ管理対象テーブル一式</param>
        /// <param name="mdi_">フォーム</param>
        public override void EditDelete(DataManager D, FormMDIBase mdi_)
        {

            DataRow r = null;
            bool f = false;
            // The current InvokeEvent setting is saved so the finally block can restore it on
            // every path, including the cancelled confirmation.
            bool invoke = D.InvokeEvent;
            int iRow = 0;
            // The row count is taken before removal, so count - 1 below is the number of rows left
            // afterwards.
            int count = this.rowList1.DataRows.Length;


            try
            {

                // Table events stay off while rows are removed and added, so recalculation runs
                // once at the end instead of per change.
                D.InvokeEvent = false;

                r = mdi_.GetActiveRow();


                if (r != null)
                {
                    if (IsEnableInputData(D, r))
                    {
                        // Returning here still passes through finally, but f is false, so no
                        // renumbering or recalculation happens.
                        if (D.MessageManKobetu.MessageShow("SOZOKI001") != "OK")
                            return;
                    }


                    // The index is kept so AfterDeleteRow can place the cursor after the row is
                    // gone.
                    iRow = mdi_.GetActiveRowIndex();

                    string colName1 = mdi_.GetActiveFldNo();

                    // Set before removal, so the finally block renumbers, recalculates and redraws
                    // even if a removal below throws.
                    f = true;

                    //最終行
                    if (GetIsFinalRow())
                       
                    {
                        // Deleting on the final row removes it and appends a fresh blank row, so
                        // the grid keeps an input row at its end.
                        D.T.Tables["S010F21"].Rows.Remove(r);

                        this.INSERT_NEW(D, mdi_, "S010F21");
                    }
                    //行数が最大数
                    else if (IsMaxDataHantei(D, "S010F21"))
                    {
                        //最終行が入力欄になっているかどうか
                        if (IsEnableInputData(D, this.IsFinalDataRow(D, "S010F21")))
                        {
                            // At the maximum with data in the last row, a blank row is appended
                            // after removal; if that row is empty, removal alone is enough.
                            D.T.Tables["S010F21"].Rows.Remove(r);
                            //入力欄の追加
                            this.INSERT_NEW(D, mdi_, "S010F21");
                        }
                        else
                            //行削除
                            D.T.Tables["S010F21"].Rows.Remove(r);

                    }
                    else
                    {
                        //行削除
                        D.T.Tables["S010F21"].Rows.Remove(r);


                        //行数が５未満の場合のみ入力欄を挿入
                        if ((count-1) < 5)
                        {
                            // A blank row is appended only when fewer than five rows remain: count
                            // 5 leaves 4 and adds one, count 6 leaves 5 and adds none.
                            this.INSERT_NEW(D, mdi_, "S010F21");
                        }
                    }

                }
            }
            catch
            {

            }
            finally
            {
                // Events are restored before renumbering and recalculation so they see the normal
                // setting.
                D.InvokeEvent = invoke;

                if (f)
                {
                    // Closes the gap left by the removed row in VIEWIDX.
                    ViewIdxChange();

                    // Recalculation is forced for S010F2 because events were off while the rows
                    // changed.
                    D.ForcedInvokeCalculate("S010F2");

                    // Other child windows are redrawn only when the form's grandparent is a
                    // FormMainBase.
                    if (mdi_.Parent.Parent is FormMainBase)
                    {
                        (mdi_.Parent.Parent as FormMainBase).RedrawMDIChildren();
                    }
                    //行削除後に行の移動を行います。
                    this.AfterDeleteRow(D, mdi_, iRow);
                }

            }

        }


        /// <summary>
        /// 表示順の採番しなおし
        /// </summary>
        private void ViewIdxChange()
        {
            // Events are turned off for the renumbering and the previous setting is restored in
            // finally.
            bool invoke = base.D.InvokeEvent;
            int viewidx = 1;

            try
            {
                base.D.InvokeEvent = false;

                // Rows are taken in current VIEWIDX order and given 1, 2, 3 in turn, so values 1,
                // 2, 4, 5 become 1, 2, 3, 4.
                foreach (DataRow r in base.D.T.Tables["S010F21"].Select(string.Empty, "VIEWIDX"))
                {
                    r["VIEWIDX"] = viewidx;
                    viewidx++;
                }

            }
            catch
            {

            }
            finally
            {
                //イベントを再開
                base.D.InvokeEvent = invoke;
            }
        }


        #endregion
        #region public override void INSERT_NEW(DataManager D, FormMDIBase mdi_, string TableName_)
        /// <summary>
        /// 挿入行を挿入します。
        /// </summary>
        /// <param name="D">データ管理対象テーブル一式</param>
        /// <param name="mdi_">フォーム</param>
        /// <param name="TableName_">テーブル名</param>
        public override void INSERT_NEW(DataManager D, FormMDIBase mdi_, string TableName_)
        {
            object o = null;
            DB.S010F21Row row = null;

            try
            {
                // MAX over an empty table gives DBNull, which the next line treats as 0, so the
                // first row gets VIEWIDX 1 and a table whose highest value is 7 gets 8.
                o = D.T.Tables["S010F21"].Compute("MAX(VIEWIDX)", string.Empty);
                // The table used is S010F21 whatever TableName_ holds, and mdi_ is not read.
                row = D.T.Tables["S010F21"].NewRow() as DB.S010F21Row;
                row.VIEWIDX = (o == null || o == DBNull.Value ? 0 : (int)o) + 1;

                // The new row is appended at the end, so with its VIEWIDX one above the current
                // maximum it sorts last in DBReDraw; any exception here is swallowed and no row is
                // added.
                D.T.Tables["S010F21"].Rows.Add(row);

            }
            catch
            {
            }

        }


        #endregion

    }
}
