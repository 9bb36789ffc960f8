/*
 * Base for MDI child input screens. On load it walks the control tree to find the RowList grids
 * and the ILaControl editors that have a DataItem, hooks their events and fills them from the
 * DataManager. Input flows back through CommitItem, or through the grids via IRowsHost, into the
 * DataManager, and FormMDIBase_CalculatedCell then redraws the whole screen. _ActiveRows,
 * _ActiveItem and _ItemIsActive record whether the current selection is a grid cell or a
 * standalone editor; focus restore, key movement and the Get* queries all read that trio.
 * BindControls must run before any redraw, because ReDraw only touches the controls it collected.
 * A jump target given to Schama_MoveField before the form is shown is kept in the protected fields
 * and replayed in OnShown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Hand.Fendevio.Lambda.Controls;

namespace Hand.Fendevio.Lambda
{
    /// <summary>
    /// 入力画面 (MDI 子) の基底。
    /// 画面の編集部品 (DataItem を持つ laTextBox など) と明細の一覧 (RowList) を見つけて DataManager の今の値を表示し、
    /// 入力を DataManager に書いて (計算が走る) 描き直します。Enter・矢印で項目を移り、選んでいる明細の行・項目を覚えます。
    /// </summary>
    public partial class FormMDIBase : Form, IRowsHost
    {
        #region フィールド

        /// <summary>
        /// Source of every value shown and written. While it or its DataSet T is null, LoadItem and
        /// CommitItem do nothing, and the grids count as editable.
        /// </summary>
        private DataManager _D;

        /// <summary>
        /// 明細の行の上限 (0 は上限なし)。行の追加・挿入は IsMaxDataHantei で確かめます。
        /// </summary>
        protected int cameMaxData;

        /// <summary>
        /// 表示したときに移る項目 (エラー箇所への移動) を移し終えたか
        /// </summary>
        protected bool _SchemaTableActive;

        /// <summary>
        /// 表示したときに移る項目の項目番号 (空ならなし)
        /// </summary>
        protected string _FiedlNo = string.Empty;

        /// <summary>
        /// 表示したときに移る項目のキー1
        /// </summary>
        protected int _Key1;

        /// <summary>
        /// 表示したときに移る項目のキー2
        /// </summary>
        protected int _Key2;

        /// <summary>
        /// 表示したときに移る明細の行 (VIEWIDX、なければ 1 から数えた位置)
        /// </summary>
        protected int _SortNum;

        /// <summary>
        /// A 1x1 label that MDIScrollControl moves to the bottom-right of the content, so
        /// AutoScroll stretches the scroll area to cover every control.
        /// </summary>
        private readonly Label _DummyScrollControl;
        private string _IsId = string.Empty;
        private int _IsSelectTab;
        /// <summary>
        /// Handed to the grids through IRowsHost.HostAdjustMoveCell; this form itself does not read
        /// it when moving.
        /// </summary>
        private bool _IsAdjustMoveCell;
        private bool _IsDialog;
        private FormMainBase _DialogFormMainBase;
        /// <summary>
        /// Filled by BindControls and cleared on each rebind. Redraws, commits and field lookups
        /// only see controls in this list and in _ItemEditors.
        /// </summary>
        private readonly List<RowList> _RowLists = new List<RowList>();
        private readonly List<Control> _ItemEditors = new List<Control>();
        /// <summary>
        /// The grid most recently entered or used. It stays set after focus moves to a standalone
        /// editor, so _ItemIsActive is what decides which of the two is current.
        /// </summary>
        private Rows _ActiveRows;
        private Control _ActiveItem;
        /// <summary>
        /// True when the last entry was a standalone editor, false when it was a grid cell.
        /// </summary>
        private bool _ItemIsActive;
        /// <summary>
        /// Set in OnShown. Until then Schama_MoveField only stores its target.
        /// </summary>
        private bool _Shown;
        private ContextMenuStrip _RowMenu;

        #endregion

        #region イベント

        /// <summary>
        /// 選んでいる行・項目が変わり、行の操作の可否 (ChangeRowEditState) が変わったかもしれない
        /// </summary>
        public event EventHandler StateChanged;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// Adds the scroll marker as a child and turns on AutoScroll so the marker's position sets
        /// the scroll range. Table_Activated is hooked to Activated, so each activation also raises
        /// StateChanged.
        /// </summary>
        public FormMDIBase()
        {
            this._DummyScrollControl = new Label();
            this._DummyScrollControl.Name = "DummyScrollControl";
            this._DummyScrollControl.Size = new Size(1, 1);
            this._DummyScrollControl.Text = string.Empty;
            this._DummyScrollControl.TabStop = false;
            this.Controls.Add(this._DummyScrollControl);
            this.AutoScroll = true;
            this.Activated += new EventHandler(this.Table_Activated);
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 申告書データ
        /// </summary>
        public DataManager D
        {
            get { return this._D; }
            set { this._D = value; }
        }

        /// <summary>
        /// 画面のID ("Z00000" など)
        /// </summary>
        public string IsId
        {
            get { return this._IsId; }
            // Null is stored as empty, so IsId never returns null.
            set { this._IsId = value ?? string.Empty; }
        }

        /// <summary>
        /// 選んでいるタブの番号 (ヘルプのページに使う)
        /// </summary>
        public int IsSelectTab
        {
            get { return this._IsSelectTab; }
            set { this._IsSelectTab = value; }
        }

        /// <summary>
        /// 上下の矢印で、明細の行の中の段 (同じ行の下・上のセル) を先に探すか
        /// </summary>
        public bool IsAdjustMoveCell
        {
            get { return this._IsAdjustMoveCell; }
            set { this._IsAdjustMoveCell = value; }
        }

        /// <summary>
        /// メイン画面の子ではなくダイアログとして開いたか
        /// </summary>
        public bool IsDialog
        {
            get { return this._IsDialog; }
            set { this._IsDialog = value; }
        }

        /// <summary>
        /// ダイアログとして開いたときのメイン画面
        /// </summary>
        public FormMainBase DialogFormMainBase
        {
            get { return this._DialogFormMainBase; }
            set { this._DialogFormMainBase = value; }
        }

        /// <summary>
        /// 画面のスクロールの範囲を決める目印 (MDIScrollControl で画面の内容の右下に置く)
        /// </summary>
        protected Control DummyScrollControl
        {
            get { return this._DummyScrollControl; }
        }

        /// <summary>
        /// 画面の DPI
        /// </summary>
        protected float GetDPI
        {
            // Read from the shared ControlsManager on every access, so it is not cached per form.
            get { return ControlsManager.GetInstance().DpiX; }
        }

        /// <summary>
        /// 96 DPI に対する拡大率
        /// </summary>
        protected double BaseDPISize
        {
            // For example, 144 DPI gives 1.5 and 96 DPI gives 1.0.
            get { return this.GetDPI / 96.0; }
        }

        /// <summary>
        /// 選んでいる明細 (なければ null)
        /// </summary>
        public Row Row
        {
            // Returns the last grid used even while a standalone editor is current. Use
            // GetActiveFldNo when that difference matters.
            get { return this._ActiveRows; }
        }

        #endregion

        #region 表示

        protected override void OnLoad(EventArgs e)
        {
            // The designer also runs OnLoad, so binding and data reads are skipped there.
            if (!this.DesignMode)
            {
                // Binding comes first because the redraws only reach collected controls. DBReDraw
                // lets a derived screen pick its DataRows before ReDraw, and the DPI and scroll
                // adjustments run last, on the final layout.
                this.BindControls();
                this.DBReDraw();
                this.ReDraw();
                this.DPISizeChange();
                this.MDIScrollControl();
            }
            base.OnLoad(e);
        }

        protected override void OnShown(EventArgs e)
        {
            // Set before the replay, so the Schama_MoveField call below goes on to move instead of
            // only storing the target again.
            this._Shown = true;
            // _SchemaTableActive marks that a stored jump target has already been replayed.
            if (!this.DesignMode && !this._SchemaTableActive)
            {
                if (!string.IsNullOrEmpty(this._FiedlNo))
                {
                    // isActive_ true brings this form to the front before the move.
                    this.Schama_MoveField(this._FiedlNo, this._Key1, this._Key2, this._SortNum, true);
                    this._SchemaTableActive = true;
                }
                else
                {
                    // With no stored target, focus goes to the first editable grid cell or editor
                    // in tab order.
                    this.ChangeIndex_MoveFirstField();
                }
            }
            base.OnShown(e);
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            // The restore is queued with BeginInvoke so it runs after the activation's own focus
            // handling has finished. BeginInvoke needs a window handle, hence the IsHandleCreated
            // check.
            if (this.IsHandleCreated && !this.DesignMode)
            {
                // 画面の切替えで部品 (SplitContainer など) に移ったフォーカスを、選んでいた項目に戻す
                this.BeginInvoke(new MethodInvoker(this.RestoreFocus));
            }
        }

        /// <summary>
        /// 選んでいた項目 (明細のセルか項目の編集部品) にフォーカスを戻します。
        /// </summary>
        private void RestoreFocus()
        {
            // A queued restore is dropped if the form has gone, is hosted inside another form, or
            // is no longer the active MDI child, so it cannot pull focus away from another window.
            if (this.IsDisposed || this != this.FindForm() || (this.MdiParent != null && this.MdiParent.ActiveMdiChild != this))
            {
                return;
            }
            // Walks down nested ContainerControls to find the innermost focused control.
            Control focused = this.ActiveControl;
            while (focused is ContainerControl && ((ContainerControl)focused).ActiveControl != null)
            {
                focused = ((ContainerControl)focused).ActiveControl;
            }
            // If focus already sits on an editor or a grid, it is left where it is.
            if (focused is ILaControl || focused is Rows)
            {
                return;
            }
            // The standalone editor wins when it was the last thing entered; otherwise the grid's
            // current cell gets focus.
            if (this._ItemIsActive && this._ActiveItem != null && this._ActiveItem.CanFocus)
            {
                this._ActiveItem.Focus();
            }
            else if (this._ActiveRows != null && this._ActiveRows.CanFocus)
            {
                this._ActiveRows.FocusCurrent();
            }
        }

        protected override void OnDeactivate(EventArgs e)
        {
            // 他の画面へ移る前に入力を確定する
            this.LeaveCell();
            base.OnDeactivate(e);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Closing commits pending input the same way deactivation does, so typed values reach
            // the DataManager first.
            this.LeaveCell();
            base.OnFormClosing(e);
        }

        /// <summary>
        /// データを読み直して表示します (保存・読込み・行の操作の後)。明細の DataRows を選び直す画面は上書きします。
        /// </summary>
        public virtual void DBReDraw()
        {
            // The base only redraws. Callers such as OnLoad and OnRowAdd call DBReDraw and then
            // ReDraw, so the base draws twice in those paths.
            this.ReDraw();
        }

        /// <summary>
        /// 明細と項目を、データの今の値で描き直します。
        /// </summary>
        public virtual void ReDraw()
        {
            // Order: grids first, then editors, then the SethScrollBar hook, so that hook sees
            // refreshed grids.
            this.ReDrawReflesh();
            this.TargetReflesh();
            this.SethScrollBar();
        }

        /// <summary>
        /// 明細の一覧を描き直します。
        /// </summary>
        public void ReDrawReflesh()
        {
            // Read again on every redraw, so a change to the data's read-only flag reaches the
            // grids at the next redraw.
            bool readOnly = this._D != null && this._D.IsReadOnly;
            foreach (RowList list in this._RowLists)
            {
                list.ReadOnly = readOnly;
                list.Refresh();
            }
        }

        /// <summary>
        /// 項目の編集部品に今の値と入力の可否を読み込みます (入力中の部品はそのまま)。
        /// </summary>
        public void TargetReflesh()
        {
            foreach (Control editor in this._ItemEditors)
            {
                ILaControl la = (ILaControl)editor;
                // An editor that holds focus and has uncommitted input (IsInput) is skipped, so a
                // redraw caused by another commit does not overwrite what is being typed.
                if (la.IsInput && editor.ContainsFocus)
                {
                    continue;
                }
                this.LoadItem(editor);
            }
        }

        /// <summary>
        /// 画面の拡大率に合わせて部品を変えます (画面ごとに上書き)。
        /// </summary>
        public virtual void DPISizeChange()
        {
        }

        /// <summary>
        /// 画面のスクロールの範囲を決めます。DummyScrollControl を部品の右下に置きます。
        /// </summary>
        protected virtual void MDIScrollControl()
        {
            // AutoScrollPosition is zero or negative when scrolled, so subtracting it gives
            // content coordinates and adding it back places the marker. Example: a control with
            // Bottom 300 while scrolled 100 down (Y = -100) ends at 400 in the content, and the
            // marker is placed at 400 - 100 = 300 on screen.
            int right = 0;
            int bottom = 0;
            foreach (Control control in this.Controls)
            {
                // Docked controls follow the form's size, so they would not mark the content's
                // extent and are skipped.
                if (object.ReferenceEquals(control, this._DummyScrollControl) || !control.Visible || control.Dock != DockStyle.None)
                {
                    continue;
                }
                right = Math.Max(right, control.Right - this.AutoScrollPosition.X);
                bottom = Math.Max(bottom, control.Bottom - this.AutoScrollPosition.Y);
            }
            this._DummyScrollControl.Location = new Point(right + this.AutoScrollPosition.X, bottom + this.AutoScrollPosition.Y);
            // With no visible undocked controls the marker stays hidden and adds no scroll range.
            this._DummyScrollControl.Visible = right > 0 || bottom > 0;
        }

        /// <summary>
        /// 明細のスクロールに合わせて画面の他の部品を直します (画面ごとに上書き)。
        /// </summary>
        protected virtual void SethScrollBar()
        {
        }

        /// <summary>
        /// データに合わせてタブの表示を切り替えます (画面ごとに上書き)。
        /// </summary>
        protected virtual void TabControl()
        {
        }

        /// <summary>
        /// 画面が選ばれた
        /// </summary>
        protected virtual void Table_Activated(object sender, EventArgs e)
        {
            this.StateChange();
        }

        /// <summary>
        /// 選んでいる行・項目が変わったことをメイン画面に知らせます (行の操作のメニューの可否)。
        /// </summary>
        public virtual void StateChange()
        {
            // No handler attached means nothing is raised.
            if (this.StateChanged != null)
            {
                this.StateChanged(this, EventArgs.Empty);
            }
        }

        #endregion

        #region 部品の結び付け

        /// <summary>
        /// 画面の明細の一覧と項目の編集部品を探して結び付けます (表示の前に呼ばれます。部品を足した画面は呼び直します)。
        /// セルが名前で指定した編集部品は明細に移し、DataItem もセルもない編集部品は隠します。
        /// </summary>
        protected void BindControls()
        {
            // Old editors are unhooked first so a rebind does not attach a second set of handlers,
            // which would make each event run its handler twice.
            foreach (Control editor in this._ItemEditors)
            {
                this.UnhookItem(editor);
            }
            this._RowLists.Clear();
            this._ItemEditors.Clear();

            // Grids are collected and prepared before editors are searched. CollectItems does not
            // descend into RowLists, so editors inside a grid are neither bound nor hidden here.
            this.CollectRowLists(this);
            foreach (RowList list in this._RowLists)
            {
                list.meisai.Host = this;
                list.meisai.PrepareEditors();
                // The shared row menu only goes to grids that have no menu of their own.
                if (list.meisai.ContextMenuStrip == null)
                {
                    list.meisai.ContextMenuStrip = this.RowMenu();
                }
            }
            // Editors with an empty DataItem are collected here and hidden after the bound ones
            // are hooked.
            List<Control> unbound = new List<Control>();
            this.CollectItems(this, unbound);
            foreach (Control editor in this._ItemEditors)
            {
                this.HookItem(editor);
            }
            foreach (Control editor in unbound)
            {
                editor.Visible = false;
            }
        }

        /// <summary>
        /// Recursive search that stops at each RowList, so a RowList nested inside another RowList
        /// is not collected.
        /// </summary>
        private void CollectRowLists(Control parent_)
        {
            foreach (Control control in parent_.Controls)
            {
                RowList list = control as RowList;
                if (list != null)
                {
                    this._RowLists.Add(list);
                    continue;
                }
                this.CollectRowLists(control);
            }
        }

        /// <summary>
        /// Each ILaControl is treated as a leaf and its children are not searched; RowList subtrees
        /// are skipped entirely.
        /// </summary>
        private void CollectItems(Control parent_, List<Control> unbound_)
        {
            foreach (Control control in parent_.Controls)
            {
                if (control is RowList)
                {
                    continue;
                }
                ILaControl la = control as ILaControl;
                if (la != null)
                {
                    if (!string.IsNullOrEmpty(la.DataItem))
                    {
                        this._ItemEditors.Add(control);
                    }
                    else
                    {
                        unbound_.Add(control);
                    }
                    continue;
                }
                this.CollectItems(control, unbound_);
            }
        }

        /// <summary>
        /// These are the four handlers through which editor input reaches CommitItem and key
        /// movement.
        /// </summary>
        private void HookItem(Control editor_)
        {
            ILaControl la = (ILaControl)editor_;
            la.MoveKey += this.Item_MoveKey;
            la.CommitRequest += this.Item_CommitRequest;
            editor_.Enter += this.Item_Enter;
            editor_.Leave += this.Item_Leave;
        }

        /// <summary>
        /// Must detach exactly the handlers HookItem attaches, or rebinding leaves duplicates.
        /// </summary>
        private void UnhookItem(Control editor_)
        {
            ILaControl la = (ILaControl)editor_;
            la.MoveKey -= this.Item_MoveKey;
            la.CommitRequest -= this.Item_CommitRequest;
            editor_.Enter -= this.Item_Enter;
            editor_.Leave -= this.Item_Leave;
        }

        /// <summary>
        /// 項目の編集部品に値と入力の可否を読み込みます。
        /// 属性 (A_) が ReadOnly・fixRead・fixCannotInput・Disable の項目と、読取り専用のデータは入力できません。
        /// </summary>
        private void LoadItem(Control editor_)
        {
            // Every control in _ItemEditors implements ILaControl by construction in CollectItems,
            // so the cast holds.
            ILaControl la = (ILaControl)editor_;
            // Without data the editor keeps whatever it showed before.
            if (this._D == null || this._D.T == null)
            {
                return;
            }
            DataRow row;
            DataColumn column = FieldBinding.FindItemColumn(this._D, la.DataItem, out row);
            bool editable = !this._D.IsReadOnly;
            byte attribute = 0;
            // If no column or row is found, the string value comes through the DataManager indexer
            // and the attribute stays 0.
            if (column == null || row == null)
            {
                la.EditValue = this._D[la.DataItem].S;
            }
            else
            {
                // The editor is editable only when the data is writable and the field's attribute
                // permits input.
                attribute = FieldBinding.GetAttribute(row, column.ColumnName);
                editable = editable && FieldBinding.IsEditableAttribute(attribute);
                // A laTextBox gets display-formatted text; other editors get Row.RawText's raw
                // form of the value.
                la.EditValue = editor_ is laTextBox ? FieldBinding.FormatValue(row[column], column.DataType) : Hand.Fendevio.Lambda.Controls.Row.RawText(row[column], column.DataType);
                laTextBox text = editor_ as laTextBox;
                if (text != null)
                {
                    // Numeric columns are right-aligned and everything else is left-aligned.
                    text.TextAlign = FieldBinding.IsNumeric(column.DataType) ? HorizontalAlignment.Right : HorizontalAlignment.Left;
                }
            }
            // Clearing IsInput keeps a freshly loaded value from being taken as user input at the
            // next commit.
            la.IsInput = false;
            la.Editable = editable;
            // TabStop follows editability, so Tab, SelectNextControl and
            // ChangeIndex_MoveFirstField all pass over locked fields.
            editor_.TabStop = editable;
            if (editor_ is TextBoxBase)
            {
                // The attribute-based background applies to text box editors only. With no column
                // the attribute is 0 and is passed as such.
                editor_.BackColor = FieldBinding.AttributeBackColor(attribute, SystemColors.Window);
            }
        }

        /// <summary>
        /// 項目の編集部品の入力を DataManager に書きます (計算が走る)。
        /// 計算値 (属性 4) に入力したら、先に属性を 3 (利用者確定) にします。書いたら true。
        /// </summary>
        private bool CommitItem(Control editor_)
        {
            ILaControl la = (ILaControl)editor_;
            // Nothing typed since the last load means no write and no recalculation, so leaving a
            // field you only passed through costs nothing.
            if (!la.IsInput || this._D == null || this._D.T == null)
            {
                return false;
            }
            // Cleared before writing, so any commit raised for this editor while the write runs
            // finds nothing pending.
            la.IsInput = false;
            string key = la.DataItem;
            // Input on read-only data is thrown away by reloading the stored value.
            if (this._D.IsReadOnly)
            {
                this.LoadItem(editor_);
                return false;
            }
            DataRow row;
            DataColumn column = FieldBinding.FindItemColumn(this._D, key, out row);
            try
            {
                // The indexer is given the value as a string when no column backs the key.
                if (column == null || row == null)
                {
                    // まだない項目は DataManager が作る
                    this._D[key].S = la.EditValue;
                }
                else
                {
                    byte attribute = FieldBinding.GetAttribute(row, column.ColumnName);
                    object value = FieldBinding.ParseValue(la.EditValue, column.DataType);
                    // A locked field, an unparseable value (null from ParseValue) or an unchanged
                    // value is not written. The editor is reloaded and no calculation runs.
                    if (!FieldBinding.IsEditableAttribute(attribute) || value == null || object.Equals(row[column], value))
                    {
                        this.LoadItem(editor_);
                        return false;
                    }
                    // Overwriting a calculated value first sets the field's attribute to
                    // FieldAttribute.Lock, then writes the value.
                    if (attribute == FieldBinding.ATTRIBUTE_FORMULA)
                    {
                        this._D[key].EAA = FieldAttribute.Lock;
                    }
                    // The write goes through the accessor that matches the value's type: bool as 1
                    // or 0 through I, numeric columns as decimal through D, and anything else as
                    // an invariant-culture string through S.
                    if (value is bool)
                    {
                        this._D[key].I = (bool)value ? 1 : 0;
                    }
                    else if (FieldBinding.IsNumeric(column.DataType))
                    {
                        this._D[key].D = Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        this._D[key].S = Convert.ToString(value, CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (Exception ex)
            {
                // 計算の失敗で入力を止めない (書けた値は表示する)
                System.Diagnostics.Trace.WriteLine(ex);
            }
            // Reached even after a caught exception, so the screen redraws and the editor shows
            // what was actually stored.
            this.FormMDIBase_CalculatedCell(key);
            this.LoadItem(editor_);
            return true;
        }

        /// <summary>
        /// Only the item side changes here; _ActiveRows keeps the last grid used.
        /// </summary>
        private void Item_Enter(object sender, EventArgs e)
        {
            this._ActiveItem = (Control)sender;
            this._ItemIsActive = true;
            this.FormMDIBase_EnterCell(sender);
        }

        private void Item_Leave(object sender, EventArgs e)
        {
            this.CommitItem((Control)sender);
        }

        private void Item_CommitRequest(object sender, EventArgs e)
        {
            this.CommitItem((Control)sender);
        }

        /// <summary>
        /// Commits first so the move hook sees the new value. Handled stops the editor from acting
        /// on the key itself.
        /// </summary>
        private void Item_MoveKey(object sender, KeyEventArgs e)
        {
            Control editor = (Control)sender;
            this.CommitItem(editor);
            this._ActiveItem = editor;
            this._ItemIsActive = true;
            this.FormMDIBase_MovingCell(new MoveEventArgs(((ILaControl)editor).DataItem, e));
            e.Handled = true;
        }

        #endregion

        #region 明細からの知らせ (IRowsHost)

        DataManager IRowsHost.HostDataManager
        {
            get { return this._D; }
        }

        bool IRowsHost.HostAdjustMoveCell
        {
            get { return this._IsAdjustMoveCell; }
        }

        /// <summary>
        /// A grid cell was entered, so the grid becomes current and the item flag is cleared.
        /// </summary>
        void IRowsHost.OnEnterCell(Rows rows_)
        {
            this._ActiveRows = rows_;
            this._ItemIsActive = false;
            this.FormMDIBase_EnterCell(rows_);
        }

        void IRowsHost.OnMovingCell(Rows rows_, MoveEventArgs e_)
        {
            this._ActiveRows = rows_;
            this._ItemIsActive = false;
            this.FormMDIBase_MovingCell(e_);
        }

        /// <summary>
        /// Unlike entering a cell, this does not clear _ItemIsActive.
        /// </summary>
        void IRowsHost.OnCalculatedCell(Rows rows_, string fieldNo_)
        {
            this._ActiveRows = rows_;
            this.FormMDIBase_CalculatedCell(fieldNo_);
        }

        /// <summary>
        /// The grid asks for a new row with its index, table and field number; the form's RowAdd
        /// does the work.
        /// </summary>
        void IRowsHost.OnRowAdd(Rows rows_, int index_, string tableId_, string fieldNo_)
        {
            this._ActiveRows = rows_;
            try
            {
                this.RowAdd(index_, tableId_, fieldNo_);
            }
            finally
            {
                // 計算が失敗しても、足した行は表示する
                this.DBReDraw();
                // Together with DBReDraw this redraws twice in the base, then StateChange
                // refreshes the row-menu state.
                this.ReDraw();
                this.StateChange();
            }
        }

        void IRowsHost.OnScrolled(Rows rows_)
        {
            // Lets a screen realign its other controls to the grid's new scroll offset.
            this.SethScrollBar();
        }

        #endregion

        #region セルの移動

        /// <summary>
        /// 項目を移るキーが押された。画面ごとに行き先を決めるなら上書きして e_.Handled を true にします。
        /// 基底は、明細では次 (前・下・上) の入力できるセルへ (最後の行の先では RowAdd)、項目では次 (前) の部品へ移ります。
        /// </summary>
        public virtual void FormMDIBase_MovingCell(MoveEventArgs e_)
        {
            // An override that already set Handled, or an earlier handler, stops the base move.
            if (e_.Handled)
            {
                return;
            }
            if (this._ItemIsActive && this._ActiveItem != null)
            {
                Keys code = e_.KeyEventArgs.KeyCode;
                // Moves backward on Shift or on Up or Left, forward otherwise. For example,
                // Shift+Enter goes back and Down goes forward.
                bool forward = !(e_.KeyEventArgs.Shift || code == Keys.Up || code == Keys.Left);
                // The arguments mean tab-stop controls only, nested containers included, and
                // wrapping at the end. Because TabStop follows editability, locked editors are
                // skipped.
                this.SelectNextControl(this._ActiveItem, forward, true, true, true);
                e_.Handled = true;
            }
            else if (this._ActiveRows != null)
            {
                // The grid decides its own next cell.
                this._ActiveRows.DefaultMove(e_);
            }
        }

        /// <summary>
        /// セル・項目に入った (sender は明細 Rows か項目の編集部品)。
        /// </summary>
        public virtual void FormMDIBase_EnterCell(object sender)
        {
            this.StateChange();
        }

        /// <summary>
        /// セル・項目の入力を書いて計算が済んだ。基底はこの画面を描き直します。
        /// </summary>
        public virtual void FormMDIBase_CalculatedCell(string fno_)
        {
            // Any calculation can change values anywhere on the screen, so the whole screen is
            // redrawn.
            this.ReDraw();
        }

        /// <summary>
        /// 入力中の値を確定します (明細と項目)。
        /// </summary>
        public void LeaveCell()
        {
            // Every grid's pending editor is committed, not just the active one.
            foreach (RowList list in this._RowLists)
            {
                list.meisai.CommitEditor();
            }
            // Only an editor still bound to this form is committed, so a reference left over from
            // before a rebind is ignored.
            if (this._ActiveItem != null && this._ItemEditors.Contains(this._ActiveItem))
            {
                this.CommitItem(this._ActiveItem);
            }
        }

        /// <summary>
        /// 最初の入力できる項目へ移ります (画面の表示時・キーの切替え時)。
        /// </summary>
        protected virtual void ChangeIndex_MoveFirstField()
        {
            // The first visible grid with an editable cell wins, or else the first bound editor
            // that can take focus, whichever comes first in tab order.
            foreach (Control control in TabOrder(this))
            {
                RowList list = control as RowList;
                if (list != null)
                {
                    // When MoveFirstEditable returns false the grid has nothing editable from that
                    // start, and the search moves on to the next control.
                    if (list.Visible && list.meisai.MoveFirstEditable(0, true))
                    {
                        this._ActiveRows = list.meisai;
                        this._ItemIsActive = false;
                        return;
                    }
                    continue;
                }
                if (this._ItemEditors.Contains(control) && control.CanSelect && control.TabStop)
                {
                    control.Focus();
                    this._ActiveItem = control;
                    this._ItemIsActive = true;
                    return;
                }
            }
        }

        /// <summary>
        /// 部品をタブの順に並べます (一覧・編集部品の中には入らない)。
        /// </summary>
        private static IEnumerable<Control> TabOrder(Control parent_)
        {
            // Siblings are ordered by TabIndex and then searched depth first. List.Sort is not
            // stable, so siblings with the same TabIndex may come in either order.
            List<Control> children = new List<Control>();
            foreach (Control control in parent_.Controls)
            {
                children.Add(control);
            }
            children.Sort(delegate(Control a, Control b) { return a.TabIndex.CompareTo(b.TabIndex); });
            foreach (Control control in children)
            {
                yield return control;
                // Grids and editors are yielded but not entered, matching how CollectItems treats
                // them.
                if (!(control is RowList) && !(control is ILaControl))
                {
                    foreach (Control child in TabOrder(control))
                    {
                        yield return child;
                    }
                }
            }
        }

        /// <summary>
        /// 項目番号の項目へ移ります。明細の項目番号なら行 index_ (最後の行の次なら行の追加を頼む) へ、
        /// 単独の項目ならその編集部品へ移ります。
        /// </summary>
        public void MoveFieldNo(string fieldNo_, int index_)
        {
            // Grid cells are tried before standalone editors. An unknown field number leaves focus
            // unchanged.
            Rows rows = this.FindRows(fieldNo_);
            if (rows != null)
            {
                this._ActiveRows = rows;
                this._ItemIsActive = false;
                rows.MoveFieldNo(fieldNo_, index_);
                return;
            }
            foreach (Control editor in this._ItemEditors)
            {
                if (((ILaControl)editor).DataItem == fieldNo_)
                {
                    // Focus also raises Item_Enter, which sets the same fields.
                    editor.Focus();
                    this._ActiveItem = editor;
                    this._ItemIsActive = true;
                    return;
                }
            }
        }

        /// <summary>
        /// 項目番号のセルを持つ明細 (選んでいる明細を先に探す)
        /// </summary>
        private Rows FindRows(string fieldNo_)
        {
            // The grid in use is tried first, so a field number shown on several grids resolves to
            // that one.
            if (this._ActiveRows != null && this._ActiveRows.FindCell(fieldNo_) != null)
            {
                return this._ActiveRows;
            }
            foreach (RowList list in this._RowLists)
            {
                if (list.meisai.FindCell(fieldNo_) != null)
                {
                    return list.meisai;
                }
            }
            return null;
        }

        /// <summary>
        /// 表の行を表示している明細 (選んでいる明細を先に探す)
        /// </summary>
        private Rows FindRowsOfTable(string tableName_)
        {
            // Like FindRows, but matches on the grid's table name.
            if (this._ActiveRows != null && this._ActiveRows.TableName == tableName_)
            {
                return this._ActiveRows;
            }
            foreach (RowList list in this._RowLists)
            {
                if (list.meisai.TableName == tableName_)
                {
                    return list.meisai;
                }
            }
            return null;
        }

        /// <summary>
        /// エラーなどの項目へ移ります。表示の前なら、表示したときに移ります。
        /// 明細の項目は、VIEWIDX が sortNum_ の行 (なければ 1 から数えて sortNum_ 番目、0 以下なら最初の行) です。
        /// </summary>
        /// <param name="fieldNo_">項目番号</param>
        /// <param name="key1_">キー1 (画面のキーは ChangeKey で切り替えておく)</param>
        /// <param name="key2_">キー2</param>
        /// <param name="sortNum_">明細の行</param>
        /// <param name="isActive_">画面を前に出すか</param>
        public void Schama_MoveField(string fieldNo_, int key1_, int key2_, int sortNum_, bool isActive_)
        {
            // The target is stored on every call, even after the form is shown, so OnShown and
            // later calls see the latest request.
            this._FiedlNo = fieldNo_ ?? string.Empty;
            this._Key1 = key1_;
            this._Key2 = key2_;
            this._SortNum = sortNum_;
            // Before the first show, or with no field number, nothing moves now; OnShown replays
            // the stored target.
            if (!this._Shown || string.IsNullOrEmpty(fieldNo_))
            {
                return;
            }
            if (isActive_)
            {
                this.Activate();
            }
            Rows rows = this.FindRows(fieldNo_);
            int index = 0;
            if (rows != null && sortNum_ > 0)
            {
                // The default is position sortNum_ - 1, capped at the last row. Example: sortNum_
                // 5 with 3 rows gives index 2, but if row 0 has VIEWIDX 5 the loop picks 0. With 0
                // rows the cap gives -1, which Math.Max below turns into 0.
                index = Math.Min(sortNum_ - 1, rows.RowCount - 1);
                for (int i = 0; i < rows.RowCount; i++)
                {
                    DataRow row = rows.DataRows[i];
                    // Deleted rows and tables without a VIEWIDX column never match.
                    if (row != null && row.RowState != DataRowState.Deleted && row.Table.Columns.Contains(FieldBinding.VIEWIDX)
                        && Convert.ToInt32(row[FieldBinding.VIEWIDX], CultureInfo.InvariantCulture) == sortNum_)
                    {
                        index = i;
                        break;
                    }
                }
            }
            this.MoveFieldNo(fieldNo_, Math.Max(0, index));
        }

        #endregion

        #region 選んでいる行

        /// <summary>
        /// 選んでいる明細の行 (なければ null)
        /// </summary>
        public DataRow GetActiveRow()
        {
            return this._ActiveRows != null ? this._ActiveRows.CurrentDataRow : null;
        }

        /// <summary>
        /// 選んでいる明細の行番号 (なければ -1)
        /// </summary>
        public int GetActiveRowIndex()
        {
            return this._ActiveRows != null ? this._ActiveRows.CurrentRowIndex : -1;
        }

        /// <summary>
        /// 選んでいる項目の項目番号 (なければ空)
        /// </summary>
        public string GetActiveFldNo()
        {
            if (this._ItemIsActive && this._ActiveItem != null)
            {
                return ((ILaControl)this._ActiveItem).DataItem ?? string.Empty;
            }
            return this._ActiveRows != null ? this._ActiveRows.CurrentFieldNo : string.Empty;
        }

        /// <summary>
        /// 選んでいるのが明細の最初の行か
        /// </summary>
        public bool GetIsFirstRow()
        {
            // With no grid, both first-row and last-row checks return true; with one row at index
            // 0, both are true as well.
            return this._ActiveRows == null || this._ActiveRows.CurrentRowIndex <= 0;
        }

        /// <summary>
        /// 選んでいるのが明細の最後の行か
        /// </summary>
        public bool GetIsFinalRow()
        {
            return this._ActiveRows == null || this._ActiveRows.CurrentRowIndex >= this._ActiveRows.RowCount - 1;
        }

        #endregion

        #region 電子申告

        /// <summary>
        /// 電子申告の区分コードとして使えるか確かめます。使えるコード (正の数) はそのまま、使えなければ 0 を返します。
        /// </summary>
        /// <param name="code_">入力されたコード</param>
        /// <param name="fno_">コードの項目番号</param>
        public int DenshiCode(int code_, string fno_)
        {
            // Example: 12 returns 12, while 0 and -3 both return 0.
            return code_ > 0 ? code_ : 0;
        }

        #endregion
    }
}
