/*
 * Sets up the main window's extra toolbar, print tools and message settings, and dispatches tool
 * clicks to printing, the list tool and key stepping. MakeMdiBase turns a report ID into an input
 * screen, sometimes through a selection dialog that can rewrite the ID or return null. ItiranShow
 * and SettingMdi then place the result as an MDI child named ID_KUBUN. When a list dialog adds,
 * changes, moves or deletes rows, its button handlers close the screen groups in _FormGroups that
 * would show stale rows and mark a recalculation as pending. Menu and tree enabling is recomputed
 * from the open data before each dropdown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// メイン画面のデザイナの部分と、メニュー・ツリーの操作、帳票の画面の作成、画面のグループの閉じ方、
    /// 一覧 (選択のダイアログ) のボタンの知らせの受け方。
    /// </summary>
    public partial class FormMain : Hand.Fendevio.Lambda.FormMainBase
    {
        #region 定数

        /// <summary>帳票の移動 (一覧・最初・前へ・次へ・最後) のツールバー</summary>
        private const string TOOLBAR_IDOU = "帳票移動ツールバー";

        /// <summary>帳票の移動のツール (MenuStrip_一覧 … MenuStrip_最後 の順)</summary>
        private static readonly string[] _MenuStripKeys = { "一覧", "最初", "前へ", "次へ", "最後" };

        /// <summary>
        /// 印刷のメニューに足すツール (白紙印刷と、MenuEnableSet が使用可否を決める印刷)
        /// </summary>
        private const string TOOL_HAKUSHI = "白紙印刷";
        /// <summary>
        /// Each key is also the tool's caption. The two OCR tools differ only in the argument the
        /// click handler passes to PrintSozoku.OCR.
        /// </summary>
        private const string TOOL_OCR_SOZOKU = "OCR印刷（相続税）";
        private const string TOOL_OCR_ZOUYO = "OCR印刷（贈与税）";
        private const string TOOL_ISANBU = "遺産分割協議書印刷";

        /// <summary>
        /// 贈与税の画面 (Table_Z00000) のタブ 0～5 の帳票 ID
        /// </summary>
        private static readonly string[] _ZouyoPrintIDs = { "KSA010", "KSA011", "KSA020", "KSA030", "KSA030", "TEA065" };

        /// <summary>
        /// 取引相場のない株式の評価明細書の画面 (Table_HHZ000) のタブ 0～8 の帳票 ID
        /// </summary>
        private static readonly string[] _HHZPrintIDs = { "HHZ010", "HHZ012", "HHZ020", "HHZ030", "HHZ040", "HHZ050", "HHZ060", "HHZ070", "HHZ080" };

        /// <summary>
        /// 一覧 (選択のダイアログ) を通して開く帳票 (一覧のツールで選び直せる帳票)
        /// </summary>
        private static readonly string[] _ItiranIDs =
        {
            "KSOZK1", "KZYUZO", "KZDIRZ", "KZTPZ1", "KZTPZ2",
            "HTOTI1", "HSYAK1", "HNOUTI", "HEIGYO", "HHZ000", "HTEIKI",
            "S11F21", "S11F23", "S11F40", "S08200", "S082S0", "S082F1", "S082F2", "S082F3", "S085F1", "S085S0",
            "Z00000", "KSB010",
        };

        /// <summary>
        /// 専用の画面がなく、印刷で選んでいる行を使う帳票 (PrintSozoku.MakePreviewKey(s)) と、その行の番号の列
        /// </summary>
        private static readonly Dictionary<string, string> _PlainKeyColumns = new Dictionary<string, string>
        {
            { "S010F1", "C8" }, { "S08200", "C11" }, { "S082S0", "C11" }, { "S08500", "C11" }, { "S085S0", "C11" },
            { "S12000", "C2" }, { "MUL010", "C2" }, { "KZDIRS", "C2" }, { "KZTPS1", "C2" }, { "KZTPS2", "C2" },
            { "S082F1", "C21" }, { "S082F2", "C21" }, { "S082F3", "C21" }, { "S08300", "C11" }, { "S083S0", "C11" },
            { "CRZ310", "C2" }, { "CRZ160", "C2" },
        };

        /// <summary>
        /// 画面のグループ (Hantei_FormClose の番号) と、その画面の帳票ID。
        /// 行・データが変わったときに、古いデータを表示したままにならないよう閉じる画面です。
        /// </summary>
        private static readonly Dictionary<int, string[]> _FormGroups = new Dictionary<int, string[]>
        {
            { 1, new string[] { "SZAIRI", "SZAHIS", "SZAKYO", "SZAIKA", "SZASUM", "S11000", "S15000" } },  // 財産
            { 2, new string[] { "S09000", "S10000" } },                 // 遺贈 (生命保険金・退職手当金の取得者)
            { 3, new string[] { "SKYOFU", "SKYIKA" } },                 // 遺贈寄付特例
            { 4, new string[] { "S07000" } },                           // 相続開始前相続人 (相次相続控除)
            { 5, new string[] { "S01000", "S010S0", "S02000" } },       // 相続人の全体 (第1表・第2表)
            { 6, new string[] { "S08200", "S082S0" } },                 // 株式等の納税猶予 (第8の2表)
            { 7, new string[] { "S09000" } },                           // 生命保険金
            { 8, new string[] { "S10000" } },                           // 退職金
            { 9, new string[] { "S14000" } },                           // 贈与 (現況)
            { 10, new string[] { "S14000" } },                          // 贈与 (死亡前3年以内)
            { 11, new string[] { "S04020" } },                          // 贈与 (死亡前3年以内控除後)
            { 12, new string[] { "S11200" } },                          // 贈与 (相続時精算課税)
            { 13, new string[] { "KZDIRZ" } },                          // 受贈者の住宅取得等資金
            { 14, new string[] { "KZTPZ1" } },                          // 受贈者の駐車場等の契約内容
            { 15, new string[] { "KZTPZ2" } },                          // 受贈者の駐車場等の使用内容
            { 16, new string[] { "SZAIRI", "SZAHIS", "SZAKYO", "SZAIKA", "SZASUM" } },   // 相続財産の一覧
            { 17, new string[] { "S11F21" } },                          // 第11表付表1
            { 18, new string[] { "S11F23" } },                          // 第11表付表2の3
            { 19, new string[] { "S11F40" } },                          // 第11表付表4
            { 22, new string[] { "KZYUZO" } },                          // 受贈者
            { 23, new string[] { "KKIHON" } },                          // 被相続人
            { 24, new string[] { "KKIHON" } },                          // 被相続人
            { 25, new string[] { "KSOZK1", "KSOZK2" } },                // 相続人等
            { 27, new string[] { "Z00000", "KSB010" } },                // 受贈者ごとの贈与税
            { 28, new string[] { "S082F1", "S082F2", "S082F3" } },      // 第8の2表付表1～3
            { 29, new string[] { "S082S0", "TEZ000" } },                // 第8の2表 (続)・更正の請求書等
            { 30, new string[] { "TEZ000" } },                          // 更正の請求書等 (株式等)
            { 31, new string[] { "S11F21", "S11F10" } },                // 第11表付表1 の一覧
            { 34, new string[] { "S09000" } },                          // 生命保険金 (非課税枠)
            { 35, new string[] { "HTOTI1", "HSYAK1", "HNOUTI" } },      // 土地・借地権・農地の評価明細書
            { 36, new string[] { "S11000", "S11F10" } },                // 第11表とその付表
            { 37, new string[] { "S09000", "S10000" } },                // 相続人以外の遺贈
            { 38, new string[] { "S08500", "S085S0" } },                // 医療法人持分の納税猶予 (第8の4表)
            { 39, new string[] { "S085F1" } },                          // 第8の4表付表1
            { 40, new string[] { "S085S0" } },                          // 第8の4表 (続)
            { 41, new string[] { "TEZ000" } },                          // 更正の請求書等 (医療法人)
            { 42, new string[] { "SKYOFU", "SKYIKA" } },                // 遺贈寄付特例
            { 43, new string[] { "KSB010" } },                          // 非課税資産等の贈与
        };

        #endregion

        #region フィールド

        /// <summary>
        /// 医療法人の持分の一覧で最後に加えた・変えた行のキー (C21)。第8の4表付表1 はこの持分を開きます。
        /// </summary>
        private int _S085C21;

        #endregion

        #region デザイナ

        /// <summary>
        /// 画面の部品を作ります。ツールバー (メニュー・標準・再計算ツールバー) とツリーは FormMainBase が作り、
        /// ここでは帳票の移動のツールバー、スキーマチェックのペイン、メッセージと、フォームのイベントを作ります。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ucSchemaError1 = new Hand.Fendevio.SchemaCheck.UCSchemaError();
            this.messageButton1 = new MessageButton(this.components);
            this.messageButton2 = new MessageButton(this.components);
            this.messageButton3 = new MessageButton(this.components);
            this.messageButton4 = new MessageButton(this.components);
            this.messageButton5 = new MessageButton(this.components);
            this.messageButton6 = new MessageButton(this.components);
            this.messageButton7 = new MessageButton(this.components);
            this.messageSetting1 = new MessageSetting(this.components);
            this.messageSetting2 = new MessageSetting(this.components);
            this.messageSetting3 = new MessageSetting(this.components);
            this.messageSetting4 = new MessageSetting(this.components);
            this.messageSetting5 = new MessageSetting(this.components);
            this.messageSetting6 = new MessageSetting(this.components);
            this.messageSetting7 = new MessageSetting(this.components);
            this.messageSetting8 = new MessageSetting(this.components);
            this.messageSetting9 = new MessageSetting(this.components);
            this.messageSetting10 = new MessageSetting(this.components);
            this.messageSetting11 = new MessageSetting(this.components);
            this.messageSetting12 = new MessageSetting(this.components);
            this.messageSetting13 = new MessageSetting(this.components);
            this.messageSetting14 = new MessageSetting(this.components);
            this.messageSetting15 = new MessageSetting(this.components);
            this.messageSetting16 = new MessageSetting(this.components);
            this.messageSetting17 = new MessageSetting(this.components);
            this.messageSetting18 = new MessageSetting(this.components);
            this.messageSetting19 = new MessageSetting(this.components);
            this.messageSetting20 = new MessageSetting(this.components);
            this.messageSetting21 = new MessageSetting(this.components);
            this.messageSetting22 = new MessageSetting(this.components);
            this.messageSetting23 = new MessageSetting(this.components);
            this.messageSetting24 = new MessageSetting(this.components);
            this.messageSetting25 = new MessageSetting(this.components);
            this.messageSetting26 = new MessageSetting(this.components);
            this.messageSetting27 = new MessageSetting(this.components);
            this.messageSetting28 = new MessageSetting(this.components);
            this.messageSetting29 = new MessageSetting(this.components);
            this.messageSetting30 = new MessageSetting(this.components);
            this.messageSetting31 = new MessageSetting(this.components);
            this.messageSetting32 = new MessageSetting(this.components);
            this.messageSetting33 = new MessageSetting(this.components);
            this.messageSetting34 = new MessageSetting(this.components);
            this.messageSetting35 = new MessageSetting(this.components);
            this.messageSetting36 = new MessageSetting(this.components);
            this.messageSetting37 = new MessageSetting(this.components);
            this.messageSetting38 = new MessageSetting(this.components);
            this.messageSetting39 = new MessageSetting(this.components);
            this.messageSetting40 = new MessageSetting(this.components);
            this.messageSetting41 = new MessageSetting(this.components);
            this.messageSetting42 = new MessageSetting(this.components);
            this.messageSetting43 = new MessageSetting(this.components);
            this.messageSetting44 = new MessageSetting(this.components);
            this.messageSetting45 = new MessageSetting(this.components);
            this.messageSetting46 = new MessageSetting(this.components);
            this.messageSetting47 = new MessageSetting(this.components);
            this.messageSetting48 = new MessageSetting(this.components);
            this.messageSetting49 = new MessageSetting(this.components);
            this.messageSetting50 = new MessageSetting(this.components);
            this.messageSetting51 = new MessageSetting(this.components);
            this.messageSetting52 = new MessageSetting(this.components);
            this.messageSetting53 = new MessageSetting(this.components);
            this.messageSetting54 = new MessageSetting(this.components);
            this.messageSetting55 = new MessageSetting(this.components);
            this.messageSetting56 = new MessageSetting(this.components);
            this.messageSetting57 = new MessageSetting(this.components);
            this.messageSetting58 = new MessageSetting(this.components);
            this.messageSetting59 = new MessageSetting(this.components);
            this.messageSetting60 = new MessageSetting(this.components);
            this.messageSetting61 = new MessageSetting(this.components);
            this.messageSetting62 = new MessageSetting(this.components);
            this.messageSetting63 = new MessageSetting(this.components);
            this.messageSetting64 = new MessageSetting(this.components);
            this.messageSetting65 = new MessageSetting(this.components);
            this.messageSetting66 = new MessageSetting(this.components);
            this.messageSetting67 = new MessageSetting(this.components);
            this.messageSetting68 = new MessageSetting(this.components);
            this.messageSetting69 = new MessageSetting(this.components);
            this.messageSetting70 = new MessageSetting(this.components);
            this.messageSetting71 = new MessageSetting(this.components);
            this.messageSetting72 = new MessageSetting(this.components);
            this.messageSetting73 = new MessageSetting(this.components);
            this.messageSetting74 = new MessageSetting(this.components);
            this.messageSetting75 = new MessageSetting(this.components);
            this.messageSetting76 = new MessageSetting(this.components);
            this.messageSetting77 = new MessageSetting(this.components);
            this.messageSetting78 = new MessageSetting(this.components);
            this.messageSetting79 = new MessageSetting(this.components);
            this.messageSetting80 = new MessageSetting(this.components);
            this.messageSetting81 = new MessageSetting(this.components);
            this.messageSetting82 = new MessageSetting(this.components);
            this.messageSetting83 = new MessageSetting(this.components);
            this.messageSetting84 = new MessageSetting(this.components);
            this.SuspendLayout();
            // 
            // messageButton1～4 (ボタンの組)
            // 
            this.messageButton1.ButtonText1 = "OK";
            this.messageButton2.ButtonText1 = "OK";
            this.messageButton2.ButtonText2 = "キャンセル";
            this.messageButton3.ButtonText1 = "はい";
            this.messageButton3.ButtonText2 = "いいえ";
            this.messageButton4.ButtonText1 = "はい";
            this.messageButton4.ButtonText2 = "いいえ";
            this.messageButton4.ButtonText3 = "キャンセル";
            // 
            // messageSetting1～7 (相続税の画面のメッセージ)
            // 
            this.messageSetting1.ID = "SOZOKI001";
            this.messageSetting1.Message = "入力されている行を削除します。よろしいですか？";
            this.messageSetting1.Title = "確認";
            this.messageSetting1.Icon = MessageIconType.QUESTION;
            this.messageSetting1.Button = this.messageButton2;
            this.messageSetting1.MessageManager = this.messageManagerKobetu;
            this.messageSetting2.ID = "SOZOKI006";
            this.messageSetting2.Message = "入力されている行に貼り付けます。よろしいですか？";
            this.messageSetting2.Title = "確認";
            this.messageSetting2.Icon = MessageIconType.QUESTION;
            this.messageSetting2.Button = this.messageButton2;
            this.messageSetting2.MessageManager = this.messageManagerKobetu;
            this.messageSetting3.ID = "SOZOKI007";
            this.messageSetting3.Message = "入力できる行数の上限に達しているため、行を挿入できません。";
            this.messageSetting3.Title = "お知らせ";
            this.messageSetting3.Icon = MessageIconType.WARNING;
            this.messageSetting3.Button = this.messageButton1;
            this.messageSetting3.MessageManager = this.messageManagerKobetu;
            this.messageSetting4.ID = "SOZOKI035";
            this.messageSetting4.Message = "小規模宅地等の特例の対象となる財産を、相続財産一覧で入力してください。";
            this.messageSetting4.Title = "お知らせ";
            this.messageSetting4.Icon = MessageIconType.INFORMATION;
            this.messageSetting4.Button = this.messageButton1;
            this.messageSetting4.MessageManager = this.messageManagerKobetu;
            this.messageSetting5.ID = "SOZOKI036";
            this.messageSetting5.Message = "特定事業用資産の特例の対象となる財産を、相続財産一覧で入力してください。";
            this.messageSetting5.Title = "お知らせ";
            this.messageSetting5.Icon = MessageIconType.INFORMATION;
            this.messageSetting5.Button = this.messageButton1;
            this.messageSetting5.MessageManager = this.messageManagerKobetu;
            this.messageSetting6.ID = "SOZOKI044";
            this.messageSetting6.Message = "受贈者が入力されていません。基本情報で受贈者を入力してください。";
            this.messageSetting6.Title = "お知らせ";
            this.messageSetting6.Icon = MessageIconType.WARNING;
            this.messageSetting6.Button = this.messageButton1;
            this.messageSetting6.MessageManager = this.messageManagerKobetu;
            this.messageSetting7.ID = "SOZOKI059";
            this.messageSetting7.Message = "申告書を「作成する」受贈者がいません。基本情報で「作成する」を選んでください。";
            this.messageSetting7.Title = "お知らせ";
            this.messageSetting7.Icon = MessageIconType.WARNING;
            this.messageSetting7.Button = this.messageButton1;
            this.messageSetting7.MessageManager = this.messageManagerKobetu;
            // 
            // ucSchemaError1 (スキーマチェックの結果のペイン。閉じておく)
            // 
            this.ucSchemaError1.Dock = DockStyle.Fill;
            this.ucSchemaError1.Name = "ucSchemaError1";
            this.ultraDockManager1.DockControls(this.ucSchemaError1, UtilityDockMan.SCHEMACHECK_KEY, "スキーマチェック").Closed = true;
            // 
            // 帳票移動ツールバー
            // 
            UltraToolbar idou = base.Toolbars.Toolbars.AddToolbar(TOOLBAR_IDOU);
            idou.Text = TOOLBAR_IDOU;
            idou.DockedRow = 1;
            idou.DockedColumn = 2;
            foreach (string key in _MenuStripKeys)
            {
                ButtonTool tool = new ButtonTool(key);
                tool.SharedProps.Caption = key;
                tool.SharedProps.Enabled = false;
                base.Toolbars.Tools.Add(tool);
                idou.Tools.Add(tool);
            }
            // 
            // 印刷のメニュー (印刷プレビュー・印字設定の後)
            // 
            PopupMenuTool print = (PopupMenuTool)base.GetTool("印刷");
            foreach (string key in new string[] { TOOL_HAKUSHI, TOOL_OCR_SOZOKU, TOOL_OCR_ZOUYO, TOOL_ISANBU })
            {
                ButtonTool tool = new ButtonTool(key);
                tool.SharedProps.Caption = key;
                base.Toolbars.Tools.Add(tool);
                print.Tools.Add(tool);
            }
            this.InitializeConvert();
            // 
            // FormMain
            // 
            this.Name = "FormMain";
            this.Load += new EventHandler(this.FormMain_Load);
            this.Shown += new EventHandler(this.FormMain_Shown);
            this.FormClosing += new FormClosingEventHandler(this.FormMain_FormClosing);
            this.ResumeLayout(false);
        }

        #endregion

        #region ツール・ツリーのイベント

        /// <summary>
        /// ツールのクリック。基底が受け持つツール (ファイル・再計算・ヘルプ・帳票のメニュー) は除き、印刷と帳票の移動のツールを受け持ちます。
        /// </summary>
        private void ultraToolbarsManager1_ToolClick(object sender, ToolClickEventArgs e)
        {
            // Any exception thrown by a click action is swallowed here, so a failing action simply
            // does nothing.
            try
            {
                string key = e.Tool.Key;
                switch (key)
                {
                    // These keys belong to the base class. Returning early keeps them from also
                    // being treated as report or move keys below.
                    case TOOL_NEW:
                    case TOOL_OPEN:
                    case TOOL_OPEN_READONLY:
                    case TOOL_SAVE:
                    case TOOL_SAVEAS:
                    case TOOL_CLOSE:
                    case TOOL_EXIT:
                    case TOOL_RECALC:
                    case TOOL_HELP:
                    case TOOL_VERSION:
                        return;
                }
                switch (key)
                {
                    case TOOL_PREVIEW:
                        // Preview needs an active child, because the report ID comes from that
                        // screen.
                        if (this.ActiveMdiChild != null) this.NewPrintSozoku().Preview(this.PreviewID(this.ActiveMdiChild), -1);
                        return;
                    case TOOL_INJI:
                        this.InjiSettei(this, TOOL_INJI);
                        return;
                    case TOOL_HAKUSHI:
                        this.NewPrintSozoku().Hakushi();
                        return;
                    case TOOL_OCR_SOZOKU:
                        // The tool decides which argument is passed, "0" or "1".
                        this.NewPrintSozoku().OCR("0");
                        return;
                    case TOOL_OCR_ZOUYO:
                        this.NewPrintSozoku().OCR("1");
                        return;
                    case TOOL_ISANBU:
                        this.NewPrintSozoku().Isanbu();
                        return;
                }
                // Report-menu keys are opened by the base class, so only the move tools remain
                // after this line.
                if (base.IsMenuItemKey(key)) return;

                // The MenuStrip_ constants index _MenuStripKeys, so they are never negative. An
                // unknown key gives -1 and therefore matches neither branch.
                int index = Array.IndexOf(_MenuStripKeys, key);
                if (index == MenuStrip_一覧)
                {
                    this.ItiranShow();
                }
                else if (index >= MenuStrip_最初)
                {
                    // The position in _MenuStripKeys is passed on unchanged, and KeyMove compares
                    // it with the same constants.
                    this.KeyMove(index);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 今のデータを印刷する PrintSozoku (プレビューの「印字設定」は InjiSettei)
        /// </summary>
        private PrintSozoku NewPrintSozoku()
        {
            // A new printer object is built on every call, bound to the current DataManager.
            // Option2 wires the print-settings button in the preview to InjiSettei.
            PrintSozoku printSozoku = new PrintSozoku(_dataManager);
            printSozoku.IsFormMain = this;
            printSozoku.IsOption2 = true;
            printSozoku.Option2_Click += this.InjiSettei;
            return printSozoku;
        }

        /// <summary>
        /// 画面 form_ の帳票 ID (印刷プレビューの帳票)。贈与税・取引相場のない株式の画面は選んでいるタブの帳票です。
        /// </summary>
        private string PreviewID(Form form_)
        {
            Table_Z00000 zouyo = form_ as Table_Z00000;
            // The selected tab indexes the array. For example, tab 2 gives "KSA020", while tabs 3
            // and 4 both give "KSA030".
            if (zouyo != null) return _ZouyoPrintIDs[zouyo.SelectedTabIndex];
            if (form_ is Table_HHZ000) return _HHZPrintIDs[((Table_HHZ000)form_).SelectedTabIndex];
            // The ID is the first six characters of the name. For example, "S11F21_SHINK" gives
            // "S11F21" and a seven-character ID such as "S084F1S" gives "S084F1".
            return form_.Name.Substring(0, 6);
        }

        /// <summary>
        /// 印字設定の画面。設定を変えたら true です。
        /// </summary>
        private bool InjiSettei(object sender, string id_)
        {
            using (DialogInjiSettei dialog = new DialogInjiSettei(_dataManager))
            {
                // Any result other than OK, including a closed dialog, counts as "not changed".
                return dialog.ShowDialog(this) == DialogResult.OK;
            }
        }

        /// <summary>
        /// メニューを開く前に、帳票のメニューと帳票の移動のツールの使用可否を今のデータ・画面に合わせます。
        /// </summary>
        private void ultraToolbarsManager1_BeforeToolDropdown(object sender, BeforeToolDropdownEventArgs e)
        {
            try
            {
                // Enabling is recomputed on every dropdown. When no data is open,
                // ChangeMenuList(false) disables every report entry.
                ChangeMenuList(_dataManager.IsDataAlive);
                MenuItemSet();
            }
            catch
            {
            }
        }

        /// <summary>
        /// ツリーで帳票を選ぶ直前。帳票のノードなら、開き終わる (AfterNodeSelect) まで isTyohyoShowing を立てます
        /// (画面に合わせてツリーを選び直す TreeActive は、立てる前の値に戻します)。
        /// </summary>
        private void ultraTreeTyohyoMenu_BeforeSelect(object sender, BeforeSelectEventArgs e)
        {
            try
            {
                // Cancelled or empty selections are ignored. Group nodes, whose keys are not
                // report keys, leave the flag unchanged.
                if (e.Cancel || e.NewSelections.Count == 0) return;
                if (base.IsMenuItemKey(e.NewSelections[0].Key)) isTyohyoShowing = true;
            }
            catch
            {
            }
        }

        /// <summary>
        /// 一覧のツール: 前に出ている帳票の一覧 (選択のダイアログ) を開き直し、選んだ行の画面に替えます。
        /// </summary>
        private void ItiranShow()
        {
            Form child = this.ActiveMdiChild;
            if (child == null) return;
            string[] names = child.Name.Split('_');
            // The list tool only works for screens opened through a selection dialog, identified
            // by the ID part of a name such as "HTOTI1_HYOKA".
            if (names.Length < 2 || Array.IndexOf(_ItiranIDs, names[0]) < 0) return;

            string id = names[0];
            string text = child.Text;
            // Both flags stay set for the whole rebuild and are cleared in finally, even when
            // MakeMdiBase throws or returns null.
            _ItiranClick = true;
            isItiranClick = true;
            try
            {
                // id is passed by reference and may come back as a different report. A null result
                // means the selection was cancelled, so the current screen is kept.
                FormMDIBase mdiForm = MakeMdiBase(ref id);
                if (mdiForm == null)
                {
                    MenuEnableSet();
                    return;
                }
                // 同じ名前の画面は一つだけなので、前の画面を閉じてから出します
                if (!child.IsDisposed && child.Name == id + "_" + names[1]) child.Close();
                // A screen with this name still exists if its close was cancelled or if another
                // screen already has the name. The new form is then discarded rather than shown
                // twice.
                if (IsMdiChildExistence(id + "_" + names[1]))
                {
                    mdiForm.Dispose();
                    return;
                }
                // The old caption is reused only when the report did not change; otherwise an
                // empty caption is passed.
                SettingMdi(mdiForm, id, names[1], id == names[0] ? text : string.Empty);
            }
            finally
            {
                _ItiranClick = false;
                isItiranClick = false;
            }
        }

        /// <summary>
        /// 最初・前へ・次へ・最後のツール: キーを切り替える画面 (受贈者ごとの贈与税など) のキーを移します。
        /// </summary>
        private void KeyMove(int menuStrip_)
        {
            FormMDIBaseSozok2 mdiForm = this.ActiveMdiChild as FormMDIBaseSozok2;
            if (mdiForm == null) return;
            int[] keys = mdiForm.KeyList;
            // The key is located by value in KeyList, so the movement is relative to the key's
            // position, not to the key number itself.
            int index = Array.IndexOf(keys, mdiForm.IsKey);
            if (keys.Length == 0 || index < 0) return;

            // For example, with KeyList {3, 5, 8} and IsKey 5 (index 1), "next" and "last" both
            // target index 2 and call ChangeKeyStep(1), while "first" targets index 0 and calls
            // ChangeKeyStep(-1).
            int target = index;
            if (menuStrip_ == MenuStrip_最初) target = 0;
            else if (menuStrip_ == MenuStrip_前へ) target = index - 1;
            else if (menuStrip_ == MenuStrip_次へ) target = index + 1;
            else if (menuStrip_ == MenuStrip_最後) target = keys.Length - 1;
            if (target != index) mdiForm.ChangeKeyStep(target - index);
            // After a move IsPrevKey and IsNextKey may differ, so the move tools are re-enabled.
            MenuItemSet();
        }

        #endregion

        #region 帳票の画面の作成

        /// <summary>
        /// 帳票 id_ の入力画面を作ります。行を選ぶ帳票は一覧 (選択のダイアログ) を通し、取りやめたときは null です。
        /// 一覧が帳票を替えたときは id_ を書き替えます (付表の一覧から相続財産の一覧 SZAIRI へ、など)。
        /// 専用の画面のない帳票は基底の入力画面です。
        /// </summary>
        protected override FormMDIBase MakeMdiBase(ref string id_)
        {
            FormMDIBase fsm = null;
            // Only IDs in _ItiranIDs go through a selection dialog. For those, the selection flags
            // are set during the build and reset in finally, whatever the outcome.
            bool isDialog = Array.IndexOf(_ItiranIDs, id_) >= 0;
            try
            {
                if (isDialog)
                {
                    isDataSelecting = true;
                    IsShowSubForm = true;
                    IsShowSubFormName = id_;
                }
                switch (id_)
                {
                    case "KSOZK1":
                    case "KZYUZO":
                        // The selection may switch to another report, so id_ is passed on by
                        // reference.
                        fsm = Form_KihonSubForm(_dataManager, ref id_);
                        break;
                    case "KZDIRZ":
                    case "KZTPZ1":
                    case "KZTPZ2":
                        // 受贈者ごとの画面は受贈者を選んでから開きます
                        int C1 = 0;
                        int C2 = 0;
                        // Only the C2 value chosen in the selection is used as the screen's key. A
                        // cancelled selection leaves fsm null.
                        if (ShowFormZouyoSelect(id_, ref C1, ref C2) == DialogResult.OK) fsm = MakeMdiBase(id_, 0, C2, 0);
                        break;
                    case "S11F21":
                    case "S11F23":
                    case "S11F40":
                        // SELECT1 is brought in line with the current asset flags before the annex
                        // screen reads it.
                        SetSELECT1();
                        fsm = Form_S11SubForm(_dataManager, ref id_);
                        break;
                    case "HTOTI1":
                    case "HSYAK1":
                    case "HNOUTI":
                    case "HEIGYO":
                    case "HHZ000":
                    case "HTEIKI":
                        fsm = Form_HyokaForm(_dataManager, id_);
                        break;
                    case "S08200":
                    case "S082S0":
                    case "S082F1":
                    case "S082F2":
                    case "S082F3":
                        fsm = Form_S082SubForm(_dataManager, id_);
                        break;
                    case "S085F1":
                    case "S085S0":
                        fsm = Form_S085SubForm(_dataManager, id_);
                        break;
                    case "Z00000":
                        fsm = Form_ZouyoSubForm(id_);
                        break;
                    case "KSB010":
                        fsm = Form_BZouyoSubForm(id_);
                        break;
                    case "SZAIRI":
                        fsm = new Table_SZAIRI(_dataManager);
                        break;
                    case "S010F2":
                        fsm = new Table_S010F2(_dataManager);
                        break;
                    case "S04020":
                        // 第4表の2 (暦年課税分の贈与税額控除) の明細は第4表の表 S040002 にあります
                        fsm = new FormPlainInput(_dataManager, "S04000");
                        break;
                    case "S050F0":
                        // 第5表の付表は第5表 (配偶者の税額軽減) の項目から作ります
                        fsm = new FormPlainInput(_dataManager, "S05000");
                        break;
                    case "S050F0S":
                        fsm = new FormPlainInput(_dataManager, "S05000");
                        break;
                    case "S084F1S":
                    case "S12000S":
                        // (続) の頁は元の帳票 (S084F1・S12000) と同じ表です
                        fsm = MakePlainMdiBase(id_.Substring(0, 6));
                        break;
                    case "S11F20S":
                    case "S11F23S":
                    case "S11F23R":
                    case "S11F40S":
                        // 付表の (続)・(別表) は付表 (付表1 は S11F21) と同じ財産の画面です
                        string s11 = id_ == "S11F20S" ? "S11F21" : id_.Substring(0, 6);
                        SetSELECT1();
                        fsm = Form_S11SubForm(_dataManager, ref s11);
                        break;
                    case "SKYOFU":
                        // 遺贈寄付の特例: 該当する相続人 (KSOZK11 の C36=0、FormMain.SubForms の閉じる判定と同じ) の C50
                        fsm = new Table_PlainLists(_dataManager, id_, "C36=0 AND C1>=1", string.Empty, "KSOZK11");
                        break;
                    case "TEZ000":
                        // 更正の請求書等: CalculateTEZ020 の表 (行は相続人ごと)。印刷は TEZ02K1 の行の相続人 (C2) の分です
                        fsm = new Table_PlainLists(_dataManager, id_, string.Empty, "C2", "TEZ02K1", "TEZ0201", "TEZ0211", "TEZ0221", "TEZ0281", "TEZ0282", "TEZ0283", "TEZ0901", "TEZ0902", "TEZ0911", "TEZ0912", "TEZ0913");
                        break;
                    case "KSA000":
                        // 受贈者の贈与税の申告書は贈与税の画面 (Z00000) の最初のタブです
                        fsm = Form_ZouyoSubForm("Z00000");
                        break;
                    case "KZKIHO":
                    case "KKIHON":
                        // 基本情報: 申告区分・相続開始日・被相続人などの申告書の項目 (表 X) も入力します
                        // (税理士情報は自分の表を持たず、税理士の項目は表 X にあります)
                        fsm = new FormPlainInput(_dataManager, id_, FieldItem.X_TABLE);
                        break;
                    case "MYNINP":
                        // 個人番号の入力 (パスワードを設定してから)
                        if (IsMyNumberPasswordReady())
                            using (MyNumberInputDialog1 dialog = new MyNumberInputDialog1(_dataManager)) dialog.ShowDialog(this);
                        break;
                    case "WSOZO":
                        // 同姓同名の一括紐付け: 表 WSOZO1 を作って確かめさせます
                        SetMyNumberKey(false, false);
                        using (DialogMyNumberKey dialog = new DialogMyNumberKey(_dataManager)) dialog.ShowDialog(this);
                        break;
                    default:
                        fsm = MakePlainMdiBase(id_);
                        break;
                }
            }
            finally
            {
                if (isDialog)
                {
                    isDataSelecting = false;
                    IsShowSubForm = false;
                    IsShowSubFormName = string.Empty;
                }
            }
            // Null is returned when a selection was cancelled and for the dialog-only IDs.
            return fsm;
        }

        /// <summary>
        /// 特例の選択 (SELECT1) を、相続財産の一覧で特例を選んだ財産 (SZAIRI1 の C201 小規模宅地等・C231 特定計画山林・C401 付表4 が 1) に合わせます。
        /// 行は画面の種類 (C1 = 1・2・3) と財産 (C2 = SZAIRI1.C1) ごとに一つで、作るときに所在場所 (C116・C117) を写し
        /// (後は CalculateS11F21 が合わせます)、付表2の3 の番号 (C233) は財産の C233 (0 なら 1) にします。選ばなくなった財産の行は消します。
        /// </summary>
        private void SetSELECT1()
        {
            // The array is indexed by type - 1: type 1 checks C201, type 2 checks C231, and type 3
            // checks C401.
            string[] flags = { "C201", "C231", "C401" };
            DataTable select = _dataManager.T.Tables["SELECT1"];
            DataTable zaisan = _dataManager.T.Tables["SZAIRI1"];
            // The previous InvokeEvent value is restored in finally rather than forced to true, so
            // a caller that had already switched it off is unaffected.
            bool invokeEvent = _dataManager.InvokeEvent;
            try
            {
                _dataManager.InvokeEvent = false;
                for (int type = 1; type <= flags.Length; type++)
                {
                    // First pass: remove rows whose asset no longer has the flag or no longer
                    // exists. Select returns an array, so removing rows while looping is allowed.
                    foreach (DataRow row in select.Select("C1=" + type))
                    {
                        if (zaisan.Select(flags[type - 1] + "=1 AND C1=" + row["C2"]).Length == 0) select.Rows.Remove(row);
                    }
                    // Second pass: add a row for each flagged asset that has none, taken in C1
                    // order so that new rows get increasing VIEWIDX.
                    foreach (DataRow asset in zaisan.Select(flags[type - 1] + "=1", "C1"))
                    {
                        // Existing rows are skipped, so only newly added rows receive copied
                        // values and edits already made on a row are kept.
                        if (select.Select("C1=" + type + " AND C2=" + asset["C1"]).Length != 0) continue;
                        DataRow row = select.NewRow();
                        // For example, with four rows already in SELECT1 the new row gets VIEWIDX
                        // 5.
                        row["VIEWIDX"] = select.Rows.Count + 1;
                        row["C1"] = type;
                        row["C2"] = asset["C1"];
                        row["C116"] = asset["C116"];
                        row["C117"] = asset["C117"];
                        decimal no = asset["C233"] is DBNull ? 0m : (decimal)asset["C233"];
                        // Only type 2 keeps a number, with a floor of 1: asset C233 of 0 or null
                        // gives 1, and 3 gives 3. Types 1 and 3 always get 0.
                        row["C233"] = type == 2 ? Math.Max(1m, no) : 0m;
                        select.Rows.Add(row);
                    }
                }
            }
            catch
            {
            }
            finally
            {
                _dataManager.InvokeEvent = invokeEvent;
            }
        }

        /// <summary>
        /// 作った入力画面を MDI の子 ("ID_KUBUN"、見出し text_) として出します。
        /// 最初に出した画面は、一覧を閉じた後に前に出す画面 (ForceActiveForm) にもします。
        /// </summary>
        private void SettingMdi(FormMDIBase form_, string id_, string kubun_, string text_)
        {
            base.ShowMdiChild(form_, id_, kubun_, text_);
            // The first screen becomes ForceActiveForm and stays so until it is disposed. Later
            // screens then do not replace it.
            if (ForceActiveForm == null || ForceActiveForm.IsDisposed) ForceActiveForm = form_;
        }

        /// <summary>
        /// 株式等の納税猶予 (第8の2表・付表1～3) の画面。専用の画面はないので基底の入力画面です。
        /// </summary>
        private FormMDIBase Form_ShowS082Form(DataManager D, string id_)
        {
            if (id_ == "TEZ000") return null;
            return MakePlainMdiBase(id_);
        }

        /// <summary>
        /// 専用の画面のない帳票の入力画面。印刷で選んでいる行を使う帳票は Table_PlainKeyed、ほかは基底の入力画面です。
        /// </summary>
        private FormMDIBase MakePlainMdiBase(string id_)
        {
            string keyColumn;
            // For example, "S08200" becomes a Table_PlainKeyed screen on column "C11". IDs not in
            // the table go to the base input screen.
            if (_PlainKeyColumns.TryGetValue(id_, out keyColumn)) return new Table_PlainKeyed(_dataManager, id_, keyColumn);
            return base.MakeMdiBase(ref id_);
        }

        /// <summary>
        /// 医療法人持分の納税猶予 (第8の4表) の画面。付表1 (S085F1) は一覧で最後に加えた・変えた持分
        /// (なければ順位の最初の持分) とその相続人の行を開きます。それ以外は基底の入力画面です。
        /// </summary>
        private FormMDIBase Form_ShowS085Form(DataManager D, string id_)
        {
            if (id_ != "S085F1") return MakePlainMdiBase(id_);

            // The remembered key is 0 when nothing was added or changed, or after that holding was
            // deleted. In that case no row is found and the fallback is used.
            DB.S085A01Row row = CalculateCommon.IsS085A01Row(D, _S085C21);
            if (row == null)
            {
                // The fallback is the first holding by C20. With no holdings at all, null is
                // returned and no screen opens.
                DataRow[] rows = D.T.Tables["S085A01"].Select(string.Empty, "C20");
                if (rows.Length == 0) return null;
                row = rows[0] as DB.S085A01Row;
            }
            return new Table_S085F1(D, row.C11, row.C21);
        }

        #endregion

        #region 画面のグループを閉じる

        /// <summary>
        /// 画面のグループ group_ (_FormGroups) の開いている画面を閉じます。
        /// 閉じている間は IsCloseHantei が true です。
        /// </summary>
        public void Hantei_FormClose(int group_)
        {
            string[] ids;
            // Numbers absent from _FormGroups, such as 20, 21 or 26, do nothing.
            if (!_FormGroups.TryGetValue(group_, out ids)) return;
            // The previous value is saved so that a nested call, made while a closing screen runs
            // its own code, restores the flag as it found it.
            bool closing = _CloseHantei;
            _CloseHantei = true;
            isMDIClosing = true;
            try
            {
                // MdiChildren returns an array, so closing children during the loop does not
                // disturb the iteration.
                foreach (Form child in this.MdiChildren)
                {
                    if (child.IsDisposed) continue;
                    // Only the ID part of the name is compared, and exactly. For example, group 1
                    // closes "SZAIRI_SHINK" but not an "S11F10" screen.
                    if (Array.IndexOf(ids, child.Name.Split('_')[0]) >= 0) child.Close();
                }
            }
            catch
            {
            }
            finally
            {
                _CloseHantei = closing;
                isMDIClosing = closing;
            }
        }

        #endregion

        #region メニューの一覧

        /// <summary>
        /// 区分 kubun_ の帳票のメニュー (ツールとツリーのノード) の使用可否を、データに合わせて直します。
        /// </summary>
        /// <param name="kubun_">区分 (KIHON・SHINK・OTHER など)</param>
        /// <param name="caption_">一覧の呼び名 (呼び出し元の見出し)</param>
        private void SetMenuList(string kubun_, string caption_)
        {
            // The menu table of the open data is used when it exists; otherwise the built-in
            // mainMenuDataSet is used.
            DataTable table = _dataManager.IsDataAlive && _dataManager.T != null && _dataManager.T.Tables[MainMenuDataSet.TABLE] != null
                ? _dataManager.T.Tables[MainMenuDataSet.TABLE] : mainMenuDataSet.Tables[MainMenuDataSet.TABLE];
            if (table == null) return;
            foreach (DataRow row in table.Select(MainMenuDataSet.KUBUN + "='" + kubun_ + "'"))
            {
                string id = Convert.ToString(row[MainMenuDataSet.ID]).Trim();
                // Keys have the form ID_KUBUN, for example "S09000_SHINK". An entry is enabled
                // only when data is open and IsMenuItemEnable allows the ID.
                this.SetMenuItemEnabled(id + "_" + kubun_, _dataManager.IsDataAlive && this.IsMenuItemEnable(id));
            }
        }

        /// <summary>
        /// 全ての帳票のメニューの使用可否を直します (enable_ が false なら全て使えなくします)。
        /// </summary>
        private void ChangeMenuList(bool enable_)
        {
            foreach (string kubun in new string[] { "KIHON", "HYOKA", "SHINK", "OTHER", "ZOUYO", "DENSHI", "MYNUM" })
            {
                if (enable_)
                {
                    SetMenuList(kubun, MainMenuDataSet.GetGroupText(kubun));
                }
                else
                {
                    // Disabling always reads the built-in table, because the data's own menu table
                    // may not be available when nothing is open.
                    DataTable table = mainMenuDataSet.Tables[MainMenuDataSet.TABLE];
                    foreach (DataRow row in table.Select(MainMenuDataSet.KUBUN + "='" + kubun + "'"))
                    {
                        this.SetMenuItemEnabled(Convert.ToString(row[MainMenuDataSet.ID]).Trim() + "_" + kubun, false);
                    }
                }
            }
        }

        /// <summary>
        /// 帳票の移動のツール (一覧・最初・前へ・次へ・最後) の使用可否を、前に出ている画面に合わせます。
        /// </summary>
        private void MenuItemSet()
        {
            Form child = this.ActiveMdiChild;
            FormMDIBaseSozok2 keyForm = child as FormMDIBaseSozok2;
            bool alive = _dataManager.IsDataAlive;
            // Split('_')[0] gives the whole name when there is no underscore, so such a screen
            // simply fails the lookup.
            bool isItiran = alive && child != null && Array.IndexOf(_ItiranIDs, child.Name.Split('_')[0]) >= 0;
            bool isPrev = alive && keyForm != null && keyForm.IsPrevKey;
            bool isNext = alive && keyForm != null && keyForm.IsNextKey;
            this.SetToolEnabled(_MenuStripKeys[MenuStrip_一覧], isItiran);
            // "First" shares the previous-key test and "last" shares the next-key test, so each
            // pair is enabled together.
            this.SetToolEnabled(_MenuStripKeys[MenuStrip_最初], isPrev);
            this.SetToolEnabled(_MenuStripKeys[MenuStrip_前へ], isPrev);
            this.SetToolEnabled(_MenuStripKeys[MenuStrip_次へ], isNext);
            this.SetToolEnabled(_MenuStripKeys[MenuStrip_最後], isNext);
        }

        /// <summary>
        /// 帳票 id_ をデータから開けるか。更正の請求書等 (TEZ000) は、作成する相続人 (KSOZK11.C43) がいるときだけです。
        /// </summary>
        private bool IsMenuItemEnable(string id_)
        {
            switch (id_)
            {
                case "TEZ000":
                    // The count is taken over rows whose C43 equals '作成する'. At least one such row
                    // enables the entry.
                    return SozokCommonCls.IsCompute(_dataManager, "KSOZK11", "COUNT(VIEWIDX)", "C43='作成する'") > 0;
            }
            // Every other ID is always enabled while data is open.
            return true;
        }

        /// <summary>
        /// 帳票のキー key_ のツールとツリーのノードを使用可・不可にします。
        /// </summary>
        private void SetMenuItemEnabled(string key_, bool enable_)
        {
            this.SetToolEnabled(key_, enable_);
            // A node with this key is looked up in every top-level group of the tree, since any
            // group may hold it. Groups without it are skipped.
            foreach (UltraTreeNode group in ultraTreeTyohyoMenu.Nodes)
            {
                UltraTreeNode node = group.Nodes[key_];
                if (node != null && node.Enabled != enable_) node.Enabled = enable_;
            }
        }

        private void SetToolEnabled(string key_, bool enable_)
        {
            ToolBase tool = base.GetTool(key_);
            // Missing tools are ignored, and the property is written only when the value actually
            // changes.
            if (tool != null && tool.SharedProps.Enabled != enable_) tool.SharedProps.Enabled = enable_;
        }

        #endregion

        #region 再計算

        /// <summary>
        /// 再計算を待っているか (再計算ツールバーを出すか) の知らせ (DataManager.ChangeRecalcState)
        /// </summary>
        private void ChangeRecalcState(bool isRecalc_)
        {
            Is再計算ボタンVisible = isRecalc_;
        }

        /// <summary>
        /// 一覧で行を変えたので、閉じた後の RecalculationProc で全体を計算するよう、再計算を待たせます。
        /// 行ごとの税額は相続人ごとに計算するので相続人のグループ (1) です。
        /// </summary>
        private void SetRowButtonRecalculation(string id_)
        {
            // Group 1 together with the changed list's ID is recorded, so the later recalculation
            // knows what to compute.
            CalculateMain.IsCalculateGroup = 1;
            CalculateMain.IsCalculateDBName = id_;
            Is再計算ボタンVisible = true;
        }

        #endregion

        #region 一覧のボタンの知らせ

        /// <summary>
        /// 財産の選択の「新規」: 相続財産の一覧で財産を入力するので、付表の画面は次から一覧を通さずに開けるようにします。
        /// </summary>
        private void _FormZaisanSelect_ButtonNewClick(string IsID_)
        {
            // The window setting for IsID_ is switched to true.
            CalculateCommon.IsWindowFormConfig(_dataManager, IsID_, true);
        }

        /// <summary>
        /// 承継会社の一覧の「新規」: 付表の画面を開けるようにし、付表の画面を閉じて再計算を待たせます。
        /// </summary>
        private void S082A01_ExecNew(string IsID_, int C21_, int C20_)
        {
            CalculateCommon.IsWindowFormConfig(_dataManager, IsID_, true);
            // Group 28 holds the annex 1–3 screens of the company holdings.
            Hantei_FormClose(28);
            SetRowButtonRecalculation(IsID_);
        }

        /// <summary>
        /// 承継会社の一覧の「変更」: 会社の名前・相続人・付表が変わるので付表の画面を閉じ、再計算を待たせます。
        /// </summary>
        private void S082A01_EventChange(string IsID_, int C21_, int C20_)
        {
            // Group 28 is closed and a recalculation is marked pending, the same as for "new" but
            // without touching the window setting.
            Hantei_FormClose(28);
            SetRowButtonRecalculation(IsID_);
        }

        /// <summary>
        /// 承継会社の一覧の「削除」: 消した会社を表示している画面 (付表・第8の2表) を閉じ、再計算を待たせます。
        /// </summary>
        private void S082A01_EventDelete(string IsID_, int C21_, int C20_)
        {
            // Group 6 (table 8-2 and its continuation) is closed first, then the annexes in group
            // 28.
            Hantei_FormClose(6);
            Hantei_FormClose(28);
            SetRowButtonRecalculation(IsID_);
        }

        /// <summary>
        /// 承継会社の一覧の「上へ」: 順位が変わるので付表の画面を閉じ、再計算を待たせます。
        /// </summary>
        private void S082A01_EventUp(string IsID_, int C21_, int C20_)
        {
            Hantei_FormClose(28);
            SetRowButtonRecalculation(IsID_);
        }

        /// <summary>
        /// 承継会社の一覧の「下へ」: 「上へ」と同じです。
        /// </summary>
        private void S082A01_EventDown(string IsID_, int C21_, int C20_)
        {
            // Both parameters are passed through unchanged.
            S082A01_EventUp(IsID_, C21_, C20_);
        }

        /// <summary>
        /// 医療法人の一覧の「新規」: 付表1 を開けるようにし、加えた持分を付表1 で開く持分にして、付表1 を閉じて再計算を待たせます。
        /// </summary>
        private void S085A01_ExecNew(string IsID_, int C21_, int C20_)
        {
            CalculateCommon.IsWindowFormConfig(_dataManager, IsID_, true);
            // The added holding's key becomes the one Form_ShowS085Form opens next.
            _S085C21 = C21_;
            Hantei_FormClose(39);
            SetRowButtonRecalculation(IsID_);
        }

        /// <summary>
        /// 医療法人の一覧の「変更」: 変えた持分を付表1 で開く持分にし、付表1 を閉じて再計算を待たせます。
        /// </summary>
        private void S085A01_EventChange(string IsID_, int C21_, int C20_)
        {
            _S085C21 = C21_;
            Hantei_FormClose(39);
            SetRowButtonRecalculation(IsID_);
        }

        /// <summary>
        /// 医療法人の一覧の「削除」: 消した持分を表示している画面 (付表1・第8の4表) を閉じ、再計算を待たせます。
        /// </summary>
        private void S085A01_EventDelete(string IsID_, int C21_, int C20_)
        {
            // The remembered key is cleared only when it points at the deleted holding, so annex 1
            // then falls back to the first holding by C20.
            if (_S085C21 == C21_) _S085C21 = 0;
            Hantei_FormClose(38);
            // Group 38 closes table 8-4 and its continuation, and group 39 closes annex 1.
            Hantei_FormClose(39);
            SetRowButtonRecalculation(IsID_);
        }

        /// <summary>
        /// 医療法人の一覧の「上へ」: 順位が変わるので付表1 を閉じ、再計算を待たせます。
        /// </summary>
        private void S085A01_EventUp(string IsID_, int C21_, int C20_)
        {
            Hantei_FormClose(39);
            SetRowButtonRecalculation(IsID_);
        }

        /// <summary>
        /// 医療法人の一覧の「下へ」: 「上へ」と同じです。
        /// </summary>
        private void S085A01_EventDown(string IsID_, int C21_, int C20_)
        {
            // Reordering down is handled exactly like reordering up.
            S085A01_EventUp(IsID_, C21_, C20_);
        }

        #endregion
    }
}
