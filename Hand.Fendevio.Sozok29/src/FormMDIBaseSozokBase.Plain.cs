/*
 * Builds input screens at run time from table schemas. Each Add method places controls at
 * _PlainTop, moves it down past them and widens _PlainRight, and UpdatePlainSize keeps the client
 * area between 400×200 and 1000×700. Record and list pieces are RowList grids registered as
 * PlainList entries, each with a table name and a where delegate. DBReDraw re-selects every grid's
 * rows through its delegate, so a new IsKey or IsCode shows on the next redraw. KeyValuesOf reads
 * the "column=integer" parts of a condition; they hide those columns and fill them into new rows.
 * Record grids refuse added and edited rows, and heir combo cells are remembered so their items
 * can be rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Controls;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 専用の画面のない入力画面の組立て (FormPlainInput の並べ方に、行の絞り込みを加えたもの)。
    /// 画面は上から順に、見出し (AddPlainCaption)、1行の表の項目 T_… (AddPlainItems)、
    /// キーの1行の記録 (AddPlainRecord。列を折り返して並べる)、明細の一覧 (AddPlainList。1行1帯) を並べます。
    /// 記録・明細は条件 (where。{0} は IsKey、{1} は IsCode) に合う行だけを表示し、
    /// 明細に足した行には条件の "列=数" の値を入れます。記録の行は足したり消したりしません。
    /// </summary>
    public partial class FormMDIBaseSozokBase
    {
        #region 定数

        private const int PLAIN_MARGIN = 8;
        private const int PLAIN_CELL_HEIGHT = 20;
        private const int PLAIN_ITEM_LABEL_WIDTH = 150;
        private const int PLAIN_ITEM_BOX_WIDTH = 150;
        /// <summary>
        /// AddPlainItems places two label-and-box pairs per line; records place four pairs per
        /// line.
        /// </summary>
        private const int PLAIN_ITEMS_PER_LINE = 2;
        private const int PLAIN_RECORD_LABEL_WIDTH = 70;
        private const int PLAIN_RECORD_BOX_WIDTH = 130;
        private const int PLAIN_RECORDS_PER_LINE = 4;
        private const string PLAIN_VIEWIDX = "VIEWIDX";
        /// <summary>
        /// Columns starting with "A_" are left out of the default column set, along with VIEWIDX
        /// and key columns.
        /// </summary>
        private const string PLAIN_ATTRIBUTE_PREFIX = "A_";

        #endregion

        #region 絞り込んだ一覧

        /// <summary>
        /// 画面に並べた記録・明細の一覧と、その行の条件
        /// </summary>
        protected class PlainList
        {
            private readonly string _TableName;
            /// <summary>
            /// Kept as a delegate so the condition is rebuilt from the current key every time Where
            /// is read.
            /// </summary>
            private readonly Func<string> _Where;
            private readonly string _Sort;
            private readonly bool _IsRecord;
            private readonly RowList _List;

            internal PlainList(string tableName_, Func<string> where_, string sort_, bool isRecord_, RowList list_)
            {
                this._TableName = tableName_;
                this._Where = where_;
                this._Sort = sort_ ?? string.Empty;
                this._IsRecord = isRecord_;
                this._List = list_;
                // Lists start able to add rows and records do not; callers may change this
                // afterwards.
                this.CanAdd = !isRecord_;
            }

            /// <summary>
            /// 表名
            /// </summary>
            public string TableName
            {
                get { return this._TableName; }
            }

            /// <summary>
            /// 表示する行の条件 (今のキーで作る)
            /// </summary>
            public string Where
            {
                // A null delegate and a null result both give an empty string, which
                // DataTable.Select treats as no filter.
                get { return this._Where != null ? this._Where() ?? string.Empty : string.Empty; }
            }

            /// <summary>
            /// 並び順
            /// </summary>
            public string Sort
            {
                get { return this._Sort; }
            }

            /// <summary>
            /// キーの1行の記録か (行の追加・挿入・削除をしない)
            /// </summary>
            public bool IsRecord
            {
                get { return this._IsRecord; }
            }

            /// <summary>
            /// 最後の行の先で行を足せるか (明細は true、記録は false)
            /// </summary>
            public bool CanAdd { get; set; }

            /// <summary>
            /// 行を足す処理 (null なら基底の RowAdd: 空の行を最後に足して条件の値を入れる)
            /// </summary>
            public Action Adder { get; set; }

            /// <summary>
            /// 一覧
            /// </summary>
            public RowList List
            {
                get { return this._List; }
            }
        }

        #endregion

        #region フィールド

        /// <summary>
        /// Kept in the order added; FindPlainList returns the first match, so two grids on one
        /// table resolve to the earlier one.
        /// </summary>
        private readonly List<PlainList> _PlainLists = new List<PlainList>();
        /// <summary>
        /// Cells made into heir choices, whose items RefreshHeirItems replaces.
        /// </summary>
        private readonly List<Cell> _HeirCells = new List<Cell>();
        private int _PlainTop = PLAIN_MARGIN;
        private int _PlainRight;
        /// <summary>
        /// Read when a list is created, so a later change does not resize lists already placed.
        /// </summary>
        private int _PlainVisibleRows = 8;

        #endregion

        #region プロパティ

        /// <summary>
        /// 並べた記録・明細の一覧
        /// </summary>
        protected IList<PlainList> PlainLists
        {
            get { return this._PlainLists.AsReadOnly(); }
        }

        /// <summary>
        /// 次に並べる明細の一覧に見せる行の数
        /// </summary>
        protected int PlainVisibleRows
        {
            get { return this._PlainVisibleRows; }
            // Clamped to at least 1, so 0 or -3 becomes 1.
            set { this._PlainVisibleRows = Math.Max(1, value); }
        }

        #endregion

        #region 画面の組立て

        /// <summary>
        /// 見出しの文字を1行置きます。
        /// </summary>
        protected Label AddPlainCaption(string text_)
        {
            Label label = new Label();
            label.AutoSize = true;
            label.Text = text_ ?? string.Empty;
            label.Location = new Point(PLAIN_MARGIN, this._PlainTop);
            // Taking Controls.Count before Add gives controls tab order in the order they are
            // added.
            label.TabIndex = this.Controls.Count;
            this.Controls.Add(label);
            // Moves down by the label height, at least 20, plus 2.
            this._PlainTop += Math.Max(label.PreferredHeight, PLAIN_CELL_HEIGHT) + 2;
            this.UpdatePlainSize(label.Right);
            return label;
        }

        /// <summary>
        /// 1行の表 tableName_ の項目 (列 T_…、キー "&lt;表名&gt;_T_…") を見出し付きのテキストボックスで並べます。
        /// columns_ を渡したときは、その列 ("T_1_1_5" など) だけを並べます。
        /// </summary>
        protected void AddPlainItems(string tableName_, params string[] columns_)
        {
            DataTable table = this.PlainTable(tableName_);
            if (table == null)
            {
                return;
            }
            int count = 0;
            foreach (DataColumn column in table.Columns)
            {
                // Skips columns not starting with "T_" and, when columns_ is given, columns not in
                // it; placement follows the table's column order, not columns_.
                if (!column.ColumnName.StartsWith("T_", StringComparison.Ordinal)
                    || (columns_ != null && columns_.Length > 0 && Array.IndexOf(columns_, column.ColumnName) < 0))
                {
                    continue;
                }
                // Each pair is 150+150+16 = 316 wide, so count 0 sits at x 8, count 1 at x 324,
                // and count 2 starts the next 24-pixel line at x 8.
                int x = PLAIN_MARGIN + (count % PLAIN_ITEMS_PER_LINE) * (PLAIN_ITEM_LABEL_WIDTH + PLAIN_ITEM_BOX_WIDTH + PLAIN_MARGIN * 2);
                int y = this._PlainTop + (count / PLAIN_ITEMS_PER_LINE) * (PLAIN_CELL_HEIGHT + 4);
                Label label = new Label();
                // The label shows the same "<table>_<column>" text that the box uses as its data
                // item.
                label.Text = tableName_ + "_" + column.ColumnName;
                label.Location = new Point(x, y + 3);
                label.Size = new Size(PLAIN_ITEM_LABEL_WIDTH, PLAIN_CELL_HEIGHT);
                label.TabIndex = this.Controls.Count;
                laTextBox box = new laTextBox();
                box.Name = "item_" + tableName_ + "_" + column.ColumnName;
                box.DataItem = tableName_ + "_" + column.ColumnName;
                box.Location = new Point(x + PLAIN_ITEM_LABEL_WIDTH, y);
                box.Size = new Size(PLAIN_ITEM_BOX_WIDTH, PLAIN_CELL_HEIGHT);
                box.TabIndex = this.Controls.Count + 1;
                this.Controls.Add(label);
                this.Controls.Add(box);
                this.UpdatePlainSize(box.Right);
                count++;
            }
            if (count > 0)
            {
                // The line count is rounded up: 3 items make 2 lines, so _PlainTop grows by 2×24+8
                // = 56.
                this._PlainTop += ((count + PLAIN_ITEMS_PER_LINE - 1) / PLAIN_ITEMS_PER_LINE) * (PLAIN_CELL_HEIGHT + 4) + PLAIN_MARGIN;
                // Widths were recorded as each box was added, so this call only applies the new
                // height.
                this.UpdatePlainSize(0);
            }
        }

        /// <summary>
        /// 表 tableName_ の、条件 where_ ({0} は IsKey、{1} は IsCode) に合う1行の記録を、列を折り返して並べます。
        /// 条件の列は表示しません。表がなければ null。
        /// </summary>
        protected PlainList AddPlainRecord(string tableName_, string where_)
        {
            // KeyWhere turns the format into a delegate that reads the key at call time.
            return this.AddPlainRecord(tableName_, this.KeyWhere(where_));
        }

        /// <summary>
        /// 表 tableName_ の、条件 where_ に合う1行の記録を、列を折り返して並べます。表がなければ null。
        /// </summary>
        protected PlainList AddPlainRecord(string tableName_, Func<string> where_)
        {
            DataTable table = this.PlainTable(tableName_);
            if (table == null)
            {
                return null;
            }
            RowList list = this.NewPlainRowList(tableName_);
            int i = 0;
            // Key columns named in the condition are hidden, since every shown row already has
            // those values.
            foreach (string column in this.PlainColumns(table, where_, null))
            {
                // Each label-and-box pair is 200 wide; the sixth column (i = 5) lands at x 200 on
                // the second 20-pixel line.
                int x = (i % PLAIN_RECORDS_PER_LINE) * (PLAIN_RECORD_LABEL_WIDTH + PLAIN_RECORD_BOX_WIDTH);
                int y = (i / PLAIN_RECORDS_PER_LINE) * PLAIN_CELL_HEIGHT;
                list.MeisaiFixedCells.Add(new FixedCell(column, new Rectangle(x, y, PLAIN_RECORD_LABEL_WIDTH, PLAIN_CELL_HEIGHT)));
                list.MeisaiCells.Add(new Cell(PlainFieldNo(tableName_, column), new Rectangle(x + PLAIN_RECORD_LABEL_WIDTH, y, PLAIN_RECORD_BOX_WIDTH, PLAIN_CELL_HEIGHT), PlainCellType(table.Columns[column])));
                i++;
            }
            // Records have no header, because each value already has its own label inside the
            // band.
            list.HeaderHeight = 0;
            Size band = list.meisai.GetRowSizeEx();
            // The grid is sized to one band plus 4 pixels, since a record shows a single row.
            list.Size = new Size(band.Width + 4, band.Height + 4);
            return this.AddPlainRowList(new PlainList(tableName_, where_, string.Empty, true, list));
        }

        /// <summary>
        /// 表 tableName_ の、条件 where_ ({0} は IsKey、{1} は IsCode) に合う行を、並び順 sort_ で1行1帯の一覧にします。
        /// columns_ を省くと、VIEWIDX・属性・条件の列のほかの全ての列を表示します。表がなければ null。
        /// </summary>
        protected PlainList AddPlainList(string tableName_, string where_, string sort_, params string[] columns_)
        {
            return this.AddPlainList(tableName_, this.KeyWhere(where_), sort_, columns_);
        }

        /// <summary>
        /// 表 tableName_ の、条件 where_ に合う行を、並び順 sort_ で1行1帯の一覧にします。表がなければ null。
        /// </summary>
        protected PlainList AddPlainList(string tableName_, Func<string> where_, string sort_, params string[] columns_)
        {
            DataTable table = this.PlainTable(tableName_);
            if (table == null)
            {
                return null;
            }
            RowList list = this.NewPlainRowList(tableName_);
            int x = 0;
            foreach (string column in this.PlainColumns(table, where_, columns_))
            {
                // Width follows the column type: text 130, bool or byte 40, int or short 60,
                // anything else 100.
                int width = PlainColumnWidth(table.Columns[column].DataType);
                list.MeisaiCells.Add(new Cell(PlainFieldNo(tableName_, column), new Rectangle(x, 0, width, PLAIN_CELL_HEIGHT), PlainCellType(table.Columns[column])));
                list.HeaderFixedCells.Add(new FixedCell(column, new Rectangle(x, 0, width, PLAIN_CELL_HEIGHT)));
                x += width;
            }
            list.HeaderHeight = PLAIN_CELL_HEIGHT + 1;
            Size band = list.meisai.GetRowSizeEx();
            // Width adds room for a vertical scrollbar, and height fits PlainVisibleRows bands;
            // with a 20-high band, 8 rows and the 21 header, that is 181 plus the horizontal
            // scrollbar.
            list.Size = new Size(band.Width + SystemInformation.VerticalScrollBarWidth + 2,
                list.HeaderHeight + band.Height * this._PlainVisibleRows + SystemInformation.HorizontalScrollBarHeight);
            // An empty sort falls back to VIEWIDX when the table has that column.
            string sort = string.IsNullOrEmpty(sort_) && table.Columns.Contains(PLAIN_VIEWIDX) ? PLAIN_VIEWIDX : sort_;
            return this.AddPlainRowList(new PlainList(tableName_, where_, sort, false, list));
        }

        private RowList NewPlainRowList(string tableName_)
        {
            // Each grid gets a caption with its table name above it, and _PlainTop moves past the
            // caption.
            Label caption = new Label();
            caption.AutoSize = true;
            caption.Text = tableName_;
            caption.Location = new Point(PLAIN_MARGIN, this._PlainTop);
            caption.TabIndex = this.Controls.Count;
            this.Controls.Add(caption);
            this._PlainTop += caption.PreferredHeight + 2;

            RowList list = new RowList();
            // The count in the name keeps grids on the same table apart, giving for example
            // rowList_X_0 and rowList_X_1.
            list.Name = "rowList_" + tableName_ + "_" + this._PlainLists.Count.ToString(CultureInfo.InvariantCulture);
            list.BackColor = SystemColors.ControlDark;
            list.FooterHeight = 0;
            list.GridType = MeisaiType.Nomal;
            return list;
        }

        private PlainList AddPlainRowList(PlainList spec_)
        {
            RowList list = spec_.List;
            list.Location = new Point(PLAIN_MARGIN, this._PlainTop);
            list.TabIndex = this.Controls.Count;
            this.Controls.Add(list);
            // The grid is registered before _PlainTop moves, so the next piece starts 16 pixels
            // below its bottom.
            this._PlainLists.Add(spec_);
            this._PlainTop = list.Bottom + PLAIN_MARGIN * 2;
            this.UpdatePlainSize(list.Right);
            return spec_;
        }

        private void UpdatePlainSize(int right_)
        {
            this._PlainRight = Math.Max(this._PlainRight, right_);
            // Right and bottom are clamped: a right edge of 1200 gives width 1000, and a top of
            // 150 gives height 200.
            this.ClientSize = new Size(Math.Min(Math.Max(this._PlainRight + PLAIN_MARGIN, 400), 1000), Math.Min(Math.Max(this._PlainTop, 200), 700));
        }

        /// <summary>
        /// 表示する列 (columns_ があればそのうち表にある列。なければ VIEWIDX・属性・条件の列のほかの全ての列)
        /// </summary>
        private List<string> PlainColumns(DataTable table_, Func<string> where_, string[] columns_)
        {
            List<string> columns = new List<string>();
            // Named columns keep the given order; names missing from the table are dropped and key
            // columns are not removed.
            if (columns_ != null && columns_.Length > 0)
            {
                foreach (string name in columns_)
                {
                    if (table_.Columns.Contains(name))
                    {
                        columns.Add(name);
                    }
                }
                return columns;
            }
            // The condition is evaluated now, so the hidden columns are those the condition names
            // for the current key.
            Dictionary<string, int> keys = KeyValuesOf(where_ != null ? where_() : string.Empty);
            foreach (DataColumn column in table_.Columns)
            {
                string name = column.ColumnName;
                if (name == PLAIN_VIEWIDX || name.StartsWith(PLAIN_ATTRIBUTE_PREFIX, StringComparison.Ordinal) || keys.ContainsKey(name))
                {
                    continue;
                }
                columns.Add(name);
            }
            return columns;
        }

        private DataTable PlainTable(string tableName_)
        {
            // Null when either link of the chain is null or the name is not in the table
            // collection.
            return this.D != null && this.D.T != null ? this.D.T.Tables[tableName_] : null;
        }

        /// <summary>
        /// 表 "&lt;ID&gt;&lt;n&gt;" の列の項目番号 "&lt;ID&gt;_D_&lt;n&gt;_&lt;列&gt;" (n は表名の最後の1文字)
        /// </summary>
        protected static string PlainFieldNo(string tableName_, string column_)
        {
            // "S010F2" with column "C5" gives "S010F_D_2_C5"; an empty table name makes Substring
            // throw ArgumentOutOfRangeException.
            return tableName_.Substring(0, tableName_.Length - 1) + "_D_" + tableName_.Substring(tableName_.Length - 1) + "_" + column_;
        }

        private static CellType PlainCellType(DataColumn column_)
        {
            return column_.DataType == typeof(bool) ? CellType.Check : CellType.Text;
        }

        private static int PlainColumnWidth(Type type_)
        {
            if (type_ == typeof(string))
            {
                return 130;
            }
            if (type_ == typeof(bool) || type_ == typeof(byte))
            {
                return 40;
            }
            if (type_ == typeof(int) || type_ == typeof(short))
            {
                return 60;
            }
            return 100;
        }

        #endregion

        #region 条件

        /// <summary>
        /// 条件の書式 ({0} は IsKey、{1} は IsCode) から、今のキーの条件を作る処理
        /// </summary>
        protected Func<string> KeyWhere(string where_)
        {
            string format = where_ ?? string.Empty;
            // The format is captured once and IsKey and IsCode are read on each call; "C2={0} AND
            // C3={1}" with key 3 and code 1 gives "C2=3 AND C3=1".
            return delegate { return string.Format(CultureInfo.InvariantCulture, format, this.IsKey, this.IsCode); };
        }

        /// <summary>
        /// 条件 "C2=3 AND C3=1" の "列=整数" の組
        /// </summary>
        protected static Dictionary<string, int> KeyValuesOf(string where_)
        {
            Dictionary<string, int> keys = new Dictionary<string, int>();
            if (string.IsNullOrEmpty(where_))
            {
                return keys;
            }
            // Splits on AND in any case; parts that are not "column=integer", such as "C3<>0", are
            // ignored, so "C2=3 AND C3<>0" gives only C2 = 3. A repeated column keeps its last
            // value.
            foreach (string part in Regex.Split(where_, @"\s+AND\s+", RegexOptions.IgnoreCase))
            {
                // Allows surrounding parentheses and a minus sign, as in "(C4=-1)".
                Match m = Regex.Match(part, @"^\s*\(?\s*([A-Za-z_][A-Za-z0-9_]*)\s*=\s*(-?\d+)\s*\)?\s*$");
                int value;
                // TryParse rejects numbers outside the int range, so such parts are skipped.
                if (m.Success && int.TryParse(m.Groups[2].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                {
                    keys[m.Groups[1].Value] = value;
                }
            }
            return keys;
        }

        /// <summary>
        /// 表の行を表示している一覧 (なければ null)
        /// </summary>
        protected PlainList FindPlainList(string tableName_)
        {
            foreach (PlainList spec in this._PlainLists)
            {
                if (spec.TableName == tableName_)
                {
                    return spec;
                }
            }
            return null;
        }

        /// <summary>
        /// 記録の行がなければ、条件の "列=整数" の値で作ります (計算はしません)。あればその行を返します。
        /// </summary>
        protected DataRow EnsurePlainRecord(PlainList spec_)
        {
            DataTable table = spec_ != null ? this.PlainTable(spec_.TableName) : null;
            if (table == null)
            {
                return null;
            }
            string where = spec_.Where;
            // When several rows match, the first one returned by Select is used.
            DataRow[] rows = table.Select(where);
            if (rows.Length > 0)
            {
                return rows[0];
            }
            Dictionary<string, int> keys = KeyValuesOf(where);
            // Without any "column=integer" part there are no values to key a new row, so null is
            // returned; a read-only data set also returns null.
            if (keys.Count == 0 || this.D.IsReadOnly)
            {
                return null;
            }
            // InvokeEvent is saved, turned off while the row is made, and restored in finally even
            // on failure.
            bool invokeEvent = this.D.InvokeEvent;
            try
            {
                this.D.InvokeEvent = false;
                DataRow row = table.NewRow();
                SetKeyValues(row, keys);
                if (table.Columns.Contains(PLAIN_VIEWIDX))
                {
                    object max = table.Compute("MAX(" + PLAIN_VIEWIDX + ")", string.Empty);
                    // An empty table makes MAX return DBNull, so the first row gets VIEWIDX 1;
                    // otherwise it gets the maximum plus 1.
                    row[PLAIN_VIEWIDX] = (max is DBNull ? 0 : Convert.ToInt32(max, CultureInfo.InvariantCulture)) + 1;
                }
                table.Rows.Add(row);
                return row;
            }
            catch
            {
                // Any exception while building or adding the row gives null.
                return null;
            }
            finally
            {
                this.D.InvokeEvent = invokeEvent;
            }
        }

        private static void SetKeyValues(DataRow row_, Dictionary<string, int> keys_)
        {
            foreach (KeyValuePair<string, int> key in keys_)
            {
                if (row_.Table.Columns.Contains(key.Key))
                {
                    // ChangeType converts the integer to the column's own type, such as short or
                    // string; keys the table lacks are skipped.
                    row_[key.Key] = Convert.ChangeType(key.Value, row_.Table.Columns[key.Key].DataType, CultureInfo.InvariantCulture);
                }
            }
        }

        #endregion

        #region 相続人の選択肢

        /// <summary>
        /// 一覧の列 column_ を、相続人 (KSOZK11 の C1&lt;&gt;0、値は C2、表示は C11) の選択にします。
        /// </summary>
        protected void SetPlainHeirCombo(PlainList spec_, string column_)
        {
            // Each call adds its cells to _HeirCells, so every heir combo is refreshed together.
            this._HeirCells.AddRange(this.SetPlainCombo(spec_, column_, this.HeirItems()));
        }

        /// <summary>
        /// 一覧の列 column_ を、選択肢 items_ ("値=表示" または "表示") から選ぶセルにします。そのセルを返します。
        /// </summary>
        protected List<Cell> SetPlainCombo(PlainList spec_, string column_, string[] items_)
        {
            // A null list, as returned when its table is missing, changes nothing and yields an
            // empty list.
            List<Cell> cells = new List<Cell>();
            if (spec_ == null)
            {
                return cells;
            }
            foreach (Cell cell in spec_.List.MeisaiCells)
            {
                // Every cell bound to the column is changed, not only the first.
                if (cell.Column == column_)
                {
                    cell.Type = CellType.Combo;
                    cell.Items = items_;
                    cells.Add(cell);
                }
            }
            return cells;
        }

        /// <summary>
        /// 相続人の選択肢を今の相続人で作り直します。
        /// </summary>
        protected void RefreshHeirItems()
        {
            if (this._HeirCells.Count == 0)
            {
                return;
            }
            string[] items = this.HeirItems();
            foreach (Cell cell in this._HeirCells)
            {
                // All heir cells share the same item array.
                cell.Items = items;
            }
        }

        /// <summary>
        /// 相続人の選択肢 ("C2=C11"、先頭は空)
        /// </summary>
        protected string[] HeirItems()
        {
            List<string> items = new List<string>();
            // The first item, with value 0, is the blank choice.
            items.Add("0=");
            DataTable table = this.PlainTable("KSOZK11");
            if (table != null)
            {
                foreach (DataRow row in table.Select("C1<>0", "C1"))
                {
                    // A row with C2 3 gives "3=" followed by its C11 name; DBNull converts to an
                    // empty string.
                    items.Add(Convert.ToString(row["C2"], CultureInfo.InvariantCulture) + "=" + Convert.ToString(row["C11"], CultureInfo.InvariantCulture));
                }
            }
            return items.ToArray();
        }

        #endregion

        #region 表示・行の操作

        /// <summary>
        /// 記録・明細の行を今のキーで選び直します。
        /// </summary>
        public override void DBReDraw()
        {
            // Heir items are rebuilt first, so the combos match the current heirs before any rows
            // are redrawn.
            this.RefreshHeirItems();
            foreach (PlainList spec in this._PlainLists)
            {
                DataTable table = this.PlainTable(spec.TableName);
                if (table == null)
                {
                    continue;
                }
                try
                {
                    // A malformed condition makes Select throw; the error is traced and that grid
                    // shows no rows.
                    spec.List.DataRows = table.Select(spec.Where, spec.Sort);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex);
                    spec.List.DataRows = new DataRow[0];
                }
            }
            // The base redraw runs only after every grid has its new rows.
            base.DBReDraw();
        }

        /// <summary>
        /// 新しい明細の行に、その一覧の条件の "列=整数" の値を入れます。
        /// </summary>
        protected override void SetNewRowKey(DataRow row_)
        {
            // The list is found by the row's table name; tables not shown here fall back to the
            // base.
            PlainList spec = this.FindPlainList(row_.Table.TableName);
            if (spec == null)
            {
                base.SetNewRowKey(row_);
                return;
            }
            // With the condition "C2=3 AND C3=1", the new row gets C2 3 and C3 1.
            SetKeyValues(row_, KeyValuesOf(spec.Where));
        }

        /// <summary>
        /// 最後の行の先で行を足します。並べた一覧の表なら、足せる明細 (CanAdd) だけに、その Adder か基底の処理で足します。
        /// </summary>
        public override void RowAdd(int index_, string tableId_, string fieldNo_)
        {
            PlainList spec = this.FindPlainList(tableId_);
            if (spec == null)
            {
                // For a table not shown here, the base is used only when the screen has no plain
                // lists at all; otherwise the request is ignored.
                if (this._PlainLists.Count == 0)
                {
                    base.RowAdd(index_, tableId_, fieldNo_);
                }
                return;
            }
            // Record grids and read-only data get no new row.
            if (!spec.CanAdd || this.D == null || this.D.IsReadOnly)
            {
                return;
            }
            // An Adder replaces the base handling entirely.
            if (spec.Adder != null)
            {
                spec.Adder();
                return;
            }
            base.RowAdd(index_, tableId_, fieldNo_);
        }

        /// <summary>
        /// 記録の行 (行を足せない一覧の行) には、行の挿入・複写・貼付け・削除をさせません。
        /// </summary>
        protected override RowEditState ChangeRowEditStateEx()
        {
            DataRow row = this.GetActiveRow();
            if (row != null && row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
            {
                PlainList spec = this.FindPlainList(row.Table.TableName);
                if (spec != null && !spec.CanAdd)
                {
                    // A default-constructed state is returned in place of the base result whenever
                    // the active row belongs to a grid that cannot add rows.
                    return new RowEditState();
                }
            }
            return base.ChangeRowEditStateEx();
        }

        #endregion
    }
}
