/*
 * Defines the MainMenu table's schema as column-name constants and builds the table in the
 * constructor through CreateMainMenuTable. It also maps each KUBUN code to its standard group
 * heading. GetGroupText is static, so callers can resolve a heading without an instance.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Hand.Fendevio.Lambda
{
    /// <summary>
    /// メニューのデータ (MenuData.xml)。表 MainMenu の1行が帳票のメニューの1項目です。
    /// 列: ID (帳票ID)、KUBUN (区分: KIHON・HYOKA・SHINK・OTHER・ZOUYO・DENSHI・MYNUM など)、TEXT (見出し)、
    /// VISIBLE (出すか)、SORT (並び順、同じなら行の順)、GROUPTEXT (グループの見出し、空なら区分の標準の見出し)。
    /// メニュー・ツリーのキーは "ID_KUBUN" です。
    /// </summary>
    public class MainMenuDataSet : DataSet
    {
        #region 列名

        /// <summary>表の名前</summary>
        public const string TABLE = "MainMenu";
        /// <summary>帳票ID</summary>
        public const string ID = "ID";
        /// <summary>区分</summary>
        public const string KUBUN = "KUBUN";
        /// <summary>見出し</summary>
        public const string TEXT = "TEXT";
        /// <summary>出すか</summary>
        public const string VISIBLE = "VISIBLE";
        /// <summary>並び順</summary>
        public const string SORT = "SORT";
        /// <summary>グループの見出し</summary>
        public const string GROUPTEXT = "GROUPTEXT";

        #endregion

        #region 区分の標準の見出し

        /// <summary>
        /// Built once, on the class's first use. Keys use the default case-sensitive comparer, so
        /// "kihon" is not found.
        /// </summary>
        private static readonly Dictionary<string, string> _GroupTexts = MakeGroupTexts();

        private static Dictionary<string, string> MakeGroupTexts()
        {
            Dictionary<string, string> list = new Dictionary<string, string>();
            list.Add("KIHON", "基本情報");
            list.Add("HYOKA", "評価明細書");
            list.Add("SHINK", "相続税申告書");
            list.Add("OTHER", "その他相続税の帳票");
            list.Add("ZOUYO", "贈与税");
            list.Add("DENSHI", "電子申告");
            list.Add("MYNUM", "マイナンバー");
            return list;
        }

        /// <summary>
        /// 区分の標準のグループの見出し (知らない区分はその区分の文字)
        /// </summary>
        public static string GetGroupText(string kubun_)
        {
            string text;
            // A known code returns its heading, an unknown code returns itself ("ABC" gives
            // "ABC"), and null returns "". The null check is needed because TryGetValue throws on
            // a null key.
            return kubun_ != null && _GroupTexts.TryGetValue(kubun_, out text) ? text : (kubun_ ?? string.Empty);
        }

        #endregion

        public MainMenuDataSet()
        {
            this.DataSetName = "MainMenuDataSet";
            // The table is added under the name TABLE, which the MainMenu property looks up by
            // name.
            this.Tables.Add(CreateMainMenuTable());
        }

        /// <summary>
        /// メニューの表
        /// </summary>
        public DataTable MainMenu
        {
            // Returns null if no table named TABLE is present, for example after a rename or
            // removal.
            get { return this.Tables[TABLE]; }
        }

        /// <summary>
        /// 空のメニューの表を作ります。
        /// </summary>
        public static DataTable CreateMainMenuTable()
        {
            DataTable table = new DataTable(TABLE);
            table.Columns.Add(ID, typeof(string)).DefaultValue = string.Empty;
            table.Columns.Add(KUBUN, typeof(string)).DefaultValue = string.Empty;
            table.Columns.Add(TEXT, typeof(string)).DefaultValue = string.Empty;
            // New rows are visible and sort at 0 unless set, and string columns default to ""
            // rather than DBNull.
            table.Columns.Add(VISIBLE, typeof(bool)).DefaultValue = true;
            table.Columns.Add(SORT, typeof(int)).DefaultValue = 0;
            table.Columns.Add(GROUPTEXT, typeof(string)).DefaultValue = string.Empty;
            return table;
        }
    }
}
