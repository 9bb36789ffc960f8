/*
 * Builds the grid that lists the documents to print, one row per document, with a fixed set of
 * columns added in the constructor and only the print check column left editable. The check column
 * and the range button column use cell templates that can be switched off cell by cell. A disabled
 * check cell becomes read-only and paints a grey box. A disabled button cell only changes its
 * look, so code that handles clicks has to read EnabledCell itself. Check edits are committed as
 * soon as the cell becomes dirty, so Value already holds the new state when it is read.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Hand.Fendevio.Lambda.Print
{
    /// <summary>
    /// 印刷する帳票の一覧。1行が1帳票で、列は
    /// 0 メモ・1 帳票番号・2 帳票名・3 印刷 (チェック)・4 区分・5 prnfinal・6 範囲 (ボタン)・7 並び順・8 帳票 ID。
    /// チェックは押したときに値になります。
    /// </summary>
    public class HandDataGridView : DataGridView
    {
        public HandDataGridView()
        {
            // Rows are added only from code; users cannot add, delete or resize them, and a click
            // selects one whole row.
            this.AllowUserToAddRows = false;
            this.AllowUserToDeleteRows = false;
            this.AllowUserToResizeRows = false;
            this.RowHeadersVisible = false;
            this.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.MultiSelect = false;
            this.BackgroundColor = SystemColors.Window;
            // The ReadOnly loop below addresses columns by index, so adding or reordering columns
            // here changes which column stays editable (index 3).
            this.Columns.Add(NewTextColumn("memo", "メモ", 40));
            this.Columns.Add(NewTextColumn("no", "番号", 110));
            this.Columns.Add(NewTextColumn("title", "帳票名", 360));
            // The CellTemplate makes each new row's print cell a DataGridViewDisableCheckBoxCell,
            // and its Clone carries the enabled flag over.
            this.Columns.Add(new DataGridViewCheckBoxColumn { Name = "print", HeaderText = "印刷", Width = 44, CellTemplate = new DataGridViewDisableCheckBoxCell() });
            this.Columns.Add(NewTextColumn("kubun", "区分", 40));
            this.Columns.Add(NewTextColumn("prnfinal", "prnfinal", 40));
            this.Columns.Add(new DataGridViewButtonColumn { Name = "range", HeaderText = "範囲", Width = 60, CellTemplate = new DataGridViewDisableButtonCell() });
            this.Columns.Add(NewTextColumn("sort", "並び順", 40));
            this.Columns.Add(NewTextColumn("id", "ID", 70));
            // Index 4 is kubun and index 7 is sort; they are hidden but still hold values.
            this.Columns[4].Visible = false;
            this.Columns[7].Visible = false;
            for (int i = 0; i < this.Columns.Count; i++)
            {
                // Only index 3, the print check, stays editable; setting EnabledCell to false can
                // still lock a single print cell.
                this.Columns[i].ReadOnly = i != 3;
                // NotSortable stops header clicks from reordering the rows.
                this.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
            }
        }

        private static DataGridViewTextBoxColumn NewTextColumn(string name_, string header_, int width_)
        {
            return new DataGridViewTextBoxColumn { Name = name_, HeaderText = header_, Width = width_ };
        }

        /// <summary>
        /// チェックを押したらすぐ値にします (編集中のまま印刷されないように)。
        /// </summary>
        protected override void OnCurrentCellDirtyStateChanged(System.EventArgs e)
        {
            base.OnCurrentCellDirtyStateChanged(e);
            // Without this commit, a clicked check stays in edit mode and Value keeps the old
            // state until focus leaves the cell.
            if (this.IsCurrentCellDirty)
            {
                this.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }
    }

    /// <summary>
    /// 使えなくできるチェックのセル。使えないときは灰色で描き、押せません。
    /// </summary>
    public class DataGridViewDisableCheckBoxCell : DataGridViewCheckBoxCell
    {
        /// <summary>
        /// Starts enabled, so template clones and new rows can be used until code turns them off.
        /// </summary>
        private bool _EnabledCell = true;

        /// <summary>使えるか</summary>
        public bool EnabledCell
        {
            get { return this._EnabledCell; }
            set
            {
                this._EnabledCell = value;
                // Keeping ReadOnly in step means the base cell ignores clicks while disabled, so
                // the check cannot change.
                this.ReadOnly = !value;
            }
        }

        public override object Clone()
        {
            DataGridViewDisableCheckBoxCell cell = (DataGridViewDisableCheckBoxCell)base.Clone();
            // base.Clone does not copy fields added in this subclass, so the flag is copied here;
            // without it, cells made from the column template would come out enabled.
            cell._EnabledCell = this._EnabledCell;
            return cell;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates elementState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            if (this._EnabledCell)
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
                return;
            }
            // When disabled, only the background and border come from the base, and a 13 by 13 box
            // is drawn centred by hand; for example, a 44 by 22 cell at (0,0) puts the box at
            // (15,4).
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, DataGridViewPaintParts.Background | DataGridViewPaintParts.Border);
            Rectangle box = new Rectangle(cellBounds.X + (cellBounds.Width - 13) / 2, cellBounds.Y + (cellBounds.Height - 13) / 2, 13, 13);
            // The check shows only when value is the boxed bool true; null or any other value
            // draws unchecked.
            ControlPaint.DrawCheckBox(graphics, box, ButtonState.Inactive | (true.Equals(value) ? ButtonState.Checked : ButtonState.Normal));
        }
    }

    /// <summary>
    /// 使えなくできるボタンのセル。使えないときは灰色で描きます (押したかどうかは使う側が EnabledCell を見ます)。
    /// </summary>
    public class DataGridViewDisableButtonCell : DataGridViewButtonCell
    {
        /// <summary>
        /// Unlike the check cell, this flag does not touch ReadOnly, so clicks still reach the
        /// grid.
        /// </summary>
        private bool _EnabledCell = true;

        /// <summary>使えるか</summary>
        public bool EnabledCell
        {
            get { return this._EnabledCell; }
            set { this._EnabledCell = value; }
        }

        public override object Clone()
        {
            DataGridViewDisableButtonCell cell = (DataGridViewDisableButtonCell)base.Clone();
            // Copied for the same reason as in the check cell: base.Clone would leave the flag at
            // its default.
            cell._EnabledCell = this._EnabledCell;
            return cell;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates elementState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            if (this._EnabledCell)
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
                return;
            }
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, DataGridViewPaintParts.Background | DataGridViewPaintParts.Border);
            // When disabled, the button is drawn inactive, 2 pixels inside the cell on each side,
            // with its text centred in grey.
            Rectangle button = Rectangle.Inflate(cellBounds, -2, -2);
            ControlPaint.DrawButton(graphics, button, ButtonState.Inactive);
            TextRenderer.DrawText(graphics, System.Convert.ToString(formattedValue), cellStyle.Font, button, SystemColors.GrayText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
