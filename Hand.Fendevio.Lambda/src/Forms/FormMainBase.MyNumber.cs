/*
 * Connects the main form to personal-number handling through several parts: virtual hooks that a
 * product form overrides, menu commands for the password and for cloud upload, download and
 * unlink, a caution before printing, and encryption of the personal-number table into the
 * document. The hooks here return neutral values (true, false or nothing), so a product without
 * personal numbers passes straight through each flow. Upload, download and the print caution
 * follow one sequence: make sure a password exists, make sure LinkD.mynumberT exists, build the
 * exchange data with MakeXMLDataSub, then call MyNumberClient. SaveCipherData must run before
 * saving and LoadCipherData after opening, because together they move CipherD through the
 * CIPHER_T_DATA item, keyed by X_DataID and the password.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Hand.Fendevio.FendevioCipher;
using MyNumberAPI;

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
            // Returning true leaves the decision to GetMynumberMaskIsPrint, which returns false
            // here, so MessageShowCautionPrintPreview shows no caution unless a product overrides
            // one of the two.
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
            // Returning true lets upload and the print caution go straight on to MyNumberClient; a
            // false result is what makes MyNumberUpload show M13.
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
            // With false, SaveCipherData never shows M16 unless a product overrides this.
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
            // Three cases allow printing with no prompt: checking is off, no caution list is set,
            // or the form ID is not in the list.
            if (!isCheck_ || this.cautionIDList == null || !this.cautionIDList.Contains(id_))
            {
                return true;
            }
            // Both hooks must agree before the user is asked; when the numbers would be masked,
            // the print goes ahead with no prompt.
            if (!this.MessageShowCautionJyoken(id_, docName_, isPreview_) || !this.GetMynumberMaskIsPrint(id_))
            {
                return true;
            }
            // Any result other than "OK" from M10 cancels the print, so closing the message counts
            // as declining.
            if (this.messageManagerLambda.MessageShow("M10") != "OK")
            {
                return false;
            }
            // Makes sure the link table exists before the exchange data is built and the download
            // reads it.
            this.PrepareMyNumberLink();
            // rowIndex_ selects one row, or -1 for all. Because of short-circuit order, nothing is
            // fetched if building fails. A failed fetch has already shown M15 before false is
            // returned.
            if (!this.MakeXMLDataSub(modeType.Download, id_, docName_, null, rowIndex_) || !this.FetchMyNumber())
            {
                return false;
            }
            // People the cloud had no number for are listed only after a successful fetch;
            // printing still goes ahead.
            this.ShowNotExistMynumber();
            return true;
        }

        #endregion

        #region マイナンバーのメニュー

        /// <summary>メニュー: パスワードの設定・変更</summary>
        public const string MYNUM_PASSWORD = "MYNPAS";

        /// <summary>メニュー: クラウドへ登録</summary>
        public const string MYNUM_UPLOAD = "MYNUPL";

        /// <summary>メニュー: クラウドから取得</summary>
        public const string MYNUM_DOWNLOAD = "MYNDWN";

        /// <summary>メニュー: クラウドとの紐付けの解除</summary>
        public const string MYNUM_UNLINK = "MYNDEL";

        /// <summary>
        /// 個人番号のデータを暗号化して入れる申告書データの項目
        /// </summary>
        public const string CIPHER_ITEM = "CIPHER_T_DATA";

        /// <summary>
        /// マイナンバーのメニューの帳票 ID id_ の処理をします。
        /// </summary>
        /// <returns>マイナンバーのメニューだったとき true</returns>
        protected bool MyNumberMenu(string id_)
        {
            // Keys are compared exactly. Any other ID returns false, so MakeMdiBase opens an
            // ordinary input form for it.
            switch (id_)
            {
                case MYNUM_PASSWORD:
                    this.MyNumberPassword();
                    return true;
                case MYNUM_UPLOAD:
                    this.MyNumberUpload();
                    return true;
                case MYNUM_DOWNLOAD:
                    this.MyNumberDownload();
                    return true;
                case MYNUM_UNLINK:
                    this.MyNumberUnlink();
                    return true;
            }
            return false;
        }

        /// <summary>
        /// パスワードがなければ設定させ、あれば変更させます。
        /// </summary>
        /// <returns>設定・変更したとき true</returns>
        public bool MyNumberPassword()
        {
            CipherDataManager cipher = this._dataManager.CipherD;
            // An empty password means none is set yet. In that case the setting dialog from
            // IsMyNumberPasswordReady is shown instead of the change dialog.
            if (cipher.GetPassword().Length == 0)
            {
                return this.IsMyNumberPasswordReady();
            }
            // The change dialog gets the current password. Cancelling leaves both the password and
            // the Modified flag untouched.
            using (DialogPasswordChange dialog = new DialogPasswordChange(this.GetPasswordDialogHelpPage("DialogPasswordChange"), cipher.GetPassword()))
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return false;
                }
                // The new password is stored only on OK. SaveCipherData encrypts with whatever
                // password is current at save time, so the data is marked modified.
                cipher.SetPassword(dialog.Password);
            }
            this._dataManager.Modified = true;
            return true;
        }

        /// <summary>
        /// 個人番号を扱えるか: パスワードがなければ設定させます (DialogPasswordSetting)。
        /// </summary>
        /// <returns>パスワードがある (設定した) とき true</returns>
        protected bool IsMyNumberPasswordReady()
        {
            CipherDataManager cipher = this._dataManager.CipherD;
            // Returns at once when a password is set, which lets every personal-number command
            // call this as a guard with no dialog in the usual case.
            if (cipher.GetPassword().Length > 0)
            {
                return true;
            }
            using (DialogPasswordSetting dialog = new DialogPasswordSetting(this.GetPasswordDialogHelpPage("DialogPasswordSetting")))
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return false;
                }
                // The password from the dialog becomes the encryption password for the next
                // SaveCipherData.
                cipher.SetPassword(dialog.Password);
            }
            this._dataManager.Modified = true;
            return true;
        }

        /// <summary>
        /// 人の個人番号を (人の名前を個人番号のデータに写してから) クラウドに登録し、クラウドが振った ID を申告書データに入れます。
        /// クラウドと同期する前 (X_Cloud が 0) はクラウドの画面として登録し (この PC の個人番号は消えます)、X_Cloud を 1 にします。
        /// 生年月日の正しくない人がいれば (M13) 登録しません。
        /// </summary>
        /// <returns>登録したとき true</returns>
        public bool MyNumberUpload()
        {
            // Stops when no password exists and the user cancels the setting dialog.
            if (!this.IsMyNumberPasswordReady())
            {
                return false;
            }
            this.PrepareMyNumberLink();
            // Person data is copied into the personal-number data before the exchange data is
            // built, so the upload carries the current values.
            this.SetDataFromLambdaToMyNumberData();
            // X_Cloud 0 means the data has not yet been synchronised. That first upload runs with
            // MenuType ChromaDisplay and later ones run with Normal.
            this.MenuType = this._dataManager.CipherD["X_Cloud"].I == 0 ? menuType.ChromaDisplay : menuType.Normal;
            try
            {
                // A false result shows M13, listing the ListAuthorityErr entries one per line,
                // each array joined by spaces.
                if (!this.MakeXMLDataSub(modeType.Upload))
                {
                    this.messageManagerLambda.MessageShow("M13", ListText(this._dataManager.ListAuthorityErr));
                    return false;
                }
                // A MyNumberAPIException from the upload goes to the catch, shows M15 and leaves
                // X_Cloud and the IDs as they were.
                MyNumberClient.FromSetting().Upload(this._dataManager);
                // The cloud-issued IDs are stored before X_Cloud becomes 1, so the next upload is
                // treated as a later one.
                this.SetReturnCloudId();
                this._dataManager.CipherD["X_Cloud"].I = 1;
                this._dataManager.Modified = true;
                return true;
            }
            catch (MyNumberAPIException ex)
            {
                this.messageManagerLambda.MessageShow("M15", ex.Message);
                return false;
            }
            finally
            {
                // MenuType goes back to Normal on every exit, including the M13 return and the
                // exception.
                this.MenuType = menuType.Normal;
            }
        }

        /// <summary>
        /// 個人番号を印字する帳票 (cautionIDList) の人の個人番号をクラウドから取り、個人番号のデータに入れます。
        /// 帳票ごとの結果を足していくので一覧として取ります。クラウドになかった人は M14 で知らせます。
        /// </summary>
        /// <returns>取れたとき true</returns>
        public bool MyNumberDownload()
        {
            if (!this.IsMyNumberPasswordReady())
            {
                return false;
            }
            this.PrepareMyNumberLink();
            // Cleared once before the loop, so the results for every form in cautionIDList add up
            // in myHash and in the missing list.
            this._dataManager.myHash.Clear();
            this._dataManager.ListNotExistMynumber.Clear();
            // MenuType is Ichiran only while the loop runs; the finally block restores Normal.
            this.MenuType = menuType.Ichiran;
            try
            {
                foreach (string id in this.cautionIDList)
                {
                    // Each form ID is passed as both ID and document name. The first failure
                    // returns false and skips the remaining forms, the M14 list and the copy into
                    // the personal-number data.
                    if (!this.MakeXMLDataSub(modeType.Download, id, id) || !this.FetchMyNumber())
                    {
                        return false;
                    }
                }
            }
            finally
            {
                this.MenuType = menuType.Normal;
            }
            this.ShowNotExistMynumber();
            // Fetched numbers are copied into the personal-number data only after every form
            // succeeded.
            this.SetMyNumberFromCloudToMyNumberData();
            this._dataManager.Modified = true;
            return true;
        }

        /// <summary>
        /// 申告書データの人とクラウドとの紐付けを解除します (M17 で確かめます)。X_Cloud は 0 に戻ります。
        /// </summary>
        public void MyNumberUnlink()
        {
            // Cancelling M17 changes nothing.
            if (this.messageManagerLambda.MessageShow("M17") != "OK")
            {
                return;
            }
            // Passes true to the hook to limit deletion to this PC's IDs. X_Cloud then returns to
            // 0, so the next upload runs as a first upload.
            this.DeleteMyNumberIDFromLambda(true);
            this._dataManager.CipherD["X_Cloud"].I = 0;
            this._dataManager.Modified = true;
        }

        /// <summary>
        /// クラウドに送る表 (LinkD.mynumberT) を用意します。
        /// </summary>
        private void PrepareMyNumberLink()
        {
            // Created only when missing, so later upload, download and print calls reuse the same
            // table object.
            if (this._dataManager.LinkD.mynumberT == null)
            {
                this._dataManager.LinkD.mynumberT = new MyNumberDataSet();
            }
        }

        /// <summary>
        /// LinkD.mynumberT のクラウドの ID の個人番号をクラウドから取ります (myHash)。つながらないときは M15 です。
        /// </summary>
        private bool FetchMyNumber()
        {
            try
            {
                // A MyNumberAPIException becomes M15 with its message and a false result; other
                // exceptions go on to the caller.
                MyNumberClient.FromSetting().Download(this._dataManager);
                return true;
            }
            catch (MyNumberAPIException ex)
            {
                this.messageManagerLambda.MessageShow("M15", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Shows M14 with one line per person the cloud had no number for; nothing is shown when
        /// the list is empty.
        /// </summary>
        private void ShowNotExistMynumber()
        {
            if (this._dataManager.ListNotExistMynumber.Count > 0)
            {
                this.messageManagerLambda.MessageShow("M14", ListText(this._dataManager.ListNotExistMynumber));
            }
        }

        /// <summary>
        /// Joins each array with spaces and the arrays with newlines. For example, {"A","B"} and
        /// {"C"} give "A B", a newline, then "C". An empty list gives an empty string.
        /// </summary>
        private static string ListText(List<string[]> list_)
        {
            List<string> lines = new List<string>();
            foreach (string[] item in list_)
            {
                lines.Add(string.Join(" ", item));
            }
            return string.Join(Environment.NewLine, lines.ToArray());
        }

        #endregion

        #region 個人番号のデータの保存・読込み

        /// <summary>
        /// 保存の前: 個人番号のデータ (CipherD) を、パスワードとデータの ID (X_DataID) を鍵にして暗号化し、項目 CIPHER_T_DATA (1行の表 CIPHER、画面には出しません) に入れます
        /// (パスワードがなければ空)。
        /// パスワードがあり、クラウドに登録していない人 (CheckNewMyNumberId) がいれば M16 で知らせます。
        /// </summary>
        protected void SaveCipherData()
        {
            CipherDataManager cipher = this._dataManager.CipherD;
            // M16 only informs the user; saving continues either way.
            if (cipher.GetPassword().Length > 0 && this.CheckNewMyNumberId())
            {
                this.messageManagerLambda.MessageShow("M16");
            }
            // With no password the item is stored empty, which LoadCipherData reads as "no
            // personal-number data".
            string text = string.Empty;
            if (cipher.GetPassword().Length > 0)
            {
                // X_DataID is created once and kept. LoadCipherData decrypts with the stored
                // X_DataID, so it must not change after text has been encrypted with it.
                if (this._dataManager["X_DataID"].S.Length == 0)
                {
                    this._dataManager["X_DataID"].SS = CipherUtility.UuidCreate();
                }
                using (StringWriter writer = new StringWriter())
                {
                    // The table is written without a schema. LoadCipherData reads it back with
                    // IgnoreSchema into the existing CipherD table, so that table's columns decide
                    // what is read.
                    cipher.T.WriteXml(writer, XmlWriteMode.IgnoreSchema);
                    text = CipherUtility.EncryptDataString(writer.ToString(), this._dataManager["X_DataID"].S, cipher.GetPassword());
                }
            }
            // Written on every save, replacing any earlier encrypted text.
            this._dataManager[CIPHER_ITEM].SS = text;
        }

        /// <summary>
        /// 開いた後: 項目 CIPHER_T_DATA があれば、パスワードを入力させて (DialogPasswordInputSozok、違うパスワードは断ります)
        /// 個人番号のデータを復号し、クラウドの ID を申告書データに写します。
        /// </summary>
        /// <returns>読んだ (個人番号のデータがない) とき true、入力を取りやめたとき false</returns>
        protected bool LoadCipherData()
        {
            string text = this._dataManager[CIPHER_ITEM].S;
            // Empty text means nothing was encrypted, so opening continues with no password
            // prompt.
            if (text.Length == 0)
            {
                return true;
            }
            string keys = this._dataManager["X_DataID"].S;
            CipherDataManager cipher = this._dataManager.CipherD;
            using (DialogPasswordInputSozok dialog = new DialogPasswordInputSozok(this.GetPasswordDialogHelpPage("DialogPasswordInputSozok"),
                delegate (string password_) { return CipherUtility.DecryptDataString(text, keys, password_).Length > 0; }))
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return false;
                }
                // Cleared before reading so rows from earlier data do not remain. AcceptChanges
                // then marks the loaded rows as unchanged.
                cipher.T.Clear();
                cipher.T.ReadXml(new StringReader(CipherUtility.DecryptDataString(text, keys, dialog.Password)), XmlReadMode.IgnoreSchema);
                cipher.T.AcceptChanges();
                // The accepted password is kept so the next save encrypts with it again.
                cipher.SetPassword(dialog.Password);
            }
            // Reached only after a successful load; a cancel returns false earlier and leaves
            // CipherD as it was.
            this.SetCloudIdFromMyNumberDataToLambda();
            return true;
        }

        #endregion
    }
}
