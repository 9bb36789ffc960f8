/*
 * Acts as the main window of an MDI reporting application and ties the shared data manager to
 * calculation, conversion, list and personal-number (my number) helpers. The constructor registers
 * callbacks and event handlers on _dataManager and the toolbars. Load then reads the menu data and
 * dataset schema from embedded resources. Report forms open from keys of the form "id_kubun":
 * TyouhyouShow checks data preconditions and the active child's pending checks, then calls
 * MakeMdiChild, which either activates an existing child or builds and sets up a new one.
 * Personal-number cloud operations are forwarded to SozokMyNumberCls with _dataManager and the
 * current MenuType.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Xml.XPath;
using Hand.Fendevio.Sozok29;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Sozok29.FormDebug;
using Hand.Fendevio.FendevioCommon2;
using Hand.Fendevio.FendevioCipher;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabbedMdi;
using Infragistics.Win.Misc;

namespace Hand.Fendevio.Sozok29
{
    public partial class FormMain : FormMainBase
    {
        /// <summary>
        /// Debug form instance, replaced with a new one at the end of the constructor; the setter
        /// is public, so other code can swap it.
        /// </summary>
        public Hand.Fendevio.Sozok29.FormDebug.FormDebug IsFormDebug { get; set; }

        #region パブリック変数

        // 再計算ボタンの表示、非表示状態
        public bool Is再計算ボタンVisible
        {
            // Visibility is read from and written to the toolbar itself, so no backing field
            // exists; the constructor also docks this toolbar at row 1, column 1.
            get { return base.Toolbars.Toolbars["再計算ツールバー"].Visible; }
            set { base.Toolbars.Toolbars["再計算ツールバー"].Visible = value; }
        }

        private bool _ItiranClick = false;

        private bool _ShowSubForm = false;
        /// <summary>
        /// Plain get/set over _ShowSubForm with no validation or side effects.
        /// </summary>
        public bool IsShowSubForm
        {
            get { return this._ShowSubForm; }
            set { this._ShowSubForm = value; }
        }

        private string _ShowSubFormName = string.Empty;
        /// <summary>
        /// Plain get/set over _ShowSubFormName, which starts as an empty string rather than null.
        /// </summary>
        public string IsShowSubFormName
        {
            get { return this._ShowSubFormName; }
            set { this._ShowSubFormName = value; }
        }

        private bool _CloseHantei = false;

        /// <summary>
        /// Read-only view of _CloseHantei; callers cannot change it through this property.
        /// </summary>
        public bool IsCloseHantei
        {
            get { return this._CloseHantei; }
        }
        #endregion

        #region メニュー用クラス変数
        /// <summary>
        /// Has no initializer, so it holds the int default 0 and sits ahead of 最初 = 1 through 最後 =
        /// 4 in the menu index order.
        /// </summary>
        readonly int MenuStrip_一覧;
        readonly int MenuStrip_最初 = 1;
        readonly int MenuStrip_前へ = 2;
        readonly int MenuStrip_次へ = 3;
        readonly int MenuStrip_最後 = 4;
        #endregion

        #region スキーマチェック用クラス変数
        /// <summary>
        /// Schema-check helpers held for the form's lifetime; this part of the class neither
        /// assigns nor reads them.
        /// </summary>
        private Hand.Fendevio.SchemaCheck.SchemaClass _SchemaClass;
        private Hand.Fendevio.SchemaCheck.SchemaIkkatsuCheck _SchemaIkkatsuCheck;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// InitializeComponent must run first, because every step after it uses base.Toolbars and
        /// designer controls that only exist once the designer code has run.
        /// </summary>
        public FormMain()
        {
            InitializeComponent();
            this.Text = "サンプル税務 相続税 平成29年改訂版";

            // Tool clicks and dropdown openings on the shared toolbar manager are routed to this
            // form's handlers.
            base.Toolbars.ToolClick += new ToolClickEventHandler(this.ultraToolbarsManager1_ToolClick);
            base.Toolbars.BeforeToolDropdown += new BeforeToolDropdownEventHandler(this.ultraToolbarsManager1_BeforeToolDropdown);

            // The product type is set in two places, on the static LambdaMainProperty and on
            // _dataManager, so both keep the same value.
            LambdaMainProperty.ProductType = ProductType.Sozok;
            _dataManager.Product = ProductType.Sozok;
            _dataManager.ProductID = "";
            // Edition 2017 and Ban "29" pair with FormMain_Load, which compares the saved
            // configuration's Ban with "29" and sets it back to "29".
            _dataManager.Edition = 2017;
            _dataManager.Version = FormVersionInfo.ProgramVersion;
            _dataManager.Ban = "29";
            // From here on, _dataManager calls back into CalculateMain and ConvertMain for list
            // names, electronic-filing lists, list deletion, calculation, conversion and post-load
            // work, so those static methods run inside data-manager operations.
            _dataManager.getListNameProc = CalculateMain.GetListName;
            _dataManager.getDenshiListProc = CalculateMain.GetDenshiList;
            _dataManager.getDenshiListViewProc = CalculateMain.GetDenshiListView;
            _dataManager.notDeleteListItems = CalculateMain.NotDeleteListItems;
            _dataManager.listDeleteClickAfter = CalculateMain.ListDeleteClickAfter;
            // A fresh typed DB dataset becomes the data manager's working DataSet; FormMain_Load
            // later reads the schema into _dataManager.T.
            _dataManager.DataSet = new DB();
            _dataManager.calculateAllExecute = CalculateMain.AllExecute;
            _dataManager.calculatePartExecute = CalculateMain.ZeirishiCalcExecute;
            _dataManager.ChangeRecalcState = ChangeRecalcState;
            _dataManager.BeforeConvertProc = ConvertMain.BeforeCovertProc;
            _dataManager.AfterCalculateCheckProc = ConvertMain.AfterCovertCalculateProc;
            _dataManager.afterLoadProc = ConvertMain.Open;
            // Subscribed so the W-table handler detachment in _dataManager_ExecDBChangeEventDelete
            // runs whenever the data manager raises this event.
            _dataManager.ExecDBChangeEventDelete += new DataManager.InvokeDBChangeEventDelete(_dataManager_ExecDBChangeEventDelete);

            // The same LambdaStorage instance is kept on the form and handed to the data manager
            // as its save target.
            lambdaStorage = new LambdaStorage();
            _dataManager.StorageForSave = this.lambdaStorage;
            messageManagerKobetu.IsDetailMessageDisp = true;
            messageManagerLambda.IsDetailMessageDisp = true;

            // Forces the recalculation toolbar back to docked row 1, column 1, and only assigns
            // when the current position differs.
            if (base.Toolbars.Toolbars["再計算ツールバー"].DockedColumn != 1)
                base.Toolbars.Toolbars["再計算ツールバー"].DockedColumn = 1;
            if (base.Toolbars.Toolbars["再計算ツールバー"].DockedRow != 1)
                base.Toolbars.Toolbars["再計算ツールバー"].DockedRow = 1;

            // A CloseTEZ raised by CalculateMain runs CalculateMain_CloseTEZ on this form.
            CalculateMain.CloseTEZ += new CalculateMain.Event_CloseTEZ(CalculateMain_CloseTEZ);

            ultraTreeTyohyoMenu.BeforeSelect += new BeforeNodeSelectEventHandler(this.ultraTreeTyohyoMenu_BeforeSelect);

            // cautionIDList is passed by ref, so the helper can fill it in place or assign a new
            // list.
            SozokMyNumberCls.CationIDListSet(ref cautionIDList);
            IsFormDebug = new Hand.Fendevio.Sozok29.FormDebug.FormDebug();
        }
        #endregion

        /// <summary>
        /// Help page numbers come from SozokHelp by name, so this form holds no page table of its
        /// own.
        /// </summary>
        protected override int GetPasswordDialogHelpPage(string name_)
        {
            return SozokHelp.GetHelpPage(name_);
        }

        /// <summary>
        /// Both flags pass straight through, with _dataManager supplying the data the key is set
        /// on.
        /// </summary>
        protected override void SetMyNumberKey(bool isClear_, bool isAllClear_)
        {
            SozokMyNumberCls.SetMyNumberKey(isClear_, isAllClear_, this._dataManager);
            return;
        }

        /// <summary>
        /// Returns true for every id, form number and preview flag, so the caution condition counts
        /// as met for any input.
        /// </summary>
        public override bool MessageShowCautionJyoken(string id_, string TyohyoN_, bool IsPreveiw_)
        {
            return true;
        }

        /// <summary>
        /// Maps a print ID to its configuration flag; TEZ000 and TEZ020 share one flag, and any
        /// other ID, or an exception while reading the settings, gives false.
        /// </summary>
        public override bool GetMynumberMaskIsPrint(string id_)
        {
            try
            {
                //帳票毎設定　 印字設定変更　S01000,S010S0,S010F1 印字設定の変更
                ConfigSettingSozok configSs = ConfigManager.GetInstance().Setting.SozokSetting;
                switch (id_)
                {
                    case "S01000":
                        return configSs.IsS01000_T_P_2_1;
                    case "S010S0":
                        return configSs.IsS010S0_T_P_2_1;
                    case "S010F1":
                        return configSs.IsS010F1_T_P_2_1;
                    case "TEZ000":
                    case "TEZ020":
                        return configSs.IsTEZ020_T_P_1_1;
                    case "KSA010":
                        return configSs.IsKSA010_T_P_3_1;
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// 個人番号クラウド登録用XMLデータ作成
        /// </summary>
        /// <param name="mode_">Upload (クラウドへ登録)、Download (クラウドから取得)</param>
        /// <param name="id_">印刷ID</param>
        /// <param name="tyohyoN_">帳票Ｎｏ</param>
        /// <param name="rangeItems_">使用しないNULL</param>
        /// <returns>正常終了：true、異常終了：false</returns>
        public override bool MakeXMLDataSub(modeType mode_, string id_ = "", string tyohyoN_ = "", bool[] rangeItems_ = null, int idx_ = -1, string[] rangeItemsTeisei_ = null)
        {
            // Clears the previous personal-number rows first, then hands building to
            // SozokMyNumberCls; any exception is swallowed and false is returned.
            try
            {
                // The mynumber table is cleared only when mynumberT exists, so a missing table is
                // skipped rather than created.
                if (_dataManager.LinkD.mynumberT != null) _dataManager.LinkD.mynumberT.mynumber.Clear();

                //一覧クリック時は、クリアしないで追加するため、ここではクリアしない
                if (this.MenuType != menuType.Ichiran)
                {
                    // Outside the list (Ichiran) menu, the hash and the authority-error list are
                    // reset for each call; in the list menu they build up across calls.
                    _dataManager.myHash.Clear();
                    _dataManager.ListAuthorityErr.Clear(); //一覧の時は、クリアした状態で、必要なデータのみセットする
                }

                // An empty data ID is replaced with a new UUID before building, so the XML always
                // carries a non-empty data ID.
                if (_dataManager["X_DataID"].S == string.Empty) _dataManager["X_DataID"].SS = CipherUtility.UuidCreate();

                // rangeItemsTeisei_ is not forwarded; only the other arguments reach MakeXmlData.
                return SozokMyNumberCls.MakeXmlData(mode_, this.MenuType, _dataManager, id_, tyohyoN_, rangeItems_, idx_);
            }
            catch { }
            return false;
        }

        public override void SetCloudIdFromMyNumberDataToLambda()
        {
            // This override and the ones below forward to SozokMyNumberCls, passing MenuType where
            // the helper needs to know which menu is active.
            SozokMyNumberCls.SetCloudIdFromMyNumberDataToLambda(MenuType, _dataManager);
            return;
        }

        public override void SetReturnCloudId()
        {
            SozokMyNumberCls.SetReturnCloudId(MenuType, _dataManager);
        }

        public override void SetMyNumberFromCloudToMyNumberData()
        {
            SozokMyNumberCls.SetMyNumberFromCloudToMyNumberData(_dataManager);
        }

        /// <summary>
        /// マイナンバーデータ作成用データセットにデータをセットする。
        /// マイナンバー帳票を作成しなくても、クラウド登録時にデータの作成時に使用した座標データを入れる時も使用する。
        /// </summary>
        public override void SetDataFromLambdaToMyNumberData()
        {
            SozokMyNumberCls.SetDataFromLambdaToMyNumberData(_dataManager);
        }

        /// <summary>
        /// Lambdaで保持していいるマイナンバーIDの名称　　X_MYNID無し
        /// </summary>
        public override void DeleteMyNumberIDFromLambda(bool IsLocalDel)
        {
            // IsLocalDel passes through unchanged, so the helper alone decides what a local delete
            // removes.
            SozokMyNumberCls.DeleteMyNumberIDFromLambda(_dataManager, IsLocalDel);
        }

        public override bool CheckNewMyNumberId()
        {
            return SozokMyNumberCls.CheckNewMyNumberId(_dataManager);
        }

        /// <summary>
        /// Reacts only while CalculateMain.IsCloseKoseiForm is set: it closes through
        /// Hantei_FormClose, rebuilds the OTHER menu list, and then decides whether to clear the
        /// flag.
        /// </summary>
        private void CalculateMain_CloseTEZ(int GroUpCode_)
        {
            try
            {
                if (CalculateMain.IsCloseKoseiForm)
                {
                    Hantei_FormClose(29);

                    SetMenuList("OTHER", "その他帳票");

                    // The flag is cleared when the group code is 0 or when the TEZ000_OTHER tool
                    // is enabled; otherwise it stays true and the next CloseTEZ event runs this
                    // block again.
                    if (GroUpCode_ == 0) CalculateMain.IsCloseKoseiForm = false;
                    if (this.GetTool("TEZ000_OTHER").SharedProps.Enabled) CalculateMain.IsCloseKoseiForm = false;
                }
            }
            catch { }
        }
    }

    #region "　属性　"
    public partial class FormMain : Hand.Fendevio.Lambda.FormMainBase
    {
        #region "プライベート変数"
        /// <summary>
        /// Set to true only while TyouhyouShow opens a form after the active child's check passes,
        /// and reset in a finally block; read by others through IsNotDeactiveMessage.
        /// </summary>
        private bool isNotDeactiveMessage = false;

        public bool IsActivatedForceForm = false;

        /// <summary>
        /// Cleared by AfterNodeSelect, and restored by TreeActive after the base call so that call
        /// cannot leave it changed.
        /// </summary>
        private bool isTyohyoShowing = false;
        /// <summary>
        /// When true, TyouhyouShow opens the requested form without running the active child's
        /// pending-check step.
        /// </summary>
        private bool isDataSelecting = false;
        private bool isMDIClosing = false;
        private bool iseCancel = false;
        private bool isItiranClick = false;
        private bool throughToolClick = false;
        private bool isShowingSZAIRIfromMessage = false;
        private bool isNotMessage039 = false;
        private bool isNotMessage039_2 = false;
        private bool mdiTabGroupFlag = false;
        private bool isTabGroupInitializing = false;
        private bool isTabMoving = false;
        #endregion

        #region "デザイナ変数"
        private System.ComponentModel.IContainer components;
        private Hand.Fendevio.SchemaCheck.UCSchemaError ucSchemaError1;
        private MessageButton messageButton1;
        private MessageButton messageButton2;
        private MessageButton messageButton3;
        private MessageButton messageButton4;
        private MessageButton messageButton5;
        private MessageButton messageButton6;
        private MessageButton messageButton7;
        private MessageSetting messageSetting1;
        private MessageSetting messageSetting2;
        private MessageSetting messageSetting3;
        private MessageSetting messageSetting4;
        private MessageSetting messageSetting5;
        private MessageSetting messageSetting6;
        private MessageSetting messageSetting7;
        private MessageSetting messageSetting8;
        private MessageSetting messageSetting9;
        private MessageSetting messageSetting10;
        private MessageSetting messageSetting11;
        private MessageSetting messageSetting12;
        private MessageSetting messageSetting13;
        private MessageSetting messageSetting14;
        private MessageSetting messageSetting15;
        private MessageSetting messageSetting16;
        private MessageSetting messageSetting17;
        private MessageSetting messageSetting18;
        private MessageSetting messageSetting19;
        private MessageSetting messageSetting20;
        private MessageSetting messageSetting21;
        private MessageSetting messageSetting22;
        private MessageSetting messageSetting23;
        private MessageSetting messageSetting24;
        private MessageSetting messageSetting25;
        private MessageSetting messageSetting26;
        private MessageSetting messageSetting27;
        private MessageSetting messageSetting28;
        private MessageSetting messageSetting29;
        private MessageSetting messageSetting30;
        private MessageSetting messageSetting31;
        private MessageSetting messageSetting32;
        private MessageSetting messageSetting33;
        private MessageSetting messageSetting34;
        private MessageSetting messageSetting35;
        private MessageSetting messageSetting36;
        private MessageSetting messageSetting37;
        private MessageSetting messageSetting38;
        private MessageSetting messageSetting39;
        private MessageSetting messageSetting40;
        private MessageSetting messageSetting41;
        private MessageSetting messageSetting42;
        private MessageSetting messageSetting43;
        private MessageSetting messageSetting44;
        private MessageSetting messageSetting45;
        private MessageSetting messageSetting46;
        private MessageSetting messageSetting47;
        private MessageSetting messageSetting48;
        private MessageSetting messageSetting49;
        private MessageSetting messageSetting50;
        private MessageSetting messageSetting51;
        private MessageSetting messageSetting52;
        private MessageSetting messageSetting53;
        private MessageSetting messageSetting54;
        private MessageSetting messageSetting55;
        private MessageSetting messageSetting56;
        private MessageSetting messageSetting57;
        private MessageSetting messageSetting58;
        private MessageSetting messageSetting59;
        private MessageSetting messageSetting60;
        private MessageSetting messageSetting61;
        private MessageSetting messageSetting62;
        private MessageSetting messageSetting63;
        private MessageSetting messageSetting64;
        private MessageSetting messageSetting65;
        private MessageSetting messageSetting66;
        private MessageSetting messageSetting67;
        private MessageSetting messageSetting68;
        private MessageSetting messageSetting69;
        private MessageSetting messageSetting70;
        private MessageSetting messageSetting71;
        private MessageSetting messageSetting72;
        private MessageSetting messageSetting73;
        private MessageSetting messageSetting74;
        private MessageSetting messageSetting75;
        private MessageSetting messageSetting76;
        private MessageSetting messageSetting77;
        private MessageSetting messageSetting78;
        private MessageSetting messageSetting79;
        private MessageSetting messageSetting80;
        private MessageSetting messageSetting81;
        private MessageSetting messageSetting82;
        private MessageSetting messageSetting83;
        private MessageSetting messageSetting84;
        #endregion

        #region "プロパティ"
        /// <summary>
        /// Exposes isNotDeactiveMessage as read-only, so only this form can change it.
        /// </summary>
        public bool IsNotDeactiveMessage
        {
            get { return isNotDeactiveMessage; }
        }
        #endregion
    }
    #endregion

    #region "　メソッド　"
    public partial class FormMain : Hand.Fendevio.Lambda.FormMainBase
    {
        #region "フォームイベント"
        /// <summary>
        /// Does nothing when the startup check failed, leaving the data manager without a
        /// calculation manager or schema.
        /// </summary>
        private void FormMain_Load(object sender, EventArgs e)
        {
            if (!_isStartCheckOK) return;

            // A saved configuration from another Ban is run through OldConfigFix before Ban is set
            // to "29".
            if (configManager.Setting.Ban != "29")
                configManager.Setting.OldConfigFix();
            configManager.ProductType = ProductType.Sozok;
            configManager.Ban = "29";

            _dataManager.MessageManKobetu = messageManagerKobetu;
            // Must follow setting MessageManKobetu, because the new CalculateMain is built from
            // the same _dataManager.
            base.InstanceOfCalcManager = new CalculateMain(_dataManager);

            TopMenuInit();

            // If a resource name does not match, GetManifestResourceStream returns null and the
            // StreamReader constructor throws, which ends Load at that point.
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            using (Stream resourceStream = assembly.GetManifestResourceStream("Hand.Fendevio.Sozok29.MenuData.xml"))
            using (StreamReader reader = new StreamReader(resourceStream, Encoding.GetEncoding("UTF-8")))
                mainMenuDataSet.ReadXml(reader);

            // The schema is read into _dataManager.T before DBChangeEventEntry and before the menu
            // table is added.
            using (Stream resourceStream = assembly.GetManifestResourceStream("Hand.Fendevio.Sozok29.Sozok2017.xsd"))
            using (StreamReader reader = new StreamReader(resourceStream, Encoding.GetEncoding("UTF-8")))
                _dataManager.T.ReadXmlSchema(reader);

            _dataManager.DBChangeEventEntry();
            // Copy is needed because a DataTable can belong to only one DataSet, and MainMenu
            // already belongs to mainMenuDataSet.
            _dataManager.T.Tables.Add(mainMenuDataSet.Tables["MainMenu"].Copy());

            ShowHelp.pdfName = "Sozok29.pdf";

            // These lists name the dataset table and tree entry that the save-file check looks at;
            // each starts with exactly one name.
            _dataManager.CheckSaveFileDBList = new List<string>();
            _dataManager.CheckSaveFileDBList.Add("MainMenu");
            _dataManager.CheckSaveFileTreeList = new List<string>();
            _dataManager.CheckSaveFileTreeList.Add("X_STATUS");

            SozokCommonCls.FirstSetting();
            // The CSV is an embedded resource name, in the same namespace-qualified form as the
            // XML and XSD resources above.
            SozokCommonCls.ReadRuijiFields("Hand.Fendevio.Sozok29.RuijiH29.csv");

            // Runs once per program version: for example, a stored ListVersion that differs from
            // the current Version attempts the update, and the finally then stores the current
            // version.
            if (configManager.Setting.ListVersion != _dataManager.Version.ToString())
            {
                try
                {
                    try
                    {
                        // Update failures are swallowed, and the finally still records the
                        // version, so a failed update is not retried at the next start.
                        ListManager.UpdateListInfo(new string[] { "HHZ_GYOSYU" });
                    }
                    catch
                    {
                    }
                }
                finally
                {
                    configManager.Setting.ListVersion = _dataManager.Version.ToString();
                }
            }
        }

        private void FormMain_Shown(object sender, EventArgs e)
        {
            // The toolbars become visible only once the form is shown, and the start page opens
            // only when the setting asks for it.
            base.Toolbars.Visible = true;
            if (configManager.Setting.IsStartPageShow)
                OpeningPageShow();
        }

        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs only when e.Cancel is already true on entry to this handler, that is, when the
            // close has been cancelled.
            if (e.Cancel)
                MdiChildAfterCloseProc();
        }
        #endregion

        #region "保存前チェック"
        /// <summary>
        /// Saving is blocked only when the active child is a FormMDIBaseSozokNeedCheck and
        /// IsNeedCheck reports pending checks; a missing child or any other type allows saving.
        /// </summary>
        protected override bool BeforeSaveValidate()
        {
            bool isValid = true;
            try
            {
                if (this.ActiveMdiChild is FormMDIBaseSozokNeedCheck)
                {
                    // If ReDraw throws after isValid became false, the catch keeps false, so the
                    // save is still refused.
                    isValid = !(this.ActiveMdiChild as FormMDIBaseSozokNeedCheck).IsNeedCheck();
                    if (!isValid)
                        (this.ActiveMdiChild as FormMDIBaseSozokNeedCheck).ReDraw();
                }
            }
            catch
            {
            }
            return isValid;
        }
        #endregion

        #region "ドック設定"
        protected override void DockSettingLoad_After()
        {
            // The close button is hidden whenever it is shown, so users cannot close dock panes
            // from it.
            if (ultraDockManager1.ShowCloseButton)
                ultraDockManager1.ShowCloseButton = false;

            try
            {
                // A layout without the schema-check pane counts as incomplete, so the default
                // layout is reloaded from ultraDockManagerDefault.xml in the startup folder.
                if (UtilityDockMan.GetSchemaCheckPane(ultraDockManager1) == null)
                {
                    string defaultXmlPath = Path.Combine(Application.StartupPath, "ultraDockManagerDefault.xml");
                    ultraDockManager1.LoadFromXML(defaultXmlPath);

                    DockableControlPane treePane = UtilityDockMan.GetTyohyoTreePane(ultraDockManager1);
                    if (treePane != null)
                    {
                        if (configManager.Setting.IsTyouhyouTreeUse)
                        {
                            treePane.Closed = false;
                        }
                        else
                        {
                            // A floating tree pane is pinned before it is closed; the tree pane is
                            // shown or closed only after a reset from the default layout.
                            if (treePane.DockedState == DockedState.Floating)
                                treePane.Pin();
                            treePane.Closed = true;
                        }
                    }
                }
            }
            catch
            {
            }
        }
        #endregion

        #region "メニュー制御"
        /// <summary>
        /// A null or empty form name gives false; 印字設定 is enabled for any form, 印刷プレビュー for every
        /// form except KZKIHO_KIHON, and any other process type is false.
        /// </summary>
        protected override bool GetProcessSelectToolEnable(string processType_, string formName_)
        {
            bool isEnable = false;
            try
            {
                if (string.IsNullOrEmpty(formName_)) return isEnable;

                switch (processType_)
                {
                    case "印字設定":
                        isEnable = true;
                        break;
                    case "印刷プレビュー":
                        isEnable = formName_ != "KZKIHO_KIHON";
                        break;
                }
            }
            catch
            {
            }
            return isEnable;
        }

        public override void MenuEnableSet()
        {
            try
            {
                // Every menu group listed below is enabled or disabled together from the single
                // IsDataAlive flag.
                bool isEnable = _dataManager.IsDataAlive;

                // BeginUpdate is paired with EndUpdate in the finally, so repainting resumes even
                // when a step throws.
                base.Toolbars.BeginUpdate();
                base.TreeTyohyo.BeginUpdate();

                base.MenuEnableSetSub("基本情報", isEnable);
                base.MenuEnableSetSub("評価明細書", isEnable);
                base.MenuEnableSetSub("相続税申告書", isEnable);
                base.MenuEnableSetSub("その他相続税の帳票", isEnable);
                base.MenuEnableSetSub("贈与税", isEnable);
                base.MenuEnableSetSub("電子申告", isEnable);
                base.MenuEnableSetSub("マイナンバー", isEnable);

                ChangeMenuList(isEnable);
                MenuItemSet();

                base.MenuEnableSetSub("OCR印刷（相続税）", isEnable);
                base.MenuEnableSetSub("OCR印刷（贈与税）", isEnable);
                base.MenuEnableSetSub("遺産分割協議書印刷", isEnable);

                // 印字設定 is decided per active child: no child gives false, otherwise
                // GetProcessSelectToolEnable rules on the child's Name.
                isEnable = this.ActiveMdiChild != null && GetProcessSelectToolEnable("印字設定", this.ActiveMdiChild.Name);
                base.MenuEnableSetSub("印字設定", isEnable);
            }
            catch
            {
            }
            finally
            {
                base.Toolbars.EndUpdate();
                base.TreeTyohyo.EndUpdate();
            }

            // The base refresh runs after the finally, so it still runs when this override's own
            // steps threw.
            base.MenuEnableSet();
        }
        #endregion

        #region "AfterNodeSelect(), TyouhyouShow(), TreeActive(), IsTyohyo()"
        /// <summary>
        /// Checks the part after the first underscore against seven kubun codes; for example,
        /// "S01000_SHINK" gives true, while a key with no underscore, or a null key (caught), gives
        /// false.
        /// </summary>
        private bool IsTyohyo(string key_)
        {
            bool isTyohyo = false;
            try
            {
                string[] keySpl = key_.Split('_');
                if (keySpl.Length < 2) return isTyohyo;

                switch (keySpl[1])
                {
                    case "KIHON":
                    case "HYOKA":
                    case "SHINK":
                    case "OTHER":
                    case "ZOUYO":
                    case "DENSHI":
                    case "MYNUM":
                        isTyohyo = true;
                        break;
                }
            }
            catch
            {
            }
            return isTyohyo;
        }

        /// <summary>
        /// 帳票メニュー紐付け
        /// </summary>
        /// <param name="Key_">id_帳票区分</param>
        /// <param name="Text_">タイトル名</param>
        public override void TyouhyouShow(string Key_, string Text_)
        {
            object valObj = null;
            bool bval;
            try
            {
                // Two keys have data preconditions; when one fails, a message is shown and nothing
                // opens, not even the tree activation at the end.
                if (Key_ == "Z00000_ZOUYO")
                {
                    valObj = _dataManager.T.Tables["KZYUZO1"].Compute("COUNT(VIEWIDX)", string.Empty);
                    // COUNT of 0 gives 1 and blocks with SOZOKI044; a count of 1 or more, or a
                    // DBNull result, gives 0 and opening goes on.
                    bval = (valObj is DBNull ? 0 : ((int)valObj >= 1 ? 0 : 1)) != 0;
                    if (bval)
                    {
                        messageManagerKobetu.MessageShow("SOZOKI044");
                        return;
                    }
                }
                else if (Key_ == "KSB010_ZOUYO")
                {
                    valObj = _dataManager.T.Tables["KTOKUT1"].Compute("COUNT(VIEWIDX)", "C19='作成する'"); // 受贈者は1名以上 
                    // Here DBNull blocks as well: it gives 1, the same as a count below 1, so at
                    // least one KTOKUT1 row with C19 = '作成する' is needed.
                    bval = (valObj is DBNull ? 1 : ((int)valObj < 1 ? 1 : 0)) != 0;
                    if (bval)
                    {
                        messageManagerKobetu.MessageShow("SOZOKI059");
                        return;
                    }
                }
                else if (Key_ == "デバッグマイナンバーデータ")
                {
                    // The debug dialog is modal and disposed by using; that key has no underscore,
                    // so IsTyohyo is false and only TreeActive follows.
                    using (DebugMyNumber DbForm = new DebugMyNumber(this._dataManager))
                    {
                        DbForm.ShowDialog();
                    }
                }

                if (IsTyohyo(Key_))
                {
                    string[] TagSpl = Key_.Split('_');
                    if (TagSpl.Length < 2) return;
                    if (this.ActiveMdiChild == null)
                    {
                        //初回表示
                        MakeMdiChild(TagSpl[0], TagSpl[1], Text_);
                    }
                    else
                    {
                        // A form can open without checks while data is being selected, or when the
                        // requested key already names the active child; in that case MakeMdiChild
                        // only activates it.
                        if (isDataSelecting || this.ActiveMdiChild.Name == Key_)
                        {
                            MakeMdiChild(TagSpl[0], TagSpl[1], Text_);
                        }
                        else
                        {
                            isNotDeactiveMessage = false;
                            try
                            {
                                // The requested form opens only when IsNeedCheckProc returns false
                                // for the active child, and isNotDeactiveMessage is true only for
                                // the duration of that open.
                                if (!IsNeedCheckProc(this.ActiveMdiChild, true, false, false, true))
                                {
                                    isNotDeactiveMessage = true;

                                    MakeMdiChild(TagSpl[0], TagSpl[1], Text_);
                                }
                            }
                            finally
                            {
                                isNotDeactiveMessage = false;
                            }
                        }
                    }
                }
                // Reached for every key that did not return early, including non-report keys,
                // unless an exception was swallowed first.
                TreeActive();
            }
            catch
            {
            }
        }

        public override void TreeActive()
        {
            //widnowを選択するとtreeselect事項のmenusetが入り
            //その時以降、ツリーでの帳票の選択ができなくなっていたため
            //その対応
            bool tmpTyohyoShowing = isTyohyoShowing;
            // The finally restores the flag even when base.TreeActive throws.
            try
            {
                base.TreeActive();
            }
            finally
            {
                isTyohyoShowing = tmpTyohyoShowing;
            }
        }

        /// <summary>
        /// ノード選択時処理追加分
        /// </summary>
        protected override void AfterNodeSelect()
        {
            // Runs the post-close processing first, then clears isTyohyoShowing so later tree
            // selections can show reports again.
            MdiChildAfterCloseProc();
            isTyohyoShowing = false;
        }
        #endregion

        #region "基本情報初期表示用のtable表示判定処理"
        protected override void ShowKihonJohoTable()
        {
            // Calculation groups are built before the basic-information form opens, and read-only
            // handling is applied after it opens.
            CalculateMain.Make_CalculateGroup(this._dataManager);

            MakeMdiChild("KKIHON", "KIHON", "基本情報");

            ReadOnlySet();
        }

        private void ReadOnlySet()
        {
            try
            {
                // A read-only data set only has its change handlers removed; otherwise the
                // delete-change, entry and delete steps run in that fixed order.
                if (this._dataManager.IsReadOnly)
                    this._dataManager.DBChangeEventDelete();
                else
                {
                    this._dataManager.DBChangeEventDeleteChange();
                    this._dataManager.DBChangeEventEntry();
                    this._dataManager.DBChangeEventDelete();
                }
            }
            catch
            {
            }
        }

        private void _dataManager_ExecDBChangeEventDelete()
        {
            try
            {
                // Does nothing unless the data is read-only; then it detaches the column, row and
                // delete handlers from each table whose name starts with "W".
                if (this._dataManager.IsReadOnly)
                {
                    foreach (System.Data.DataTable dtbl in this._dataManager.DataSet.Tables)
                    {
                        if (dtbl.TableName.Substring(0, 1) == "W")
                        {
                            // Removing a delegate that is not attached leaves a C# event
                            // unchanged, so this can run repeatedly without error.
                            dtbl.ColumnChanged -= new System.Data.DataColumnChangeEventHandler(this._dataManager.OnDataColumnChange);
                            dtbl.RowChanged -= new System.Data.DataRowChangeEventHandler(this._dataManager.OnDataRowChange);
                            dtbl.RowDeleted -= new System.Data.DataRowChangeEventHandler(this._dataManager.OnDataRowChange);
                        }
                    }
                }
            }
            catch
            {
            }
        }
        #endregion

        #region "帳票MDI表示"

        /// <summary>
        /// 帳票MDI表示
        /// </summary>
        /// <param name="id_">id</param>
        /// <param name="kubun_">kubun</param>
        /// <param name="text_">text</param>
        protected override void MakeMdiChild(string id_, string kubun_, string text_)
        {
            FormMDIBase mdiForm = null;
            try
            {
                // The child key is built as id_ + "_" + kubun_; an existing child with that key is
                // brought to the front instead of being created again.
                if (this.IsMdiChildExistence(id_ + "_" + kubun_))
                {
                    this.ActivateMdi(id_ + "_" + kubun_);
                }
                else
                {
                    // id_ is passed by ref, so MakeMdiBase can change it, and SettingMdi and the
                    // base call below then use the changed id.
                    mdiForm = MakeMdiBase(ref id_);

                    if (mdiForm != null)    //ユーザーフォームであった場合
                    {
                        SettingMdi(mdiForm, id_, kubun_, text_);
                    }
                    else
                    {
                        // When no user form was produced, the menus and the active child's state
                        // are refreshed instead of opening a form.
                        MenuEnableSet();
                        if (this.ActiveMdiChild != null && this.ActiveMdiChild is FormMDIBase)
                            (this.ActiveMdiChild as FormMDIBase).StateChange();
                    }
                }
            }
            catch
            {
            }

            // The base call runs on every path, after activation, creation, the fallback, or a
            // swallowed exception.
            base.MakeMdiChild(id_, kubun_, text_);
        }

        /// <summary>
        /// 帳票MDI表示(3つのキーを指定する場合)
        /// </summary>
        /// <param name="id_">id</param>
        /// <param name="kubun_">kubun</param>
        /// <param name="text_">text</param>
        /// <param name="ViewIdx_">集計順位</param>
        /// <param name="Key1_">key1</param>
        /// <param name="Key2_">key2</param>
        /// <returns>表示成否</returns>
        private bool MakeMdiChild(string id_, string kubun_, string text_, int ViewIdx_, int Key1_, int Key2_)
        {
            bool bRes = false;
            FormDataSelectBase mdiForm = null;
            try
            {
                // Some ids always open under a fixed kubun; for example, "KZDIRZ" requested with
                // any kubun resolves to "KZDIRZ_KIHON".
                switch (id_)
                {
                    case "KZYUZO":
                    case "KZDIRZ":
                    case "KZTPZ1":
                    case "KZTPZ2":
                        kubun_ = "KIHON";
                        break;
                    case "HNOUTI":
                        kubun_ = "HYOKA";
                        break;
                    case "Z00000":
                        kubun_ = "ZOUYO";
                        break;
                }

                if (this.IsMdiChildExistence(id_ + "_" + kubun_))
                {
                    this.ActivateMdi(id_ + "_" + kubun_);
                    // Returns true only when an existing child was activated; creating a new form
                    // leaves the result false.
                    bRes = true;
                }
                else
                {
                    mdiForm = MakeMdiBase(id_, ViewIdx_, Key1_, Key2_);

                    if (mdiForm != null)    //ユーザーフォームであった場合
                    {
                        SettingMdi(mdiForm, id_, kubun_, text_);
                    }
                }

            }
            catch
            {
            }

            return bRes;
        }
        #endregion

        #region "帳票対象見出しをActive化する"
        /// <summary>
        /// 帳票対象見出しをActive化する
        /// </summary>
        /// <param name="FieldNo_"></param>
        /// <param name="Key1_"></param>
        /// <param name="Key2_"></param>
        /// <param name="SortNum_"></param>
        /// <param name="IsActive_"></param>
        private void TargetFormActive(string FieldNo_, int Key1_, int Key2_, int SortNum_, bool IsActive_)
        {
            // Acts only when the active child is a FormDataSelectBase whose
            // Before_ChangeKey(IsActive_) allows it; otherwise, and on any exception, nothing
            // changes.
            FormDataSelectBase mdiForm = null;

            try
            {
                if (this.ActiveMdiChild is FormDataSelectBase)
                {
                    mdiForm = this.ActiveMdiChild as FormDataSelectBase;

                    if (mdiForm.Before_ChangeKey(IsActive_))
                    {
                        // The key changes to Key1_ before the field move, so Schama_MoveField runs
                        // against the record for the new key.
                        mdiForm.ChangeKey(Key1_);
                        mdiForm.Schama_MoveField(FieldNo_, Key1_, Key2_, SortNum_, IsActive_);
                    }
                }
            }
            catch
            {
            }
            return;
        }
        #endregion
    }
    #endregion
}
