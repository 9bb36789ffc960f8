/*
 * Holds one report ID, the data source it prints and an ordered ArrayList of DrawClass objects
 * that subclasses fill. The data source is either a DataManager together with its T DataSet, or a
 * DataSet alone. DocumentName works out the report name on each read. It uses an explicit value
 * first, then the layout for ID loaded from the first draw class's PrintDll, then that draw
 * class's own DocumentName, and finally ID.
 */
using System.Collections;
using System.Data;

namespace Hand.Fendevio.Lambda.Print
{
    /// <summary>
    /// 印刷クラス: 1つの帳票 (ID) の描画クラス (DrawClass) を印刷する順に持ちます。
    /// 描画クラスを作ってデータ行とページ数を渡すのは派生クラスの仕事です。
    /// </summary>
    public class PrintClass
    {
        #region フィールド

        /// <summary>描画クラス (DrawClass) の並び。印刷の順</summary>
        protected ArrayList drawClasses = new ArrayList();

        private readonly DataManager _DataManager;
        private readonly DataSet _DataSet;
        private string _DocumentName;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// DataManager のデータを印刷する印刷クラスを作ります。
        /// </summary>
        public PrintClass(string id_, DataManager dm_)
        {
            this.ID = id_;
            this._DataManager = dm_;
            // The DataSet is taken from dm_.T once, at construction, so a later change to dm_.T is
            // not reflected. A null dm_ leaves both sources null.
            this._DataSet = dm_ != null ? dm_.T : null;
        }

        /// <summary>
        /// DataSet のデータを印刷する印刷クラスを作ります。
        /// </summary>
        public PrintClass(string id_, DataSet ds_)
        {
            this.ID = id_;
            // With this constructor DataManager stays null, so only the DataSet property carries
            // data.
            this._DataSet = ds_;
        }

        #endregion

        #region プロパティ

        /// <summary>帳票 ID</summary>
        public string ID { get; set; }

        /// <summary>データ</summary>
        public DataManager DataManager
        {
            get { return this._DataManager; }
        }

        /// <summary>データ (DataSet)</summary>
        public DataSet DataSet
        {
            get { return this._DataSet; }
        }

        /// <summary>描画クラス (今の並び)</summary>
        public ArrayList DrawClasses
        {
            get { return this.drawClasses; }
        }

        /// <summary>
        /// 帳票名。設定しなければ、ID のレイアウトの名前、なければ最初の描画クラスの帳票名
        /// </summary>
        public string DocumentName
        {
            get
            {
                if (!string.IsNullOrEmpty(this._DocumentName))
                {
                    return this._DocumentName;
                }
                // Only the first draw class is consulted, because the loop returns on its first
                // pass. An empty list falls through to ID.
                foreach (DrawClass dc in this.drawClasses)
                {
                    Layout layout = LayoutSet.Load(dc.PrintDll)[this.ID];
                    return layout != null ? layout.Name : dc.DocumentName;
                }
                return this.ID;
            }
            // Setting null or an empty string brings back the derived name.
            set { this._DocumentName = value; }
        }

        #endregion
    }
}
