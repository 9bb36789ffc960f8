/*
 * Adds a second selector, IsCode, to the screen base. Whenever a cell is entered, the integer in
 * column IsCodeFieldName of the active row becomes IsCode, and then the base EnterCell handling
 * runs. With IsCodeFieldName empty, IsCode keeps its value.
 */
using System;
using System.Data;
using System.Globalization;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 2つのキーで行を選ぶ画面の基底 (非課税資産等の贈与 Table_KSB010: IsKey は受贈者 C2、IsCode は選んでいる行の C3)。
    /// IsCode は、選んだ明細の行の列 IsCodeFieldName の値になります。
    /// </summary>
    public class FormMDIBaseSozok4 : FormMDIBaseSozokBase
    {
        private string _IsCodeFieldName = string.Empty;

        public FormMDIBaseSozok4()
        {
        }

        protected FormMDIBaseSozok4(DataManager D_, string id_, string tableName_, string fieldName_, int key_)
            : base(D_, id_, tableName_, fieldName_, key_)
        {
        }

        /// <summary>
        /// IsCode を読む列 (空なら IsCode は変えない)
        /// </summary>
        public string IsCodeFieldName
        {
            get { return this._IsCodeFieldName; }
            // Null is stored as an empty string, so the Length test below never meets null.
            set { this._IsCodeFieldName = value ?? string.Empty; }
        }

        /// <summary>
        /// 明細の行に入ったら、その行の IsCodeFieldName を IsCode にします。
        /// </summary>
        public override void FormMDIBase_EnterCell(object sender)
        {
            try
            {
                DataRow row = this.GetActiveRow();
                // Deleted and detached rows are skipped, and so are tables lacking the column;
                // ADO.NET throws when a deleted row's current value is read.
                if (this._IsCodeFieldName.Length > 0 && row != null && row.RowState != DataRowState.Deleted
                    && row.RowState != DataRowState.Detached && row.Table.Columns.Contains(this._IsCodeFieldName))
                {
                    // A value Convert.ToInt32 rejects, such as DBNull, ends in the empty catch and
                    // leaves IsCode unchanged.
                    this.IsCode = Convert.ToInt32(row[this._IsCodeFieldName], CultureInfo.InvariantCulture);
                }
            }
            catch
            {
            }
            // Runs after the try in every case, so the base handling is never skipped.
            base.FormMDIBase_EnterCell(sender);
        }
    }
}
