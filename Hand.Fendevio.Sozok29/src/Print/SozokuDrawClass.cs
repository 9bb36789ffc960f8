using System.Data;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;

namespace Hand.Fendevio.Sozok29.Print
{
    /// <summary>
    /// 相続税の描画クラスの基底。そのまま使うと、レイアウトの項目をデータどおりに描きます。
    /// </summary>
    public class SozokuDrawClass : DrawClass
    {
        #region フィールド

        /// <summary>
        /// 印刷クラスが HANTEI の項目で決め、PATTERN の項目が見るパターン (0 は該当なし)
        /// </summary>
        protected int _PatternNum = 0;

        #endregion

        #region コンストラクタ

        public SozokuDrawClass(string id_, string printdll_, DataManager dm_)
            : base(id_, printdll_, dm_)
        {
        }

        #endregion

        /// <summary>
        /// 項目の値を文字にします (DrawClass.OnDataManager)。税理士欄の判定のため、このデータを PrintSozokuCommonCls に知らせます。
        /// </summary>
        public override void OnDataManager(ref OutRecClass outrec_, int recno_)
        {
            PrintSozokuCommonCls.CurrentDataManager = this.DataManager;
            base.OnDataManager(ref outrec_, recno_);
        }

        /// <summary>
        /// 共通のレコード番号: 項目ごとに、その項目の1ページの行数でページを区切ります
        /// ((CurPageNo - 1) × 項目の行数 + 行)。ページに1つの項目はページごとに1レコード、明細行はページごとに行数分進みます。
        /// onDataRowNo に登録して使います。
        /// </summary>
        public int GetDataRowNo(OutRecClass outrec_)
        {
            return (this.CurPageNo - 1) * outrec_.LineCount + outrec_.LineNo;
        }

        /// <summary>
        /// 評価明細書のパターンを会社 (HHZ0101 の C1) から決めます: 特例的評価 (F1) の会社は 2、それ以外は 1。
        /// </summary>
        protected void HyokaPatternHantei(int companyC1_)
        {
            DataRow[] rows = this.DataManager.T.Tables["HHZ0101"].Select("C1=" + companyC1_);
            this._PatternNum = rows.Length > 0 && true.Equals(rows[0]["F1"]) ? 2 : 1;
        }
    }
}
