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

        private readonly DataManager camelDataManager;
        private readonly DataSet camelDataSet;
        private string camelDocumentName;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// DataManager のデータを印刷する印刷クラスを作ります。
        /// </summary>
        public PrintClass(string id_, DataManager dm_)
        {
            this.ID = id_;
            this.camelDataManager = dm_;
            this.camelDataSet = dm_ != null ? dm_.T : null;
        }

        /// <summary>
        /// DataSet のデータを印刷する印刷クラスを作ります。
        /// </summary>
        public PrintClass(string id_, DataSet ds_)
        {
            this.ID = id_;
            this.camelDataSet = ds_;
        }

        #endregion

        #region プロパティ

        /// <summary>帳票 ID</summary>
        public string ID { get; set; }

        /// <summary>データ</summary>
        public DataManager DataManager
        {
            get { return this.camelDataManager; }
        }

        /// <summary>データ (DataSet)</summary>
        public DataSet DataSet
        {
            get { return this.camelDataSet; }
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
                if (!string.IsNullOrEmpty(this.camelDocumentName))
                {
                    return this.camelDocumentName;
                }
                foreach (DrawClass dc in this.drawClasses)
                {
                    Layout layout = LayoutSet.Load(dc.PrintDll)[this.ID];
                    return layout != null ? layout.Name : dc.DocumentName;
                }
                return this.ID;
            }
            set { this.camelDocumentName = value; }
        }

        #endregion
    }
}
