/*
 * Provides an entry screen that tracks a selected row number for forms without a dedicated screen.
 * The public constructor lays out the T_ items and nine detail lists id_1 to id_9 ordered by
 * VIEWIDX. The protected constructor records the key table and column and preselects the first row
 * by VIEWIDX. Entering any cell in a live row of the key table copies that row's key column into
 * IsKey, IsCode and IsNo before the base handler runs.
 */
using System;
using System.Data;
using System.Globalization;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 専用の画面のない帳票 id_ の入力画面 (項目 T_… と明細の表 id_1…id_9) のうち、印刷で選んでいる行を使うもの
    /// (PrintSozoku.MakePreviewKey(s) が FormMDIBaseSozok6・FormMDIBaseSozokBase・FormDataSelectBase として読む)。
    /// 明細の表 id_1 の行に入ると、その行の列 keyColumn_ を選んでいる番号 (IsKey・IsCode・IsNo) にします。
    /// 開いたときは id_1 の最初の行です。
    /// </summary>
    public class Table_PlainKeyed : FormMDIBaseSozok6
    {
        private readonly string _KeyTable;
        private readonly string _KeyColumn;

        /// <param name="D">申告書データ</param>
        /// <param name="id_">帳票ID ("S08200" など)</param>
        /// <param name="keyColumn_">選んでいる番号の列 (印刷の行の選択の列。"C11" など)</param>
        public Table_PlainKeyed(DataManager D, string id_, string keyColumn_)
            : this(D, id_, id_ + "1", keyColumn_)
        {
            this.AddPlainItems(id_);
            for (int n = 1; n <= 9; n++)
            {
                // Lists are added without a filter, so each shows every row of its table.
                this.AddPlainList(id_ + n.ToString(), string.Empty, "VIEWIDX");
            }
        }

        /// <summary>
        /// 表 keyTable_ の行で番号を選ぶ画面 (並べる項目・一覧は派生の画面が足します)。
        /// </summary>
        /// <param name="keyTable_">選んでいる番号の行の表</param>
        protected Table_PlainKeyed(DataManager D, string id_, string keyTable_, string keyColumn_)
            : base(D, id_, string.Empty, string.Empty, 0)
        {
            this._KeyTable = keyTable_;
            this._KeyColumn = keyColumn_;
            DataTable table = D.T.Tables[this._KeyTable];
            // If the key table is missing or empty, no key is set and the numbers keep the 0
            // passed to the base.
            DataRow[] rows = table != null ? table.Select(string.Empty, "VIEWIDX") : new DataRow[0];
            if (rows.Length > 0)
            {
                this.SetKey(rows[0]);
            }
        }

        /// <summary>
        /// 明細の表 id_1 の行に入ったら、その行の番号を選びます。
        /// </summary>
        public override void FormMDIBase_EnterCell(object sender)
        {
            try
            {
                DataRow row = this.GetActiveRow();
                // Deleted and detached rows are skipped because their current values cannot be
                // read.
                if (row != null && row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached
                    && row.Table.TableName == this._KeyTable)
                {
                    this.SetKey(row);
                }
            }
            catch
            {
            }
            // Runs whether or not a key was picked, including after a failed lookup.
            base.FormMDIBase_EnterCell(sender);
        }

        private void SetKey(DataRow row_)
        {
            // If the column is absent or null, the previous key is kept. An empty keyColumn_ never
            // matches a column, so nothing is ever selected.
            if (row_.Table.Columns.Contains(this._KeyColumn) && !(row_[this._KeyColumn] is DBNull))
            {
                // All three numbers get the same value, e.g. a column value 12 makes IsKey, IsCode
                // and IsNo all 12.
                this.IsKey = this.IsCode = this.IsNo = Convert.ToInt32(row_[this._KeyColumn], CultureInfo.InvariantCulture);
            }
        }
    }
}
