/*
 * Shows a vertical list of bands, one for each DataRow, and lays a single shared editor control
 * over the selected cell so that the user edits one cell at a time. A change of selection from a
 * key, a mouse click, focus entering the list or MoveFieldNo ends up in MoveTo. MoveTo commits
 * pending input through CommitEditor, stores the row and cell, and calls ShowEditor. ShowEditor
 * picks an editor (a named control taken from the form, or one default editor per cell type),
 * loads the row value into it and positions it. CommitEditor parses the text, writes it with
 * FieldBinding.WriteCell and tells the host, which may add rows, recalculate or take over move
 * keys. The _Moving and _Committing flags stop the focus and leave events that these steps raise
 * from re-entering the same logic.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Hand.Fendevio.Lambda.Controls
{
    /// <summary>
    /// 一覧 (RowList) の明細。DataRows の行を1行ずつ帯にして縦に並べ、選んだセルに編集部品 (Editor) を重ねて入力させます。
    /// セルの列 (項目番号の最後の部分) を、そのセルが乗っている行 (DataRows[i]) の列として読み書きします。
    /// 行の属性列 A_列 が 1 (システム)・5 (無効) などのセルは入力できません。
    /// </summary>
    public class Rows : Row
    {
        #region フィールド

        /// <summary>
        /// Never null, because the DataRows setter turns null into an empty array, so the code
        /// checks Length without a null test.
        /// </summary>
        private DataRow[] _DataRows = new DataRow[0];
        /// <summary>
        /// Index of the selected band. It stays 0 when there are no rows, so readers compare it
        /// with _DataRows.Length before indexing.
        /// </summary>
        private int _CurrentRow;
        /// <summary>
        /// One Cell object describes the same column in every band, so a position is always the
        /// pair of this cell and _CurrentRow.
        /// </summary>
        private Cell _CurrentCell;
        /// <summary>
        /// The editor currently laid over a cell, or null when hidden. HideEditor,
        /// HideEditorQuietly and Editor_Leave clear it.
        /// </summary>
        private Control _Editor;
        /// <summary>
        /// Created lazily in GetEditor, one per CellType, and reused for every cell of that type in
        /// every row.
        /// </summary>
        private readonly Dictionary<CellType, Control> _DefaultEditors = new Dictionary<CellType, Control>();
        /// <summary>
        /// Keyed by a cell's EditorName, or by the control's Name when set through the Editor
        /// property, so the form is searched only once for each name.
        /// </summary>
        private readonly Dictionary<string, Control> _NamedEditors = new Dictionary<string, Control>();
        private IRowsHost _Host;
        /// <summary>
        /// True while this control itself shows, hides or refocuses the editor, so that
        /// Editor_Leave and OnEnter ignore the focus events this causes.
        /// </summary>
        private bool _Moving;
        /// <summary>
        /// Set while WriteCell runs, so a Leave or CommitRequest raised during the write or
        /// calculation cannot start a second commit.
        /// </summary>
        private bool _Committing;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// Creates a list with no owner and no cell collections; the code checks Owner for null
        /// wherever it uses it.
        /// </summary>
        public Rows()
            : this(null, null, null)
        {
        }

        internal Rows(RowList owner_, CellCollection<Cell> cells_, CellCollection<FixedCell> fixedCells_)
            : base(owner_, cells_, fixedCells_)
        {
            // The control must be focusable itself, because MoveTo, HideEditor and FocusCurrent
            // focus it when no editor is shown.
            this.SetStyle(ControlStyles.Selectable, true);
            this.TabStop = true;
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 表示・入力する行 (null は行なし)
        /// </summary>
        public DataRow[] DataRows
        {
            get { return this._DataRows; }
            set
            {
                // After null becomes an empty array, the current row is clamped. For example, row
                // 5 with 3 new rows becomes 2, and with 0 rows it becomes 0.
                this._DataRows = value ?? new DataRow[0];
                if (this._CurrentRow >= this._DataRows.Length)
                {
                    this._CurrentRow = Math.Max(0, this._DataRows.Length - 1);
                }
                // The height is updated before ReloadEditor, so the editor's position and
                // ScrollIntoView work with the new band count.
                this.UpdateSize();
                this.ReloadEditor();
                this.Invalidate();
            }
        }

        /// <summary>
        /// 行の数
        /// </summary>
        public int RowCount
        {
            get { return this._DataRows.Length; }
        }

        /// <summary>
        /// 選んでいる行の番号
        /// </summary>
        public int CurrentRowIndex
        {
            get { return this._CurrentRow; }
            set
            {
                // Setting the same index does nothing: there is no commit and no reload.
                if (value == this._CurrentRow)
                {
                    return;
                }
                // Pending input is written to the row it was typed in, because CommitEditor uses
                // the editor's CurrentRecordNum. Only then does the index change.
                this.CommitEditor();
                // Negative values become 0. A value past the end is kept as given; CurrentDataRow
                // then returns null and IsEditable returns false.
                this._CurrentRow = Math.Max(0, value);
                this.ReloadEditor();
                this.Invalidate();
            }
        }

        /// <summary>
        /// 選んでいるセル (なければ null)
        /// </summary>
        public Cell CurrentCell
        {
            get { return this._CurrentCell; }
        }

        /// <summary>
        /// 選んでいるセルの項目番号 (なければ空)
        /// </summary>
        public string CurrentFieldNo
        {
            get { return this._CurrentCell != null ? this._CurrentCell.FieldNo : string.Empty; }
        }

        /// <summary>
        /// 選んでいる行 (なければ null)
        /// </summary>
        public DataRow CurrentDataRow
        {
            get
            {
                // Returns null for an index outside the array as well as for a null entry.
                return this._CurrentRow >= 0 && this._CurrentRow < this._DataRows.Length ? this._DataRows[this._CurrentRow] : null;
            }
        }

        /// <summary>
        /// 明細の表名 (行があればその表、なければ最初のセルの項目番号から)
        /// </summary>
        public string TableName
        {
            get
            {
                // The first non-null row decides. With no rows, or only null rows, the name is
                // parsed from the first cell whose FieldNo TryParseDetailFieldNo accepts, and the
                // result is empty if none parses.
                foreach (DataRow row in this._DataRows)
                {
                    if (row != null)
                    {
                        return row.Table.TableName;
                    }
                }
                foreach (Cell cell in this.Cells)
                {
                    string table;
                    string column;
                    if (FieldBinding.TryParseDetailFieldNo(cell.FieldNo, out table, out column))
                    {
                        return table;
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// 編集中の部品。null を設定すると入力を確定して部品を隠します。
        /// </summary>
        public override Control Editor
        {
            get { return this._Editor; }
            set
            {
                // Null commits the input and hides the editor. The control stays a child of this
                // list and stays in the caches.
                if (value == null)
                {
                    this.CommitEditor();
                    this.HideEditor();
                }
                else if (!object.ReferenceEquals(value, this._Editor) && value is ILaControl && this._CurrentCell != null)
                {
                    this.HideEditor();
                    this.Adopt(value);
                    // Registered under the current cell's EditorName when it has one, otherwise
                    // under the control's own Name.
                    this._NamedEditors[this._CurrentCell.EditorName.Length > 0 ? this._CurrentCell.EditorName : value.Name] = value;
                    this._Editor = value;
                    // ShowEditor resolves the editor for the current cell through GetEditor,
                    // places it, and does not move focus.
                    this.ShowEditor(false);
                }
            }
        }

        /// <summary>
        /// 入力画面 (なければ null)
        /// </summary>
        internal IRowsHost Host
        {
            get { return this._Host; }
            set { this._Host = value; }
        }

        /// <summary>
        /// 入力させないか (一覧の ReadOnly)
        /// </summary>
        private bool IsReadOnly
        {
            get
            {
                // Read-only if either the owning list or the host's DataManager says so. With no
                // owner and no host the list is editable.
                if (this.Owner != null && this.Owner.ReadOnly)
                {
                    return true;
                }
                DataManager D = this._Host != null ? this._Host.HostDataManager : null;
                return D != null && D.IsReadOnly;
            }
        }

        #endregion

        #region 大きさ

        internal override void OnCellsChanged()
        {
            // A change in cell layout changes the band size, so the height is recalculated.
            this.UpdateSize();
            base.OnCellsChanged();
        }

        /// <summary>
        /// 行の数に合わせて大きさを変えます (表示域より低ければ表示域の高さ)。
        /// </summary>
        internal void UpdateSize()
        {
            Size band = this.GetRowSizeEx();
            int count = this._DataRows.Length;
            // In design mode at least DesignRowCount bands are counted, so empty bands appear in
            // the designer.
            if (this.DesignMode && this.Owner != null)
            {
                count = Math.Max(count, this.Owner.DesignRowCount);
            }
            // 最後の行の下の線の分だけ高さを足す
            int height = band.Height * count + 1;
            // The height is never less than the parent's client height, so clicks below the last
            // band still reach this control. For example, a band height of 20 with 3 rows gives
            // 61; inside a parent 200 high it becomes 200.
            if (this.Parent != null)
            {
                height = Math.Max(height, this.Parent.ClientSize.Height);
            }
            Size size = new Size(band.Width, Math.Max(1, height));
            // The size is assigned only when it changes, so resize and layout are not raised for
            // nothing.
            if (this.Size != size)
            {
                this.Size = size;
            }
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            // The parent's client height sets the minimum height, so a new parent needs a new
            // size.
            this.UpdateSize();
        }

        /// <summary>
        /// 行 index_ の帯の左上 (明細の中の位置)
        /// </summary>
        private Point BandOrigin(int index_)
        {
            // Bands are stacked with no gap. With a band height of 20, band 3 starts at y = 60.
            return new Point(0, this.GetRowSizeEx().Height * index_);
        }

        /// <summary>
        /// 行 index_ のセルの位置 (明細の中の位置)
        /// </summary>
        public Rectangle GetCellRectangle(int index_, Cell cell_)
        {
            Point origin = this.BandOrigin(index_);
            Rectangle r = cell_.Bounds;
            // The cell's Bounds are shifted down to the band and right by CursorWidth, the width
            // of the cursor column at the left of each band.
            r.Offset(origin.X + this.CursorWidth, origin.Y);
            return r;
        }

        #endregion

        #region 描画

        protected override void OnPaint(PaintEventArgs e)
        {
            int bandHeight = this.GetRowSizeEx().Height;
            int count = this._DataRows.Length;
            if (this.DesignMode && this.Owner != null)
            {
                count = Math.Max(count, this.Owner.DesignRowCount);
            }
            // Only bands that touch the clip rectangle are painted. With a band height of 20 and a
            // clip from 45 to 100, bands 2 to 5 are painted, capped at count - 1.
            int first = Math.Max(0, e.ClipRectangle.Top / bandHeight);
            int last = Math.Min(count - 1, e.ClipRectangle.Bottom / bandHeight);
            for (int i = first; i <= last; i++)
            {
                // Design-mode bands beyond the real rows are painted with a null row.
                DataRow row = i < this._DataRows.Length ? this._DataRows[i] : null;
                this.PaintBand(e.Graphics, this.BandOrigin(i), row, i, i == this._CurrentRow);
            }
            // The focus rectangle is drawn only when the list itself has focus (no editor shown)
            // and the current row exists.
            if (this.Focused && this._CurrentCell != null && this._CurrentRow < this._DataRows.Length)
            {
                ControlPaint.DrawFocusRectangle(e.Graphics, Rectangle.Inflate(this.GetCellRectangle(this._CurrentRow, this._CurrentCell), -1, -1));
            }
        }

        internal override string CheckCaption(Cell cell_)
        {
            // The cell's own text is used when it has some, or when no editor is named. Otherwise
            // the caption comes from the named editor's Text, which is empty if the editor cannot
            // be found.
            if (cell_.Text.Length > 0 || cell_.EditorName.Length == 0)
            {
                return cell_.Text;
            }
            Control editor = this.FindNamedEditor(cell_.EditorName);
            return editor != null ? editor.Text : string.Empty;
        }

        #endregion

        #region 編集部品

        /// <summary>
        /// セルが名前で指定した編集部品を画面から探して、明細の中に移します (画面を開くときに呼びます)。
        /// </summary>
        internal void PrepareEditors()
        {
            // Resolving every named editor here moves those controls from the form into this list,
            // hidden, before they can show in their design-time places.
            foreach (Cell cell in this.Cells)
            {
                if (cell.EditorName.Length > 0)
                {
                    this.FindNamedEditor(cell.EditorName);
                }
            }
        }

        private Control FindNamedEditor(string name_)
        {
            Control editor;
            // A cached editor is returned without searching the form again.
            if (this._NamedEditors.TryGetValue(name_, out editor))
            {
                return editor;
            }
            Form form = this.FindForm();
            if (form == null)
            {
                return null;
            }
            // Searches the whole form recursively. The first match that is an ILaControl is
            // adopted and cached, other matches are ignored, and null means none was found.
            Control[] found = form.Controls.Find(name_, true);
            foreach (Control control in found)
            {
                if (control is ILaControl)
                {
                    this.Adopt(control);
                    this._NamedEditors[name_] = control;
                    return control;
                }
            }
            return null;
        }

        /// <summary>
        /// 部品を明細の子にして、隠して、キー・確定の知らせを受けます。
        /// </summary>
        private void Adopt(Control editor_)
        {
            // The control is moved only when it is not already a child of this list, so adopting
            // it again only resets its state and handlers.
            if (editor_.Parent != this)
            {
                if (editor_.Parent != null)
                {
                    editor_.Parent.Controls.Remove(editor_);
                }
                this.Controls.Add(editor_);
            }
            // Adopted editors start hidden and out of the tab order; only ShowEditor makes them
            // visible.
            editor_.Visible = false;
            editor_.TabStop = false;
            ILaControl la = (ILaControl)editor_;
            // DataItem is set to null; the editor gets its value only through EditValue in
            // LoadEditorValue.
            la.DataItem = null;
            // Each handler is removed before it is added, so an editor adopted more than once
            // still raises each event here only once.
            la.MoveKey -= this.Editor_MoveKey;
            la.MoveKey += this.Editor_MoveKey;
            la.CommitRequest -= this.Editor_CommitRequest;
            la.CommitRequest += this.Editor_CommitRequest;
            editor_.Leave -= this.Editor_Leave;
            editor_.Leave += this.Editor_Leave;
        }

        /// <summary>
        /// セルを編集する部品 (名前の指定があればその部品、なければ種類ごとに1つ作ったもの)
        /// </summary>
        private Control GetEditor(Cell cell_)
        {
            // A named editor wins. If it cannot be found on the form, the cell falls back to the
            // default editor for its type.
            if (cell_.EditorName.Length > 0)
            {
                Control named = this.FindNamedEditor(cell_.EditorName);
                if (named != null)
                {
                    return named;
                }
            }
            Control editor;
            // The default editor for a type is built once. Its name is "editor" plus the type, for
            // example "editorCombo".
            if (!this._DefaultEditors.TryGetValue(cell_.Type, out editor))
            {
                switch (cell_.Type)
                {
                    case CellType.Combo:
                        editor = new laComboBox();
                        break;
                    case CellType.Check:
                        editor = new laCheckBox();
                        break;
                    default:
                        laTextBox text = new laTextBox();
                        // A borderless text box that does not size itself fits inside the cell
                        // lines; ShowEditor centers it vertically.
                        text.BorderStyle = BorderStyle.None;
                        text.AutoSize = false;
                        editor = text;
                        break;
                }
                editor.Name = "editor" + cell_.Type.ToString();
                this.Adopt(editor);
                this._DefaultEditors[cell_.Type] = editor;
            }
            // The check box is shared by all check cells, so each time it is handed out it takes
            // the label of the cell it will edit.
            if (cell_.Type == CellType.Check && cell_.Text.Length > 0)
            {
                editor.Text = cell_.Text;
            }
            return editor;
        }

        /// <summary>
        /// 行 index_ のセルが入力できるか
        /// </summary>
        public bool IsEditable(int index_, Cell cell_)
        {
            // A cell cannot be edited when it is null, when the index is outside the rows or when
            // the list is read-only. It also cannot be edited when the row is null, deleted or
            // detached, or lacks the column. Otherwise the row's attribute value for that column
            // decides.
            if (cell_ == null || index_ < 0 || index_ >= this._DataRows.Length || this.IsReadOnly)
            {
                return false;
            }
            DataRow row = this._DataRows[index_];
            if (row == null || row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached
                || !row.Table.Columns.Contains(cell_.Column))
            {
                return false;
            }
            return FieldBinding.IsEditableAttribute(FieldBinding.GetAttribute(row, cell_.Column));
        }

        /// <summary>
        /// 選んでいるセルに編集部品を重ねます。入力できないセルなら部品を隠します。
        /// </summary>
        private void ShowEditor(bool focus_)
        {
            Cell cell = this._CurrentCell;
            int index = this._CurrentRow;
            // When the cell cannot be edited, the editor is hidden. The caller has already set the
            // current cell, so the focus rectangle still marks it.
            if (!this.IsEditable(index, cell))
            {
                this.HideEditor();
                return;
            }
            Control editor = this.GetEditor(cell);
            // When the cell needs a different editor, the old one is hidden first. HideEditor
            // moves focus to this list if the old editor had it.
            if (this._Editor != null && !object.ReferenceEquals(this._Editor, editor))
            {
                this.HideEditor();
            }
            this._Editor = editor;
            ILaControl la = (ILaControl)editor;
            // The cell and row are given to the editor before LoadEditorValue, which reads both
            // back from the editor.
            la.Cell = cell;
            la.CurrentRecordNum = index;
            la.Editable = true;
            this.LoadEditorValue();

            // The rectangle is shrunk to fit inside the grid lines. For example, a cell at
            // (100,40) of size 80x20 becomes (101,41) 78x18 after Inflate, (102,42) after Offset,
            // then 77x17.
            Rectangle r = Rectangle.Inflate(this.GetCellRectangle(index, cell), -1, -1);
            r.Offset(1, 1);
            r.Width = Math.Max(1, r.Width - 1);
            r.Height = Math.Max(1, r.Height - 1);
            DataRow row = this._DataRows[index];
            Type type = row.Table.Columns[cell.Column].DataType;
            laTextBox text = editor as laTextBox;
            if (text != null)
            {
                // 同じ部品で次のセルへ移ったときも、打てば置き換わるように
                text.SelectAll();
                // The cell's own Alignment wins. Otherwise numeric columns are right-aligned and
                // others left-aligned.
                text.TextAlign = cell.Alignment ?? (FieldBinding.IsNumeric(type) ? HorizontalAlignment.Right : HorizontalAlignment.Left);
                if (text.BorderStyle == BorderStyle.None)
                {
                    // 枠なしの文字は上下の中央に置く
                    int h = text.PreferredHeight;
                    // A shorter box is centered. With an area 17 high and a preferred height of
                    // 13, it moves down 2, and moves in by 1 on each side.
                    if (h < r.Height)
                    {
                        r = new Rectangle(r.X + 1, r.Y + (r.Height - h) / 2, Math.Max(1, r.Width - 2), h);
                    }
                }
            }
            // Only check boxes take a color from the row's attribute; every other editor uses the
            // window color.
            editor.BackColor = editor is CheckBox ? FieldBinding.AttributeBackColor(FieldBinding.GetAttribute(row, cell.Column), SystemColors.Window) : SystemColors.Window;
            editor.Bounds = r;
            editor.Font = this.Font;
            editor.Visible = true;
            editor.BringToFront();
            // The whole cell rectangle, not the shrunk editor rectangle, is scrolled into view.
            this.ScrollIntoView(this.GetCellRectangle(index, cell));
            if (focus_)
            {
                this.FocusEditor();
            }
        }

        /// <summary>
        /// 編集部品にフォーカスを移します (画面がまだ表示されていなければ、表示されたときの位置として)。
        /// </summary>
        private void FocusEditor()
        {
            Control editor = this._Editor;
            if (editor == null)
            {
                return;
            }
            // Focus() fails while the form is not yet shown or focusable. In that case the editor
            // is made the form's ActiveControl so it gets focus when the form appears, and any
            // exception from that is ignored.
            if (!editor.Focus())
            {
                ContainerControl container = this.FindForm();
                if (container != null)
                {
                    try
                    {
                        container.ActiveControl = editor;
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// 選んでいるセルにフォーカスを戻します (編集部品がなければ重ね直す)。
        /// </summary>
        internal void FocusCurrent()
        {
            // A visible editor just gets focus back. An editable cell with no editor is shown
            // again through MoveTo. Otherwise the list takes focus.
            if (this._Editor != null && this._Editor.Visible)
            {
                this.FocusEditor();
            }
            else if (this._CurrentCell != null && this.IsEditable(this._CurrentRow, this._CurrentCell))
            {
                this.MoveTo(this._CurrentRow, this._CurrentCell, true);
            }
            else
            {
                this.Focus();
            }
        }

        /// <summary>
        /// 編集部品に行の値を読み込みます (入力中でなければ)。
        /// </summary>
        private void LoadEditorValue()
        {
            ILaControl la = this._Editor as ILaControl;
            // Nothing is loaded unless the editor knows its cell and a valid row index.
            if (la == null || la.Cell == null || la.CurrentRecordNum < 0 || la.CurrentRecordNum >= this._DataRows.Length)
            {
                return;
            }
            DataRow row = this._DataRows[la.CurrentRecordNum];
            string column = la.Cell.Column;
            if (row == null || row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached || !row.Table.Columns.Contains(column))
            {
                return;
            }
            Type type = row.Table.Columns[column].DataType;
            // Text cells get the value formatted by FormatValue; other cell types get RawText.
            // IsInput is then cleared, so CommitEditor treats the value as unchanged.
            la.EditValue = la.Cell.Type == CellType.Text ? FieldBinding.FormatValue(row[column], type) : RawText(row[column], type);
            la.IsInput = false;
        }

        /// <summary>
        /// 行が入れ替わったときなどに、編集部品を今の行・セルに合わせ直します。
        /// </summary>
        internal void ReloadEditor()
        {
            if (this._Editor == null)
            {
                return;
            }
            ILaControl la = (ILaControl)this._Editor;
            // Unsaved typing in the same row is kept, since showing the editor again would
            // overwrite it with the row value.
            if (la.IsInput && la.CurrentRecordNum == this._CurrentRow)
            {
                return;
            }
            // The editor gets focus again only if it had it before. _Moving stops the hide inside
            // ShowEditor from committing through Editor_Leave.
            bool focused = this._Editor.ContainsFocus;
            this._Moving = true;
            try
            {
                this.ShowEditor(focused);
            }
            finally
            {
                this._Moving = false;
            }
        }

        /// <summary>
        /// 編集部品を隠します。
        /// </summary>
        private void HideEditor()
        {
            Control editor = this._Editor;
            if (editor == null)
            {
                return;
            }
            // _Editor is cleared before the editor is hidden, so the Leave event sees a sender
            // that is no longer the current editor and does nothing.
            this._Editor = null;
            bool focused = editor.ContainsFocus;
            this._Moving = true;
            try
            {
                if (focused)
                {
                    // Focus is first pulled onto this list, so hiding the focused editor does not
                    // let the form send focus elsewhere.
                    this.Focus();
                }
                editor.Visible = false;
            }
            finally
            {
                this._Moving = false;
            }
        }

        /// <summary>
        /// 編集部品の入力を行に書きます。書いたら計算が走り、画面に知らせます。書いたら true。
        /// </summary>
        public bool CommitEditor()
        {
            ILaControl la = this._Editor as ILaControl;
            // Returns false when there is no editor, no change, or a commit is already running.
            if (la == null || !la.IsInput || this._Committing)
            {
                return false;
            }
            // IsInput is cleared before the checks, so a rejected value is not tried again on the
            // next Leave or move.
            la.IsInput = false;
            Cell cell = la.Cell;
            int index = la.CurrentRecordNum;
            if (cell == null || !this.IsEditable(index, cell))
            {
                return false;
            }
            DataRow row = this._DataRows[index];
            string column = cell.Column;
            // The text is parsed for the column's DataType.
            object value = FieldBinding.ParseValue(la.EditValue, row.Table.Columns[column].DataType);
            if (value == null)
            {
                // 数値にならない入力は受け付けない
                this.LoadEditorValue();
                return false;
            }
            this._Committing = true;
            bool written;
            try
            {
                // The host's DataManager is passed when there is a host, otherwise null.
                written = FieldBinding.WriteCell(this._Host != null ? this._Host.HostDataManager : null, row, column, value);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
                // 値は書けて計算が失敗したときも、書いた値を表示する
                written = object.Equals(row[column], value);
            }
            finally
            {
                this._Committing = false;
            }
            if (!written)
            {
                // A rejected write puts the row's current value back into the editor.
                this.LoadEditorValue();
                return false;
            }
            this.Invalidate();
            if (this._Host != null)
            {
                // The host is told which field changed after the list has been marked for repaint.
                this._Host.OnCalculatedCell(this, cell.FieldNo);
            }
            // Skipped when the host callback left new unsaved input in the editor, which a reload
            // would overwrite.
            if (this._Editor != null && !((ILaControl)this._Editor).IsInput)
            {
                // 計算で変わった値・属性を編集部品にも
                this.ReloadEditor();
            }
            return true;
        }

        private void Editor_CommitRequest(object sender, EventArgs e)
        {
            // Events from editors that are not the current one, such as hidden shared editors, are
            // ignored.
            if (object.ReferenceEquals(sender, this._Editor))
            {
                this.CommitEditor();
            }
        }

        private void Editor_Leave(object sender, EventArgs e)
        {
            // Leave events raised while the list moves focus itself are ignored.
            if (this._Moving || !object.ReferenceEquals(sender, this._Editor))
            {
                return;
            }
            this.CommitEditor();
            // The editor is dropped only if focus really went elsewhere. If committing put focus
            // back into it, it stays shown.
            if (this._Editor != null && !this._Editor.ContainsFocus)
            {
                this._Editor.Visible = false;
                this._Editor = null;
                this.Invalidate();
            }
        }

        private void Editor_MoveKey(object sender, KeyEventArgs e)
        {
            // The editor passes every move key here, and marking it handled stops the editor from
            // acting on it too.
            this.ProcessMoveKey(e.KeyData);
            e.Handled = true;
        }

        #endregion

        #region 移動

        /// <summary>
        /// 項目を移るキーを処理します。入力を確定し、画面の FormMDIBase_MovingCell に渡し、
        /// 画面が処理しなければ既定の移動をします。
        /// </summary>
        internal void ProcessMoveKey(Keys keyData_)
        {
            this.CommitEditor();
            // The event carries the field number of the cell being left.
            MoveEventArgs e = new MoveEventArgs(this.CurrentFieldNo, new KeyEventArgs(keyData_));
            if (this._Host != null)
            {
                this._Host.OnMovingCell(this, e);
            }
            if (!e.Handled)
            {
                this.DefaultMove(e);
            }
        }

        /// <summary>
        /// 既定の移動。Enter・Tab・→ は次の入力できるセル (最後の行の先では行の追加を頼む)、
        /// Shift+Enter・Shift+Tab・← は前のセル、↓↑ は下・上のセル (IsAdjustMoveCell なら行の中の位置で探す) です。
        /// </summary>
        internal void DefaultMove(MoveEventArgs e_)
        {
            // Handled starts true and is set back to false only for keys that are not move keys.
            e_.Handled = true;
            Keys code = e_.KeyEventArgs.KeyCode;
            bool shift = e_.KeyEventArgs.Shift;
            // With no rows, Enter without Shift, or Down, asks the host for a row. Any other key,
            // or a failed add, leaves the list: backward for Shift, Up or Left, forward otherwise.
            // For example, Tab leaves forward and Shift+Tab leaves backward.
            if (this._DataRows.Length == 0)
            {
                if ((code == Keys.Return && !shift) || code == Keys.Down)
                {
                    if (this.RequestRowAdd())
                    {
                        this.MoveFirstEditable(0, true);
                        return;
                    }
                }
                this.LeaveList(!(shift || code == Keys.Up || code == Keys.Left));
                return;
            }
            switch (code)
            {
                case Keys.Return:
                case Keys.Tab:
                    if (shift)
                    {
                        this.MovePrevious();
                    }
                    else
                    {
                        this.MoveNext();
                    }
                    break;
                case Keys.Right:
                    this.MoveNext();
                    break;
                case Keys.Left:
                    this.MovePrevious();
                    break;
                case Keys.Down:
                    this.MoveVertical(1);
                    break;
                case Keys.Up:
                    this.MoveVertical(-1);
                    break;
                default:
                    e_.Handled = false;
                    break;
            }
        }

        /// <summary>
        /// 行 index_ のセル cell_ へ移ります。入力できるセルなら編集部品を重ねます。
        /// </summary>
        public bool MoveTo(int index_, Cell cell_, bool focus_)
        {
            // Returns false without changing the selection for a null cell or an index outside the
            // rows.
            if (cell_ == null || index_ < 0 || index_ >= this._DataRows.Length)
            {
                return false;
            }
            if (this._Editor != null)
            {
                this.CommitEditor();
                // Committing can make the host change the rows, so the index is checked again.
                if (index_ >= this._DataRows.Length)
                {
                    return false;
                }
            }
            this._CurrentRow = index_;
            this._CurrentCell = cell_;
            this._Moving = true;
            try
            {
                this.ShowEditor(focus_);
                // When the cell cannot be edited and no editor is shown, the list scrolls to the
                // cell and takes focus itself.
                if (this._Editor == null)
                {
                    this.ScrollIntoView(this.GetCellRectangle(index_, cell_));
                    if (focus_)
                    {
                        this.Focus();
                    }
                }
            }
            finally
            {
                this._Moving = false;
            }
            this.Invalidate();
            if (this.Owner != null)
            {
                // The owner's header is repainted together with the bands.
                this.Owner.header.Invalidate();
            }
            if (this._Host != null)
            {
                // The host is told after the selection and editor are in place.
                this._Host.OnEnterCell(this);
            }
            return true;
        }

        /// <summary>
        /// 項目番号のセルへ、今の行で移ります。
        /// </summary>
        public void MoveFieldNo(string fieldNo_)
        {
            this.MoveFieldNo(fieldNo_, this._CurrentRow);
        }

        /// <summary>
        /// 項目番号のセルへ、行 index_ で移ります。最後の行の次を指すと行の追加を頼みます。
        /// 入力できないセルなら、その後の入力できるセルへ移ります。
        /// </summary>
        public void MoveFieldNo(string fieldNo_, int index_)
        {
            Cell cell = this.FindCell(fieldNo_);
            if (cell == null)
            {
                return;
            }
            // An index one past the last row asks the host for a new row. The range check below
            // then decides whether that index exists.
            if (index_ == this._DataRows.Length)
            {
                this.RequestRowAdd();
            }
            if (index_ < 0 || index_ >= this._DataRows.Length)
            {
                return;
            }
            if (this.IsEditable(index_, cell))
            {
                this.MoveTo(index_, cell, true);
                return;
            }
            // When the target cannot be edited, the search runs forward from the next cell in that
            // row, then through later rows in cell order. If nothing is editable, the list moves
            // to the original cell with no editor.
            int position = this.Cells.IndexOf(cell);
            for (int r = index_; r < this._DataRows.Length; r++)
            {
                for (int c = (r == index_ ? position + 1 : 0); c < this.Cells.Count; c++)
                {
                    if (this.IsEditable(r, this.Cells[c]))
                    {
                        this.MoveTo(r, this.Cells[c], true);
                        return;
                    }
                }
            }
            this.MoveTo(index_, cell, true);
        }

        /// <summary>
        /// 項目番号のセル (なければ null)
        /// </summary>
        public Cell FindCell(string fieldNo_)
        {
            foreach (Cell cell in this.Cells)
            {
                // Returns the first cell whose FieldNo matches exactly.
                if (cell.FieldNo == fieldNo_)
                {
                    return cell;
                }
            }
            return null;
        }

        /// <summary>
        /// 行 index_ から先の最初の入力できるセルへ移ります。
        /// </summary>
        internal bool MoveFirstEditable(int index_, bool focus_)
        {
            // A negative start is treated as 0. Returns false when no row from the start on has an
            // editable cell.
            for (int r = Math.Max(0, index_); r < this._DataRows.Length; r++)
            {
                foreach (Cell cell in this.Cells)
                {
                    if (this.IsEditable(r, cell))
                    {
                        return this.MoveTo(r, cell, focus_);
                    }
                }
            }
            return false;
        }

        private void MoveNext()
        {
            int index = this._CurrentRow;
            // With no current cell the position is -1, so the search starts at the first cell of
            // the current row.
            int position = this._CurrentCell != null ? this.Cells.IndexOf(this._CurrentCell) : -1;
            for (int r = index; r < this._DataRows.Length; r++)
            {
                for (int c = (r == index ? position + 1 : 0); c < this.Cells.Count; c++)
                {
                    if (this.IsEditable(r, this.Cells[c]))
                    {
                        this.MoveTo(r, this.Cells[c], true);
                        return;
                    }
                }
            }
            // The count is taken before the add, so the search covers only the new rows.
            int count = this._DataRows.Length;
            if (this.RequestRowAdd() && this.MoveFirstEditable(count, true))
            {
                return;
            }
            this.LeaveList(true);
        }

        private void MovePrevious()
        {
            // The start row is clamped to the last row in case rows were removed. With no current
            // cell the position is Count, so the search starts at the last cell.
            int index = Math.Min(this._CurrentRow, this._DataRows.Length - 1);
            int position = this._CurrentCell != null ? this.Cells.IndexOf(this._CurrentCell) : this.Cells.Count;
            for (int r = index; r >= 0; r--)
            {
                for (int c = (r == index ? position - 1 : this.Cells.Count - 1); c >= 0; c--)
                {
                    if (this.IsEditable(r, this.Cells[c]))
                    {
                        this.MoveTo(r, this.Cells[c], true);
                        return;
                    }
                }
            }
            this.LeaveList(false);
        }

        /// <summary>
        /// 下 (direction_ = 1)・上 (-1) のセルへ移ります。
        /// </summary>
        private void MoveVertical(int direction_)
        {
            int index = this._CurrentRow;
            Cell current = this._CurrentCell;
            // The host option makes up and down look first for a cell above or below the current
            // one within the same band.
            bool adjust = this._Host != null && this._Host.HostAdjustMoveCell;
            if (current != null && adjust)
            {
                // 同じ行の中で下 (上) の段の、横の位置が近いセル
                Cell inRow = this.NearestInBand(index, current, direction_, true);
                if (inRow != null)
                {
                    this.MoveTo(index, inRow, true);
                    return;
                }
            }
            for (int r = index + direction_; r >= 0 && r < this._DataRows.Length; r += direction_)
            {
                // Without that option, the same cell in the next row is preferred, and the nearest
                // editable cell is the fallback.
                if (current != null && !adjust && this.IsEditable(r, current))
                {
                    this.MoveTo(r, current, true);
                    return;
                }
                Cell target = this.NearestInBand(r, current, direction_, false);
                if (target != null)
                {
                    this.MoveTo(r, target, true);
                    return;
                }
            }
            if (direction_ > 0)
            {
                int count = this._DataRows.Length;
                if (this.RequestRowAdd())
                {
                    // The new row's index is the old count.
                    Cell target = this.NearestInBand(count, current, direction_, false);
                    if (target != null && this.MoveTo(count, target, true))
                    {
                        return;
                    }
                }
            }
            // Moving down leaves the list forward, moving up leaves it backward.
            this.LeaveList(direction_ > 0);
        }

        /// <summary>
        /// 行 index_ の入力できるセルのうち、from_ から見て下 (上) にあるもの。
        /// sameRow_ なら from_ より下 (上) の段だけ、そうでなければ行の一番上 (下) の段から探します。
        /// 近い段、その中で横の位置が近いものを選びます。
        /// </summary>
        private Cell NearestInBand(int index_, Cell from_, int direction_, bool sameRow_)
        {
            Cell best = null;
            int bestLine = int.MaxValue;
            int bestDx = int.MaxValue;
            // Distances are measured from the center of the starting cell. With no starting cell
            // the center is taken as x = 0.
            int fromCenter = from_ != null ? from_.Bounds.X + from_.Bounds.Width / 2 : 0;
            foreach (Cell cell in this.Cells)
            {
                if (object.ReferenceEquals(cell, from_) && sameRow_)
                {
                    continue;
                }
                if (!this.IsEditable(index_, cell))
                {
                    continue;
                }
                int line;
                if (sameRow_)
                {
                    // For sameRow_, only cells strictly further in the direction count. From Y 0,
                    // a cell at Y 20 gives 20 going down and -20 going up, so it is skipped going
                    // up.
                    int dy = (cell.Bounds.Y - from_.Bounds.Y) * direction_;
                    if (dy <= 0)
                    {
                        continue;
                    }
                    line = dy;
                }
                else
                {
                    // Going down the lowest Y wins, so the top line of the band. Going up the line
                    // is -Y, so the largest Y, the bottom line, wins.
                    line = direction_ > 0 ? cell.Bounds.Y : -cell.Bounds.Y;
                }
                int dx = Math.Abs(cell.Bounds.X + cell.Bounds.Width / 2 - fromCenter);
                // The nearer line wins, then the smaller horizontal distance. On a full tie the
                // first cell in Cells order is kept.
                if (line < bestLine || (line == bestLine && dx < bestDx))
                {
                    best = cell;
                    bestLine = line;
                    bestDx = dx;
                }
            }
            return best;
        }

        /// <summary>
        /// 画面に行の追加を頼みます。行が増えたら true。
        /// </summary>
        internal bool RequestRowAdd()
        {
            // Returns false at once when there is no host or the list is read-only.
            if (this._Host == null || this.IsReadOnly)
            {
                return false;
            }
            int before = this._DataRows.Length;
            try
            {
                this._Host.OnRowAdd(this, this._CurrentRow, this.TableName, this.CurrentFieldNo);
            }
            catch (Exception ex)
            {
                // 計算の失敗で入力を止めない
                System.Diagnostics.Trace.WriteLine(ex);
            }
            // Success is judged only by a longer DataRows array, which the host must assign during
            // OnRowAdd.
            return this._DataRows.Length > before;
        }

        /// <summary>
        /// 一覧から画面の次 (前) の部品へ移ります。移る先がなければ留まります。
        /// </summary>
        private void LeaveList(bool forward_)
        {
            Form form = this.FindForm();
            if (form == null)
            {
                return;
            }
            // The search starts from the owner, so the whole list is skipped. TabStop is off for
            // the search, so this control cannot be picked, and it is restored in finally.
            Control start = (Control)this.Owner ?? this;
            bool tabStop = this.TabStop;
            bool moved;
            this.TabStop = false;
            try
            {
                // Tab stops only, nested controls included, no wrap, so at the last or first
                // control of the form the list keeps focus.
                moved = form.SelectNextControl(start, forward_, true, true, false);
            }
            finally
            {
                this.TabStop = tabStop;
            }
            // The input is committed and the editor hidden only when focus actually moved out of
            // the list.
            if (moved)
            {
                this.CommitEditor();
                this.HideEditorQuietly();
            }
        }

        /// <summary>
        /// フォーカスを動かさずに編集部品を隠します。
        /// </summary>
        private void HideEditorQuietly()
        {
            if (this._Editor != null && !this._Editor.ContainsFocus)
            {
                this._Editor.Visible = false;
                this._Editor = null;
                this.Invalidate();
            }
        }

        /// <summary>
        /// セルが見えるようにスクロールします。
        /// </summary>
        private void ScrollIntoView(Rectangle r_)
        {
            ScrollableControl area = this.Parent as ScrollableControl;
            if (area == null || !area.AutoScroll)
            {
                return;
            }
            // AutoScrollPosition is negative, so it is negated to get the scroll offset.
            Point position = new Point(-area.AutoScrollPosition.X, -area.AutoScrollPosition.Y);
            Size client = area.ClientSize;
            Point target = position;
            // Scrolls the minimum needed. At offset 100 with a client height of 200, a cell from
            // 250 to 320 sets the offset to 321 - 200 = 121.
            if (r_.Top < position.Y)
            {
                target.Y = r_.Top;
            }
            else if (r_.Bottom > position.Y + client.Height)
            {
                target.Y = Math.Max(0, r_.Bottom + 1 - client.Height);
            }
            if (r_.Left < position.X)
            {
                target.X = r_.Left;
            }
            else if (r_.Right > position.X + client.Width)
            {
                target.X = Math.Max(0, r_.Right + 1 - client.Width);
            }
            // The header and the host are notified only when the position actually changed.
            if (target != position)
            {
                area.AutoScrollPosition = target;
                if (this.Owner != null)
                {
                    this.Owner.header.Invalidate();
                }
                if (this._Host != null)
                {
                    this._Host.OnScrolled(this);
                }
            }
        }

        #endregion

        #region マウス・キー

        /// <summary>
        /// 位置の行番号とセル (セルの外なら null)
        /// </summary>
        public int HitTest(Point point_, out Cell cell_)
        {
            cell_ = null;
            int bandHeight = this.GetRowSizeEx().Height;
            // Points below the last real row, in the space added to fill the parent, return -1.
            int index = point_.Y / bandHeight;
            if (index < 0 || index >= this._DataRows.Length)
            {
                return -1;
            }
            foreach (Cell cell in this.Cells)
            {
                // The first cell containing the point wins. A point in the cursor column or a gap
                // leaves the cell null.
                if (this.GetCellRectangle(index, cell).Contains(point_))
                {
                    cell_ = cell;
                    break;
                }
            }
            return index;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Cell cell;
            int index = this.HitTest(e.Location, out cell);
            if (index < 0)
            {
                // A left click on an empty list asks for a row and moves to its first editable
                // cell. Other clicks outside the rows only focus the list.
                if (this._DataRows.Length == 0 && e.Button == MouseButtons.Left && this.RequestRowAdd())
                {
                    this.MoveFirstEditable(0, true);
                }
                else
                {
                    this.Focus();
                }
                return;
            }
            if (cell == null)
            {
                // A click in a band outside every cell keeps the current cell if it is editable
                // there. Otherwise it takes the first editable cell, and failing that the first
                // cell.
                cell = this._CurrentCell;
                if (cell == null || !this.IsEditable(index, cell))
                {
                    foreach (Cell c in this.Cells)
                    {
                        if (this.IsEditable(index, c))
                        {
                            cell = c;
                            break;
                        }
                    }
                }
                if (cell == null && this.Cells.Count > 0)
                {
                    cell = this.Cells[0];
                }
            }
            if (cell == null)
            {
                return;
            }
            this.MoveTo(index, cell, true);
            // The check box is toggled only after MoveTo has placed it, only on a left click, and
            // only when the click is inside that cell.
            if (e.Button == MouseButtons.Left && cell.Type == CellType.Check && this._Editor is CheckBox
                && this.GetCellRectangle(index, cell).Contains(e.Location))
            {
                // チェックのセルは1回のクリックで切り替える
                CheckBox check = (CheckBox)this._Editor;
                check.Checked = !check.Checked;
            }
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            // Focus moves made by the list itself do not restart editing.
            if (this._Moving)
            {
                return;
            }
            // Tab などで一覧に入ったら、今のセル (なければ最初の入力できるセル) を編集する
            if (this._CurrentCell != null && this.IsEditable(this._CurrentRow, this._CurrentCell))
            {
                this.MoveTo(this._CurrentRow, this._CurrentCell, true);
            }
            else if (!this.MoveFirstEditable(this._CurrentRow, true))
            {
                this.Invalidate();
                if (this._Host != null)
                {
                    this._Host.OnEnterCell(this);
                }
            }
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            this.Invalidate();
        }

        protected override bool IsInputKey(Keys keyData)
        {
            // These keys are taken as input, so OnKeyDown sees them instead of the form using them
            // for dialog navigation.
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Return:
                case Keys.Tab:
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Keys already handled, and keys LaKeys.IsMoveKey does not accept, are left alone.
            if (e.Handled || !LaKeys.IsMoveKey(this, e.KeyData))
            {
                return;
            }
            this.ProcessMoveKey(e.KeyData);
            e.Handled = true;
        }

        #endregion
    }
}
