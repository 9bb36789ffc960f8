using System;
using System.Collections.Generic;
using System.Data;

namespace Hand.Fendevio.Lambda
{
    /// <summary>
    /// DataManager のうち、メイン画面 (FormMainBase) と製品が設定・参照するもの:
    /// 製品の情報、製品が差し込む処理 (一覧・電子申告・変換・読込み後)、保存先、保存ファイルの確認の一覧、
    /// 変更イベントの取外しの知らせ、データの有無、マイナンバーの受渡し用の入れ物。
    /// </summary>
    public partial class DataManager
    {
        #region 製品が差し込む処理の型

        /// <summary>
        /// 一覧 (利用者が編集する選択肢の一覧、"HHZ_GYOSYU" など) のキーから、その一覧の名前を返します。
        /// </summary>
        public delegate string GetListNameProc(string listKey_);

        /// <summary>
        /// 電子申告で送る帳票の ID の一覧を返します。
        /// </summary>
        public delegate List<string> GetDenshiListProc(DataManager D);

        /// <summary>
        /// 電子申告で送る帳票の一覧を、表示用の表 (列 ID・TEXT) で返します。
        /// </summary>
        public delegate DataTable GetDenshiListViewProc(DataManager D);

        /// <summary>
        /// 一覧 listKey_ のうち、データで使っているため削除できない項目を返します。
        /// </summary>
        public delegate string[] NotDeleteListItemsProc(DataManager D, string listKey_);

        /// <summary>
        /// 一覧 listKey_ から項目 item_ を削除した後の処理です。
        /// </summary>
        public delegate void ListDeleteClickAfterProc(DataManager D, string listKey_, string item_);

        /// <summary>
        /// 再計算を待っているか (再計算ボタンを出すか) が変わったことを知らせます。
        /// </summary>
        public delegate void ChangeRecalcStateProc(bool isRecalc_);

        /// <summary>
        /// データ変換の前後の処理
        /// </summary>
        public delegate void ConvertProc(DataManager D, IDialogProgress dialog_, MessageManager messageMan_);

        /// <summary>
        /// データを読み込んだ後の処理
        /// </summary>
        public delegate void AfterLoadProc(DataManager D);

        /// <summary>
        /// 変更イベントの受取りをやめたときの知らせ
        /// </summary>
        public delegate void InvokeDBChangeEventDelete();

        #endregion

        #region 製品が差し込む処理

        /// <summary>一覧の名前</summary>
        public GetListNameProc getListNameProc;

        /// <summary>電子申告で送る帳票の ID</summary>
        public GetDenshiListProc getDenshiListProc;

        /// <summary>電子申告で送る帳票の表示用の表</summary>
        public GetDenshiListViewProc getDenshiListViewProc;

        /// <summary>一覧の削除できない項目</summary>
        public NotDeleteListItemsProc notDeleteListItems;

        /// <summary>一覧の項目を削除した後の処理</summary>
        public ListDeleteClickAfterProc listDeleteClickAfter;

        /// <summary>再計算の待ちの変化の知らせ</summary>
        public ChangeRecalcStateProc ChangeRecalcState;

        /// <summary>データ変換 (他の製品のデータの取込み) の前の処理</summary>
        public ConvertProc BeforeConvertProc;

        /// <summary>データ変換の後の計算の後の処理</summary>
        public ConvertProc AfterCalculateCheckProc;

        /// <summary>ファイルを読み込んだ後の処理 (版の合わせ込みなど)</summary>
        public AfterLoadProc afterLoadProc;

        /// <summary>
        /// DBChangeEventDelete で変更イベントの受取りをやめた
        /// </summary>
        public event InvokeDBChangeEventDelete ExecDBChangeEventDelete;

        #endregion

        #region フィールド

        private bool _SkipNextDelete;
        private List<string> _CheckSaveFileDBList = new List<string>();
        private List<string> _CheckSaveFileTreeList = new List<string>();
        private readonly LinkData _LinkD = new LinkData();
        private readonly Dictionary<string, string[]> _MyHash = new Dictionary<string, string[]>();
        private readonly List<string[]> _ListAuthorityErr = new List<string[]>();

        #endregion

        #region 製品の情報

        /// <summary>製品の種類</summary>
        public ProductType Product { get; set; }

        /// <summary>製品の ID</summary>
        public string ProductID { get; set; }

        /// <summary>年度版 (西暦、2017 など)</summary>
        public int Edition { get; set; }

        /// <summary>プログラムの版</summary>
        public Version Version { get; set; }

        /// <summary>版 ("29" など)</summary>
        public string Ban { get; set; }

        /// <summary>前の年度版 (西暦、2016 など)。そのデータのファイルは開くときに変換します。</summary>
        public int OldEdition { get; set; }

        /// <summary>前の版 ("28" など)。そのデータのファイルは開くときに変換します。</summary>
        public string OldBan { get; set; }

        #endregion

        #region 保存

        /// <summary>
        /// ファイルへの保存・読込みを受け持つもの
        /// </summary>
        public LambdaStorage StorageForSave { get; set; }

        /// <summary>
        /// 保存ファイルに必ずある表。開くときに1行以上あることを確かめ、ない表は新規のデータの内容で補います。
        /// </summary>
        public List<string> CheckSaveFileDBList
        {
            get { return this._CheckSaveFileDBList; }
            set { this._CheckSaveFileDBList = value ?? new List<string>(); }
        }

        /// <summary>
        /// 保存ファイルに必ずある項目 (X_…)。新規のデータで値を入れ、開いたファイルで空なら新規のデータの値で補います。
        /// </summary>
        public List<string> CheckSaveFileTreeList
        {
            get { return this._CheckSaveFileTreeList; }
            set { this._CheckSaveFileTreeList = value ?? new List<string>(); }
        }

        /// <summary>
        /// 新規作成したか開いたデータがあるか
        /// </summary>
        public bool IsDataAlive { get; set; }

        #endregion

        #region メッセージ

        /// <summary>
        /// 製品のメッセージ (SOZOKI… など) を出すもの
        /// </summary>
        public MessageManager MessageManKobetu { get; set; }

        /// <summary>
        /// 共通基盤のメッセージ (M64 など) を出すもの
        /// </summary>
        public MessageManager MessageMan { get; set; }

        #endregion

        #region マイナンバー

        /// <summary>
        /// クラウドとの受渡しのデータ
        /// </summary>
        public LinkData LinkD
        {
            get { return this._LinkD; }
        }

        /// <summary>
        /// クラウドとの受渡しの結果 (ID → 値)
        /// </summary>
        public Dictionary<string, string[]> myHash
        {
            get { return this._MyHash; }
        }

        /// <summary>
        /// クラウドに登録できなかった人 ({氏名, 生年月日})
        /// </summary>
        public List<string[]> ListAuthorityErr
        {
            get { return this._ListAuthorityErr; }
        }

        #endregion

        #region 変更イベント

        /// <summary>
        /// 次の1回の DBChangeEventDelete では変更イベントを外さず、ExecDBChangeEventDelete だけを起こします
        /// (直後に DBChangeEventEntry・DBChangeEventDelete と続けて、受取りを付けたままにするため)。
        /// </summary>
        public void DBChangeEventDeleteChange()
        {
            this._SkipNextDelete = true;
        }

        private bool ConsumeDeleteSkip()
        {
            bool skip = this._SkipNextDelete;
            this._SkipNextDelete = false;
            return skip;
        }

        private void OnExecDBChangeEventDelete()
        {
            InvokeDBChangeEventDelete handler = this.ExecDBChangeEventDelete;
            if (handler != null)
            {
                handler();
            }
        }

        /// <summary>
        /// データを差し替えます。今のデータの変更イベントは (知らせずに) 外します。
        /// </summary>
        public void ReplaceDataSet(DataSet dataSet_)
        {
            if (this.T != null)
            {
                this.DetachChangeEvents();
            }
            this._SkipNextDelete = false;
            this.DataSet = dataSet_;
        }

        #endregion
    }
}
