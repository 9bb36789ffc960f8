/*
 * Builds the MDI main window: toolbars with fixed file, print, help and recalc tools, the docked
 * form tree, and the shared data, settings and message managers that derived product forms use.
 * The form menus come from a MainMenu table, taken from the open data when it has rows and
 * otherwise from mainMenuDataSet. Each row becomes a button keyed "ID_KUBUN" inside a group popup,
 * plus a matching tree node, with _ItemGroups, _GroupTools, _GroupEnabled and _GroupOrder kept in
 * step. Tool clicks and tree selections both lead to TyouhyouShow, which asks the active child
 * whether it may be left; MakeMdiChild then finds the child or creates it through MakeMdiBase and
 * ShowMdiChild. Activating, resizing and closing a child re-run MenuEnableSet and TreeActive, so
 * the tools and the tree selection follow the child in front.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;

namespace Hand.Fendevio.Lambda
{
    /// <summary>
    /// メイン画面の基底 (MDI 親)。
    /// ツールバー (ファイル・帳票のグループ・印刷・ヘルプのメニュー、標準、再計算) と、左のペインの帳票のツリーを
    /// メニューのデータ (mainMenuDataSet の表 MainMenu、列は MainMenuDataSet を参照) から作り、
    /// 帳票を選ぶと TyouhyouShow("ID_KUBUN", 見出し) → MakeMdiChild → MakeMdiBase で入力画面 (MDI 子、名前 "ID_KUBUN") を開きます。
    /// ファイルの新規作成・開く・保存は FormMainBase.File.cs にあります。
    /// </summary>
    public partial class FormMainBase : Form
    {
        #region 定数

        /// <summary>メニューのツールバー</summary>
        public const string TOOLBAR_MAIN = "メインメニュー";
        /// <summary>よく使うボタンのツールバー</summary>
        public const string TOOLBAR_STANDARD = "標準";
        /// <summary>再計算のツールバー (再計算を待っている間だけ出します)</summary>
        public const string TOOLBAR_RECALC = "再計算ツールバー";

        /// <summary>再計算のボタン</summary>
        public const string TOOL_RECALC = "再計算";
        /// <summary>新規作成</summary>
        public const string TOOL_NEW = "新規作成";
        /// <summary>開く</summary>
        public const string TOOL_OPEN = "開く";
        /// <summary>読み取り専用で開く</summary>
        public const string TOOL_OPEN_READONLY = "読み取り専用で開く";
        /// <summary>上書き保存</summary>
        public const string TOOL_SAVE = "上書き保存";
        /// <summary>名前を付けて保存</summary>
        public const string TOOL_SAVEAS = "名前を付けて保存";
        /// <summary>閉じる</summary>
        public const string TOOL_CLOSE = "閉じる";
        /// <summary>終了</summary>
        public const string TOOL_EXIT = "終了";
        /// <summary>印刷プレビュー (処理の種類でもあります)</summary>
        public const string TOOL_PREVIEW = "印刷プレビュー";
        /// <summary>印字設定 (処理の種類でもあります)</summary>
        public const string TOOL_INJI = "印字設定";
        /// <summary>マニュアル</summary>
        public const string TOOL_HELP = "マニュアル";
        /// <summary>バージョン情報</summary>
        public const string TOOL_VERSION = "バージョン情報";

        /// <summary>
        /// Keys of the fixed popups. BuildTyohyoMenu looks them up to place the group popups
        /// between file and print.
        /// </summary>
        private const string POPUP_FILE = "ファイル";
        private const string POPUP_PRINT = "印刷";
        private const string POPUP_HELP = "ヘルプ";

        /// <summary>帳票のグループのツール・ツリーのノードのキーの頭 (後ろはグループの見出し)</summary>
        public const string GROUP_KEY_PREFIX = "GROUP:";

        #endregion

        #region 部品と共通の変数 (派生クラスが使います)

        /// <summary>帳票のツリー</summary>
        protected UltraTree ultraTreeTyohyoMenu;

        /// <summary>左のペイン</summary>
        protected UltraDockManager ultraDockManager1;

        /// <summary>申告書データ</summary>
        protected DataManager _dataManager;

        /// <summary>利用者の設定</summary>
        protected ConfigManager configManager;

        /// <summary>製品のメッセージ</summary>
        protected MessageManager messageManagerKobetu;

        /// <summary>基盤のメッセージ (ファイル・印刷)</summary>
        protected MessageManager messageManagerLambda;

        /// <summary>印刷の前に個人番号の注意を出す帳票の ID</summary>
        protected List<string> cautionIDList = new List<string>();

        /// <summary>保存先</summary>
        protected LambdaStorage lambdaStorage;

        /// <summary>起動時の確認 (設定・データの準備) ができたか</summary>
        protected bool _isStartCheckOK;

        /// <summary>メニューのデータ</summary>
        protected MainMenuDataSet mainMenuDataSet;

        /// <summary>
        /// Holds the toolbars, the dock manager and both message managers created in the
        /// constructor; Dispose releases them together.
        /// </summary>
        private readonly IContainer _Components = new Container();
        private readonly UltraToolbarsManager _Toolbars;
        /// <summary>
        /// Maps a group caption to its popup. The map is kept across rebuilds, so the same popup
        /// object is reused and only its items are cleared.
        /// </summary>
        private readonly Dictionary<string, PopupMenuTool> _GroupTools = new Dictionary<string, PopupMenuTool>();
        /// <summary>
        /// Maps a group caption to its enabled state. It survives rebuilds, so a group disabled
        /// through MenuEnableSetSub stays disabled when the menu is rebuilt. A group with no entry
        /// counts as enabled.
        /// </summary>
        private readonly Dictionary<string, bool> _GroupEnabled = new Dictionary<string, bool>();
        /// <summary>
        /// Maps an item key "ID_KUBUN" to its group caption. It serves as the registry of menu
        /// items for IsMenuItemKey, for skipping duplicates and for TreeActive, and it is cleared
        /// on each rebuild.
        /// </summary>
        private readonly Dictionary<string, string> _ItemGroups = new Dictionary<string, string>();
        /// <summary>
        /// Groups in the order they first appear in the sorted rows; this sets the order of the
        /// group popups on the main toolbar.
        /// </summary>
        private readonly List<string> _GroupOrder = new List<string>();
        /// <summary>
        /// Set once in the constructor. It is true when the actual type declares its own
        /// MakeMdiChild(string, string, string), which changes what the base MakeMdiChild does.
        /// </summary>
        private readonly bool _IsMakeMdiChildOverridden;
        /// <summary>
        /// True while TreeActive moves the selection, so both select handlers ignore that change
        /// and do not reopen a form.
        /// </summary>
        private bool _TreeSyncing;

        #endregion

        #region コンストラクタ

        public FormMainBase()
        {
            this.SuspendLayout();
            this.IsMdiContainer = true;
            this.ClientSize = new Size(1024, 720);
            this.StartPosition = FormStartPosition.CenterScreen;
            // KeyPreview lets OnKeyDown see F1 even while a control inside a child has focus.
            this.KeyPreview = true;

            this.configManager = ConfigManager.GetInstance();
            this.mainMenuDataSet = new MainMenuDataSet();
            this.messageManagerKobetu = new MessageManager(this._Components);
            this.messageManagerKobetu.Owner = this;
            this.messageManagerLambda = new MessageManager(this._Components);
            this.messageManagerLambda.Owner = this;

            // The data manager gets the storage and both message managers before any data is
            // opened.
            this.lambdaStorage = new LambdaStorage();
            this._dataManager = new DataManager();
            this._dataManager.DataSet = new DataSet("Lambda");
            this._dataManager.StorageForSave = this.lambdaStorage;
            this._dataManager.MessageManKobetu = this.messageManagerKobetu;
            this._dataManager.MessageMan = this.messageManagerLambda;

            this.ultraTreeTyohyoMenu = new UltraTree();
            this.ultraTreeTyohyoMenu.Name = "ultraTreeTyohyoMenu";
            this.ultraTreeTyohyoMenu.BeforeSelect += new BeforeNodeSelectEventHandler(this.ultraTreeTyohyoMenu_BeforeSelectBase);
            this.ultraTreeTyohyoMenu.AfterSelect += new AfterNodeSelectEventHandler(this.ultraTreeTyohyoMenu_AfterSelectBase);
            this.ultraDockManager1 = new UltraDockManager(this._Components);
            this.ultraDockManager1.HostControl = this;
            this.ultraDockManager1.DockControls(this.ultraTreeTyohyoMenu, UtilityDockMan.TYOHYOTREE_KEY, "帳票");

            this._Toolbars = new UltraToolbarsManager(this._Components);
            this._Toolbars.DockWithinContainer = this;
            // Toolbars are built before the click handler is attached; the form menus are added
            // later in OnLoad.
            this.MakeToolbars();
            this._Toolbars.ToolClick += new ToolClickEventHandler(this.Toolbars_ToolClickBase);
            this.ResumeLayout(false);

            // Looks up the three-string MakeMdiChild on the actual type, including non-public
            // methods. For an override, the declaring type is the derived class, so the comparison
            // with FormMainBase detects it.
            MethodInfo method = this.GetType().GetMethod("MakeMdiChild", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, new Type[] { typeof(string), typeof(string), typeof(string) }, null);
            this._IsMakeMdiChildOverridden = method != null && method.DeclaringType != typeof(FormMainBase);

            // OnLoad builds the menus and panes only while this stays true.
            this._isStartCheckOK = true;
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// ツールバーとツール
        /// </summary>
        public UltraToolbarsManager Toolbars
        {
            get { return this._Toolbars; }
        }

        /// <summary>
        /// 帳票のツリー (ultraTreeTyohyoMenu)
        /// </summary>
        protected UltraTree TreeTyohyo
        {
            get { return this.ultraTreeTyohyoMenu; }
        }

        /// <summary>
        /// 申告書データ
        /// </summary>
        public DataManager MainDataManager
        {
            get { return this._dataManager; }
        }

        /// <summary>
        /// 計算の管理 (再計算ボタンで待っている計算を実行させます)
        /// </summary>
        public ICalcManager InstanceOfCalcManager { get; set; }

        /// <summary>
        /// マイナンバーの処理の呼ばれ方
        /// </summary>
        protected menuType MenuType { get; set; }

        /// <summary>
        /// 選択の画面を閉じた後などに前に出したい入力画面
        /// </summary>
        public FormMDIBase ForceActiveForm { get; set; }

        #endregion

        #region 表示

        protected override void OnLoad(EventArgs e)
        {
            // 派生クラスの Load (メニューのデータ・データの作りの読込み) の後に、メニューとペインを作ります
            base.OnLoad(e);
            // When a start check has cleared _isStartCheckOK, no menus or panes are built.
            if (!this._isStartCheckOK)
            {
                return;
            }
            this.TakeTemplate();
            this.TopMenuInit();
            // The saved pane layout is loaded last, after the tree has been filled.
            this.DockSettingLoad();
        }

        protected override void OnMdiChildActivate(EventArgs e)
        {
            base.OnMdiChildActivate(e);
            // Activating another child updates the tool states for its name and moves the tree
            // selection to it.
            this.MenuEnableSet();
            this.TreeActive();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            // Settings are saved after the base close handling has run.
            this.configManager.Save();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposing the container disposes the toolbars, the dock manager and the message
                // managers added to it.
                this._Components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 保存してある左のペインの配置を読み、DockSettingLoad_After を呼びます。
        /// </summary>
        private void DockSettingLoad()
        {
            // After the layout loads, DockSettingLoad_After applies the current settings on top of
            // it.
            this.ultraDockManager1.LoadFromXML(Path.Combine(ConfigManager.ConfigFolder, "ultraDockManager.xml"));
            this.DockSettingLoad_After();
        }

        /// <summary>
        /// ペインの配置を読んだ後の直し。帳票のツリーを設定 (IsTyouhyouTreeUse) に合わせて開く・閉じます。
        /// </summary>
        protected virtual void DockSettingLoad_After()
        {
            DockableControlPane pane = UtilityDockMan.GetTyohyoTreePane(this.ultraDockManager1);
            if (pane != null)
            {
                // Closed is the inverse of IsTyouhyouTreeUse, so the setting takes precedence over
                // the saved layout.
                pane.Closed = !this.configManager.Setting.IsTyouhyouTreeUse;
            }
        }

        /// <summary>
        /// スタートページ (新規作成・開く) を出します。
        /// </summary>
        protected void OpeningPageShow()
        {
            FormOpeningPage page = new FormOpeningPage(this);
            // The start page is shown modeless and owned by this form.
            page.Show(this);
        }

        #endregion

        #region メニューの組立て

        /// <summary>
        /// 固定のツール (ファイル・印刷・ヘルプ・再計算) とツールバーを作ります。
        /// </summary>
        private void MakeToolbars()
        {
            UltraToolbar main = this._Toolbars.Toolbars.AddToolbar(TOOLBAR_MAIN);
            main.Text = TOOLBAR_MAIN;
            UltraToolbar standard = this._Toolbars.Toolbars.AddToolbar(TOOLBAR_STANDARD);
            standard.Text = TOOLBAR_STANDARD;
            // Standard sits in row 0 beside the main menu; recalc goes to row 1.
            standard.DockedColumn = 1;
            UltraToolbar recalc = this._Toolbars.Toolbars.AddToolbar(TOOLBAR_RECALC);
            recalc.Text = TOOLBAR_RECALC;
            recalc.DockedRow = 1;
            recalc.DockedColumn = 1;

            PopupMenuTool file = this.MakePopup(POPUP_FILE, "ファイル(&F)",
                TOOL_NEW, TOOL_OPEN, TOOL_OPEN_READONLY, TOOL_SAVE, TOOL_SAVEAS, TOOL_CLOSE, TOOL_EXIT);
            PopupMenuTool print = this.MakePopup(POPUP_PRINT, "印刷(&P)", TOOL_PREVIEW, TOOL_INJI);
            PopupMenuTool help = this.MakePopup(POPUP_HELP, "ヘルプ(&H)", TOOL_HELP, TOOL_VERSION);
            // Registers the popups and the recalc button with the manager; the standard and recalc
            // toolbars then fetch buttons from the manager's collection by key.
            this._Toolbars.Tools.AddRange(new ToolBase[] { file, print, help, this.MakeButton(TOOL_RECALC, TOOL_RECALC) });

            main.Tools.AddRange(new ToolBase[] { file, print, help });
            standard.Tools.AddRange(new ToolBase[] { this._Toolbars.Tools[TOOL_NEW], this._Toolbars.Tools[TOOL_OPEN], this._Toolbars.Tools[TOOL_SAVE] });
            recalc.Tools.Add(this._Toolbars.Tools[TOOL_RECALC]);
            // The recalc toolbar starts hidden; RecalculationProc hides it again after running.
            recalc.Visible = false;
        }

        /// <summary>
        /// Each button's key and caption are the same string, which is why ToolClickProc can switch
        /// on the TOOL_ constants.
        /// </summary>
        private PopupMenuTool MakePopup(string key_, string caption_, params string[] buttons_)
        {
            PopupMenuTool popup = new PopupMenuTool(key_);
            popup.SharedProps.Caption = caption_;
            foreach (string button in buttons_)
            {
                popup.Tools.Add(this.MakeButton(button, button));
            }
            return popup;
        }

        private ButtonTool MakeButton(string key_, string caption_)
        {
            ButtonTool tool = new ButtonTool(key_);
            tool.SharedProps.Caption = caption_;
            return tool;
        }

        /// <summary>
        /// 帳票のメニュー (グループのツール・ツリー) をメニューのデータから作り直します。
        /// </summary>
        protected void TopMenuInit()
        {
            // Rebuilds first so that new group tools exist before MenuEnableSet sets their state;
            // the title is updated last.
            this.BuildTyohyoMenu();
            this.MenuEnableSet();
            this.UpdateTitle();
        }

        /// <summary>
        /// メニューの元の表: 開いているデータの MainMenu (行があれば)、なければ mainMenuDataSet の MainMenu
        /// </summary>
        private DataTable MenuSourceTable()
        {
            // Uses the open data's own MainMenu when it has rows. A missing or empty table falls
            // back to the template menu.
            if (this._dataManager.IsDataAlive && this._dataManager.T != null)
            {
                DataTable data = this._dataManager.T.Tables[MainMenuDataSet.TABLE];
                if (data != null && data.Rows.Count > 0)
                {
                    return data;
                }
            }
            // With no template dataset this returns null, and BuildTyohyoMenu then builds no form
            // items.
            return this.mainMenuDataSet == null ? null : this.mainMenuDataSet.Tables[MainMenuDataSet.TABLE];
        }

        /// <summary>
        /// 表の行を並び順 (SORT、同じなら行の順) にします。
        /// </summary>
        private static List<DataRow> SortMenuRows(DataTable table_)
        {
            List<DataRow> rows = new List<DataRow>();
            foreach (DataRow row in table_.Rows)
            {
                // Deleted rows are left out, since reading their fields would throw.
                if (row.RowState != DataRowState.Deleted)
                {
                    rows.Add(row);
                }
            }
            // Without a SORT column the table order is kept.
            if (!table_.Columns.Contains(MainMenuDataSet.SORT))
            {
                return rows;
            }
            List<DataRow> order = new List<DataRow>(rows);
            // List.Sort is not stable, so ties on SORT fall back to the original position. For
            // example, rows A(2), B(1), C(2) come out as B, A, C.
            rows.Sort(delegate (DataRow a, DataRow b)
            {
                int c = MenuInt(a, MainMenuDataSet.SORT).CompareTo(MenuInt(b, MainMenuDataSet.SORT));
                return c != 0 ? c : order.IndexOf(a).CompareTo(order.IndexOf(b));
            });
            return rows;
        }

        private static string MenuText(DataRow row_, string column_)
        {
            // A missing column or DBNull gives an empty string; other values are trimmed.
            return row_.Table.Columns.Contains(column_) && !(row_[column_] is DBNull) ? Convert.ToString(row_[column_]).Trim() : string.Empty;
        }

        private static int MenuInt(DataRow row_, string column_)
        {
            int value;
            // Empty or non-numeric text counts as 0, so "" and "x" both sort with SORT 0.
            return int.TryParse(MenuText(row_, column_), out value) ? value : 0;
        }

        private static bool MenuVisible(DataRow row_)
        {
            string text = MenuText(row_, MainMenuDataSet.VISIBLE);
            // An empty VISIBLE means visible, and so do "1" or "true" in any case; "0", "false" or
            // any other text hides the item.
            return text.Length == 0 || text == "1" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// グループごとのポップアップとツリーのノードを作り、各行をその下に置きます。
        /// </summary>
        private void BuildTyohyoMenu()
        {
            DataTable table = this.MenuSourceTable();
            // Both controls suspend redrawing during the rebuild; the finally block ends the
            // updates even if a row throws.
            this._Toolbars.BeginUpdate();
            this.ultraTreeTyohyoMenu.BeginUpdate();
            try
            {
                // The item registry, the group order and the tree nodes are rebuilt from scratch.
                // Popups are emptied rather than removed, so their keys and enabled state remain.
                this._ItemGroups.Clear();
                this._GroupOrder.Clear();
                this.ultraTreeTyohyoMenu.Nodes.Clear();
                foreach (PopupMenuTool popup in this._GroupTools.Values)
                {
                    popup.Tools.Clear();
                }

                if (table != null)
                {
                    foreach (DataRow row in SortMenuRows(table))
                    {
                        this.AddMenuItem(row);
                    }
                }

                // Main toolbar order: file, then the groups in first-seen order, then print and
                // help.
                List<ToolBase> mainTools = new List<ToolBase>();
                mainTools.Add(this._Toolbars.Tools[POPUP_FILE]);
                foreach (string group in this._GroupOrder)
                {
                    mainTools.Add(this._GroupTools[group]);
                }
                mainTools.Add(this._Toolbars.Tools[POPUP_PRINT]);
                mainTools.Add(this._Toolbars.Tools[POPUP_HELP]);
                UltraToolbar main = this._Toolbars.Toolbars[TOOLBAR_MAIN];
                main.Tools.Clear();
                main.Tools.AddRange(mainTools.ToArray());
            }
            finally
            {
                this.ultraTreeTyohyoMenu.EndUpdate();
                this._Toolbars.EndUpdate();
            }
        }

        private void AddMenuItem(DataRow row_)
        {
            string id = MenuText(row_, MainMenuDataSet.ID);
            string kubun = MenuText(row_, MainMenuDataSet.KUBUN);
            // Joins ID and KUBUN with an underscore; for example, ID "A01" and KUBUN "2" give
            // "A01_2", which TyouhyouShow splits on '_'.
            string key = id + "_" + kubun;
            // Rows with no ID, and rows whose key was already seen, are skipped, so the first row
            // in sort order wins.
            if (id.Length == 0 || this._ItemGroups.ContainsKey(key))
            {
                return;
            }
            string text = MenuText(row_, MainMenuDataSet.TEXT);
            if (text.Length == 0)
            {
                // With no caption, the ID is used as the caption.
                text = id;
            }
            string group = MenuText(row_, MainMenuDataSet.GROUPTEXT);
            if (group.Length == 0)
            {
                // With no group text, the group is derived from KUBUN.
                group = MainMenuDataSet.GetGroupText(kubun);
            }
            bool visible = MenuVisible(row_);

            PopupMenuTool popup;
            if (!this._GroupTools.TryGetValue(group, out popup))
            {
                // The GROUP: prefix keeps group keys apart from the item keys.
                popup = new PopupMenuTool(GROUP_KEY_PREFIX + group);
                popup.SharedProps.Caption = group;
                this._Toolbars.Tools.Add(popup);
                this._GroupTools.Add(group, popup);
            }
            // The tree was cleared at the start of the rebuild, so each group node is created once
            // per rebuild, and its first appearance records the group order.
            UltraTreeNode groupNode = this.ultraTreeTyohyoMenu.Nodes[GROUP_KEY_PREFIX + group];
            if (groupNode == null)
            {
                groupNode = this.ultraTreeTyohyoMenu.Nodes.Add(GROUP_KEY_PREFIX + group, group);
                this._GroupOrder.Add(group);
                bool enabled;
                // A group never passed to MenuEnableSetSub defaults to enabled; otherwise its
                // stored state goes to both the node and the popup.
                bool groupEnabled = !this._GroupEnabled.TryGetValue(group, out enabled) || enabled;
                groupNode.Enabled = groupEnabled;
                popup.SharedProps.Enabled = groupEnabled;
            }

            // The manager's tool collection is never cleared, so buttons are reused by key across
            // rebuilds; caption and visibility are refreshed every time.
            ButtonTool tool = this._Toolbars.Tools[key] as ButtonTool;
            if (tool == null)
            {
                tool = this.MakeButton(key, text);
                this._Toolbars.Tools.Add(tool);
            }
            tool.SharedProps.Caption = text;
            tool.SharedProps.Visible = visible;
            // Caption, visibility and enabled state are set through SharedProps, which apply
            // wherever the key's tool appears.
            popup.Tools.Add(tool);

            UltraTreeNode node = groupNode.Nodes.Add(key, text);
            node.Tag = key;
            node.Visible = visible;
            // Registered after the node exists, so IsMenuItemKey and TreeActive see only fully
            // built items.
            this._ItemGroups.Add(key, group);
        }

        /// <summary>
        /// メニューの帳票のキー ("ID_KUBUN") か
        /// </summary>
        protected bool IsMenuItemKey(string key_)
        {
            // Only keys from the current rebuild count; fixed tool keys and group keys do not.
            return key_ != null && this._ItemGroups.ContainsKey(key_);
        }

        #endregion

        #region メニューの使用可否

        /// <summary>
        /// メニューの使用可否を今の状態に合わせます: ファイルのツール (データの有無・読み取り専用)、
        /// 印刷のツール (GetProcessSelectToolEnable)。帳票のグループは派生クラスが MenuEnableSetSub で決めます。
        /// </summary>
        public virtual void MenuEnableSet()
        {
            bool alive = this._dataManager.IsDataAlive;
            bool writable = alive && !this._dataManager.IsReadOnly;
            string formName = this.ActiveMdiChild != null ? this.ActiveMdiChild.Name : string.Empty;
            // Save and Save As need open, writable data and Close needs open data. The print tools
            // also need GetProcessSelectToolEnable for the active child's name, which in the base
            // means some child is active.
            this.SetToolEnabled(TOOL_SAVE, writable);
            this.SetToolEnabled(TOOL_SAVEAS, writable);
            this.SetToolEnabled(TOOL_CLOSE, alive);
            this.SetToolEnabled(TOOL_PREVIEW, alive && this.GetProcessSelectToolEnable(TOOL_PREVIEW, formName));
            this.SetToolEnabled(TOOL_INJI, alive && this.GetProcessSelectToolEnable(TOOL_INJI, formName));
        }

        /// <summary>
        /// 見出し caption_ の帳票のグループ (ツールとツリーのノード)、または同じキーのツールを使用可・不可にします。
        /// </summary>
        protected void MenuEnableSetSub(string caption_, bool enable_)
        {
            // Stored first, so the state also applies to a group that a later BuildTyohyoMenu
            // creates.
            this._GroupEnabled[caption_] = enable_;
            PopupMenuTool popup;
            if (this._GroupTools.TryGetValue(caption_, out popup))
            {
                popup.SharedProps.Enabled = enable_;
            }
            UltraTreeNode node = this.ultraTreeTyohyoMenu.Nodes[GROUP_KEY_PREFIX + caption_];
            if (node != null)
            {
                node.Enabled = enable_;
            }
            // Also sets a tool whose key equals the caption, which covers fixed tools passed by
            // name.
            this.SetToolEnabled(caption_, enable_);
        }

        /// <summary>
        /// 処理 (印刷プレビュー・印字設定) のツールを、入力画面 formName_ で使えるか。基底は画面があれば使えます。
        /// </summary>
        protected virtual bool GetProcessSelectToolEnable(string processType_, string formName_)
        {
            return !string.IsNullOrEmpty(formName_);
        }

        private void SetToolEnabled(string key_, bool enable_)
        {
            ToolBase tool = this._Toolbars.Tools[key_];
            // The value is written only when it differs.
            if (tool != null && tool.SharedProps.Enabled != enable_)
            {
                tool.SharedProps.Enabled = enable_;
            }
        }

        /// <summary>
        /// キーのツール (なければ null)
        /// </summary>
        public ToolBase GetTool(string key_)
        {
            return this._Toolbars.Tools[key_];
        }

        #endregion

        #region ツール・ツリーの選択

        private void Toolbars_ToolClickBase(object sender, ToolClickEventArgs e)
        {
            // The key picks the action, and the caption becomes the title of any form that opens.
            this.ToolClickProc(e.Tool.Key, e.Tool.SharedProps.Caption);
        }

        /// <summary>
        /// ツールのクリックを、ボタンを押したのと同じに処理します (テスト用。派生クラスの ToolClick は通りません)。
        /// </summary>
        public void PerformToolClick(string key_)
        {
            ToolBase tool = this.GetTool(key_);
            // With no matching tool, the key itself serves as the caption.
            this.ToolClickProc(key_, tool != null ? tool.SharedProps.Caption : key_);
        }

        /// <summary>
        /// 基底が受け持つツール: ファイル、再計算、ヘルプ、メニューの帳票 (TyouhyouShow)。
        /// 印刷のツールとそれ以外のキーは派生クラスの ToolClick が受け持ちます。
        /// </summary>
        private void ToolClickProc(string key_, string caption_)
        {
            switch (key_)
            {
                case TOOL_NEW:
                    this.NewFile();
                    return;
                case TOOL_OPEN:
                    this.OpenFile();
                    return;
                case TOOL_OPEN_READONLY:
                    this.OpenFileReadOnly();
                    return;
                case TOOL_SAVE:
                    this.SaveFile();
                    return;
                case TOOL_SAVEAS:
                    this.SaveFileAs();
                    return;
                case TOOL_CLOSE:
                    this.CloseFile();
                    return;
                case TOOL_EXIT:
                    // Closes the main form, which leads to OnFormClosed and the settings save.
                    this.Close();
                    return;
                case TOOL_RECALC:
                    this.RecalculationProc();
                    return;
                case TOOL_HELP:
                    this.HelpShow();
                    return;
                case TOOL_VERSION:
                    // The version dialog receives this form's title.
                    using (FormVersionInfo dialog = new FormVersionInfo(this.Text))
                    {
                        dialog.ShowDialog(this);
                    }
                    return;
            }
            // Any other key that names a menu item opens that form, titled with the caption;
            // unknown keys are ignored here.
            if (this.IsMenuItemKey(key_))
            {
                this.TyouhyouShow(key_, caption_);
            }
        }

        /// <summary>
        /// マニュアルを出します (「マニュアル」・F1)。基底は始めから出します。派生クラスは前に出ている画面のページを出します。
        /// </summary>
        protected virtual void HelpShow()
        {
            // Page 0 opens the manual from the start.
            ShowHelp.ShowPDFHelp(0);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.F1)
            {
                // base.OnKeyDown runs first, then F1 opens the manual.
                this.HelpShow();
            }
        }

        private void ultraTreeTyohyoMenu_BeforeSelectBase(object sender, BeforeSelectEventArgs e)
        {
            // Skipped during TreeActive syncing, so a selection made by code is never cancelled.
            if (this._TreeSyncing || e.NewSelections.Count == 0)
            {
                return;
            }
            // 使用不可のグループの帳票は選ばせない
            string group;
            bool enabled;
            // Only items of a group explicitly stored as disabled are refused; group nodes and
            // items without a stored state can be selected.
            if (this._ItemGroups.TryGetValue(e.NewSelections[0].Key, out group) && this._GroupEnabled.TryGetValue(group, out enabled) && !enabled)
            {
                e.Cancel = true;
            }
        }

        private void ultraTreeTyohyoMenu_AfterSelectBase(object sender, SelectEventArgs e)
        {
            // Group nodes are not item keys, so selecting a group opens nothing.
            if (this._TreeSyncing || e.NewSelections.Count == 0 || !this.IsMenuItemKey(e.NewSelections[0].Key))
            {
                return;
            }
            UltraTreeNode node = e.NewSelections[0];
            // The node's key and text serve as the form key and the title.
            this.TyouhyouShow(node.Key, node.Text);
            this.AfterNodeSelect();
        }

        /// <summary>
        /// ツリーで帳票を選んで TyouhyouShow した後の処理 (派生クラスが足します)
        /// </summary>
        protected virtual void AfterNodeSelect()
        {
        }

        /// <summary>
        /// ツリーの選択を、前に出ている入力画面に合わせます (帳票は開き直しません)。
        /// </summary>
        public virtual void TreeActive()
        {
            Form child = this.ActiveMdiChild;
            UltraTreeNode target = null;
            // A child's name is its item key, which leads to its group node and then its item
            // node. A child with any other name, or no child at all, gives a null target and
            // clears the selection.
            if (child != null && this.IsMenuItemKey(child.Name))
            {
                UltraTreeNode groupNode = this.ultraTreeTyohyoMenu.Nodes[GROUP_KEY_PREFIX + this._ItemGroups[child.Name]];
                target = groupNode != null ? groupNode.Nodes[child.Name] : null;
            }
            // No change is made when the selection already matches, so no select events fire.
            if (this.ultraTreeTyohyoMenu.ActiveNode == target)
            {
                return;
            }
            // The flag is set around the change so the select handlers skip it; the finally block
            // clears it even if setting ActiveNode throws.
            this._TreeSyncing = true;
            try
            {
                this.ultraTreeTyohyoMenu.ActiveNode = target;
            }
            finally
            {
                this._TreeSyncing = false;
            }
        }

        #endregion

        #region 再計算

        /// <summary>
        /// 待っている再計算を実行し (InstanceOfCalcManager)、再計算のツールバーを隠して画面を描き直します。
        /// </summary>
        public virtual void RecalculationProc()
        {
            try
            {
                // Commits the cell being edited first, so its value is included in the
                // calculation.
                this.RowEditorLeaveCell();
                // Without a calc manager nothing runs and calculated is false, but the toolbar is
                // still hidden.
                bool calculated = this.InstanceOfCalcManager != null && this.InstanceOfCalcManager.RecalculationExecute();
                this._Toolbars.Toolbars[TOOLBAR_RECALC].Visible = false;
                if (calculated)
                {
                    // The children are redrawn only when something was calculated.
                    this.RedrawMDIChildren();
                }
            }
            catch (Exception ex)
            {
                // Any exception, from the cell commit or the calculation, is shown as an error
                // instead of being passed on.
                MessageManager.SimpleMessageShow(string.Empty, "再計算でエラーが発生しました。", ex.Message, "エラー", MessageIconType.ERROR);
            }
        }

        #endregion

        #region 帳票の表示

        /// <summary>
        /// メニューで選んだ帳票 Key_ ("ID_KUBUN") を開くか前に出します。データがないときは何もしません。
        /// 前に出ている別の画面が IsNeedCheckProc で止めたときも開きません。
        /// </summary>
        public virtual void TyouhyouShow(string Key_, string Text_)
        {
            try
            {
                // Without open data, or with an empty key, nothing opens.
                if (!this._dataManager.IsDataAlive || string.IsNullOrEmpty(Key_))
                {
                    return;
                }
                // Only the first two parts are used; "A01_2" gives id "A01" and kubun "2".
                string[] keys = Key_.Split('_');
                if (keys.Length < 2)
                {
                    return;
                }
                // Moving to a different form asks the active child (message on, change on), and a
                // true answer keeps the current form. Reopening the form already in front skips
                // this check.
                if (this.ActiveMdiChild != null && this.ActiveMdiChild.Name != Key_
                    && this.IsNeedCheckProc(this.ActiveMdiChild, true, false, false, true))
                {
                    return;
                }
                this.MakeMdiChild(keys[0], keys[1], Text_);
                // The tree follows whichever form ended up in front.
                this.TreeActive();
            }
            catch (Exception ex)
            {
                MessageManager.SimpleMessageShow(string.Empty, "帳票を開けませんでした。", ex.Message, "エラー", MessageIconType.ERROR);
            }
        }

        /// <summary>
        /// 入力画面 "id_kubun_" を開くか前に出します。
        /// 派生クラスがこれを上書きしていないときは、ない画面を MakeMdiBase で作って ShowMdiChild で出します。
        /// 上書きしているときは、画面を作るのは派生クラスで、基底 (最後に呼ばれる) はある画面を前に出してメニューを直すだけです。
        /// </summary>
        protected virtual void MakeMdiChild(string id_, string kubun_, string text_)
        {
            string name = id_ + "_" + kubun_;
            // An open child with the same name is brought to the front instead of a second one
            // being created.
            if (this.IsMdiChildExistence(name))
            {
                this.ActivateMdi(name);
            }
            else if (!this._IsMakeMdiChildOverridden)
            {
                FormMDIBase form = this.MakeMdiBase(ref id_);
                if (form != null)
                {
                    this.ShowMdiChild(form, id_, kubun_, text_);
                }
            }
            // Runs in every case, including when MakeMdiBase returned null.
            this.MenuEnableSet();
        }

        /// <summary>
        /// 帳票 id_ の入力画面を作ります。基底は専用の画面のない帳票の入力画面 (FormPlainInput) です (マイナンバーのメニューはその処理をして null)。
        /// 派生クラスは帳票ごとの画面を返し (id_ を書き換えてもよい)、開かないときは null を返します。
        /// </summary>
        protected virtual FormMDIBase MakeMdiBase(ref string id_)
        {
            // The four personal-number menu IDs are handled here, and no form opens for them.
            if (this.MyNumberMenu(id_))
            {
                return null;
            }
            // id_ is passed by ref so a derived class can change it; ShowMdiChild then names the
            // form with the changed value.
            return new FormPlainInput(this._dataManager, id_);
        }

        /// <summary>
        /// 作った入力画面を、名前 "id_kubun_"・見出し text_ の MDI 子として出します。
        /// </summary>
        protected void ShowMdiChild(FormMDIBase form_, string id_, string kubun_, string text_)
        {
            // The name must equal the item key for FindMdiChild and TreeActive to find the form.
            form_.Name = id_ + "_" + kubun_;
            if (!string.IsNullOrEmpty(text_))
            {
                form_.Text = text_;
            }
            // A form built without data gets the shared data manager.
            if (form_.D == null)
            {
                form_.D = this._dataManager;
            }
            form_.MdiParent = this;
            // Size-state changes and closing keep the tool states in step with the children.
            form_.StateChanged += new EventHandler(this.MdiChild_StateChanged);
            form_.FormClosed += new FormClosedEventHandler(this.MdiChild_FormClosed);
            form_.Show();
            form_.Activate();
        }

        private void MdiChild_StateChanged(object sender, EventArgs e)
        {
            this.MenuEnableSet();
        }

        private void MdiChild_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (this.IsHandleCreated && !this.IsDisposed)
            {
                // Deferred with BeginInvoke so the update runs after the close has finished. The
                // handle check avoids posting to a form that is gone.
                this.BeginInvoke(new MethodInvoker(this.MdiChildAfterCloseProc));
            }
        }

        /// <summary>
        /// 入力画面を閉じた (閉じるのを取りやめた) 後の処理: メニューとツリーを今の画面に合わせます。
        /// </summary>
        protected virtual void MdiChildAfterCloseProc()
        {
            // The deferred call can arrive after the main form was disposed, so it returns early
            // then.
            if (this.IsDisposed)
            {
                return;
            }
            this.MenuEnableSet();
            this.TreeActive();
        }

        /// <summary>
        /// 名前 name_ の入力画面が開いているか
        /// </summary>
        public bool IsMdiChildExistence(string name_)
        {
            return this.FindMdiChild(name_) != null;
        }

        /// <summary>
        /// 名前 name_ の入力画面を前に出します。
        /// </summary>
        public void ActivateMdi(string name_)
        {
            Form child = this.FindMdiChild(name_);
            if (child == null)
            {
                return;
            }
            if (child.WindowState == FormWindowState.Minimized)
            {
                // A minimized child is restored before it is activated.
                child.WindowState = FormWindowState.Normal;
            }
            child.Activate();
        }

        private Form FindMdiChild(string name_)
        {
            foreach (Form child in this.MdiChildren)
            {
                // Disposed children are skipped, and the first child with a matching name wins.
                if (child.Name == name_ && !child.IsDisposed)
                {
                    return child;
                }
            }
            return null;
        }

        /// <summary>
        /// 入力画面を離れてよいか確かめます。基底は入力中のセルを確定して、確認は要らない (false) を返します。
        /// </summary>
        /// <param name="form_">確かめる画面</param>
        /// <param name="isMessage_">メッセージを出すか</param>
        /// <param name="isSave_">保存の前か</param>
        /// <param name="isClose_">閉じる前か</param>
        /// <param name="isChange_">別の画面に移る前か</param>
        /// <returns>まだ確かめが要る (離れない) とき true</returns>
        protected virtual bool IsNeedCheckProc(Form form_, bool isMessage_, bool isSave_, bool isClose_, bool isChange_)
        {
            FormMDIBase mdi = form_ as FormMDIBase;
            if (mdi != null && !mdi.IsDisposed)
            {
                // Commits the cell being edited. Returning false lets the caller go ahead with
                // saving, closing or switching.
                mdi.LeaveCell();
            }
            return false;
        }

        /// <summary>
        /// 前に出ている入力画面の入力中のセルを確定します。
        /// </summary>
        protected void RowEditorLeaveCell()
        {
            FormMDIBase mdi = this.ActiveMdiChild as FormMDIBase;
            if (mdi != null && !mdi.IsDisposed)
            {
                // Without an input child in front, nothing happens.
                mdi.LeaveCell();
            }
        }

        /// <summary>
        /// 新規作成・ファイルを開いた後に最初に出す画面を開きます (派生クラスが決めます。基底は何も開きません)。
        /// </summary>
        protected virtual void ShowKihonJohoTable()
        {
        }

        /// <summary>
        /// 全ての入力画面を閉じます。
        /// </summary>
        protected void CloseAllMdiChildren()
        {
            // MdiChildren returns an array, so closing children during the loop does not disturb
            // the iteration.
            foreach (Form child in this.MdiChildren)
            {
                child.Close();
                // Each child that Close left undisposed is disposed explicitly.
                if (!child.IsDisposed)
                {
                    child.Dispose();
                }
            }
        }

        #endregion
    }
}
