/*
 * Implements row insert, append, copy, paste and delete for the input form base, and decides which
 * of them the right-click menu enables. Copied values live in one static clipboard shared by every
 * form, tagged with the table name so that paste accepts only rows of the same table. Edits that
 * write several values turn DataManager.InvokeEvent off while writing and restore it in finally.
 * Calculation therefore runs once, on the add, the insert or a forced calculation, rather than
 * once per value. Insert, paste and delete end in AfterRowEdit, which redraws and returns the
 * cursor to the same row position and field.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using Hand.Fendevio.Lambda.Controls;

namespace Hand.Fendevio.Lambda
{
    /// <summary>
    /// 入力画面の基底: 明細の行の操作 (追加・挿入・複写・貼付け・削除)。
    /// どれも DataManager のデータの変更なので計算が走り、行の上限 cameMaxData を守ります。
    /// </summary>
    public partial class FormMDIBase
    {
        #region 複写した行

        /// <summary>
        /// 複写した行 (表名と、明細に表示する列とその属性の値)
        /// </summary>
        private sealed class RowClipboard
        {
            /// <summary>
            /// The source table's name, which paste compares with the target row's table.
            /// </summary>
            public string TableName;
            /// <summary>
            /// Keyed by column name. Holds each column returned by DataColumnsOf and, where the
            /// table has one, its attribute column.
            /// </summary>
            public readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        }

        /// <summary>
        /// Static, so a row copied in one form can be pasted in another form showing the same
        /// table. It stays null until the first copy.
        /// </summary>
        private static RowClipboard _Clipboard;

        #endregion

        #region 行の操作の可否

        /// <summary>
        /// 選んでいる行に対してできる操作 (メイン画面の行メニュー)。
        /// </summary>
        public RowEditState ChangeRowEditState()
        {
            return this.ChangeRowEditStateEx();
        }

        /// <summary>
        /// 選んでいる行に対してできる操作。基底は、明細の行を選んでいれば複写・削除ができ、
        /// 上限に達していなければ挿入、同じ表の行を複写してあれば貼付けができます。
        /// </summary>
        protected virtual RowEditState ChangeRowEditStateEx()
        {
            RowEditState state = new RowEditState();
            DataRow row = this.GetActiveRow();
            // Any of these conditions returns a state with nothing enabled, which keeps the row
            // menu from opening.
            if (row == null || this._D == null || this._D.IsReadOnly || row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
            {
                return state;
            }
            // IsTop drives the insert item, so insert is offered only while the table holds fewer
            // rows than cameMaxData.
            state.IsTop = !this.IsMaxDataHantei(this._D, row.Table.TableName);
            state.IsCopy = true;
            state.IsDelete = true;
            this.ChangeRowEditState_IsPaste(ref state);
            return state;
        }

        /// <summary>
        /// 選んでいる行と同じ表の行を複写してあれば、貼付けができるようにします。
        /// </summary>
        protected void ChangeRowEditState_IsPaste(ref RowEditState state_)
        {
            DataRow row = this.GetActiveRow();
            // Paste needs an editable, still-attached active row whose table name exactly equals
            // the clipboard's.
            state_.IsPaste = row != null && _Clipboard != null && this._D != null && !this._D.IsReadOnly
                && row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached
                && _Clipboard.TableName == row.Table.TableName;
        }

        /// <summary>
        /// 表の行が上限 (cameMaxData) に達しているか
        /// </summary>
        protected bool IsMaxDataHantei(DataManager D, string tableName_)
        {
            return this.IsMaxDataHantei(D, tableName_, string.Empty);
        }

        /// <summary>
        /// 表の filter_ に合う行が上限 (cameMaxData) に達しているか
        /// </summary>
        protected bool IsMaxDataHantei(DataManager D, string tableName_, string filter_)
        {
            // A limit of 0 or below means there is no limit, so the table is never reported as
            // full.
            if (this.cameMaxData <= 0 || D == null || D.T == null)
            {
                return false;
            }
            DataTable table = D.T.Tables[tableName_];
            // Select without a row-state argument counts only current rows, so deleted rows take
            // up no room. With cameMaxData 10 and 10 matching rows this returns true, and insert
            // and append are refused.
            return table != null && table.Select(filter_ ?? string.Empty).Length >= this.cameMaxData;
        }

        /// <summary>
        /// 行に入力があるか (削除・貼付けの確認に使う)。基底は、明細に表示する列 (なければ全ての列) に空欄・0 でない値があるかです。
        /// </summary>
        public virtual bool IsEnableInputData(DataManager D, DataRow ActiveRow_)
        {
            if (ActiveRow_ == null || ActiveRow_.RowState == DataRowState.Deleted || ActiveRow_.RowState == DataRowState.Detached)
            {
                return false;
            }
            // When the table has shown columns, only those are tested. A row holding nothing but
            // hidden values copied from a template therefore counts as empty.
            foreach (string column in this.DataColumnsOf(ActiveRow_.Table))
            {
                if (FieldBinding.HasValue(ActiveRow_[column]))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 表の最後の行 (表示の順。なければ null)
        /// </summary>
        protected DataRow IsFinalDataRow(DataManager D, string tableName_)
        {
            // The displayed order wins; the table itself is read only when no detail list shows
            // rows of it.
            Rows rows = this.FindRowsOfTable(tableName_);
            if (rows != null && rows.RowCount > 0)
            {
                return rows.DataRows[rows.RowCount - 1];
            }
            DataTable table = D != null && D.T != null ? D.T.Tables[tableName_] : null;
            if (table == null)
            {
                return null;
            }
            // Without a VIEWIDX column the sort expression is empty, and the last row in table
            // order is returned.
            DataRow[] all = table.Select(string.Empty, table.Columns.Contains(FieldBinding.VIEWIDX) ? FieldBinding.VIEWIDX : string.Empty);
            return all.Length > 0 ? all[all.Length - 1] : null;
        }

        #endregion

        #region 行の追加

        /// <summary>
        /// 最後の行から先へ進もうとしたときに行を足します。基底は上限に達していなければ INSERT_NEW で1行足します。
        /// </summary>
        /// <param name="index_">選んでいた行</param>
        /// <param name="tableId_">表名</param>
        /// <param name="fieldNo_">選んでいた項目番号</param>
        public virtual void RowAdd(int index_, string tableId_, string fieldNo_)
        {
            // At the limit nothing is added and no message is shown.
            if (this._D == null || string.IsNullOrEmpty(tableId_) || this.IsMaxDataHantei(this._D, tableId_))
            {
                return;
            }
            this.INSERT_NEW(this._D, this, tableId_);
        }

        /// <summary>
        /// 表の最後に空の行を足します。基底は NEW_INSERT です。
        /// </summary>
        public virtual void INSERT_NEW(DataManager D, FormMDIBase mdi_, string TableName_)
        {
            this.NEW_INSERT(TableName_);
        }

        /// <summary>
        /// 表の最後に空の行を足します (VIEWIDX は最大+1)。明細に表示しない列 (絞り込みのキーなど) は選んでいる行から写します。
        /// </summary>
        protected DataRow NEW_INSERT(string tableName_)
        {
            if (this._D == null || this._D.T == null)
            {
                return null;
            }
            DataTable table = this._D.T.Tables[tableName_];
            if (table == null)
            {
                return null;
            }
            DataRow row;
            // The previous setting is kept, so a caller that had already switched events off gets
            // that state back.
            bool invoke = this._D.InvokeEvent;
            try
            {
                // 足す前の行の値の設定では計算しない (行の追加で計算する)
                this._D.InvokeEvent = false;
                row = this.NewDetailRow(table, this.TemplateRow(table));
                if (table.Columns.Contains(FieldBinding.VIEWIDX))
                {
                    // MAX over an empty table yields DBNull, which becomes 0, so the first row
                    // gets VIEWIDX 1. With rows at 1, 2 and 5, the new row gets 6.
                    object max = table.Compute("MAX(" + FieldBinding.VIEWIDX + ")", string.Empty);
                    row[FieldBinding.VIEWIDX] = (max == null || max is DBNull ? 0 : Convert.ToInt32(max, CultureInfo.InvariantCulture)) + 1;
                }
            }
            finally
            {
                this._D.InvokeEvent = invoke;
            }
            // The row is added after InvokeEvent is restored, so the add itself triggers
            // calculation once, with all values already in place.
            table.Rows.Add(row);
            return row;
        }

        /// <summary>
        /// 新しい行のキーを設定します (画面ごとに上書き。FormDataSelectBase は IsFieldName に IsKey)。
        /// </summary>
        protected virtual void SetNewRowKey(DataRow row_)
        {
        }

        /// <summary>
        /// 表の新しい行。明細に表示しない列 (VIEWIDX・属性を除く) は template_ から写します。
        /// </summary>
        private DataRow NewDetailRow(DataTable table_, DataRow template_)
        {
            DataRow row = table_.NewRow();
            if (template_ != null && template_.RowState != DataRowState.Deleted && template_.RowState != DataRowState.Detached)
            {
                List<string> shown = this.ShownColumnsOf(table_.TableName);
                foreach (DataColumn column in table_.Columns)
                {
                    string name = column.ColumnName;
                    // Skips the order column, the attribute columns, the visible columns (which
                    // start blank) and any column that is read-only, auto-increment or an
                    // expression. Every other column, such as a filter key, is copied from the
                    // template.
                    if (name == FieldBinding.VIEWIDX || name.StartsWith(FieldBinding.ATTRIBUTE_PREFIX, StringComparison.Ordinal)
                        || shown.Contains(name) || column.ReadOnly || column.AutoIncrement || column.Expression.Length > 0)
                    {
                        continue;
                    }
                    row[column] = template_[column];
                }
            }
            // Runs after the copy, so a key set by an override replaces whatever value the
            // template carried.
            this.SetNewRowKey(row);
            return row;
        }

        /// <summary>
        /// 新しい行に写す元 (選んでいる行、なければその表を表示している明細の最初の行)
        /// </summary>
        private DataRow TemplateRow(DataTable table_)
        {
            DataRow active = this.GetActiveRow();
            // The active row is used only if it belongs to this table. Otherwise the first
            // displayed row of the table becomes the template.
            if (active != null && active.Table == table_)
            {
                return active;
            }
            Rows rows = this.FindRowsOfTable(table_.TableName);
            return rows != null && rows.RowCount > 0 ? rows.DataRows[0] : null;
        }

        /// <summary>
        /// 表を表示している明細のセルの列
        /// </summary>
        private List<string> ShownColumnsOf(string tableName_)
        {
            List<string> columns = new List<string>();
            // Columns from every detail list that shows this table are merged without duplicates.
            foreach (RowList list in this._RowLists)
            {
                if (list.meisai.TableName != tableName_)
                {
                    continue;
                }
                foreach (Cell cell in list.MeisaiCells)
                {
                    if (!columns.Contains(cell.Column))
                    {
                        columns.Add(cell.Column);
                    }
                }
            }
            return columns;
        }

        /// <summary>
        /// 行の入力の列 (明細に表示する列。なければ VIEWIDX・属性以外の全ての列)
        /// </summary>
        private List<string> DataColumnsOf(DataTable table_)
        {
            List<string> columns = new List<string>();
            foreach (string name in this.ShownColumnsOf(table_.TableName))
            {
                if (table_.Columns.Contains(name))
                {
                    columns.Add(name);
                }
            }
            // This fallback covers tables that no detail list displays.
            if (columns.Count == 0)
            {
                foreach (DataColumn column in table_.Columns)
                {
                    if (column.ColumnName != FieldBinding.VIEWIDX && !column.ColumnName.StartsWith(FieldBinding.ATTRIBUTE_PREFIX, StringComparison.Ordinal))
                    {
                        columns.Add(column.ColumnName);
                    }
                }
            }
            return columns;
        }

        #endregion

        #region 行の挿入

        /// <summary>
        /// 選んでいる行の上に空の行を挿入します (上限に達していれば何もしません)。
        /// </summary>
        public virtual void EditInsert(DataManager D, FormMDIBase mdi_)
        {
            this.EditInsert(D, mdi_, null);
        }

        /// <summary>
        /// deleteRow_ (上限のときに外す空の最後の行など) を削除してから、選んでいる行の上に空の行を挿入します。
        /// VIEWIDX は挿入した行から後ろを1つずつ繰り下げます。
        /// </summary>
        public void EditInsert(DataManager D, FormMDIBase mdi_, DataRow deleteRow_)
        {
            // mdi_ lets one form act on another form's rows; null means this form.
            FormMDIBase form = mdi_ ?? this;
            DataRow active = form.GetActiveRow();
            if (D == null || active == null || D.IsReadOnly || active.RowState == DataRowState.Deleted || active.RowState == DataRowState.Detached)
            {
                return;
            }
            form.LeaveCell();
            int index = form.GetActiveRowIndex();
            string fieldNo = form.GetActiveFldNo();
            DataTable table = active.Table;
            if (deleteRow_ != null)
            {
                // Deleting the anchor row would leave nothing to insert above, so this case does
                // nothing.
                if (object.ReferenceEquals(deleteRow_, active))
                {
                    return;
                }
                // When a row is removed to make room, the limit check is skipped because the row
                // count ends up unchanged.
                D.DBRowEdit(deleteRow_, DBEditType.行消去);
            }
            else if (form.IsMaxDataHantei(D, table.TableName))
            {
                return;
            }

            DataRow row;
            bool invoke = D.InvokeEvent;
            try
            {
                // 新しい行の値の設定と VIEWIDX の繰り下げでは計算しない (行の挿入で計算する)
                D.InvokeEvent = false;
                row = form.NewDetailRow(table, active);
                if (table.Columns.Contains(FieldBinding.VIEWIDX))
                {
                    // Rows at or after the active position move down by one. With the active row
                    // at VIEWIDX 3, rows 3, 4 and 5 become 4, 5 and 6, and the new row takes 3.
                    // The shift covers every row of the table matching the condition, not only the
                    // displayed ones.
                    int viewIdx = Convert.ToInt32(active[FieldBinding.VIEWIDX], CultureInfo.InvariantCulture);
                    foreach (DataRow r in table.Select(FieldBinding.VIEWIDX + " >= " + viewIdx.ToString(CultureInfo.InvariantCulture)))
                    {
                        r[FieldBinding.VIEWIDX] = Convert.ToInt32(r[FieldBinding.VIEWIDX], CultureInfo.InvariantCulture) + 1;
                    }
                    row[FieldBinding.VIEWIDX] = viewIdx;
                }
            }
            finally
            {
                D.InvokeEvent = invoke;
            }
            try
            {
                // Also places the new row before the active one in the table's own order; an
                // IndexOf result of -1 is clamped to 0.
                table.Rows.InsertAt(row, Math.Max(0, table.Rows.IndexOf(active)));
            }
            finally
            {
                // In finally, so the screen is redrawn and the cursor restored even if adding the
                // row throws.
                form.AfterRowEdit(index, fieldNo);
            }
        }

        #endregion

        #region 行の複写・貼付け

        /// <summary>
        /// 選んでいる行 (明細に表示する列とその属性) を複写します。
        /// </summary>
        public virtual void EditCopy(DataManager D, FormMDIBase mdi_)
        {
            FormMDIBase form = mdi_ ?? this;
            DataRow row = form.GetActiveRow();
            if (row == null || row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
            {
                return;
            }
            // LeaveCell runs before the row is read, as the other operations do before they change
            // a row.
            form.LeaveCell();
            RowClipboard clipboard = new RowClipboard();
            clipboard.TableName = row.Table.TableName;
            foreach (string column in form.DataColumnsOf(row.Table))
            {
                clipboard.Values[column] = row[column];
                // Attribute columns are named ATTRIBUTE_PREFIX plus the column name, and they
                // travel with their value.
                string attribute = FieldBinding.ATTRIBUTE_PREFIX + column;
                if (row.Table.Columns.Contains(attribute))
                {
                    clipboard.Values[attribute] = row[attribute];
                }
            }
            _Clipboard = clipboard;
            // The data is unchanged, so no redraw is needed; only StateChange runs.
            form.StateChange();
        }

        /// <summary>
        /// 複写した行の値を選んでいる行に貼り付けます (同じ表のときだけ)。書き終えてから1回計算します。
        /// </summary>
        public virtual void EditPaste(DataManager D, FormMDIBase mdi_)
        {
            FormMDIBase form = mdi_ ?? this;
            DataRow row = form.GetActiveRow();
            RowClipboard clipboard = _Clipboard;
            if (D == null || D.IsReadOnly || row == null || clipboard == null || clipboard.TableName != row.Table.TableName
                || row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
            {
                return;
            }
            form.LeaveCell();
            int index = form.GetActiveRowIndex();
            string fieldNo = form.GetActiveFldNo();
            bool invoke = D.InvokeEvent;
            try
            {
                D.InvokeEvent = false;
                foreach (KeyValuePair<string, object> value in clipboard.Values)
                {
                    // Keys with no matching column in the target row's table are skipped rather
                    // than written.
                    if (row.Table.Columns.Contains(value.Key))
                    {
                        row[value.Key] = value.Value;
                    }
                }
            }
            finally
            {
                D.InvokeEvent = invoke;
            }
            try
            {
                // Runs one calculation for all pasted values. If it throws, AfterRowEdit still
                // runs and the exception continues to the caller.
                D.ForcedInvokeCalculate(form.IsId);
            }
            finally
            {
                form.AfterRowEdit(index, fieldNo);
            }
        }

        #endregion

        #region 行の削除

        /// <summary>
        /// 選んでいる行を削除します (DataManager.DBRowEdit の行消去)。
        /// </summary>
        public virtual void EditDelete(DataManager D, FormMDIBase mdi_)
        {
            FormMDIBase form = mdi_ ?? this;
            DataRow row = form.GetActiveRow();
            if (D == null || D.IsReadOnly || row == null || row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
            {
                return;
            }
            form.LeaveCell();
            int index = form.GetActiveRowIndex();
            try
            {
                D.DBRowEdit(row, DBEditType.行消去);
            }
            finally
            {
                // Runs even if the delete throws, so the screen is always redrawn.
                this.AfterDeleteRow(D, form, index);
            }
        }

        /// <summary>
        /// 行を削除した後に、明細を読み直して、同じ位置 (最後の行を消したなら新しい最後の行) の同じ項目へ移ります。
        /// </summary>
        protected void AfterDeleteRow(DataManager D, FormMDIBase mdi_, int index_)
        {
            FormMDIBase form = mdi_ ?? this;
            // The field number is read after the delete, from whatever cell is active at that
            // point.
            form.AfterRowEdit(index_, form.GetActiveFldNo());
        }

        /// <summary>
        /// 行の操作の後に、明細を読み直して、行 index_ の fieldNo_ (なければ最初の入力できるセル) へ移ります。
        /// </summary>
        private void AfterRowEdit(int index_, string fieldNo_)
        {
            // Taken before the redraw; this same object is then used to place the cursor.
            Rows rows = this._ActiveRows;
            this.DBReDraw();
            this.ReDraw();
            if (rows != null && rows.RowCount > 0)
            {
                // The index is clamped to the rows that remain. After deleting the last of 5 rows
                // (index 4), the index becomes 3, the new last row.
                int index = Math.Max(0, Math.Min(index_, rows.RowCount - 1));
                // Falls back to the first editable cell when FindCell finds no cell for this field
                // number.
                if (rows.FindCell(fieldNo_) != null)
                {
                    rows.MoveFieldNo(fieldNo_, index);
                }
                else
                {
                    rows.MoveFirstEditable(index, true);
                }
            }
            this.StateChange();
        }

        #endregion

        #region 行メニュー

        /// <summary>
        /// 明細の右クリックのメニュー (行挿入・行複写・行貼付・行削除)
        /// </summary>
        private ContextMenuStrip RowMenu()
        {
            // The menu is built once per form and then reused.
            if (this._RowMenu != null)
            {
                return this._RowMenu;
            }
            ContextMenuStrip menu = new ContextMenuStrip();
            ToolStripMenuItem insert = new ToolStripMenuItem("行挿入");
            ToolStripMenuItem copy = new ToolStripMenuItem("行複写");
            ToolStripMenuItem paste = new ToolStripMenuItem("行貼付");
            ToolStripMenuItem delete = new ToolStripMenuItem("行削除");
            // The conversion to Action<DataManager, FormMDIBase> picks the two-parameter
            // EditInsert, so this menu item never deletes a row first.
            insert.Click += delegate { this.RunRowMenu(this.EditInsert); };
            copy.Click += delegate { this.RunRowMenu(this.EditCopy); };
            paste.Click += delegate { this.RunRowMenu(this.EditPaste); };
            delete.Click += delegate { this.RunRowMenu(this.EditDelete); };
            menu.Items.AddRange(new ToolStripItem[] { insert, copy, paste, delete });
            menu.Opening += delegate(object sender, System.ComponentModel.CancelEventArgs e)
            {
                RowEditState state = this.ChangeRowEditState();
                insert.Enabled = state.IsTop;
                copy.Enabled = state.IsCopy;
                paste.Enabled = state.IsPaste;
                delete.Enabled = state.IsDelete;
                // The menu does not open at all when no item would be enabled.
                e.Cancel = !(state.IsTop || state.IsCopy || state.IsPaste || state.IsDelete);
            };
            this._RowMenu = menu;
            return menu;
        }

        /// <summary>
        /// 行メニューの操作を実行します (計算の失敗で画面を落とさない)。
        /// </summary>
        private void RunRowMenu(Action<DataManager, FormMDIBase> operation_)
        {
            try
            {
                operation_(this._D, this);
            }
            catch (Exception ex)
            {
                // The exception is only traced, so a failed row operation leaves the form open
                // without showing any message.
                System.Diagnostics.Trace.WriteLine(ex);
            }
        }

        #endregion
    }
}
