using System;
using System.Data;

namespace Hand.Fendevio.Lambda
{
    /// <summary>
    /// 暗号化して保存するデータ (DataManager.CipherD の T)。
    /// 表 NUMBER1 は個人番号の1人1行 (この PC の ID・クラウドの ID・氏名・個人番号・廃棄予定日・データの ID)、
    /// 表 X は1行の項目 (X_Cloud: クラウドと同期したか、0 はまだ) です。
    /// </summary>
    public class CipherDataSet : DataSet
    {
        #region 名前

        /// <summary>個人番号の表</summary>
        public const string NUMBER1 = "NUMBER1";

        /// <summary>
        /// NUMBER1 の文字の列: 氏名、この PC の ID、クラウドの ID、個人番号、廃棄予定日 (yyyy/MM/dd)、データの ID (X_DataID)
        /// </summary>
        private static readonly string[] _NumberColumns = new string[] { "name", "mynumber_id", "mynumber_id_cloud", "mynumber", "deletedate", "data_id" };

        #endregion

        public CipherDataSet()
        {
            this.DataSetName = "Cipher";

            DataTable number = this.Tables.Add(NUMBER1);
            number.Columns.Add("VIEWIDX", typeof(int)).DefaultValue = 0;
            foreach (string name in _NumberColumns)
            {
                number.Columns.Add(name, typeof(string)).DefaultValue = string.Empty;
            }

            DataTable x = this.Tables.Add(FieldItem.X_TABLE);
            x.Columns.Add("VIEWIDX", typeof(int)).DefaultValue = 0;
            x.Columns.Add("X_Cloud", typeof(int)).DefaultValue = 0;
            x.Rows.Add(x.NewRow());
            this.AcceptChanges();
        }
    }
}
