/*
 * Extends the shared preview dialog with behaviour chosen by the base ID string. A two-item combo
 * box switches the report between "財産リスト" and "申告書第11表". The print-out button opens a settings
 * dialog and copies the chosen printer back into the document. The second option button lets an
 * outside handler change print settings and then rebuilds the draw classes. The combo selection is
 * read from the shared SozokSetting on Load and written back to it on closing, and the ID it sets
 * decides what PrintSozoku.Load builds. A page jump is requested through IsDefPageNo, which Load
 * and PreviewControl_PreviewGenerated both read.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Hand.Fendevio.Sozok29.Print;
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.FendevioCommon2;

namespace Hand.Fendevio.Sozok29
{
	public class PrintPreviewDialog : HandPreviewDialog
	{
		/// <summary>
		/// Created in the constructor and inserted into toolStrip1; it stays hidden unless the ID
		/// is "SZAIRI" at Load.
		/// </summary>
		public ToolStripComboBox comboBoxZaisan11Change;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Passed to the print dialogs, to PrintSozoku.Load and to each new SozokuDrawClass.
        /// </summary>
        public DataManager IsDataManager { set; get; }
        /// <summary>
        /// Only used as an argument to formMainBase.MessageShowCautionPrintPreview.
        /// </summary>
        public int IsRowIndex { set; get; }
        /// <summary>
        /// -1 means no page jump; any other value is applied as CurrentPageNo once the preview has
        /// been generated.
        /// </summary>
        public int IsDefPageNo { set; get; }

		/// <summary>
		/// The handler's return value matters: true makes ButtonPrintOption2_Click run the caution
		/// check and regenerate the preview, false leaves everything as is.
		/// </summary>
		public delegate bool EventHandlerButtonClick(Object sender, string id_);
		public event EventHandlerButtonClick Option2_Click;

		/// <summary>
		/// Write-only; showing and enabling go together, so a hidden button can never be left
		/// enabled.
		/// </summary>
		public bool EnableButtonPrintOut
		{
			set
			{
				this.ButtonPrintOut.Visible = value;
				this.ButtonPrintOut.Enabled = value;
			}
		}
        /// <summary>
        /// Option1 to Option3 follow the same write-only pattern, each toggling Visible and Enabled
        /// of one option button together.
        /// </summary>
        public bool Option1
        {
            set
			{
                this.ButtonPrintOption1.Visible = value;
                this.ButtonPrintOption1.Enabled = value;
            }
        }
        public bool Option2
        {
            set 
			{
                this.ButtonPrintOption2.Visible = value;
                this.ButtonPrintOption2.Enabled = value;
            }
        }
        public bool Option3
        {
            set
			{
                this.ButtonPrintOption3.Visible = value;
                this.ButtonPrintOption3.Enabled = value;
            }
        }

        /// <summary>
        /// Only the ID_ "ISANBU" swaps in a landscape PrinterManager; every other ID keeps whatever
        /// Printer the base dialog set up.
        /// </summary>
        public PrintPreviewDialog(string ID_)
            : base()
		{
			InitializeComponent();
            IsDefPageNo = -1;
            if (ID_ == "ISANBU")
            {
                Printer = new PrinterManager(PrintMode.Landscape);
            }
            // Must exist before InitializeComboBoxZaisan11Change, which fills it and inserts it
            // into the tool strip.
            comboBoxZaisan11Change = new ToolStripComboBox();
            this.InitializeComboBoxZaisan11Change();

            this.ButtonPrintOut.Click += new EventHandler(ButtonPrintOut_Click);
            this.ButtonPrintOption2.Click += new System.EventHandler(ButtonPrintOption2_Click);
            this.ButtonPrintOption2.Text = "印字設定(&Q)";

			this.ButtonPrintOut.Visible = this.ButtonPrintOut.Enabled = true;
		}
        /// <summary>
        /// The DropDownList style limits the choice to the two listed items, which is what
        /// SetIDfromComboBoxZaisan11 and LoadSetting rely on.
        /// </summary>
        private void InitializeComboBoxZaisan11Change()
        {
            this.comboBoxZaisan11Change.Items.AddRange(new object[] {
            "財産リスト",
            "申告書第11表"});
            this.comboBoxZaisan11Change.Name = "comboBoxZaisan11Change";
            this.comboBoxZaisan11Change.Size = new System.Drawing.Size(121, 39);
            this.comboBoxZaisan11Change.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxZaisan11Change.Margin = new System.Windows.Forms.Padding(8);
            this.comboBoxZaisan11Change.Visible = false;
            // The index is set before the handler is attached, so the initial selection does not
            // trigger a document reload during construction.
            this.comboBoxZaisan11Change.SelectedIndex = 1;
            this.comboBoxZaisan11Change.SelectedIndexChanged += new System.EventHandler(this.comboBoxZaisan11Change_SelectedIndexChanged);

            // Each insert goes at the current index of toolStripSeparator1, pushing it right. If
            // it sits at 5, the new separator takes 5 and the combo takes 6, ending as separator,
            // combo, toolStripSeparator1.
            this.toolStrip1.Items.Insert(this.toolStrip1.Items.IndexOf(this.toolStripSeparator1), new System.Windows.Forms.ToolStripSeparator());
            this.toolStrip1.Items.Insert(this.toolStrip1.Items.IndexOf(this.toolStripSeparator1), this.comboBoxZaisan11Change);
        }
        /// <summary>
        /// For "SZAIRI", LoadSetting runs after the change handler is attached. If the stored
        /// choice changes the index, the handler rebuilds the document. SetIDfromComboBoxZaisan11
        /// then sets the ID from the selection either way.
        /// </summary>
        private void PrintPreviewDialog_Load(object sender, EventArgs e)
        {
            switch (base.ID)
            {
                case "SZAIRI":
                    this.comboBoxZaisan11Change.Visible = true;
                    this.LoadSetting();
                    this.SetIDfromComboBoxZaisan11();
                    break;
                default:
                    this.comboBoxZaisan11Change.Visible = false;
                    break;
            }
            if (IsDefPageNo != -1)
            {
                // Paired with the EndUpdate in PreviewControl_PreviewGenerated, so the page jump
                // is applied before the preview is shown.
                this.PreviewControl.BeginUpdate();
            }
        }
        /// <summary>
        /// Any stored value other than exactly "財産リスト", including null or empty, selects "申告書第11表".
        /// FindString returns the first item that starts with the text.
        /// </summary>
        private void LoadSetting()
        {
            ConfigSettingSozok _sozokSetting = ConfigManager.GetInstance().Setting.SozokSetting;
            if (_sozokSetting.PreviewComboBoxSelectedValue == "財産リスト")
            {
                this.comboBoxZaisan11Change.SelectedIndex = this.comboBoxZaisan11Change.FindString("財産リスト");
            }
            else
            {
                this.comboBoxZaisan11Change.SelectedIndex = this.comboBoxZaisan11Change.FindString("申告書第11表");
            }
        }
        /// <summary>
        /// Stores the item text, not the index, because LoadSetting compares against that text.
        /// </summary>
        private void SaveSetting()
        {
            ConfigSettingSozok _sozokSetting = ConfigManager.GetInstance().Setting.SozokSetting;
            _sozokSetting.PreviewComboBoxSelectedValue = this.comboBoxZaisan11Change.SelectedItem.ToString();
        }

		/// <summary>
		/// "ISANCL" and "ISANCR" go through PrintIsanbuDialog and every other ID through
		/// PrintKobetsuDialog. Any exception is reduced to message "M64", and the cursor is reset
		/// in finally in every case.
		/// </summary>
		private void ButtonPrintOut_Click(object sender, EventArgs e)
		{
            PrintIsanbuDialog obj_;

            this.Cursor = Cursors.WaitCursor;
            try
            {
                switch (base.ID)
                {
                    case "ISANCL":
                    case "ISANCR":
                        using (obj_ = new PrintIsanbuDialog())
                        {
                            obj_.DataManager = this.IsDataManager;
                            obj_.IsKobetsu = true;
                            obj_.MaxPageNo = this.MaxPageNo;
                            obj_.CurrentPageNo = this.CurrentPageNo;
                            System.Windows.Forms.DialogResult _rslt = obj_.ShowDialog();

                            // 印刷設定情報書込み
                            bool _isbuMode = ConfigManager.GetInstance().Setting.SozokSetting.IsPrintIsanbuTitleLeft;       // true:左上印字

                            // True when the ID disagrees with the flag read after the dialog
                            // closes. Example: ID "ISANCL" and the flag is false, so _iflg is true
                            // and the layout is switched to "ISANCR" below.
                            bool _iflg = ((base.ID == "ISANCR" && _isbuMode != false) || (base.ID == "ISANCL" && _isbuMode == false));

                            // A mismatch applies the printer and the layout switch even when the
                            // dialog was not closed with OK.
                            if (_rslt == DialogResult.OK || _iflg == true)
                            {
                                // Printer settings are copied only for a printer name that IsValid
                                // accepts; otherwise the preview is left untouched.
                                if (obj_.Printer.IsValid(obj_.Printer.PrinterName))
                                {
                                    this.Printer = obj_.Printer;
                                    this.Document.PrinterSettings = obj_.Printer.PrinterSettings;
                                    this.Document.PrintableRect = obj_.Printer.PrintableRect;

                                    // Only a mismatch replaces the first draw class with the
                                    // opposite ID and then flips base.ID. This keeps the next
                                    // click's comparison in step with what is now drawn.
                                    switch(_iflg)
                                    {
                                        case true:
                                            switch(base.ID)
                                            {
                                                case "ISANCR":
                                                    // Guards the index access; with no draw classes,
                                                    // only base.ID flips.
                                                    if (this.Document.DrawClassList.Count > 0)
                                                    {
                                                        this.Document.DrawClassList[0] = new SozokuDrawClass("ISANCL", "SozokPrn29.dll", IsDataManager);
                                                    }
                                                    break;
                                                case "ISANCL":
                                                    if (this.Document.DrawClassList.Count > 0)
                                                    {
                                                        this.Document.DrawClassList[0] = new SozokuDrawClass("ISANCR", "SozokPrn29.dll", IsDataManager);
                                                    }
                                                    break;
                                            }

                                            switch (base.ID)
                                            {
                                                case "ISANCL":
                                                    base.ID = "ISANCR";
                                                    break;
                                                case "ISANCR":
                                                    base.ID = "ISANCL";
                                                    break;
                                            }                                            
                                            break;
                                        default:
                                            break;
                                    }


                                    // Re-renders the preview with the new printer, printable area
                                    // and draw class.
                                    this.PreviewControl.InvalidatePreview();
                                }
                            }
                        }
                        break;
                    default:
                        using (PrintKobetsuDialog _dlg = new PrintKobetsuDialog())
                        {
                            // "DATLST" and "LOGLST" pass their own ID. Others take the ID of the
                            // first draw class, so an empty list or a non-SozokuDrawClass entry
                            // throws and ends in the "M64" message.
                            switch (base.ID)
                            {
                                case "DATLST":
                                case "LOGLST":
                                    _dlg.ID = base.ID;
                                    break;
                                default:
                                    _dlg.ID = ((SozokuDrawClass)this.Document.DrawClassList[0]).ID;
                                    break;
                            }
                            _dlg.Document = this.Document;
                            _dlg.DataManager = this.IsDataManager;
                            _dlg.MessageMan = this.MessageMan;
                            _dlg.CurrentPageNo = this.CurrentPageNo;
                            // The dialog starts from the current printer; its printer is copied
                            // back only on OK with a valid printer name.
                            _dlg.Printer = this.Printer;
                            if (_dlg.ShowDialog() == DialogResult.OK)
                            {
                                if (_dlg.Printer.IsValid(_dlg.Printer.PrinterName))
                                {
                                    this.Printer = _dlg.Printer;
                                    this.Document.PrinterSettings = _dlg.Printer.PrinterSettings;
                                    this.Document.PrintableRect = _dlg.Printer.PrintableRect;
                                    this.PreviewControl.InvalidatePreview();
                                }
                            }
                        }
                        break;
                }
            }
            catch
            {
                base.MessageMan.MessageShow("M64");
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
		}
        /// <summary>
        /// Nothing happens without an Option2_Click subscriber. When the handler returns true and
        /// the caution check returns false, the dialog closes. Otherwise the six listed IDs get
        /// rebuilt draw classes, and every ID gets a regenerated preview.
        /// </summary>
        private void ButtonPrintOption2_Click(object sender, EventArgs e)
        {
            List<bool> _billingSetting = new List<bool>();

			if (this.Option2_Click != null)
			{
                // The snapshot must be taken before the handler runs, because the handler may
                // change the same config flags that InjiSettingChange compares against.
                _billingSetting = this.BeforeInjiSetting();

                if (this.Option2_Click.Invoke(sender, base.ID))
                {
                    if (!formMainBase.MessageShowCautionPrintPreview(base.ID, this.Document.DocumentName, IsRowIndex, false, this.InjiSettingChange (_billingSetting)))
                    {
                        this.Close();
                        return;
                    }

                    SozokuPrintClass _spc = null;
                    switch (base.ID)
                    {
                        case "S01000":
                        case "S010S0":
                        case "S03000":
                        case "S030S0":
                        case "S15000":
                        case "S150S0":
                            // Reloads the report for the current ID so the changed print settings
                            // take effect in the draw classes.
                            _spc = PrintSozoku.Load(base.ID, IsDataManager);
                            _spc.SetSelectedItems();
                            this.Document.DrawClassList.Clear();
                            this.Document.DrawClassList.AddRange(_spc.DrawClasses);

                            break;
                    }

                    this.PreviewControl.InvalidatePreview();
                }
			}
        }

        /// <summary>
        /// 印字設定処理（請求）前の設定を保持する
        /// </summary>
        /// <returns></returns>
        private List<bool> BeforeInjiSetting()
        {
            // The order of the five flags is fixed: InjiSettingChange reads them by index 0 to 4.
            // If reading fails, the list returned may be shorter.
            List<bool> _injiSetting = new List<bool>();

            try
            {
                ConfigSettingSozok _sozokSetting = ConfigManager.GetInstance().Setting.SozokSetting;

                _injiSetting.Add(_sozokSetting.IsS01000_T_P_2_1);
                _injiSetting.Add(_sozokSetting.IsS010S0_T_P_2_1);
                _injiSetting.Add(_sozokSetting.IsS010F1_T_P_2_1);
                _injiSetting.Add(_sozokSetting.IsTEZ020_T_P_1_1);
                _injiSetting.Add(_sozokSetting.IsKSA010_T_P_3_1);
            }
            catch
            {
            }
            return _injiSetting;
        }
        /// <summary>
        /// 印字設定処理（請求）後の設定を確認判定
        /// </summary>
        /// <returns></returns>
        private bool InjiSettingChange(List<bool> InjiSetting_)
        {
            // Returns true only when the current ID's flag went from off to on. Example: "S01000"
            // with snapshot[0] false and the setting now true returns true; on to off, or any
            // unlisted ID, returns false.
            ConfigSettingSozok _sozokSetting = ConfigManager.GetInstance().Setting.SozokSetting;

            switch (base.ID)
            {
                case "S01000":
                    if (InjiSetting_[0] != _sozokSetting.IsS01000_T_P_2_1 
                        && _sozokSetting.IsS01000_T_P_2_1 == true)
                    {
                        return true;
                    }

                    break;
                case "S010S0":
                    if (InjiSetting_[1] != _sozokSetting.IsS010S0_T_P_2_1 
                        && _sozokSetting.IsS010S0_T_P_2_1 == true)
                    {
                        return true;
                    }

                    break;
                case "S010F1":
                    if (InjiSetting_[2] != _sozokSetting.IsS010F1_T_P_2_1 
                        && _sozokSetting.IsS010F1_T_P_2_1 == true)
                    {
                        return true;
                    }
                    break;
                case "TEZ000":
                    if (InjiSetting_[3] != _sozokSetting.IsTEZ020_T_P_1_1 
                        && _sozokSetting.IsTEZ020_T_P_1_1 == true)
                    {
                        return true;
                    }

                    break;
                case "KSA010":
                    if (InjiSetting_[4] != _sozokSetting.IsKSA010_T_P_3_1 
                        && _sozokSetting.IsKSA010_T_P_3_1 == true)
                    {
                        return true;
                    }
                    break;
            }
            return false;
        }


        /// <summary>
        /// Applies the requested page jump once the preview is generated, then closes the update
        /// started in Load.
        /// </summary>
        private void PreviewControl_PreviewGenerated(object sender, EventArgs e)
        {
            if (IsDefPageNo != -1)
            {
                this.CurrentPageNo = IsDefPageNo;
            }
            this.PreviewControl.EndUpdate();
        }

        private void PrintPreviewDialog_Activated(object sender, EventArgs e)
        {
        }

        private void PrintPreviewDialog_Shown(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Only "SZAIRI" screens show the combo, so only they write the selection back.
        /// </summary>
        private void PrintPreviewDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.comboBoxZaisan11Change.Visible == true)
            {
                this.SaveSetting();
            }
        }

        /// <summary>
        /// The new ID decides which report PrintSozoku.Load builds. The draw classes, document name
        /// and window title are replaced, and IsDefPageNo 1 makes the regenerated preview open on
        /// its first page.
        /// </summary>
        private void comboBoxZaisan11Change_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.SetIDfromComboBoxZaisan11();

            SozokuPrintClass _spc = PrintSozoku.Load(base.ID, IsDataManager);
            _spc.SetSelectedItems();
            this.Document.DrawClassList.Clear();
            this.Document.DrawClassList.AddRange(_spc.DrawClasses);
            ((HandDocument)this.Document).DocumentName = _spc.DocumentName;
            this.Text = string.Format("印刷プレビュー《{0}》", _spc.DocumentName);
            this.IsDefPageNo = 1;
            this.PreviewControl.InvalidatePreview();
        }
        /// <summary>
        /// Any other item text leaves base.ID unchanged.
        /// </summary>
        private void SetIDfromComboBoxZaisan11()
        {
            switch (this.comboBoxZaisan11Change.SelectedItem.ToString())
            {
                case "申告書第11表":
                    base.ID = "S11000";
                    break;
                case "財産リスト":
                    base.ID = "SZAIRI";
                    break;
            }
        }

        #region Dispose メソッド
        /// <summary>
        /// 使用されているすべてのリソースをクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only when disposing is true and the field has been set.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region コンポーネント デザイナで生成されたコード
        /// <summary>
        /// Wires PreviewGenerated, Load, FormClosing, Activated and Shown to the handlers above;
        /// without these subscriptions the page jump, combo setup and saving would not run.
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this.PreviewControl)).BeginInit();
            this.SuspendLayout();
            // 
            // PreviewControl
            // 
            this.PreviewControl.Settings.Columns = 1;
            this.PreviewControl.Settings.Rows = 1;
            this.PreviewControl.Settings.ScrollMode = Infragistics.Win.UltraWinScrollBar.ScrollMode.Immediate;
            this.PreviewControl.Size = new System.Drawing.Size(1509, 949);
            this.PreviewControl.PreviewGenerated += new System.EventHandler(this.PreviewControl_PreviewGenerated);
            // 
            // PrintPreviewDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.ClientSize = new System.Drawing.Size(1712, 1043);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Name = "PrintPreviewDialog";
            this.TopMost = true;
            this.Activated += new System.EventHandler(this.PrintPreviewDialog_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PrintPreviewDialog_FormClosing);
            this.Load += new System.EventHandler(this.PrintPreviewDialog_Load);
            this.Shown += new System.EventHandler(this.PrintPreviewDialog_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.PreviewControl)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
	}
}
