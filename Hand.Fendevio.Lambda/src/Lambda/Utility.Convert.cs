/*
 * Copies the rows of an older-layout DataSet into the current one, matching tables and columns by
 * name. MoveToNewDB walks the old tables, showing progress and checking for cancel. MoveRow builds
 * one new row per live old row, and ToColumnType converts each value to the type of the target
 * column. Events and constraint checks are off during the copy and are put back in finally on
 * every path. A constraint violation shows up when checks are turned back on, and the method then
 * returns false.
 */
using System;
using System.Data;
using System.Globalization;

namespace Hand.Fendevio.Lambda
{
    public static partial class Utility
    {
        #region データの移行

        /// <summary>
        /// 前の版の作りで読んだデータ (D.OldT) を今の作りのデータ (D.T) に移します。
        /// 表と列は名前で合わせ、値は今の列の型にします。今の作りにない表・列と、型にできない値は捨てます
        /// (その列は既定値)。移す間は計算しません。
        /// </summary>
        /// <param name="D">DataManager (T は移す先で、呼ぶ側が空にしておきます)</param>
        /// <param name="dialog_">進み具合の表示 (null なら出しません)。取り消されると移すのをやめて false を返します。</param>
        /// <param name="isClearOldT_">移せたら D.OldT の表を除くか</param>
        /// <returns>移せたとき true (表の制約に合わない・取り消されたときは false)</returns>
        public static bool MoveToNewDB(DataManager D, IDialogProgress dialog_, bool isClearOldT_)
        {
            // A null argument returns false before any setting has been changed.
            if (D == null || D.T == null || D.OldT == null)
            {
                return false;
            }

            // These two settings are saved so that finally can restore them after success, cancel
            // or an exception.
            bool invokeEvent = D.InvokeEvent;
            bool enforceConstraints = D.T.EnforceConstraints;
            D.InvokeEvent = false;
            try
            {
                // With checks off, rows can be added in any table order, for example child rows
                // before their parent rows, and checks run once at the end.
                D.T.EnforceConstraints = false;
                if (dialog_ != null)
                {
                    // Progress counts tables. Each old table moves it one step, including tables
                    // that are skipped.
                    dialog_.Maximum = D.OldT.Tables.Count;
                    dialog_.Value = 0;
                }

                foreach (DataTable oldTable in D.OldT.Tables)
                {
                    if (dialog_ != null)
                    {
                        if (dialog_.IsCancel)
                        {
                            // Cancelling leaves the rows already copied in D.T and still runs
                            // finally.
                            return false;
                        }
                        dialog_.Value++;
                    }

                    // A table that the current layout lacks gives null, and its old rows are
                    // dropped.
                    DataTable newTable = D.T.Tables[oldTable.TableName];
                    if (newTable == null)
                    {
                        continue;
                    }
                    foreach (DataRow oldRow in oldTable.Rows)
                    {
                        // Deleted rows have no current values to read, so they are skipped.
                        if (oldRow.RowState != DataRowState.Deleted)
                        {
                            newTable.Rows.Add(MoveRow(oldRow, newTable));
                        }
                    }
                }

                // 制約 (主キーなど) に合わなければここで例外になります
                D.T.EnforceConstraints = enforceConstraints;
                // The old tables are cleared only after the constraint check has passed, so a
                // failed move keeps the source data.
                if (isClearOldT_)
                {
                    D.OldT.Clear();
                    D.OldT.Relations.Clear();
                    D.OldT.Tables.Clear();
                }
                // Marks the data as changed so that the moved data counts as unsaved.
                D.Modified = true;
                return true;
            }
            catch
            {
                // Any exception, including a constraint failure when checks are restored, becomes
                // false.
                return false;
            }
            finally
            {
                try
                {
                    // After success this repeats a setting that has already been made. After a
                    // failure it may throw again, and that exception is swallowed.
                    D.T.EnforceConstraints = enforceConstraints;
                }
                catch
                {
                    // 移しかけのデータが制約に合わないときは、制約を外したままにします (呼ぶ側がデータを捨てます)
                }
                // Events are turned back on last, after the constraint state has been settled.
                D.InvokeEvent = invokeEvent;
            }
        }

        /// <summary>
        /// 前の作りの行 oldRow_ の値を、今の作りの表 newTable_ の新しい行に写します (表には加えません)。
        /// </summary>
        private static DataRow MoveRow(DataRow oldRow_, DataTable newTable_)
        {
            // The new row starts with the column defaults and is not attached until the caller
            // adds it.
            DataRow newRow = newTable_.NewRow();
            foreach (DataColumn oldColumn in oldRow_.Table.Columns)
            {
                DataColumn newColumn = newTable_.Columns[oldColumn.ColumnName];
                object value = oldRow_[oldColumn];
                // Skipped values keep the default: a column with no match, a read-only or
                // auto-increment column (the new table fills these itself), or a DBNull value.
                if (newColumn == null || newColumn.ReadOnly || newColumn.AutoIncrement || value is DBNull)
                {
                    continue;
                }
                try
                {
                    // Any exception from conversion or assignment (bad text, overflow, too long)
                    // is swallowed per column. The rest of the row is still copied.
                    newRow[newColumn] = ToColumnType(value, newColumn.DataType);
                }
                catch
                {
                    // 型にできない値は捨てて既定値のままにします
                }
            }
            return newRow;
        }

        /// <summary>
        /// Converts a value to a column type using invariant-culture rules. It throws when the
        /// value can't be converted.
        /// </summary>
        private static object ToColumnType(object value_, Type type_)
        {
            if (value_.GetType() == type_)
            {
                return value_;
            }
            if (type_ == typeof(string))
            {
                return Convert.ToString(value_, CultureInfo.InvariantCulture);
            }
            if (type_ == typeof(bool) && value_ is string)
            {
                string text = ((string)value_).Trim();
                // " 1 " and "TRUE" give true. "0", "yes" and any other text give false. Non-string
                // values reach ChangeType instead.
                return text == "1" || string.Equals(text, bool.TrueString, StringComparison.OrdinalIgnoreCase);
            }
            // DateTime and Guid are left out so that their text is not read as a number.
            if (value_ is string && type_ != typeof(DateTime) && type_ != typeof(Guid))
            {
                // 数値の文字は桁区切りがあっても読み、整数の列には小数を切り捨てて入れます
                decimal d = decimal.Parse(((string)value_).Replace(",", string.Empty).Trim(), NumberStyles.Number, CultureInfo.InvariantCulture);
                // "1,234.56" gives 1234 for an int column but 1234.56 for a double column. "-2.7"
                // gives -2 for an int column. Text that is not a number throws FormatException.
                return Convert.ChangeType(type_ == typeof(decimal) || type_ == typeof(double) || type_ == typeof(float) ? d : decimal.Truncate(d), type_, CultureInfo.InvariantCulture);
            }
            // All remaining pairs go through IConvertible in the invariant culture.
            return Convert.ChangeType(value_, type_, CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
