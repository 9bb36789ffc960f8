/*
 * Holds state used by DataManager when it fetches personal numbers and converts data. That state
 * is a list of numbers the cloud did not return and an optional DataSet holding an old-layout
 * file's tables. It also resets a single item to its column defaults. DeleteField resolves a key
 * with the same rule as FieldItem. It writes the defaults with calculation turned off and restores
 * the previous InvokeEvent setting even if writing throws.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Hand.Fendevio.Lambda
{
    /// <summary>
    /// DataManager のうち、個人番号のクラウドからの取得の結果と、データの変換 (古い作りのデータ・項目の破棄) に使うもの。
    /// </summary>
    public partial class DataManager
    {
        #region フィールド

        /// <summary>
        /// Readonly reference: callers add and remove entries through the getter but cannot replace
        /// the list.
        /// </summary>
        private readonly List<string[]> _ListNotExistMynumber = new List<string[]>();
        /// <summary>
        /// Starts as an empty DataSet named "OldT"; the setter turns null back into such a set, so
        /// OldT is never null.
        /// </summary>
        private DataSet _OldT = new DataSet("OldT");

        #endregion

        #region 個人番号

        /// <summary>
        /// クラウドに取りに行った個人番号のうち、クラウドが返さなかったもの ({帳票の名前, 氏名, クラウドの ID})。
        /// 取りに行く前に取りに行く全てを入れ、クラウドが返したものを除きます。
        /// </summary>
        public List<string[]> ListNotExistMynumber
        {
            get { return this._ListNotExistMynumber; }
        }

        #endregion

        #region データの変換

        /// <summary>
        /// 開いたファイルが前の版の作りのとき、その表 (今の作りの T に移す前のデータ)。表がなければ今の作りです。
        /// </summary>
        public DataSet OldT
        {
            get { return this._OldT; }
            set { this._OldT = value ?? new DataSet("OldT"); }
        }

        /// <summary>
        /// 項目 key_ ("&lt;帳票ID&gt;_T_a_b_c"・"X_名前") の値とその属性 ("A_" + 列名) を、列の既定値に戻します (計算はしません)。
        /// 表・列がなければ何もしません。
        /// </summary>
        /// <param name="key_">項目のキー</param>
        public void DeleteField(string key_)
        {
            string tableName_;
            string columnName_;
            // Key parsing matches FieldItem. "S010F2_T_a_b" has "_T_" at index 6, giving table
            // "S010F2" and column "T_a_b". A key starting with "X_" or lacking "_T_" goes to table
            // "X" unchanged.
            int t = key_.IndexOf("_T_", StringComparison.Ordinal);
            if (key_.StartsWith("X_", StringComparison.Ordinal) || t < 0)
            {
                tableName_ = FieldItem.X_TABLE;
                columnName_ = key_;
            }
            else
            {
                tableName_ = key_.Substring(0, t);
                columnName_ = key_.Substring(t + 1);
            }

            DataTable table = this.T.Tables[tableName_];
            // Only row 0 is reset, so a missing table or an empty table is a no-op.
            if (table == null || table.Rows.Count == 0)
            {
                return;
            }

            bool invokeEvent = this.InvokeEvent;
            // Calculation is turned off while resetting. The ColumnChanged events still arrive and
            // mark the data as Modified, but no calculation runs.
            this.InvokeEvent = false;
            try
            {
                foreach (string name in new string[] { columnName_, "A_" + columnName_ })
                {
                    DataColumn column = table.Columns[name];
                    if (column != null)
                    {
                        // Both the value column and its "A_" attribute column are reset, and
                        // either one is skipped if it does not exist. A column without an explicit
                        // default gets DBNull.
                        table.Rows[0][column] = column.DefaultValue;
                    }
                }
            }
            finally
            {
                this.InvokeEvent = invokeEvent;
            }
        }

        #endregion
    }
}
