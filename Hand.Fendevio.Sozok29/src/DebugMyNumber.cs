/*
 * Collects the tables for the developer table viewer: every table of the cloud exchange data set
 * comes first, followed by the tables of the return data whose names contain NUMBER in any letter
 * case. The inherited viewer then lists these tables and shows the selected one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29.FormDebug
{
    /// <summary>
    /// 開発者用のマイナンバーのデータの確認画面 (ツリーの「デバッグマイナンバーデータ」)。
    /// クラウドとの受渡しのデータ (DataManager.LinkD.mynumberT) の表と、申告書データ (DataManager.T) のうち名前に "NUMBER" を含む表を見せます。
    /// </summary>
    public class DebugMyNumber : DebugTableView
    {
        #region フィールド

        /// <summary>
        /// Data manager given to the constructor. It stays null after the parameterless
        /// constructor, and GetTables then returns an empty list.
        /// </summary>
        private DataManager _D;

        #endregion

        #region コンストラクタ

        public DebugMyNumber()
        {
        }

        /// <summary>
        /// マイナンバーのデータの確認画面を作ります。
        /// </summary>
        /// <param name="D_">申告書データ</param>
        public DebugMyNumber(DataManager D_)
        {
            this._D = D_;
            this.Text = "デバッグ (マイナンバーデータ)";
            this.Name = "DebugMyNumber";
        }

        #endregion

        #region 表示

        protected override IEnumerable<DataTable> GetTables()
        {
            List<DataTable> tables = new List<DataTable>();
            if (this._D == null)
            {
                return tables;
            }
            // Cloud tables are added first, so they take the first entries of the viewer's table
            // list.
            if (this._D.LinkD != null && this._D.LinkD.mynumberT != null)
            {
                foreach (DataTable table in this._D.LinkD.mynumberT.Tables)
                {
                    tables.Add(table);
                }
            }
            if (this._D.T != null)
            {
                foreach (DataTable table in this._D.T.Tables)
                {
                    // Ordinal, case-insensitive substring match, so a name containing "Number" or
                    // "number" is included as well as "NUMBER".
                    if (table.TableName.IndexOf("NUMBER", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        tables.Add(table);
                    }
                }
            }
            return tables;
        }

        #endregion
    }
}
