/*
 * Builds a printable document for a form ID and shows it in a preview dialog, or opens the blank,
 * OCR and split print dialogs. The static Load overloads map each ID to a print class, built
 * either from a DataManager or from a DataSet. Preview(string, int) first remaps a few IDs and
 * loads the print class. It then narrows the class to the records chosen in IsFormMain's active
 * MDI child, using MakePreviewKey or MakePreviewKeys, and wraps the class's DrawClasses in a
 * HandDocument. When a DataManager is set, it runs the pre-print check before showing the dialog.
 * Properties must be set, by constructor or by the caller, before the preview methods run, and
 * failures are shown as message M64.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Drawing.Printing;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using Microsoft.Win32;
using Hand.Fendevio.FendevioCommon2;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.FendevioShared29;
using Hand.Fendevio.Sozok29.Properties;
using Hand.Fendevio.Sozok29.Print;
using Hand.Fendevio.DenshiMaster2;

namespace Hand.Fendevio.Sozok29
{
	/// <summary>
	/// Holds the data source, the message manager and the main form that every preview and dialog
	/// method reads, so an instance is configured once and then reused for several print calls.
	/// </summary>
	public class PrintSozoku
	{
        /// <summary>
        /// 印刷プレビュー画面で「オプションボタン2」が押されたときのイベント。
        /// </summary>
        public event PrintPreviewDialog.EventHandlerButtonClick Option2_Click = null;

		/// <summary>
		/// 印刷画面をプレビュー中かどうか
		/// </summary>
		public static bool IsActived { get; set; }

		/// <summary>
		/// 印刷プレビュー画面のオプションボタン2を表示するかどうか。
		/// </summary>
		public bool IsOption2 { get; set; }

		/// <summary>
		/// 印刷対象プロパティデータマネージャー
		/// </summary>
		public DataManager IsDataManager { get; set; }

		/// <summary>
		/// 印刷対象プロパティデータセット
		/// </summary>
		public DataSet IsDataSet { get; set; }

		/// <summary>
		/// 印刷対象プロパティメッセージマネージャー
		/// </summary>
		public MessageManager IsMessageManager { get; set; }

        /// <summary>
        /// MainMenuプロパティ
        /// </summary>
        public FormMain IsFormMain { get; set; }

		/// <summary>
		/// 印刷クラスのコンストラクタ。
		/// 後工程でプロパティの値を設定して処理に使用します。
		/// </summary>
		public PrintSozoku()
		{
        }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PrintSozoku(DataManager dataManager_)
		{
			// Keeps the DataManager for Load and for the pre-print check in Preview(string, int);
			// IsDataSet stays null on this path.
			IsDataManager = dataManager_;
			// Takes the message manager from the DataManager, so a null dataManager_ throws here,
			// before any property is set.
			IsMessageManager = dataManager_.MessageMan;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PrintSozoku(DataSet datasetManager_, MessageManager messageManager_)
		{
			// Only the DataSet overload of Load uses this, through Preview(string); IsDataManager
			// stays null, so later previews skip the pre-print check.
			IsDataSet = datasetManager_;
			// Messages are passed in separately here because no DataManager is available to supply
			// them.
			IsMessageManager = messageManager_;
		}

        /// <summary>
        /// 印刷クラスのインスタンスを作成して返す。
        /// </summary>
        /// <param name="id_">帳票を識別するためのID</param>
        /// <returns>印刷クラスのインスタンス</returns>
		private SozokuPrintClass Load(string id_)
		{
			// Delegates to the static factory with the instance's DataManager; an unknown ID shows
			// a message box and throws FormatException, which reaches the caller's catch block.
			return Load(id_, IsDataManager);
        }

        /// <summary>
        /// 印刷プレビューを開き、印刷対象を表示させる。
        /// </summary>
        /// <param name="id_">帳票を識別するためのID</param>
		public void Preview(string id_)
		{
            try
            {
                // Uses the DataSet factory, which knows only DATLST and LOGLST; any other ID
                // throws FormatException and ends in the M64 message below.
                PrintClass printClass = Load(id_, IsDataSet);

                HandDocument Document;
                // A new document is built for each call, so draw classes from an earlier preview
                // never carry over.
                Document = new HandDocument();
                Document.PrintMode = PrintMode.Preview;
                // 帳票名（プレビューで使用する。）
                Document.DocumentName = printClass.DocumentName;
                // The document draws the pages the print class prepared; the print class is not
                // used after this copy of its list.
                Document.DrawClassList.AddRange(printClass.DrawClasses);

                //印刷プレビュー
                using (PrintPreviewDialog printPreviewDialog = new PrintPreviewDialog(id_))
                {
                    // The same ID is also passed to the dialog constructor; both are set so the
                    // dialog sees it from construction onward.
                    printPreviewDialog.ID = id_;
                    printPreviewDialog.Document = Document;
                    printPreviewDialog.IsDataManager = IsDataManager;
                    printPreviewDialog.MessageMan = IsMessageManager;
                    printPreviewDialog.FormMainBase = this.IsFormMain;
                    printPreviewDialog.Option1 = false;
                    // Only option button 2 can be shown; buttons 1 and 3 are always hidden by this
                    // class.
                    printPreviewDialog.Option2 = IsOption2;
                    printPreviewDialog.Option3 = false;
                    // Subscribes whatever handler list Option2_Click holds at this moment; if
                    // nothing is subscribed, this adds nothing and the button raises no handler
                    // from this class.
                    printPreviewDialog.Option2_Click += this.Option2_Click;
                    // Runs modally, so the using block disposes the dialog only after the user
                    // closes the preview.
                    printPreviewDialog.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                // Any exception from loading, building or showing is reduced to message M64 with
                // the exception detail text, so callers never see it thrown.
                this.IsMessageManager.MessageShow("M64"
                    , new LambdaException("", ex).GetExceptionDetailString());
            }
		}

        /// <summary>
        /// 印刷プレビューを開き、印刷対象を表示させる。
        /// </summary>
        /// <param name="id_">帳票を識別するためのID</param>
        /// <param name="rowIndex_">印刷対象データテーブルの索引。-1をセットすると、最初のデータを対象とする。</param>
        /// <param name="IsOcr_">OCR用帳票の場合はTrue</param>
        public void Preview(string id_, int rowIndex_, bool IsOcr_)
        {
            // Only OCR previews remap IDs; a non-OCR call passes the ID through unchanged.
            if( IsOcr_ )
            {
                string id = id_;
                switch (id_)
                {
                    // For example, an OCR call with "S01001" previews "S01000", while a non-OCR
                    // call with "S01001" keeps "S01001". Both IDs load the same print class, but
                    // the caution check and button rules below compare the ID that is passed on.
                    case "S01001":
                        id = "S01000";
                        break;
                }
                // Every OCR ID, remapped or not, goes through the standard row-indexed preview.
                Preview(id, rowIndex_); //相続税の申告書
                return;
            }

            // The non-OCR path is the same call with the caller's ID unchanged.
            Preview(id_, rowIndex_);
        }

        /// <summary>
        /// 印刷プレビューを開き、印刷対象を表示させる。
        /// </summary>
        /// <param name="id_">帳票を識別するためのID</param>
        /// <param name="rowIndex_">印刷対象データテーブルの索引。-1をセットすると、最初のデータを対象とする。</param>
		public void Preview(string id_, int rowIndex_)
		{
            try
            {
                string id = id_;
                // Only the local id is remapped; the dialog ID, the caution check and the
                // print-out rule below still use the caller's id_ ("SZAIRI").
                if (id_ == "SZAIRI")
                {
                    //纏め名簿はコンボボックスの値によって制御する
                    ConfigSettingSozok css = ConfigManager.GetInstance().Setting.SozokSetting;
                    // The choice comes from the saved config setting, not from a parameter, so the
                    // result depends on the value stored when the preview runs.
                    string selectedValue = css.PreviewComboBoxSelectedValue;
                    switch (selectedValue)
                    {
                        // Only the exact text "財産リスト" keeps the list layout; any other value,
                        // including null or empty, falls to the default and previews S11000.
                        case "財産リスト":
                            id = "SZAIRI";
                            break;
                        default:    //財産名簿
                            id = "S11000";
                            break;
                    }
                }
                //印刷クラスの作成とプロパティ値の設定
                SozokuPrintClass printClass = (SozokuPrintClass)Load(id);
                // Tells the print class that it runs for a preview; this is set before any
                // selection or drawing setup below.
                printClass.PrintBy = PrintByFormType.印刷プレビュー;
                switch (id)
                {
                    case "ISANBU":
                        // The title placement is read from config on each call, so a changed
                        // setting applies to the next preview.
                        ConfigSettingSozok config = ConfigManager.GetInstance().Setting.SozokSetting;
                        ((PrintISANBU)printClass).TitleLeft = config.IsPrintIsanbuTitleLeft;
                        break;
                }

                // Parallel lists filled by MakePreviewKeys: entry i of columnNameList pairs with
                // entry i of valueList.
                List<string> columnNameList = new List<string>();
                List<int> valueList = new List<int>();
                #region
                // Defaults for the single and double key paths; if a MakePreviewKey overload
                // leaves them untouched, an empty column name and 0 are passed on.
                string columnName = string.Empty;
                int value_ = 0;
                string columnName1 = string.Empty;
                int value1_ = 0;

                switch (id)
                {
                    // These IDs filter on one key column, with its comparison operator included in
                    // the name (for example "C11=").
                    case "S08200":
                    case "S082S0":
                    case "TEZ000":
                    case "S12000":
                    case "S11F23":
                    case "S08500":
                    case "S085S0":
                    case "MUL010":
                    case "S010F1":
                        // Reads the key from the active MDI child; if that window is not of the
                        // expected form type, the cast gives null and the property read throws,
                        // which the catch reports as M64.
                        MakePreviewKey(id, ref columnName, ref value_);
                        printClass.SetSelectedItems(columnName, value_);
                        break;
                    // These IDs filter on two columns at once, both read from the active MDI
                    // child.
                    case "KSB010":
                    case "S085F1":
                        MakePreviewKey(id, ref columnName, ref value_, ref columnName1, ref value1_);
                        printClass.SetSelectedItems(columnName, value_, columnName1, value1_);
                        break;
                    default:
                        MakePreviewKeys(id, columnNameList, valueList);
                        // An empty list means the ID has no key filter, or the lists were null, so
                        // the parameterless overload is used.
                        if (columnNameList.Count == 0)
                        {
                            printClass.SetSelectedItems();
                        }
                        else
                        {
                            // For example, "KKIHON" arrives here with ["VIEWIDX<>"] and [1].
                            printClass.SetSelectedItems(columnNameList, valueList);
                        }
                        break;
                }
                #endregion

                HandDocument Document;
				Document = new HandDocument();
				Document.PrintMode = PrintMode.Preview;
                Document.DocumentName = printClass.DocumentName;	// 帳票名（プレビューで使用する。）
				// Filtering is done before this copy, so the document holds only the draw classes
				// for the selected records.
				Document.DrawClassList.AddRange(printClass.DrawClasses);

                //更新系の印刷か
                if (IsDataManager!=null)
                {
                    // The three collections are cleared before the pre-print check runs, so
                    // entries left from an earlier print are not reported again.
                    IsDataManager.myHash.Clear();
                    IsDataManager.ListAuthorityErr.Clear();
                    IsDataManager.ListNotExistMynumber.Clear();

                    //印刷前のチェック
                    if (IsFormMain.MessageShowCautionPrintPreview(id_, Document.DocumentName
                                , rowIndex_, true, true)==false)
                        return;
                }

                //印刷プレビュー
                using (PrintPreviewDialog printPreviewDialog = new PrintPreviewDialog(id_) )
                {
                    // Receives the caller's original ID, so a remapped "SZAIRI" still opens the
                    // dialog as "SZAIRI".
                    printPreviewDialog.ID = id_;
                    if (id_ == "ISANBU")
                    {
                        // For ISANBU the dialog takes the ID that the print class reports, and the
                        // document switches to its own print mode.
                        printPreviewDialog.ID = printClass.ID;
                        Document.PrintMode = PrintMode.Isanbu;
                    }
                    printPreviewDialog.Document = Document;
                    printPreviewDialog.IsDataManager = IsDataManager;
                    printPreviewDialog.MessageMan = IsMessageManager;
                    printPreviewDialog.FormMainBase = IsFormMain;
                    // Passes the row index through unchanged, including -1.
                    printPreviewDialog.IsRowIndex = rowIndex_;
                    printPreviewDialog.Option1 = false;
                    printPreviewDialog.Option2 = IsOption2;
                    printPreviewDialog.Option3 = false;
                    printPreviewDialog.Option2_Click += this.Option2_Click;
                    //デフォルト1ページ目
                    if (rowIndex_ != -1)
                    {
                        // Converts the zero-based row to a one-based page, for example row 2 opens
                        // page 3; with -1 the page number is not set.
                        printPreviewDialog.IsDefPageNo = rowIndex_ + 1;
                        // These checks use the caller's ID, so an OCR call remapped from S01001 to
                        // S01000 is matched here as "S01000".
                        switch (id_)
                        {
                            case "S01000":  //国税庁  相続税の申告
                            case "S01001":  //国税庁  遺産総額
                            case "S11F21":  //国税庁  連帯納付の責任に係る納付税額
                            case "S11F22":  //国税庁  連帯納付の責任に基づく納付書
                            case "S15000": //国税庁 修正申告書
                            case "S15001": //国税庁  遺産総額
                                // Printing from the dialog is disabled for these forms only when a
                                // specific row was requested; with -1 the button keeps its default
                                // state.
                                printPreviewDialog.EnableButtonPrintOut = false;
                                break;
                        }
                    }
                    // Runs modally; the using block disposes the dialog after it closes, and the
                    // document built here is not used again.
                    printPreviewDialog.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                this.IsMessageManager.MessageShow("M64"
                    , new LambdaException("", ex).GetExceptionDetailString());
            }
		}

        /// <summary>
        /// 印刷対象を絞り込むためのキー項目とその値を作成する。
        /// </summary>
        /// <param name="id_">帳票を識別するためのID</param>
        private void MakePreviewKey(string id_, ref string columnName,
            ref int value_)
        {
           // Each case writes a column name, with its operator attached, and the key taken from
           // the active MDI child; the default case leaves both ref values as the caller set them.
           switch (id_)
            {
               //勤務先登録
                case "S010F1":
                    columnName = "C8=";
                    // The `as` cast gives null when the active child is another form type, and the
                    // IsNo read then throws.
                    value_ = (IsFormMain.ActiveMdiChild as FormMDIBaseSozok6).IsNo;
                    break;
                case "S08200":
                case "S082S0":
                    columnName = "C11=";
                    // S08200 and S082S0 both filter column C11 on the active form's code.
                    value_ = (IsFormMain.ActiveMdiChild as FormMDIBaseSozokBase).IsCode;
                    break;
                case "S08500":
                case "S085S0":
                    // S08500 and S085S0 use the same column and source as the S082 pair.
                    columnName = "C11=";
                    value_ = (IsFormMain.ActiveMdiChild as FormMDIBaseSozokBase).IsCode;
                    break;
                case "TEZ000":
                    columnName = "C2=";
                    value_ = (IsFormMain.ActiveMdiChild as FormMDIBaseSozokBase).IsCode;
                    break;
                case "S12000":
                    columnName = "C102=";
                    value_ = (IsFormMain.ActiveMdiChild as FormMDIBaseSozokBase).IsCode;
                    break;
                case "S11F23":
                    columnName = "C233=";
                    // S11F23 and MUL010 take their value from IsKey on a data-select form rather
                    // than from IsCode.
                    value_ = (IsFormMain.ActiveMdiChild as FormDataSelectBase).IsKey;
                    break;
                case "MUL010":
                    columnName = "C2=";
                    value_ = (IsFormMain.ActiveMdiChild as FormDataSelectBase).IsKey;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 印刷対象を絞り込むための2つのキー項目とその値を作成する。
        /// </summary>
        /// <param name="id_">帳票を識別するためのID</param>
        private void MakePreviewKey(string id_, ref string columnName,
            ref int value_, ref string columnName1, ref int value1_)
        {
            // Fills two column and value pairs; IDs that are not listed leave all four ref values
            // unchanged.
            switch (id_)
            {
                case "KSB010":
                    columnName = "C2=";
                    // Both values come from the same active window, cast twice; a different window
                    // type makes the first read throw.
                    value_ = (IsFormMain.ActiveMdiChild as FormMDIBaseSozok4).IsKey;
                    columnName1 = "C3=";
                    value1_ = (IsFormMain.ActiveMdiChild as FormMDIBaseSozok4).IsCode;
                    break;
                case "S085F1":
                    // Unlike the other cases, the window type is checked first, so another active
                    // window leaves the empty names and zero values in place instead of throwing.
                    if (IsFormMain.ActiveMdiChild as Table_S085F1 != null)
                    {
                        columnName = "C11=";
                        value_ = (IsFormMain.ActiveMdiChild as Table_S085F1).IsSelectKeyC11;
                        columnName1 = "C21=";
                        value1_ = (IsFormMain.ActiveMdiChild as Table_S085F1).IsSelectKeyC21;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 印刷対象を絞り込むためのキー項目とその値の一覧を作成する。
        /// </summary>
        /// <param name="id_">帳票を識別するためのID</param>
        private void MakePreviewKeys(string id_, 
            List<string> columnNameList_, List<int> valueList_)
        {
            // Either list being null leaves both lists untouched, so the caller falls back to no
            // filter.
            if (columnNameList_ == null) return;
            if(valueList_ == null) return;
            switch (id_)
            {
               //組別入力
                case "KKIHON":
                case "KSOZK1":
                case "KSOZK2":
                    // Excludes rows whose VIEWIDX equals 1, adding one name and one value so the
                    // lists stay the same length.
                    columnNameList_.Add("VIEWIDX<>");
                    valueList_.Add(1);
                    break;
                // KZYUZO adds no key, so the whole document is previewed unfiltered.
                case "KZYUZO":
                    break;
                case "KZDIRS":
                case "KZTPS1":
                case "KZTS12":
                case "KZTS13":
                case "KZTS14":
                case "KZTPS2":
                case "KZTS22":
                case "KZTS23":
                case "KZTS24":
                case "KZDIRZ":
                case "KZTPZ1":
                case "KZTZ12":
                case "KZTZ13":
                case "KZTZ14":
                case "KZTPZ2":
                case "KZTZ22":
                case "KZTZ23":
                case "KZTZ24":
                    // Every KZ* form filters column C2 on the data-select window's IsKey.
                    columnNameList_.Add("C2=");
                    valueList_.Add((IsFormMain.ActiveMdiChild as FormDataSelectBase).IsKey);
                    break;
                case "HTOTI1":
                case "HTOTI2":
                case "HTOTI3":
                    // The H* groups below all use column C1 with IsKey; they are kept as separate
                    // cases but produce the same filter.
                    columnNameList_.Add("C1=");
                    valueList_.Add((IsFormMain.ActiveMdiChild as FormDataSelectBase).IsKey);
                    break;
                case "HSYAK1":
                case "HSYAK2":
                    columnNameList_.Add("C1=");
                    valueList_.Add((IsFormMain.ActiveMdiChild as FormDataSelectBase).IsKey);
                    break;
                case "HNOUTI":
                    columnNameList_.Add("C1=");
                    valueList_.Add((IsFormMain.ActiveMdiChild as FormDataSelectBase).IsKey);
                    break;
                case "HEIGYO":
                    columnNameList_.Add("C1=");
                    valueList_.Add((IsFormMain.ActiveMdiChild as FormDataSelectBase).IsKey);
                    break;
                case "HHZ010":
                case "HHZ012":
                case "HHZ020":
                case "HHZ030":
                case "HHZ040":
                case "HHZ050":
                case "HHZ060":
                case "HHZ070":
                case "HHZ080":
                case "HHZ0C1":
                    columnNameList_.Add("C1=");
                    valueList_.Add((IsFormMain.ActiveMdiChild as FormDataSelectBase).IsKey);
                    break;
                case "HTEIKI":
                    columnNameList_.Add("C1=");
                    valueList_.Add((IsFormMain.ActiveMdiChild as FormDataSelectBase).IsKey);
                    break;
                //相続人画面関連
                case "S08200":
                case "S082S0":
                    // These S08 cases use IsCode from the main base form type rather than IsKey.
                    columnNameList_.Add("C11=");
                    valueList_.Add((IsFormMain.ActiveMdiChild as FormMDIBaseSozokBase).IsCode);
                    break;
                case "S08500":
                case "S085S0":
                    columnNameList_.Add("C11=");
                    valueList_.Add((IsFormMain.ActiveMdiChild as FormMDIBaseSozokBase).IsCode);
                    break;
                case "S082F1":
                case "S082F2":
                case "S082F3":
                    // The S082F* forms filter on C21 instead of C11.
                    columnNameList_.Add("C21=");
                    valueList_.Add((IsFormMain.ActiveMdiChild as FormMDIBaseSozokBase).IsCode);
                    break;
                case "S08300":
                case "S083S0":
                    columnNameList_.Add("C11=");
                    valueList_.Add((IsFormMain.ActiveMdiChild as FormMDIBaseSozokBase).IsCode);
                    break;
                case "S11F21":
                case "S11F22":
                case "S11F2S":
                case "S11F2X":
                // These forms add no key and print without a filter.
                case "S11F30":
                    break;
                case "S12000":
                    columnNameList_.Add("C102=");
                    valueList_.Add((IsFormMain.ActiveMdiChild as FormMDIBaseSozokBase).IsCode);
                    break;
                //申告CSV
                case "CRZ310":
                case "CRZ991":
                case "RISIZE":
                case "CRZ160":
                case "TEZ000":
                case "TEZ020":
                    // These IDs filter C2 on IsCode from FormMDIBaseSozokBase.
                    columnNameList_.Add("C2=");
                    valueList_.Add((IsFormMain.ActiveMdiChild as FormMDIBaseSozokBase).IsCode);
                    break;
                case "KSA010":
                case "KSA011":
                case "KSA020":
                case "KSA030":
                case "TEA065":               
                    // These IDs also filter C2, but read IsKey from a data-select form.
                    columnNameList_.Add("C2=");
                    valueList_.Add((IsFormMain.ActiveMdiChild as FormDataSelectBase).IsKey);
                    break;                

                default:
                    break;
            }
        }

        /// <summary>
        /// 作成済みの印刷ドキュメントを印刷プレビューで表示させる。
        /// </summary>
        /// <param name="id_">帳票を識別するためのID</param>
        /// <param name="rowIndex_">印刷対象データテーブルの索引。-1をセットすると、最初のデータを対象とする。</param>
        /// <param name="Document_">表示する印刷ドキュメント</param>
        public void PreviewOCRZouyo(string id_, int rowIndex_, HandDocument Document_)
        {
            // Shows a document the caller has already built, so no print class is loaded and no
            // record filter is applied here.
            try
            {
                //更新系の印刷か
                if (IsDataManager != null)
                {
                    // Cleared before the pre-print check, as in Preview(string, int).
                    IsDataManager.myHash.Clear();
                    IsDataManager.ListAuthorityErr.Clear();
                    IsDataManager.ListNotExistMynumber.Clear();

                    //印刷前のチェック
                    if (IsFormMain.MessageShowCautionPrintPreview(id_, Document_.DocumentName
                                , rowIndex_, true, true) == false)
                        return;
                }

                //印刷プレビュー
                using (PrintPreviewDialog printPreviewDialog = new PrintPreviewDialog(id_))
                {
                    printPreviewDialog.ID = id_;
                    printPreviewDialog.Document = Document_;
                    printPreviewDialog.IsDataManager = IsDataManager;
                    printPreviewDialog.MessageMan = IsMessageManager;
                    printPreviewDialog.FormMainBase = IsFormMain;
                    // Printing from the dialog is always disabled on this path, whatever the row
                    // index.
                    printPreviewDialog.EnableButtonPrintOut = false;
                    printPreviewDialog.Option1 = false;
                    printPreviewDialog.Option2 = IsOption2;
                    printPreviewDialog.Option3 = false;
                    printPreviewDialog.Option2_Click += this.Option2_Click;
                    //デフォルト1ページ目
                    if (rowIndex_ != -1)
                    {
                        // The page number is one-based: row 0 opens page 1.
                        printPreviewDialog.IsDefPageNo = rowIndex_ + 1;
                    }
                    printPreviewDialog.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                this.IsMessageManager.MessageShow("M64"
                    , new LambdaException("", ex).GetExceptionDetailString());
            }
        }

        /// <summary>
        /// 白紙印刷画面を表示させる。
        /// </summary>
        public void Hakushi()
        {
            // The dialog is shown only after the DataManager and main form are assigned.
            try
            {
                using (PrintHakushiDialog printHakushiDialog = new PrintHakushiDialog())
                {
                    // Hands the same DataManager to the blank-form dialog; the dialog itself
                    // builds anything it prints.
                    printHakushiDialog.DataManager = IsDataManager;
                    printHakushiDialog.FormMainBase = IsFormMain;
                    printHakushiDialog.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                this.IsMessageManager.MessageShow("M64"
                    , new LambdaException("", ex).GetExceptionDetailString());
            }
        }

        /// <summary>
        /// OCR印刷画面を表示させる。
        /// </summary>
        /// <param name="Type_">OCR印刷の種類</param>
        public void OCR(string Type_)
        {
            try
            {
                // The OCR type string goes straight to the dialog constructor, and this class does
                // not check it.
                using (PrintOCRDialog printOCRDialog = new PrintOCRDialog(Type_))
                {
                    printOCRDialog.DataManager = IsDataManager;
                    printOCRDialog.FormMainBase = IsFormMain;
                    printOCRDialog.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                this.IsMessageManager.MessageShow("M64"
                    , new LambdaException("", ex).GetExceptionDetailString());
            }
        }

        /// <summary>
        /// 遺産分割印刷画面を表示させる。
        /// </summary>
        public void Isanbu()
        {
            try
            {
                // Only the DataManager is handed over; this dialog gets no main form, unlike the
                // blank and OCR dialogs.
                using (PrintIsanbuDialog printIsanbuDialog = new PrintIsanbuDialog())
                {
                    printIsanbuDialog.DataManager = IsDataManager;
                    printIsanbuDialog.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                this.IsMessageManager.MessageShow("M64"
                    , new LambdaException("", ex).GetExceptionDetailString());
            }
        }

		/// <summary>
		/// 印刷クラスのインスタンスを作成して返す。
		/// </summary>
		/// <param name="id_">帳票を識別するためのID</param>
		/// <returns>印刷クラスのインスタンス</returns>
		public static SozokuPrintClass Load(string id_, DataManager dm_)
		{
			// Factory from form ID to print class, where several IDs often share one class and the
			// ID is passed on so the class can tell them apart.
			switch (id_) {
				case "ISANBU":
				case "ISANCL":
				case "ISANCR":
					return new PrintISANBU(id_, dm_);
				case "KKIHON":
				case "KSOZK1":
				case "KSOZK2":
					return new PrintKKIHON(id_, dm_);
				case "KZYUZO":
					return new PrintKZYUZO(id_, dm_);
				case "KZDIRS":
					return new PrintKZDIRS(id_, dm_);
				case "KZTPS1":
				case "KZTS12":
				case "KZTS13":
				case "KZTS14":
					return new PrintKZTPS1(id_, dm_);
				case "KZTPS2":
				case "KZTS22":
				case "KZTS23":
				case "KZTS24":
					return new PrintKZTPS2(id_, dm_);
				case "KZDIRZ":
					return new PrintKZDIRZ(id_, dm_);
				case "KZTPZ1":
				case "KZTZ12":
				case "KZTZ13":
				case "KZTZ14":
					return new PrintKZTPZ1(id_, dm_);
				case "KZTPZ2":
				case "KZTZ22":
				case "KZTZ23":
				case "KZTZ24":
					return new PrintKZTPZ2(id_, dm_);
				case "HTOTI1":
				case "HTOTI2":
				case "HTOTI3":
					return new PrintHTOTI1(id_, dm_);
                case "HSYAK1":
                case "HSYAK2":
                    return new PrintHSYAK1(id_, dm_);
				case "HNOUTI":
					return new PrintHNOUTI(id_, dm_);
				case "HEIGYO":
					return new PrintHEIGYO(id_, dm_);
				case "HZYOZY":
					return new PrintHZYOZY(id_, dm_);
				case "HTENTO":
					return new PrintHTENTO(id_, dm_);
				case "HHZ010":
				case "HHZ012":
				case "HHZ020":
				case "HHZ030":
				case "HHZ040":
				case "HHZ050":
				case "HHZ060":
				case "HHZ070":
				case "HHZ080":
					return new PrintHHZ0KN(id_, dm_);
				case "HHZ0C1":
					return new PrintHHZ0C1(id_, dm_);
				case "HTEIKI":
					return new PrintHTEIKI(id_, dm_);
				case "HYOKIN":
					return new PrintHYOKIN(id_, dm_);
				case "HSANRI":
					return new PrintHSANRI(id_, dm_);
				case "SZAIRI":
					return new PrintSZAIRI(id_, dm_);
				case "S01000":
				case "S01001":
					return new PrintS01000(id_, dm_);
				case "S010S0":
				case "S010S1":
					return new PrintS010S0(id_, dm_);
				case "S010F1":
					return new PrintClassS010F1(id_, dm_);
				case "S010F2":
					return new PrintClassS010F2(id_, dm_);
				case "S02000":
					return new PrintS02000(id_, dm_);
				case "S03000":
					return new PrintS03000(id_, dm_);
				case "S030S0":
				case "S030S1":
					return new PrintS030S0(id_, dm_);
				case "S04000":
					return new PrintS04000(id_, dm_);
				case "S04020":
					return new PrintS04020(id_, dm_);
				case "S05000":
					return new PrintS05000(id_, dm_);
				case "S050F0":
					return new PrintS050F0(id_, dm_);
				case "S050F1":
					return new PrintS050F1(id_, dm_);
				case "S06000":
					return new PrintS06000(id_, dm_);
				case "S07000":
					return new PrintS07000(id_, dm_);
                case "S08000":
                case "S080S0":
                    // Both IDs build the S08000 class with "S08000", so the S080S0 variant is not
                    // passed on to the class.
                    return new PrintS08000("S08000", dm_);
                case "S08200":
                    return new PrintS08200(id_, dm_);
                case "S082S0":
                    return new PrintS082S0(id_, dm_);
                case "S082F1":
                    return new PrintS082F1(id_, dm_);
                case "S082F2":
                    return new PrintS082F2(id_, dm_);
                case "S082F3":
                    return new PrintS082F3(id_, dm_);
                case "S08400":
                    return new PrintS08400(id_, dm_);
                case "S084S0":
                    return new PrintS084S0(id_, dm_);
                case "S084F1":
                    return new PrintS084F1(id_, dm_);
                case "S08300":
                    return new PrintS08300(id_, dm_);
                case "S083S0":
                    return new PrintS083S0(id_, dm_);
                case "S08500":
                    return new PrintS08500(id_, dm_);
                case "S085S0":
                    return new PrintS085S0(id_, dm_);
                case "S085F1":
                    return new PrintS085F1(id_, dm_);
				case "S09000":
					return new PrintS09000(id_, dm_);
				case "S10000":
					return new PrintS10000(id_, dm_);
				case "S11000":
					return new PrintS11000(id_, dm_);
				case "S11200":
					return new PrintS11200(id_, dm_);
				case "S11F10":
					return new PrintS11F10(id_, dm_);
				case "S11F21":
				case "S11F22":
					return new PrintS11F21(id_, dm_);
				case "S11F2S":
					return new PrintS11F2S(id_, dm_);
				case "S11F2X":
					return new PrintS11F2X(id_, dm_);
				case "S11F23":
					return new PrintS11F23(id_, dm_);
				case "S11F30":
					return new PrintS11F30(id_, dm_);
                case "S11F40":
                case "S11F41":
                    // S11F41 is likewise collapsed to "S11F40" before construction.
                    return new PrintS11F40("S11F40", dm_);
				case "S12000":
					return new PrintS12000(id_, dm_);
				case "S13000":
					return new PrintS13000(id_, dm_);
				case "S14000":
					return new PrintS14000(id_, dm_);
				case "S15000":
				case "S15001":
					return new PrintS15000(id_, dm_);
				case "S150S0":
					return new PrintS150S0(id_, dm_);
                case "S01000_C":
                    // IDs ending in "_C" are built as their base form, for example "S01000_C"
                    // becomes PrintS01000 with "S01000".
                    return new PrintS01000("S01000", dm_);
                case "S11F21_C":
                    return new PrintS11F21("S11F21", dm_);
                case "S15000_C":
                    return new PrintS15000("S15000", dm_);
				case "CRZ310_H":
				case "CRZ310":
				case "CRZ991":
				case "RISIZE":
					// "CRZ310_H" keeps its suffix when passed to PrintCRZ310, unlike the "_C" IDs.
					return new PrintCRZ310(id_, dm_);
				case "CRZ160":
					return new PrintCRZ160(id_, dm_);
				case "MUL010":
					return new PrintMUL010(id_, dm_);
                case "TEZ000":
                case "TEZ020":
                    return new PrintTEZ020(id_, dm_);
                case "KSA010":
                    return new PrintKSA010(id_, dm_);
                case "KSA011":
                    return new PrintKSA011(id_, dm_);
                case "KSA020":
                    return new PrintKSA020(id_, dm_);
                case "KSA030":
                    return new PrintKSA030(id_, dm_);
                case "TEA065":
                    return new PrintTEA065(id_, dm_);
                case "KSB010":
                    return new PrintKSB010(id_, dm_);
                case "KSA010_T":
                    // The "_T" and "_H" KSA variants reuse the base classes but keep the suffixed
                    // ID.
                    return new PrintKSA010(id_, dm_);
                case "KSA011_T":
                    return new PrintKSA011(id_, dm_);
                case "KSA020_T":
                    return new PrintKSA020(id_, dm_);
                case "KSA030_T":
                    return new PrintKSA030(id_, dm_);
                case "KSA010_H":
                    return new PrintKSA010(id_, dm_);
                case "KSA011_H":
                    return new PrintKSA011(id_, dm_);
                case "KSA020_H":
                    return new PrintKSA020(id_, dm_);
                case "KSA030_H":
                    return new PrintKSA030(id_, dm_);
                                
				default:
					// Unknown IDs show a message box with the ID as the caption, then throw. A
					// caller such as Preview therefore also shows M64, so the user sees two
					// messages.
					MessageBox.Show("帳票が存在しません。", id_, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					throw new FormatException();
			}
		}

		/// <summary>
		/// 指定されたIDの帳票が印刷可能かどうかを返します。
		/// </summary>
        public static bool IsEnabled(string ID_, DataManager dm_)
        {
            string tableID;
            switch (ID_)
            {
                case "KOP001":
                case "KOP002":
                case "KOP011":
                case "KOP012":
                case "KOP003":
                case "KOA080":
                    // These IDs are looked up under one shared table ID instead of their own
                    // prefix.
                    tableID = "KOA011";
                    break;
                default:
                    // Other IDs are cut to their first six characters, for example "S11F21_C"
                    // becomes "S11F21"; an ID shorter than six characters makes Substring throw
                    // ArgumentOutOfRangeException.
                    tableID = ID_.Substring(0, 6);
                    break;
            }

            string FilterExpression = string.Format("ID = '{0}'", tableID);
            if (tableID.Equals("KOC081"))
            {
                FilterExpression += " AND ID = 'KOC111'";
            }

            //印刷ボタンの制御
            DataRow[] rows = dm_.T.Tables["MainMenu"].Select(String.Format("ID = '{0}'", tableID.Replace("'", "''")));
            // A missing menu row or a hidden one returns false without loading any print class.
            if (rows.Length > 0 && (bool)(rows[0]["VISIBLE"]) == true)
            {
                // Builds the full print class just to list its draw classes, so each call costs a
                // complete load.
                PrintClass printClass = Load(tableID, dm_);
                foreach (DrawClass dc in printClass.DrawClasses)
                {
                    // Compares against the untrimmed ID, so "S11F21_C" is enabled only if a draw
                    // class carries that exact ID, not just "S11F21".
                    if (dc.ID.Equals(ID_))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

		/// <summary>
		/// 印刷クラスのインスタンスを作成して返す。
		/// </summary>
		/// <param name="id_">帳票を識別するためのID</param>
		/// <returns>印刷クラスのインスタンス</returns>
		public static PrintClass Load(string id_, DataSet ds_)
		{
			 // Serves only the DataSet-based lists; every other ID throws FormatException without
			 // showing a message box.
			 switch (id_) {
				case "DATLST":
					return new PrintClassKanri.PrintDATLST(id_, ds_);
				case "LOGLST":
					return new PrintClassKanri.PrintLOGLST(id_, ds_);
				default:
					throw new FormatException();
			}
		}
	}
}
