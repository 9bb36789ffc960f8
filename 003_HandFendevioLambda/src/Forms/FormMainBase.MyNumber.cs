using System;

namespace Hand.Fendevio.Lambda
{
    /// <summary>
    /// メイン画面の基底: マイナンバー (個人番号) の処理の差込み口と、印刷の前の個人番号の注意。
    /// 製品の画面 (FormMain) が上書きします。基底は個人番号を扱わない製品の動きです。
    /// </summary>
    public partial class FormMainBase
    {
        #region 差込み口

        /// <summary>
        /// パスワードの画面 name_ のマニュアルのページ (0 はページの指定なし)
        /// </summary>
        protected virtual int GetPasswordDialogHelpPage(string name_)
        {
            return 0;
        }

        /// <summary>
        /// データの人に個人番号のキーを振ります (isClear_ で振り直し、isAllClear_ で全て消す)。
        /// </summary>
        protected virtual void SetMyNumberKey(bool isClear_, bool isAllClear_)
        {
        }

        /// <summary>
        /// 帳票 id_ の印刷の前に個人番号の注意を出す条件を満たすか
        /// </summary>
        public virtual bool MessageShowCautionJyoken(string id_, string TyohyoN_, bool IsPreveiw_)
        {
            return true;
        }

        /// <summary>
        /// 帳票 id_ に個人番号を (伏せずに) 印字するか
        /// </summary>
        public virtual bool GetMynumberMaskIsPrint(string id_)
        {
            return false;
        }

        /// <summary>
        /// クラウドとの受渡しのデータを作ります。
        /// </summary>
        /// <returns>作れたとき true</returns>
        public virtual bool MakeXMLDataSub(modeType mode_, string id_ = "", string tyohyoN_ = "", bool[] rangeItems_ = null, int idx_ = -1, string[] rangeItemsTeisei_ = null)
        {
            return true;
        }

        /// <summary>
        /// 個人番号のデータのクラウドの ID を申告書データに写します。
        /// </summary>
        public virtual void SetCloudIdFromMyNumberDataToLambda()
        {
        }

        /// <summary>
        /// クラウドが返した ID を申告書データに入れます。
        /// </summary>
        public virtual void SetReturnCloudId()
        {
        }

        /// <summary>
        /// クラウドから取った個人番号を個人番号のデータに入れます。
        /// </summary>
        public virtual void SetMyNumberFromCloudToMyNumberData()
        {
        }

        /// <summary>
        /// 申告書データの人を個人番号のデータに入れます。
        /// </summary>
        public virtual void SetDataFromLambdaToMyNumberData()
        {
        }

        /// <summary>
        /// 申告書データから個人番号の ID を消します (IsLocalDel でこの PC の分だけ)。
        /// </summary>
        public virtual void DeleteMyNumberIDFromLambda(bool IsLocalDel)
        {
        }

        /// <summary>
        /// クラウドに登録していない新しい個人番号の ID があるか
        /// </summary>
        public virtual bool CheckNewMyNumberId()
        {
            return false;
        }

        #endregion

        #region 印刷の前の注意

        /// <summary>
        /// 帳票 id_ を印刷する前に、個人番号を印字するなら注意を出して、印刷してよいか確かめます。
        /// 注意を出すのは、isCheck_ が true で、id_ が cautionIDList にあり、MessageShowCautionJyoken を満たし、
        /// GetMynumberMaskIsPrint が true のときです。「OK」なら個人番号を取るデータを作ります (MakeXMLDataSub)。
        /// </summary>
        /// <param name="id_">帳票 ID</param>
        /// <param name="docName_">帳票の名前</param>
        /// <param name="rowIndex_">印刷する行 (-1 は全て)</param>
        /// <param name="isPreview_">印刷プレビューから呼ぶか</param>
        /// <param name="isCheck_">確かめるか (印字設定が変わらなかったときは false)</param>
        /// <returns>印刷してよいとき true</returns>
        public bool MessageShowCautionPrintPreview(string id_, string docName_, int rowIndex_, bool isPreview_, bool isCheck_)
        {
            if (!isCheck_ || this.cautionIDList == null || !this.cautionIDList.Contains(id_))
            {
                return true;
            }
            if (!this.MessageShowCautionJyoken(id_, docName_, isPreview_) || !this.GetMynumberMaskIsPrint(id_))
            {
                return true;
            }
            if (this.messageManagerLambda.MessageShow("M10") != "OK")
            {
                return false;
            }
            return this.MakeXMLDataSub(modeType.Download, id_, docName_, null, rowIndex_);
        }

        #endregion
    }
}
