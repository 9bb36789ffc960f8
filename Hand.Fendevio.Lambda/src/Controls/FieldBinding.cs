/*
 * Maps field numbers onto the tables and columns of a DataManager's data set, converts between
 * cell text and typed column values, and reads each column's companion A_ attribute column. Detail
 * field numbers split into a table name and a column name. Single-item keys go through
 * SplitItemKey and FindItemColumn to the first live row of their table. GetAttribute reads the
 * attribute, and IsEditableAttribute and AttributeBackColor interpret it. WriteCell combines these
 * checks to write a value, first switching a formula attribute to the lock attribute while events
 * are suppressed.
 */
using System;
using System.Data;
using System.Globalization;
using System.Text;

namespace Hand.Fendevio.Lambda.Controls
{
    /// <summary>
    /// 項目番号の分解と、表示する文字・データの値の相互変換、属性による入力可否の判定。
    /// 明細の項目番号は "&lt;帳票ID&gt;_D_&lt;n&gt;_&lt;列&gt;" (表 "&lt;帳票ID&gt;&lt;n&gt;" の列)、
    /// 単独の項目は DataManager のキー ("&lt;帳票ID&gt;_T_a_b_c"、"X_名前") です。
    /// </summary>
    internal static class FieldBinding
    {
        #region 定数

        /// <summary>
        /// 属性列の接頭辞 (A_C201 など)
        /// </summary>
        public const string ATTRIBUTE_PREFIX = "A_";

        /// <summary>
        /// 表示順の列
        /// </summary>
        public const string VIEWIDX = "VIEWIDX";

        /// <summary>
        /// 計算値の属性 (入力すると利用者確定 3 になる)
        /// </summary>
        public const byte ATTRIBUTE_FORMULA = (byte)FieldAttribute.Formula;

        /// <summary>
        /// 利用者が確定した値の属性
        /// </summary>
        public const byte ATTRIBUTE_LOCK = (byte)FieldAttribute.Lock;

        #endregion

        #region 項目番号

        /// <summary>
        /// 明細の項目番号 "&lt;帳票ID&gt;_D_&lt;n&gt;_&lt;列&gt;" を表名と列名に分けます。
        /// </summary>
        public static bool TryParseDetailFieldNo(string fieldNo_, out string table_, out string column_)
        {
            table_ = null;
            column_ = null;
            if (string.IsNullOrEmpty(fieldNo_))
            {
                return false;
            }
            // An ordinal search for the first "_D_". A match at position 0 is rejected, so a table
            // prefix always exists.
            int d = fieldNo_.IndexOf("_D_", StringComparison.Ordinal);
            if (d <= 0)
            {
                return false;
            }
            string rest = fieldNo_.Substring(d + 3);
            int u = rest.IndexOf('_');
            // After "_D_" there must be a row part before the next underscore and at least one
            // character after it.
            if (u <= 0 || u == rest.Length - 1)
            {
                return false;
            }
            // For example, "S010F2_D_1_C201" gives d=6, rest "1_C201" and u=1, so the table is
            // "S010F21" and the column "C201". Extra underscores stay in the column, so
            // "X_D_2_A_B" gives column "A_B".
            table_ = fieldNo_.Substring(0, d) + rest.Substring(0, u);
            column_ = rest.Substring(u + 1);
            return true;
        }

        /// <summary>
        /// 明細の項目番号の列名 (表名が分からなくても最後の "_" の後ろ)。
        /// </summary>
        public static string ColumnOf(string fieldNo_)
        {
            string table;
            string column;
            if (TryParseDetailFieldNo(fieldNo_, out table, out column))
            {
                return column;
            }
            if (string.IsNullOrEmpty(fieldNo_))
            {
                return string.Empty;
            }
            // LastIndexOf gives -1 when there is no underscore, so adding 1 returns the whole
            // string. "ABC_12" gives "12".
            return fieldNo_.Substring(fieldNo_.LastIndexOf('_') + 1);
        }

        /// <summary>
        /// 単独の項目のキーを表名と列名に分けます (DataManager の D["キー"] と同じ規則)。
        /// </summary>
        public static void SplitItemKey(string key_, out string table_, out string column_)
        {
            int t = key_.IndexOf("_T_", StringComparison.Ordinal);
            // Keys starting with X_, or without "_T_", use the X_TABLE table with the full key as
            // the column name. Otherwise the column starts at the T, so "S010_T_1_2_3" gives table
            // "S010" and column "T_1_2_3".
            if (key_.StartsWith("X_", StringComparison.Ordinal) || t < 0)
            {
                table_ = FieldItem.X_TABLE;
                column_ = key_;
            }
            else
            {
                table_ = key_.Substring(0, t);
                column_ = key_.Substring(t + 1);
            }
        }

        /// <summary>
        /// 単独の項目の列を探します。表・列・行がなければ null。
        /// </summary>
        public static DataColumn FindItemColumn(DataManager D_, string key_, out DataRow row_)
        {
            row_ = null;
            if (D_ == null || D_.T == null || string.IsNullOrEmpty(key_))
            {
                return null;
            }
            string tableName;
            string columnName;
            SplitItemKey(key_, out tableName, out columnName);
            DataTable table = D_.T.Tables[tableName];
            if (table == null || !table.Columns.Contains(columnName))
            {
                return null;
            }
            // Takes the first row that is neither Deleted nor Detached. The column is still
            // returned when there is no such row, and row_ then stays null.
            foreach (DataRow r in table.Rows)
            {
                if (r.RowState != DataRowState.Deleted && r.RowState != DataRowState.Detached)
                {
                    row_ = r;
                    break;
                }
            }
            return table.Columns[columnName];
        }

        #endregion

        #region 属性

        /// <summary>
        /// 属性が入力可を表すか。1 (システム)・5 (選択により無効)・6/7 (固定) は入力不可、
        /// 0・2 (入力可)・3 (利用者確定)・4 (計算値) は入力可です。
        /// </summary>
        public static bool IsEditableAttribute(byte attribute_)
        {
            // Any value outside these four members counts as editable, including values with no
            // enum member at all.
            return attribute_ != (byte)FieldAttribute.ReadOnly && attribute_ != (byte)FieldAttribute.Disable
                && attribute_ != (byte)FieldAttribute.fixCannotInput && attribute_ != (byte)FieldAttribute.fixRead;
        }

        /// <summary>
        /// 行の列 column_ の属性 (列 A_column_)。属性列がなければ 0。
        /// </summary>
        public static byte GetAttribute(DataRow row_, string column_)
        {
            // A deleted or detached row's values cannot be read, so such a row is treated like one
            // with no attribute: 0, which is editable.
            if (row_ == null || row_.RowState == DataRowState.Deleted || row_.RowState == DataRowState.Detached)
            {
                return 0;
            }
            string name = ATTRIBUTE_PREFIX + column_;
            if (!row_.Table.Columns.Contains(name))
            {
                return 0;
            }
            object value = row_[name];
            if (value == null || value is DBNull)
            {
                return 0;
            }
            // Values Convert cannot turn into a byte, such as text or numbers outside 0 to 255,
            // also give 0.
            try
            {
                return Convert.ToByte(value, CultureInfo.InvariantCulture);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 属性による背景色
        /// </summary>
        public static System.Drawing.Color AttributeBackColor(byte attribute_, System.Drawing.Color normal_)
        {
            // The three fixed and disabled members share one colour. Any attribute without a case,
            // including 0 and 2, keeps normal_.
            switch (attribute_)
            {
                case (byte)FieldAttribute.ReadOnly:
                    return System.Drawing.Color.FromArgb(0xEC, 0xEC, 0xEC);
                case (byte)FieldAttribute.Disable:
                case (byte)FieldAttribute.fixCannotInput:
                case (byte)FieldAttribute.fixRead:
                    return System.Drawing.Color.FromArgb(0xD4, 0xD4, 0xD4);
                case ATTRIBUTE_LOCK:
                    return System.Drawing.Color.FromArgb(0xFF, 0xFF, 0xDC);
                case ATTRIBUTE_FORMULA:
                    return System.Drawing.Color.FromArgb(0xFF, 0xE4, 0xE8);
                default:
                    return normal_;
            }
        }

        #endregion

        #region 値の変換

        /// <summary>
        /// 数値の列か
        /// </summary>
        public static bool IsNumeric(Type type_)
        {
            return type_ == typeof(decimal) || type_ == typeof(double) || type_ == typeof(float)
                || type_ == typeof(int) || type_ == typeof(long) || type_ == typeof(short)
                || type_ == typeof(byte) || type_ == typeof(uint) || type_ == typeof(ulong)
                || type_ == typeof(ushort) || type_ == typeof(sbyte);
        }

        /// <summary>
        /// 値を表示する文字にします。金額の列 (decimal 等) は桁区切り、整数の列はそのままです。
        /// </summary>
        public static string FormatValue(object value_, Type type_)
        {
            if (value_ == null || value_ is DBNull)
            {
                return string.Empty;
            }
            // long is grouped like the amount types, while int and the other integer types use the
            // plain conversion below. Up to four decimals are shown, rounded, so 1234567.5 gives
            // "1,234,567.5".
            if (type_ == typeof(decimal) || type_ == typeof(double) || type_ == typeof(float) || type_ == typeof(long))
            {
                decimal d = Convert.ToDecimal(value_, CultureInfo.InvariantCulture);
                return d.ToString("#,0.####", CultureInfo.InvariantCulture);
            }
            if (type_ == typeof(bool))
            {
                // Booleans show as "1" or "0", the values a check cell uses.
                return (bool)value_ ? "1" : "0";
            }
            return Convert.ToString(value_, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 入力された文字を列の型の値にします。数値にならない文字は null (入力を受け付けない)。
        /// 全角の数字・符号も読み、空欄の数値は 0 です。
        /// </summary>
        public static object ParseValue(string text_, Type type_)
        {
            string text = text_ ?? string.Empty;
            // Text columns, and calls with no type, take the input unchanged, without the width
            // conversion and trimming below.
            if (type_ == typeof(string) || type_ == null)
            {
                return text;
            }
            // Full-width digits and signs are converted and commas removed before any parse, so
            // "１，２３４" becomes "1234".
            string s = ToHalfWidthNumber(text).Replace(",", string.Empty).Trim();
            if (type_ == typeof(bool))
            {
                bool b;
                if (bool.TryParse(s, out b))
                {
                    return b;
                }
                decimal bd;
                // For bool columns, true or false text wins. Otherwise a number is true when it is
                // not zero, and other text is true when not empty, so "0" is false, "x" is true
                // and "" is false.
                return decimal.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out bd) ? (object)(bd != 0) : (object)(s.Length > 0);
            }
            // Other non-numeric types convert the original text rather than the normalised s, and
            // any conversion failure gives null.
            if (!IsNumeric(type_))
            {
                try
                {
                    return Convert.ChangeType(text, type_, CultureInfo.InvariantCulture);
                }
                catch
                {
                    return null;
                }
            }
            // Blank numeric input becomes 0 rather than being rejected.
            if (s.Length == 0)
            {
                s = "0";
            }
            decimal d;
            // NumberStyles.Number allows a sign, a decimal point and surrounding spaces, but not
            // currency symbols or exponents. Anything else gives null.
            if (!decimal.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out d))
            {
                return null;
            }
            try
            {
                if (type_ == typeof(decimal))
                {
                    return d;
                }
                if (type_ == typeof(double) || type_ == typeof(float))
                {
                    return Convert.ChangeType(d, type_, CultureInfo.InvariantCulture);
                }
                // Integer columns truncate toward zero, so "-1.9" stores -1. A value outside the
                // target range throws OverflowException and gives null, for example 300 for a byte
                // column.
                return Convert.ChangeType(decimal.Truncate(d), type_, CultureInfo.InvariantCulture);
            }
            catch (OverflowException)
            {
                return null;
            }
        }

        /// <summary>
        /// 値が既定 (空欄・0・false) でないか
        /// </summary>
        public static bool HasValue(object value_)
        {
            if (value_ == null || value_ is DBNull)
            {
                return false;
            }
            if (value_ is string)
            {
                return ((string)value_).Length > 0;
            }
            if (value_ is bool)
            {
                return (bool)value_;
            }
            try
            {
                // Numbers count as set when they are not zero. A value that cannot convert to
                // decimal, such as a DateTime, counts as set.
                return Convert.ToDecimal(value_, CultureInfo.InvariantCulture) != 0;
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// 全角の数字・符号・小数点・桁区切りを半角にします。
        /// </summary>
        private static string ToHalfWidthNumber(string text_)
        {
            StringBuilder sb = new StringBuilder(text_.Length);
            foreach (char c in text_)
            {
                // Full-width digits are contiguous, so the offset from '０' maps each one onto '0'
                // to '9'.
                if (c >= '０' && c <= '９')
                {
                    sb.Append((char)('0' + (c - '０')));
                }
                else if (c == '－' || c == '−' || c == 'ー')
                {
                    // All three of these dash-like characters become an ASCII minus.
                    sb.Append('-');
                }
                else if (c == '．')
                {
                    sb.Append('.');
                }
                else if (c == '，' || c == '、')
                {
                    // The ideographic comma also becomes ',', so ParseValue strips it along with
                    // the other separators.
                    sb.Append(',');
                }
                else if (c == '＋')
                {
                    sb.Append('+');
                }
                else if (c == '\u3000')
                {
                    sb.Append(' ');
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        #endregion

        #region 書込み

        /// <summary>
        /// 行の列に値を書きます。入力不可の属性なら書かず false。
        /// 計算値 (属性 4) に入力したときは、計算で上書きされないよう先に属性を 3 (利用者確定) にします (計算を起こさずに)。
        /// 値は DataRow に書くので、DataManager の表のイベントで計算が走ります。
        /// </summary>
        public static bool WriteCell(DataManager D_, DataRow row_, string column_, object value_)
        {
            // A missing, deleted or detached row, or an unknown column, writes nothing and returns
            // false.
            if (row_ == null || row_.RowState == DataRowState.Deleted || row_.RowState == DataRowState.Detached
                || !row_.Table.Columns.Contains(column_))
            {
                return false;
            }
            byte attribute = GetAttribute(row_, column_);
            if (!IsEditableAttribute(attribute))
            {
                return false;
            }
            // An unchanged value is skipped, so no attribute change or row event happens.
            // object.Equals compares boxed values by type as well, so a boxed int 5 and a decimal
            // 5 count as different.
            if (object.Equals(row_[column_], value_))
            {
                return false;
            }
            if (attribute == ATTRIBUTE_FORMULA)
            {
                // The current InvokeEvent setting is saved and restored in finally, so the
                // attribute change raises no calculation and the caller's setting comes back even
                // if the write throws.
                bool invoke = D_ != null && D_.InvokeEvent;
                try
                {
                    if (D_ != null)
                    {
                        D_.InvokeEvent = false;
                    }
                    // The formula attribute becomes the lock attribute before the value is
                    // written. When the value write below raises events, the attribute therefore
                    // already shows the user-confirmed state.
                    row_[ATTRIBUTE_PREFIX + column_] = ATTRIBUTE_LOCK;
                }
                finally
                {
                    if (D_ != null)
                    {
                        D_.InvokeEvent = invoke;
                    }
                }
            }
            // This write runs with the event setting the caller had, so any table events fire as
            // usual.
            row_[column_] = value_;
            return true;
        }

        #endregion
    }
}
