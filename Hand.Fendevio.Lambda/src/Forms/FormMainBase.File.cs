/*
 * File commands of the main form: new, open, save and close. Each path that replaces the data
 * first runs SaveCheck, then closes every MDI child, swaps the DataSet in through SetData and
 * finishes in AfterDataLoaded, which reattaches change events, clears Modified and opens the first
 * screen. The template DataSet is copied from the DataManager on first use and kept; new data,
 * file loading and ClearData all start from copies of it. Opening adds a product check, fills
 * missing X_ items, converts old editions and loads cipher data, and falls back to ClearData when
 * a step after the swap fails. Saving passes CanSave, writes through Storage and then updates the
 * path, title and menus.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace Hand.Fendevio.Lambda
{
    /// <summary>
    /// メイン画面の基底: 申告書データのファイルの新規作成・開く・保存・閉じる。
    /// ファイルは DataSet の XML で、保存・読込みは DataManager.StorageForSave (LambdaStorage) が行います。
    /// パスを渡す NewFile・OpenFile(path, readOnly)・SaveFile(path)・CloseFile はファイルの選択の画面を出しません。
    /// </summary>
    public partial class FormMainBase
    {
        #region フィールド

        /// <summary>
        /// 新規のデータの元 (起動時の、空のデータとメニューの表)
        /// </summary>
        private DataSet _Template;

        /// <summary>
        /// Caption as it was at the first UpdateTitle call; the file name is appended to it from
        /// then on.
        /// </summary>
        private string _BaseTitle;

        #endregion

        #region プロパティ

        /// <summary>
        /// 保存先
        /// </summary>
        protected LambdaStorage Storage
        {
            // The storage lives on the DataManager and is attached on first access, using
            // lambdaStorage if set or a new LambdaStorage otherwise.
            get
            {
                if (this._dataManager.StorageForSave == null)
                {
                    this._dataManager.StorageForSave = this.lambdaStorage ?? new LambdaStorage();
                }
                return this._dataManager.StorageForSave;
            }
        }

        /// <summary>
        /// 今のデータのファイル (新規作成でまだ保存していないとき・データがないときは空)
        /// </summary>
        public string CurrentFilePath
        {
            get { return this._dataManager.IsDataAlive ? this.Storage.FilePath : string.Empty; }
        }

        #endregion

        #region 新規作成

        /// <summary>
        /// 新しいデータを作ります (変更があれば保存するか尋ねます)。
        /// </summary>
        /// <returns>作ったとき true</returns>
        public bool NewFile()
        {
            // Cancel in the save prompt, or a failed save, aborts with false.
            if (!this.SaveCheck())
            {
                return false;
            }
            try
            {
                this.CloseAllMdiChildren();
                // A copy is used so the template stays untouched for later NewFile and ClearData
                // calls. The empty path makes the title show "(新規)" and sends the first SaveFile
                // to SaveFileAs.
                this.SetData(this.TakeTemplate().Copy(), string.Empty, false);
                this.StampNewData();
                this.AfterDataLoaded();
                return true;
            }
            catch (Exception ex)
            {
                MessageManager.SimpleMessageShow(string.Empty, "データを作成できませんでした。", ex.Message, "エラー", MessageIconType.ERROR);
                return false;
            }
        }

        /// <summary>
        /// 新規のデータの元を (まだなければ今のデータから) 取ります。データを作る・開く前の、起動時のデータです。
        /// </summary>
        private DataSet TakeTemplate()
        {
            if (this._Template == null)
            {
                // Captured once from whatever data is current on the first call, and reused for
                // the form's lifetime.
                this._Template = this._dataManager.T.Copy();
            }
            return this._Template;
        }

        /// <summary>
        /// 新しいデータに年度版・版・プログラムの版・状態 (X_Nendo・X_Ban・X_Version・X_STATUS) を入れます。
        /// </summary>
        private void StampNewData()
        {
            bool invokeEvent = this._dataManager.InvokeEvent;
            // InvokeEvent is turned off around the writes and restored to its previous value in
            // finally, even if a write throws.
            this._dataManager.InvokeEvent = false;
            try
            {
                // Each value is written only when known: Edition 0, an empty Ban or a null Version
                // leaves the template's value. X_STATUS is always set to Honrai.
                if (this._dataManager.Edition != 0)
                {
                    this._dataManager["X_Nendo"].SS = this._dataManager.Edition.ToString();
                }
                if (!string.IsNullOrEmpty(this._dataManager.Ban))
                {
                    this._dataManager["X_Ban"].SS = this._dataManager.Ban;
                }
                if (this._dataManager.Version != null)
                {
                    this._dataManager["X_Version"].SS = this._dataManager.Version.ToString();
                }
                this._dataManager["X_STATUS"].SS = DataStatusType.Honrai.ToString();
            }
            finally
            {
                this._dataManager.InvokeEvent = invokeEvent;
            }
        }

        #endregion

        #region 開く

        /// <summary>
        /// ファイルを選んで開きます。
        /// </summary>
        public bool OpenFile()
        {
            // The file dialog comes before the save prompt in OpenFile. A cancelled dialog returns
            // false without asking anything.
            string path = this.SelectOpenFile("開く");
            return path != null && this.OpenFile(path, false);
        }

        /// <summary>
        /// ファイルを選んで読み取り専用で開きます。
        /// </summary>
        public bool OpenFileReadOnly()
        {
            string path = this.SelectOpenFile("読み取り専用で開く");
            return path != null && this.OpenFile(path, true);
        }

        /// <summary>
        /// ファイル path_ を開きます (変更があれば先に保存するか尋ねます)。
        /// 読めない・この製品のデータでないときはメッセージを出して今のデータのままにします。
        /// </summary>
        /// <param name="path_">ファイル</param>
        /// <param name="readOnly_">読み取り専用で開く (保存できず、変更しても計算しません)</param>
        /// <returns>開いたとき true</returns>
        public bool OpenFile(string path_, bool readOnly_)
        {
            if (!this.SaveCheck())
            {
                return false;
            }
            DataSet data;
            try
            {
                // Loading happens before anything is closed, so a read failure leaves the current
                // screens and data as they were.
                data = this.Storage.Load(this.TakeTemplate(), path_);
            }
            catch (Exception ex)
            {
                this.messageManagerLambda.MessageShow("M02", ex.Message);
                return false;
            }
            // Data without the product's required tables is rejected, also before the swap.
            if (!this.IsSaveFile(data))
            {
                this.messageManagerLambda.MessageShow("M04");
                return false;
            }

            // From here the current data is replaced. Later failures end in ClearData rather than
            // a return to the previous file.
            this.CloseAllMdiChildren();
            this.SetData(data, Path.GetFullPath(path_), readOnly_);
            // Runs before the edition checks, so an empty X_Nendo or X_Ban holds this edition's
            // value when it is compared.
            this.FillCheckItems();
            bool isOld = this.IsOldEdition();
            // この版でもプログラムの前の版で保存したファイルは、前の版と同じく変換します
            bool isConvert = isOld || this.IsOldVersion();
            try
            {
                if (isOld)
                {
                    // 前の版のファイルはそのままの作りで OldT に読み、afterLoadProc (版の合わせ込み) が今の作りに移します
                    this._dataManager.OldT = this.Storage.LoadOld(path_);
                }
                // The hook runs for every opened file, old or not, with change events off.
                if (this._dataManager.afterLoadProc != null)
                {
                    bool invokeEvent = this._dataManager.InvokeEvent;
                    this._dataManager.InvokeEvent = false;
                    try
                    {
                        this._dataManager.afterLoadProc(this._dataManager);
                    }
                    finally
                    {
                        this._dataManager.InvokeEvent = invokeEvent;
                    }
                }
                if (isConvert)
                {
                    this.ConvertData(this.NewHenkan);
                    // 変換したデータは前の版のファイルに上書きしません (保存のときに名前を付けます)
                    if (isOld) this.Storage.FilePath = string.Empty;
                }
            }
            catch (Exception ex)
            {
                this.messageManagerLambda.MessageShow("M02", ex.Message);
                this.ClearData();
                return false;
            }
            // LoadCipherData reports its own failure; here the data is only cleared.
            if (!this.LoadCipherData())
            {
                this.ClearData();
                return false;
            }
            // The next open and save dialogs start in this file's folder.
            this.configManager.Setting.SelectDirectory = Path.GetDirectoryName(Path.GetFullPath(path_));
            this.AfterDataLoaded();
            // Set after AfterDataLoaded, which clears Modified, so converted data stays modified
            // and closing it asks to save.
            this._dataManager.Modified = isConvert;
            return true;
        }

        /// <summary>
        /// 開いたデータが前の版のものか: 年度版 (X_Nendo) が OldEdition か、版 (X_Ban) が OldBan
        /// </summary>
        private bool IsOldEdition()
        {
            DataManager D = this._dataManager;
            // Each test is off when its setting is unset: OldEdition 0 disables the first, an
            // empty OldBan the second.
            return (D.OldEdition != 0 && D["X_Nendo"].S == D.OldEdition.ToString()) || (!string.IsNullOrEmpty(D.OldBan) && D["X_Ban"].S == D.OldBan);
        }

        /// <summary>
        /// 開いたデータのプログラムの版 (X_Version、数として読みます) が、このプログラムの版 (Version) より前か
        /// </summary>
        private bool IsOldVersion()
        {
            double version;
            // Example: X_Version "1.5" against a Version whose ToString(2) is "1.6" gives true. An
            // unparseable or empty X_Version counts as not old.
            return double.TryParse(this._dataManager["X_Version"].S, NumberStyles.Float, CultureInfo.InvariantCulture, out version)
                && version < double.Parse(this._dataManager.Version.ToString(2), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// この製品のデータか: CheckSaveFileDBList の表が全て1行以上あるか
        /// </summary>
        private bool IsSaveFile(DataSet data_)
        {
            // Any listed table that is missing or empty rejects the file; an empty list accepts
            // every DataSet.
            foreach (string name in this._dataManager.CheckSaveFileDBList)
            {
                DataTable table = data_.Tables[name];
                if (table == null || table.Rows.Count == 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// CheckSaveFileTreeList の項目 (X_…) が空なら、新規のデータの値を入れます。
        /// </summary>
        private void FillCheckItems()
        {
            // Only empty items are filled. Keys other than X_STATUS, X_Ban and X_Nendo, and those
            // whose value is unknown, stay empty.
            bool invokeEvent = this._dataManager.InvokeEvent;
            this._dataManager.InvokeEvent = false;
            try
            {
                foreach (string key in this._dataManager.CheckSaveFileTreeList)
                {
                    if (this._dataManager[key].S.Length > 0)
                    {
                        continue;
                    }
                    if (key == "X_STATUS")
                    {
                        this._dataManager[key].SS = DataStatusType.Honrai.ToString();
                    }
                    else if (key == "X_Ban" && !string.IsNullOrEmpty(this._dataManager.Ban))
                    {
                        this._dataManager[key].SS = this._dataManager.Ban;
                    }
                    else if (key == "X_Nendo" && this._dataManager.Edition != 0)
                    {
                        this._dataManager[key].SS = this._dataManager.Edition.ToString();
                    }
                }
            }
            finally
            {
                this._dataManager.InvokeEvent = invokeEvent;
            }
        }

        private string SelectOpenFile(string title_)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Title = title_;
                dialog.Filter = LambdaStorage.FILTER;
                dialog.CheckFileExists = true;
                if (Directory.Exists(this.configManager.Setting.SelectDirectory))
                {
                    dialog.InitialDirectory = this.configManager.Setting.SelectDirectory;
                }
                // Returns null when the dialog is cancelled.
                return dialog.ShowDialog(this) == DialogResult.OK ? dialog.FileName : null;
            }
        }

        #endregion

        #region 保存

        /// <summary>
        /// 今のファイルに上書き保存します (まだファイルがなければ名前を付けて保存します)。
        /// </summary>
        public bool SaveFile()
        {
            // An empty FilePath (new or converted data) turns this into SaveFileAs.
            return this.SaveFile(this.Storage.FilePath);
        }

        /// <summary>
        /// ファイルを選んで保存します。
        /// </summary>
        public bool SaveFileAs()
        {
            // SaveFile(path) below runs CanSave again, so Save As passes the checks twice.
            if (!this.CanSave())
            {
                return false;
            }
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Title = "名前を付けて保存";
                dialog.Filter = LambdaStorage.FILTER;
                dialog.DefaultExt = LambdaStorage.EXTENSION;
                dialog.OverwritePrompt = true;
                if (this.Storage.FilePath.Length > 0)
                {
                    dialog.InitialDirectory = Path.GetDirectoryName(this.Storage.FilePath);
                    dialog.FileName = Path.GetFileName(this.Storage.FilePath);
                }
                else if (Directory.Exists(this.configManager.Setting.SelectDirectory))
                {
                    dialog.InitialDirectory = this.configManager.Setting.SelectDirectory;
                }
                // The write happens only on OK; a cancelled dialog returns false.
                return dialog.ShowDialog(this) == DialogResult.OK && this.SaveFile(dialog.FileName);
            }
        }

        /// <summary>
        /// データをファイル path_ に保存します (空ならファイルを選びます)。
        /// 読み取り専用のデータ、入力中の画面が止めたとき (IsNeedCheckProc)、BeforeSaveValidate が false のときは保存しません。
        /// </summary>
        /// <returns>保存したとき true</returns>
        public bool SaveFile(string path_)
        {
            if (!this.CanSave())
            {
                return false;
            }
            if (string.IsNullOrEmpty(path_))
            {
                return this.SaveFileAs();
            }
            try
            {
                // Cipher data is stored into the DataSet before the DataSet is written.
                this.SaveCipherData();
                this.Storage.Save(this._dataManager.T, path_);
            }
            catch (Exception ex)
            {
                // On failure the path, Modified and the title stay unchanged.
                this.messageManagerLambda.MessageShow("M03", ex.Message);
                return false;
            }
            string full = Path.GetFullPath(path_);
            // The full path is stored so the title and later overwrites do not depend on the
            // working folder.
            this.Storage.FilePath = full;
            this._dataManager.Modified = false;
            this.configManager.Setting.SelectDirectory = Path.GetDirectoryName(full);
            this.UpdateTitle();
            this.MenuEnableSet();
            return true;
        }

        /// <summary>
        /// 保存できるか確かめます (入力中のセルを確定し、画面の確認と保存前のチェックを通します)。
        /// </summary>
        private bool CanSave()
        {
            // With no data, saving silently does nothing.
            if (!this._dataManager.IsDataAlive)
            {
                return false;
            }
            if (this._dataManager.IsReadOnly)
            {
                this.messageManagerLambda.MessageShow("M05");
                return false;
            }
            // Pending grid or editor input is committed first, so the saved data includes it.
            // IsNeedCheckProc returning true means the active screen blocks the save.
            this.RowEditorLeaveCell();
            if (this.ActiveMdiChild != null && this.IsNeedCheckProc(this.ActiveMdiChild, true, true, false, false))
            {
                return false;
            }
            if (!this.BeforeSaveValidate())
            {
                this.messageManagerLambda.MessageShow("M06");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 保存の前のチェック。false で保存を取りやめます (基底は true)。
        /// </summary>
        protected virtual bool BeforeSaveValidate()
        {
            return true;
        }

        #endregion

        #region 閉じる

        /// <summary>
        /// データを閉じます (変更があれば保存するか尋ねます)。
        /// </summary>
        /// <returns>閉じたとき true</returns>
        public bool CloseFile()
        {
            if (!this.SaveCheck())
            {
                return false;
            }
            this.ClearData();
            return true;
        }

        /// <summary>
        /// 変更のあるデータを捨ててよいか尋ねます: 「はい」で保存 (保存できたら true)、「いいえ」で true、
        /// 「キャンセル」で false。データがない・読み取り専用・変更がないときは尋ねずに true です。
        /// </summary>
        protected bool SaveCheck()
        {
            // Read-only or absent data never prompts.
            if (!this._dataManager.IsDataAlive || this._dataManager.IsReadOnly)
            {
                return true;
            }
            // Commits before reading Modified, so a value still in an editor counts as a change.
            this.RowEditorLeaveCell();
            if (!this._dataManager.Modified)
            {
                return true;
            }
            // The answer is compared as the returned button text; anything other than "はい" or
            // "いいえ" counts as cancel and returns false.
            string answer = this.messageManagerLambda.MessageShow("M01");
            if (answer == "はい")
            {
                // A failed or cancelled save keeps the data open.
                return this.SaveFile();
            }
            return answer == "いいえ";
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // A close already cancelled elsewhere does not prompt.
            if (!e.Cancel && !this.SaveCheck())
            {
                e.Cancel = true;
            }
            base.OnFormClosing(e);
        }

        /// <summary>
        /// データのない状態 (起動時と同じ) にします。
        /// </summary>
        private void ClearData()
        {
            this.CloseAllMdiChildren();
            // The data is reset to a fresh template copy, and the flags and path go back to the
            // no-data state.
            this._dataManager.ReplaceDataSet(this.TakeTemplate().Copy());
            this._dataManager.CipherD = null;
            this._dataManager.IsDataAlive = false;
            this._dataManager.IsReadOnly = false;
            this._dataManager.Modified = false;
            this.Storage.FilePath = string.Empty;
            this.TopMenuInit();
        }

        #endregion

        #region 変換

        /// <summary>
        /// 前の版のデータをこの版に変換します (派生クラスが製品の変換を呼びます。基底は何もしません)。
        /// </summary>
        protected virtual void NewHenkan()
        {
        }

        /// <summary>
        /// データを変換します: BeforeConvertProc、convert_ (計算を止めて)、待っている計算 (InstanceOfCalcManager)、AfterCalculateCheckProc の順です。
        /// </summary>
        protected void ConvertData(MethodInvoker convert_)
        {
            // Steps in order: BeforeConvertProc, convert_ with change events off (restored in
            // finally), the pending recalculation, then AfterCalculateCheckProc.
            DataManager D = this._dataManager;
            if (D.BeforeConvertProc != null)
            {
                D.BeforeConvertProc(D, null, this.messageManagerLambda);
            }
            bool invokeEvent = D.InvokeEvent;
            D.InvokeEvent = false;
            try
            {
                convert_();
            }
            finally
            {
                D.InvokeEvent = invokeEvent;
            }
            if (this.InstanceOfCalcManager != null)
            {
                this.InstanceOfCalcManager.RecalculationExecute();
            }
            if (D.AfterCalculateCheckProc != null)
            {
                D.AfterCalculateCheckProc(D, null, this.messageManagerLambda);
            }
            // Converted data is always marked modified, so it is offered for saving.
            D.Modified = true;
        }

        #endregion

        #region データの差替え

        /// <summary>
        /// データを差し替えます (変更イベントは AfterDataLoaded で付けます)。
        /// </summary>
        private void SetData(DataSet data_, string path_, bool readOnly_)
        {
            this._dataManager.ReplaceDataSet(data_);
            // Cipher data from the previous file is dropped here; OpenFile loads the new file's
            // cipher data afterwards.
            this._dataManager.CipherD = null;
            this._dataManager.IsReadOnly = readOnly_;
            this._dataManager.IsDataAlive = true;
            this.Storage.FilePath = path_;
        }

        /// <summary>
        /// データを作った・開いた後: 変更イベントを付け (読み取り専用なら外し)、メニューを直して最初の画面を開きます。
        /// </summary>
        private void AfterDataLoaded()
        {
            // With read-only data the change events are removed, so edits there trigger no
            // calculation.
            if (this._dataManager.IsReadOnly)
            {
                this._dataManager.DBChangeEventDelete();
            }
            else
            {
                this._dataManager.DBChangeEventEntry();
            }
            // Modified is cleared both before and after the first screen opens, so freshly loaded
            // data starts unmodified even if that screen changed it.
            this._dataManager.Modified = false;
            this.TopMenuInit();
            this.ShowKihonJohoTable();
            this._dataManager.Modified = false;
            this.MenuEnableSet();
        }

        /// <summary>
        /// 見出しをファイル名と読み取り専用の印に合わせます。
        /// </summary>
        protected void UpdateTitle()
        {
            // The base caption is captured once and never read from Text again.
            if (this._BaseTitle == null)
            {
                this._BaseTitle = this.Text;
            }
            if (!this._dataManager.IsDataAlive)
            {
                this.Text = this._BaseTitle;
                return;
            }
            // Example: base "T", file x.dat, read-only gives "T - x.dat [読み取り専用]". With no path
            // yet it shows "(新規)".
            string file = this.Storage.FilePath.Length > 0 ? Path.GetFileName(this.Storage.FilePath) : "(新規)";
            this.Text = this._BaseTitle + " - " + file + (this._dataManager.IsReadOnly ? " [読み取り専用]" : string.Empty);
        }

        #endregion
    }
}
