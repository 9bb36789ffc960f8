/*
 * Wraps the form data DataSet and turns its table events into calls of the product's calculation
 * delegates. DBChangeEventEntry subscribes to every table currently in T, and DBChangeEventDelete
 * unsubscribes. Any column change, row add or row delete marks the data as Modified. While
 * InvokeEvent is true, such a change also runs a calculation. Calculation runs with InvokeEvent
 * switched off, so changes the calculation makes do not trigger calculation again. FieldItem reads
 * and writes one item in row 0 of its table, converting values to the column's type and creating
 * the table, column or row when it is missing.
 */
using System;
using System.Data;
using System.Globalization;

namespace Hand.Fendevio.Lambda
{
    /// <summary>
    /// 申告書データ (型付き DataSet) と、その項目の読み書き・変更時の計算を受け持ちます。
    /// 項目キー "&lt;帳票ID&gt;_T_a_b_c" は表 "&lt;帳票ID&gt;" の列 "T_a_b_c"、"X_名前" は表 "X" の列 "X_名前" で、
    /// どちらの表も1行です。項目の属性はその表の列 "A_" + 列名 (byte) に持ちます。
    /// </summary>
    public partial class DataManager
    {
        #region 計算

        /// <summary>
        /// 計算の呼出し
        /// </summary>
        public delegate void CalculateExecute(DataManager D, EventArgs eventArgs_);

        /// <summary>
        /// 申告書の項目・行が変わったときの計算
        /// </summary>
        public CalculateExecute calculateAllExecute;

        /// <summary>
        /// 表 X (基本情報・税理士情報) の項目が変わったときの計算
        /// </summary>
        public CalculateExecute calculatePartExecute;

        #endregion

        /// <summary>
        /// DataSet and T both read this same field, and only DataSet can replace it.
        /// </summary>
        private DataSet _DataSet;
        /// <summary>
        /// Starts true, so changes trigger calculation as soon as the change events are subscribed.
        /// </summary>
        private bool _InvokeEvent = true;

        /// <summary>
        /// データ (型付き DataSet)
        /// </summary>
        public DataSet DataSet
        {
            get { return this._DataSet; }
            set { this._DataSet = value; }
        }

        /// <summary>
        /// データ (型付き DataSet)
        /// </summary>
        public DataSet T
        {
            get { return this._DataSet; }
        }

        /// <summary>
        /// false の間は、変更しても計算しません。
        /// </summary>
        public bool InvokeEvent
        {
            get { return this._InvokeEvent; }
            set { this._InvokeEvent = value; }
        }

        /// <summary>
        /// 保存後に変更があるか
        /// </summary>
        public bool Modified { get; set; }

        /// <summary>
        /// 読取り専用で開いたデータか
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// 項目
        /// </summary>
        public FieldItem this[string key_]
        {
            // A new FieldItem is made on every access. It keeps only the DataManager and the
            // parsed table and column names, so values are always read from the current T.
            get { return new FieldItem(this, key_); }
        }

        /// <summary>
        /// 行を操作します。
        /// </summary>
        public void DBRowEdit(DataRow row_, DBEditType editType_)
        {
            // Only the delete type changes the row. Every edit type, handled or not, marks the
            // data as Modified.
            switch (editType_)
            {
                case DBEditType.行消去:
                    row_.Delete();
                    break;
            }
            this.Modified = true;
        }

        /// <summary>
        /// InvokeEvent によらず計算します。
        /// </summary>
        public void ForcedInvokeCalculate(string formName_)
        {
            // The full calculation runs even when InvokeEvent is false. Calculate still switches
            // InvokeEvent off during the run and then restores it.
            this.Calculate(this.calculateAllExecute, EventArgs.Empty);
        }

        #region 変更イベント

        /// <summary>
        /// 全ての表の変更イベントを受け取ります。
        /// </summary>
        public void DBChangeEventEntry()
        {
            // Only the tables present in T now are subscribed; tables added later, for example by
            // FieldItem.Set, get no handlers until this is called again.
            foreach (DataTable table in this.T.Tables)
            {
                // 二度呼ばれても1回だけ受け取るよう、外してから付けます
                table.ColumnChanged -= this.OnDataColumnChange;
                // Removing a handler that is not attached does nothing, so this
                // unsubscribe-then-subscribe pair is safe on a first call as well.
                table.RowChanged -= this.OnDataRowChange;
                table.RowDeleted -= this.OnDataRowChange;
                table.ColumnChanged += this.OnDataColumnChange;
                table.RowChanged += this.OnDataRowChange;
                table.RowDeleted += this.OnDataRowChange;
            }
        }

        /// <summary>
        /// 変更イベントの受取りをやめ、ExecDBChangeEventDelete を起こします。
        /// DBChangeEventDeleteChange の直後の1回は、受取りをやめずにイベントだけを起こします。
        /// </summary>
        public void DBChangeEventDelete()
        {
            // The skip flag is cleared as it is read, so only the one call right after
            // DBChangeEventDeleteChange keeps the subscriptions.
            if (this.ConsumeDeleteSkip())
            {
                this.OnExecDBChangeEventDelete();
                return;
            }
            this.DetachChangeEvents();
            this.OnExecDBChangeEventDelete();
        }

        /// <summary>
        /// 変更イベントの受取りをやめます (イベントは起こしません)。
        /// </summary>
        private void DetachChangeEvents()
        {
            foreach (DataTable table in this.T.Tables)
            {
                table.ColumnChanged -= this.OnDataColumnChange;
                table.RowChanged -= this.OnDataRowChange;
                table.RowDeleted -= this.OnDataRowChange;
            }
        }

        /// <summary>
        /// Handles value changes in any subscribed table and starts a calculation for them.
        /// </summary>
        public void OnDataColumnChange(object sender, DataColumnChangeEventArgs e)
        {
            // 表に加える前の行 (NewRow のあと) の変更は、行が加わったときに計算します。
            if (e.Row.RowState == DataRowState.Detached)
            {
                return;
            }
            // Modified is set even while InvokeEvent is false, so silent writes and changes made
            // during a calculation still count as unsaved changes.
            this.Modified = true;
            if (this.InvokeEvent)
            {
                // A change in table "X" runs calculatePartExecute when it is set; every other
                // table, or "X" with no partial delegate, runs calculateAllExecute.
                this.Calculate(e.Column.Table.TableName == FieldItem.X_TABLE && this.calculatePartExecute != null ? this.calculatePartExecute : this.calculateAllExecute, e);
            }
        }

        /// <summary>
        /// Handles row adds and deletes; other row actions such as Change are ignored here, because
        /// column edits are already handled as column changes.
        /// </summary>
        public void OnDataRowChange(object sender, DataRowChangeEventArgs e)
        {
            // 列の変更は OnDataColumnChange で計算する
            if (e.Action == DataRowAction.Add || e.Action == DataRowAction.Delete)
            {
                this.Modified = true;
                if (this.InvokeEvent)
                {
                    this.Calculate(this.calculateAllExecute, e);
                }
            }
        }

        /// <summary>
        /// 計算中の変更では計算しないよう InvokeEvent を止めて計算します。
        /// </summary>
        private void Calculate(CalculateExecute execute_, EventArgs e)
        {
            // With no delegate set, nothing runs and InvokeEvent is left untouched.
            if (execute_ == null)
            {
                return;
            }
            bool invokeEvent = this.InvokeEvent;
            this.InvokeEvent = false;
            try
            {
                execute_(this, e);
            }
            finally
            {
                // Restoring in finally keeps calculation enabled afterwards even when the delegate
                // throws. Nested calls restore the value each one saw on entry.
                this.InvokeEvent = invokeEvent;
            }
        }

        #endregion
    }

    /// <summary>
    /// DataManager の項目 (D["キー"])。
    /// 値は列の型に変換して読み書きし、文字の列の数値は桁区切りがあっても読めます。
    /// </summary>
    public class FieldItem
    {
        /// <summary>
        /// "X_" の項目の表
        /// </summary>
        public const string X_TABLE = "X";

        private readonly DataManager _D;
        private readonly string _TableName;
        private readonly string _ColumnName;

        /// <summary>
        /// A key starting with "X_", or one without "_T_", maps to table "X" with the whole key as
        /// the column. Otherwise the text before the first "_T_" is the table and the rest is the
        /// column. For example, "A1_T_x" gives table "A1" and column "T_x".
        /// </summary>
        public FieldItem(DataManager D_, string key_)
        {
            this._D = D_;
            int t = key_.IndexOf("_T_", StringComparison.Ordinal);
            if (key_.StartsWith("X_", StringComparison.Ordinal) || t < 0)
            {
                this._TableName = X_TABLE;
                this._ColumnName = key_;
            }
            else
            {
                this._TableName = key_.Substring(0, t);
                this._ColumnName = key_.Substring(t + 1);
            }
        }

        #region 値

        public decimal C
        {
            // A missing table, row or column reads as null and therefore as 0.
            get { return ToDecimal(this.Get(this._ColumnName)); }
            set { this.Set(this._ColumnName, value, typeof(decimal)); }
        }

        public int I
        {
            // The fraction is cut toward zero, so 12.7 gives 12 and -3.5 gives -3.
            get { return (int)decimal.Truncate(this.C); }
            set { this.Set(this._ColumnName, value, typeof(int)); }
        }

        public string S
        {
            // A missing value or DBNull reads as an empty string.
            get { return ToText(this.Get(this._ColumnName)); }
            set { this.Set(this._ColumnName, value, typeof(string)); }
        }

        public decimal D
        {
            // Write-only: it writes a decimal with calculation, like the C setter, and creates a
            // decimal column if the column is missing.
            set { this.Set(this._ColumnName, value, typeof(decimal)); }
        }

        /// <summary>
        /// 計算せずに値を設定します。
        /// </summary>
        public string SS
        {
            // SS and ESS behave the same: both write through SetSilently, so the data is marked
            // Modified but no calculation runs.
            set { this.SetSilently(this._ColumnName, value, typeof(string)); }
        }

        /// <summary>
        /// 文字で与えた値を列の型にして、計算せずに設定します。
        /// </summary>
        public string ESS
        {
            set { this.SetSilently(this._ColumnName, value, typeof(string)); }
        }

        /// <summary>
        /// 真偽値 (0 でない値は true)
        /// </summary>
        public bool B
        {
            get { return this.C != 0; }
        }

        public FieldAttribute A
        {
            // The attribute is read from the "A_" column through decimal to byte. An empty or
            // missing value gives 0, and a stored value outside 0 to 255 makes the byte cast
            // throw.
            get { return (FieldAttribute)(byte)ToDecimal(this.Get("A_" + this._ColumnName)); }
            set { this.Set("A_" + this._ColumnName, (byte)value, typeof(byte)); }
        }

        /// <summary>
        /// 計算せずに属性を設定します。
        /// </summary>
        public FieldAttribute EAA
        {
            set { this.SetSilently("A_" + this._ColumnName, (byte)value, typeof(byte)); }
        }

        #endregion

        #region 読み書き

        private object Get(string column_)
        {
            // Returns null instead of throwing when the table, row 0 or column is missing.
            DataTable table = this._D.T.Tables[this._TableName];
            if (table == null || table.Rows.Count == 0 || !table.Columns.Contains(column_))
            {
                return null;
            }
            return table.Rows[0][column_];
        }

        /// <summary>
        /// 値を設定します。表・列がなければ、その型で作ります。
        /// </summary>
        private void Set(string column_, object value_, Type newColumnType_)
        {
            DataSet ds = this._D.T;
            // A missing table is created and added to T. It has no change handlers until
            // DBChangeEventEntry is called again.
            DataTable table = ds.Tables[this._TableName] ?? ds.Tables.Add(this._TableName);
            DataColumn column = table.Columns[column_];
            if (column == null)
            {
                column = table.Columns.Add(column_, newColumnType_);
                // A new column defaults to "" for string and to 0 converted to the type otherwise,
                // for example false for bool.
                column.DefaultValue = newColumnType_ == typeof(string) ? (object)string.Empty : System.Convert.ChangeType(0, newColumnType_);
            }
            object value = Convert(value_, column.DataType);
            if (table.Rows.Count == 0)
            {
                // 行は値を入れてから加えます (計算が値の入っていない行を見ないように)。
                DataRow row = table.NewRow();
                // The row is still detached while the value is set, so OnDataColumnChange ignores
                // this change. Adding the row then raises a single Add event, which runs the
                // calculation.
                row[column_] = value;
                table.Rows.Add(row);
                return;
            }

            // Writing only when the stored value differs avoids a ColumnChanged event, and with it
            // a calculation and the Modified flag, for a same-value assignment.
            if (!object.Equals(table.Rows[0][column_], value))
            {
                table.Rows[0][column_] = value;
            }
        }

        private void SetSilently(string column_, object value_, Type newColumnType_)
        {
            // The previous setting is saved and restored rather than set back to true, so a silent
            // write inside a calculation leaves InvokeEvent off.
            bool invokeEvent = this._D.InvokeEvent;
            this._D.InvokeEvent = false;
            try
            {
                this.Set(column_, value_, newColumnType_);
            }
            finally
            {
                this._D.InvokeEvent = invokeEvent;
            }
        }

        #endregion

        #region 型変換

        private static object Convert(object value_, Type type_)
        {
            if (type_ == typeof(string))
            {
                return ToText(value_);
            }
            if (type_ == typeof(bool))
            {
                // A bool is kept as it is. Anything else is true when its number is not 0, so "0"
                // or "" gives false and "2" gives true.
                return value_ is bool ? value_ : (object)(ToDecimal(value_) != 0);
            }
            decimal d = ToDecimal(value_);
            if (type_ == typeof(decimal))
            {
                return d;
            }
            // Integral target types get the truncated decimal. For example, "1,234.9" stored into
            // an int column becomes 1234.
            return System.Convert.ChangeType(decimal.Truncate(d), type_, CultureInfo.InvariantCulture);
        }

        private static decimal ToDecimal(object value_)
        {
            if (value_ == null || value_ is DBNull)
            {
                return 0;
            }
            if (value_ is string)
            {
                decimal d;
                // Commas and surrounding spaces are removed before parsing with the invariant
                // culture. For example, " 1,234 " gives 1234, while text that does not parse, such
                // as "abc", gives 0.
                return decimal.TryParse(((string)value_).Replace(",", string.Empty).Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out d) ? d : 0;
            }
            if (value_ is bool)
            {
                return (bool)value_ ? 1 : 0;
            }
            // Other types go through Convert.ToDecimal, so numeric column values such as int, byte
            // or double are widened here.
            return System.Convert.ToDecimal(value_, CultureInfo.InvariantCulture);
        }

        private static string ToText(object value_)
        {
            if (value_ == null || value_ is DBNull)
            {
                return string.Empty;
            }
            // Invariant formatting keeps a "." decimal point whatever the user's culture is; a
            // decimal keeps its scale, so 1234.50 gives "1234.50".
            return System.Convert.ToString(value_, CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
