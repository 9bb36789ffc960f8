/*
 * Builds a generic input form at run time from the tables in the given DataManager's DataSet. The
 * constructor threads a running y position and a running right edge through two helpers. MakeItems
 * lays out label and text box pairs for the columns of single-row tables. MakeList adds a caption
 * and one RowList for each detail table "<id>1" to "<id>9" that exists. The client area is then
 * sized from the final y and right edge. MakeList stores each list and its table at the same index
 * of two parallel lists, and DBReDraw walks those lists to reload the rows before calling the base
 * redraw.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Hand.Fendevio.Lambda.Controls;

namespace Hand.Fendevio.Lambda
{
    /// <summary>
    /// 専用の画面を持たない帳票IDの入力画面。
    /// 1行の表 "&lt;ID&gt;" の列 T_… を見出し付きの laTextBox (項目 "&lt;ID&gt;_T_…"、入力の可否は属性列 A_T_…) で、
    /// 表 "&lt;ID&gt;1"・"&lt;ID&gt;2"… をそれぞれ1列1セルの明細の一覧 (項目番号 "&lt;ID&gt;_D_&lt;n&gt;_&lt;列&gt;") で表示・入力させます。
    /// 行の追加・挿入・削除は基底 (FormMDIBase) の動きです。
    /// </summary>
    public class FormPlainInput : FormMDIBase
    {
        #region 定数

        /// <summary>
        /// Layout constants in pixels. One item slot is LABEL_WIDTH + BOX_WIDTH + 2 * MARGIN = 316
        /// wide, and ITEMS_PER_LINE slots share one LINE_HEIGHT row.
        /// </summary>
        private const int MARGIN = 8;
        private const int LABEL_WIDTH = 150;
        private const int BOX_WIDTH = 150;
        private const int LINE_HEIGHT = 24;
        private const int ITEMS_PER_LINE = 2;
        private const int CELL_HEIGHT = 20;
        /// <summary>
        /// Number of detail rows a list is sized to show before it scrolls.
        /// </summary>
        private const int VISIBLE_ROWS = 8;
        /// <summary>
        /// Upper bound of the detail table numbers probed, so only "&lt;id&gt;1" to "&lt;id&gt;9"
        /// are considered.
        /// </summary>
        private const int MAX_TABLES = 9;

        #endregion

        #region フィールド

        /// <summary>
        /// Filled by MakeList in step with _Tables, so _Lists[i] shows the rows of _Tables[i].
        /// </summary>
        private readonly List<RowList> _Lists = new List<RowList>();
        private readonly List<DataTable> _Tables = new List<DataTable>();

        #endregion

        #region コンストラクタ

        public FormPlainInput()
        {
        }

        /// <summary>
        /// 帳票 id_ の項目と明細の表から画面を作ります。
        /// </summary>
        /// <param name="D_">申告書データ</param>
        /// <param name="id_">帳票ID ("S010F2" など)</param>
        /// <param name="itemTables_">先に並べる、ほかの1行の表 (基本情報の画面の表 "X" など)。その列名が項目キーです。</param>
        public FormPlainInput(DataManager D_, string id_, params string[] itemTables_)
        {
            this.D = D_;
            this.IsId = id_;
            this.Name = id_;
            this.Text = id_;
            // Layout is suspended while all controls are added, then resumed once and performed a
            // single time at the end.
            this.SuspendLayout();
            int y = MARGIN;
            int right = 0;
            // When D_ or its DataSet is null, no controls are added and the form only gets the
            // minimum size of 400 x 200.
            DataSet data = D_ != null ? D_.T : null;
            if (data != null)
            {
                foreach (string itemTable in itemTables_)
                {
                    // A name in itemTables_ with no matching table yields null here, and MakeItems
                    // returns y unchanged, so that table is simply skipped.
                    y = this.MakeItems(data.Tables[itemTable], null, y, ref right);
                }
                y = this.MakeItems(data.Tables[id_], id_, y, ref right);
                // Every number from 1 to MAX_TABLES is probed, so a gap does not stop the loop;
                // "<id>1" and "<id>3" both get lists even when "<id>2" is missing.
                for (int n = 1; n <= MAX_TABLES; n++)
                {
                    DataTable table = data.Tables[id_ + n.ToString()];
                    if (table != null)
                    {
                        y = this.MakeList(table, id_, n, y, ref right);
                    }
                }
            }
            // The width is clamped to 400..1000 and the height to 200..700. For example, right =
            // 640 and y = 850 give a client size of 648 x 700.
            this.ClientSize = new Size(Math.Min(Math.Max(right + MARGIN, 400), 1000), Math.Min(Math.Max(y, 200), 700));
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region 画面の組立て

        /// <summary>
        /// 単独の項目 (列 T_…) の見出しとテキストボックスを並べます。
        /// id_ が null のときは、属性列 A_… を除く全ての列を、列名を項目キーとして並べます。
        /// </summary>
        private int MakeItems(DataTable table_, string id_, int y_, ref int right_)
        {
            if (table_ == null)
            {
                return y_;
            }
            int count = 0;
            foreach (DataColumn column in table_.Columns)
            {
                // For extra tables (id_ null), every column is shown except attribute columns
                // "A_..." and "VIEWIDX". For the form's own table, only the columns starting with
                // "T_" are shown.
                if (id_ == null ? column.ColumnName.StartsWith("A_", StringComparison.Ordinal) || column.ColumnName == "VIEWIDX" : !column.ColumnName.StartsWith("T_", StringComparison.Ordinal))
                {
                    continue;
                }
                // The key is the column name for extra tables and "<id>_<column>" for the form
                // table. For example, "S010F2" and "T_a" give "S010F2_T_a", the same form that
                // FieldItem splits back into table and column.
                string key = id_ == null ? column.ColumnName : id_ + "_" + column.ColumnName;
                // Items fill two columns left to right. Count 3 gives x = 8 + 1 * 316 = 324 and y
                // = y_ + 1 * 24, the second slot of the second line.
                int x = MARGIN + (count % ITEMS_PER_LINE) * (LABEL_WIDTH + BOX_WIDTH + MARGIN * 2);
                int y = y_ + (count / ITEMS_PER_LINE) * LINE_HEIGHT;
                Label label = new Label();
                label.Text = key;
                label.Location = new Point(x, y + 3);
                label.Size = new Size(LABEL_WIDTH, CELL_HEIGHT);
                // Each index is read before its control is added, so the label and its box get
                // consecutive tab indexes in the order they are created.
                label.TabIndex = this.Controls.Count;
                laTextBox box = new laTextBox();
                box.Name = "item_" + column.ColumnName;
                box.DataItem = key;
                box.Location = new Point(x + LABEL_WIDTH, y);
                box.Size = new Size(BOX_WIDTH, CELL_HEIGHT);
                box.TabIndex = this.Controls.Count + 1;
                this.Controls.Add(label);
                this.Controls.Add(box);
                // right_ only grows and records the right edge of the widest control placed so
                // far, for the final width.
                right_ = Math.Max(right_, box.Right);
                count++;
            }
            if (count == 0)
            {
                return y_;
            }
            // The line count is rounded up. Three items take (3 + 1) / 2 = 2 lines, so the next
            // block starts at y_ + 48 + 8. With no items, y_ is returned with no margin added.
            return y_ + ((count + ITEMS_PER_LINE - 1) / ITEMS_PER_LINE) * LINE_HEIGHT + MARGIN;
        }

        /// <summary>
        /// 明細の表 n の一覧 (1列1セル、見出しは列名) を置きます。
        /// </summary>
        private int MakeList(DataTable table_, string id_, int n_, int y_, ref int right_)
        {
            Label caption = new Label();
            caption.Text = table_.TableName;
            caption.Location = new Point(MARGIN, y_);
            caption.AutoSize = true;
            caption.TabIndex = this.Controls.Count;
            this.Controls.Add(caption);

            RowList list = new RowList();
            list.Name = "rowList" + n_.ToString();
            list.BackColor = SystemColors.ControlDark;
            list.HeaderHeight = CELL_HEIGHT + 1;
            list.FooterHeight = 0;
            list.GridType = MeisaiType.Nomal;
            int x = 0;
            foreach (DataColumn column in table_.Columns)
            {
                string name = column.ColumnName;
                // The sort column and attribute columns get no cell, so only value columns appear
                // in the list.
                if (name == FieldBinding.VIEWIDX || name.StartsWith(FieldBinding.ATTRIBUTE_PREFIX, StringComparison.Ordinal))
                {
                    continue;
                }
                Type type = column.DataType;
                // Cell width is chosen by column type: 130 for string, 40 for bool, 60 for int,
                // short or byte, and 100 for anything else such as decimal.
                int width = type == typeof(string) ? 130 : (type == typeof(bool) ? 40 : (type == typeof(int) || type == typeof(short) || type == typeof(byte) ? 60 : 100));
                CellType cellType = type == typeof(bool) ? CellType.Check : CellType.Text;
                // The item number is "<id>_D_<n>_<column>". For example, id "S010F2", table 1 and
                // column "C10" give "S010F2_D_1_C10". bool columns become check cells and all
                // other columns become text cells.
                list.MeisaiCells.Add(new Cell(id_ + "_D_" + n_.ToString() + "_" + name, new Rectangle(x, 0, width, CELL_HEIGHT), cellType));
                list.HeaderFixedCells.Add(new FixedCell(name, new Rectangle(x, 0, width, CELL_HEIGHT)));
                x += width;
            }
            // The list size is derived from one row's band size after all cells are added. It is
            // the band width plus the vertical scroll bar plus 2, by header height plus
            // VISIBLE_ROWS bands plus the horizontal scroll bar.
            Size band = list.meisai.GetRowSizeEx();
            // The list is placed just under its caption, using the caption's preferred height plus
            // 2 pixels.
            list.Location = new Point(MARGIN, y_ + caption.PreferredHeight + 2);
            list.Size = new Size(band.Width + SystemInformation.VerticalScrollBarWidth + 2,
                list.HeaderHeight + band.Height * VISIBLE_ROWS + SystemInformation.HorizontalScrollBarHeight);
            list.TabIndex = this.Controls.Count;
            this.Controls.Add(list);
            this._Lists.Add(list);
            this._Tables.Add(table_);
            right_ = Math.Max(right_, list.Right);
            // The next block starts 2 * MARGIN = 16 pixels below the list.
            return list.Bottom + MARGIN * 2;
        }

        #endregion

        #region 表示

        /// <summary>
        /// 明細の行を表から選び直します (VIEWIDX の順)。
        /// </summary>
        public override void DBReDraw()
        {
            for (int i = 0; i < this._Lists.Count; i++)
            {
                DataTable table = this._Tables[i];
                // An empty filter selects every row of the table, including rows whose state is
                // deleted. The rows are ordered by VIEWIDX when that column exists; otherwise the
                // empty sort keeps the table's own order.
                this._Lists[i].DataRows = table.Select(string.Empty, table.Columns.Contains(FieldBinding.VIEWIDX) ? FieldBinding.VIEWIDX : string.Empty);
            }
            base.DBReDraw();
        }

        #endregion
    }
}
