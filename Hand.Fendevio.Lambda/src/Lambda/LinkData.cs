/*
 * Holds the data passed to and from the personal-number cloud: a customer ID and an optional
 * MyNumberDataSet, whose single table mynumber has seven string columns and two date columns.
 */
using System;
using System.Data;

namespace Hand.Fendevio.Lambda
{
    /// <summary>
    /// マイナンバーのクラウドとの受渡しのデータ
    /// </summary>
    public class LinkData
    {
        /// <summary>
        /// クラウドに送る個人番号の表 (受渡しをしていないときは null)
        /// </summary>
        public MyNumberDataSet mynumberT { get; set; }

        /// <summary>
        /// 会員の ID
        /// </summary>
        public string CustomerID { get; set; }

        public LinkData()
        {
            // CustomerID starts empty rather than null; mynumberT stays null until a caller sets
            // it.
            this.CustomerID = string.Empty;
        }
    }

    /// <summary>
    /// クラウドに送る個人番号のデータ (表 mynumber)
    /// </summary>
    public class MyNumberDataSet : DataSet
    {
        private readonly DataTable _Mynumber;

        public MyNumberDataSet()
        {
            this.DataSetName = "mynumberT";
            this._Mynumber = this.Tables.Add("mynumber");
            foreach (string name in new string[] { "name", "name_kn", "address", "mynumber_id", "mynumber_id_cloud", "customer_id", "mynumber" })
            {
                // String columns default to an empty string, so a new row holds "" there rather
                // than DBNull.
                this._Mynumber.Columns.Add(name, typeof(string)).DefaultValue = string.Empty;
            }
            // The date columns have no default and hold DBNull until set.
            this._Mynumber.Columns.Add("birth", typeof(DateTime));
            this._Mynumber.Columns.Add("deletedate", typeof(DateTime));
        }

        /// <summary>
        /// 個人番号の表
        /// </summary>
        public DataTable mynumber
        {
            get { return this._Mynumber; }
        }
    }
}
