/*
 * Adds three tools to the File menu: reading prior-year data, converting an older edition's file,
 * and making amended-return data. It also answers their clicks. InitializeConvert must run while
 * the menu is being built. It hands the older edition values to the DataManager, inserts the tools
 * ahead of Close and Exit, and subscribes one click handler. Each action shows a FormConvert
 * dialog first and stops unless the user confirms. The two file actions then reuse OpenFile and
 * SaveFile. Help picks the manual page from the active screen's name and tab.
 */
using System;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;
using Infragistics.Win.UltraWinToolbars;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// メイン画面: 前の版のデータの変換 (開くとき・前年度データの読込・データ変換)、修正申告データ作成、前に出ている画面のマニュアル
    /// </summary>
    public partial class FormMain
    {
        #region 定数

        private const string TOOL_OPEN_OLD = "前年度データの読込";
        private const string TOOL_CONVERT = "データ変換";
        private const string TOOL_SYUSEI = "修正申告データ作成";

        #endregion

        /// <summary>
        /// ファイルのメニューに変換のツールを足し、前の版 (PROGRAM.cs の OLD_EDITION_VER・OLDNEN) を DataManager に渡します。
        /// </summary>
        private void InitializeConvert()
        {
            // These are set before any file is opened, so that a conversion triggered while
            // opening already knows which edition it starts from.
            _dataManager.OldEdition = Program.OLD_EDITION_VER;
            _dataManager.OldBan = Program.OLDNEN;
            // 閉じる・終了の前に置きます
            PopupMenuTool file = (PopupMenuTool)base.GetTool("ファイル");
            // Close and Exit are taken out and re-added after the new tools with AddRange, so they
            // stay at the bottom of the File menu.
            ToolBase[] last = new ToolBase[] { base.GetTool(TOOL_CLOSE), base.GetTool(TOOL_EXIT) };
            file.Tools.Remove(last[0]);
            file.Tools.Remove(last[1]);
            foreach (string key in new string[] { TOOL_OPEN_OLD, TOOL_CONVERT, TOOL_SYUSEI })
            {
                // The key doubles as the caption. The tool goes into the manager's Tools
                // collection first and is then placed on the menu.
                ButtonTool tool = new ButtonTool(key);
                tool.SharedProps.Caption = key;
                base.Toolbars.Tools.Add(tool);
                file.Tools.Add(tool);
            }
            file.Tools.AddRange(last);
            // Keys other than these three fall through the switch untouched and are left to the
            // other ToolClick handlers.
            base.Toolbars.ToolClick += delegate (object sender, ToolClickEventArgs e)
            {
                switch (e.Tool.Key)
                {
                    case TOOL_OPEN_OLD:
                        this.OpenOldFile();
                        break;
                    case TOOL_CONVERT:
                        this.ConvertFile();
                        break;
                    case TOOL_SYUSEI:
                        this.MakeSyusei();
                        break;
                }
            };
        }

        #region 変換

        /// <summary>
        /// 前の版のデータをこの版に変換します (ConvertMain.NewHenkan)。
        /// </summary>
        protected override void NewHenkan()
        {
            ConvertMain.NewHenkan(_dataManager);
        }

        /// <summary>
        /// 前年度データの読込: 前の版のファイルを選んで、変換して開きます。
        /// </summary>
        public bool OpenOldFile()
        {
            using (FormConvert dialog = new FormConvert("FormOpen", TOOL_OPEN_OLD, "前年度のデータのファイルを、この版に変換して開きます。", 1))
            {
                // The && chain short-circuits. A cancelled dialog or an empty path returns false
                // without opening anything; otherwise the result is OpenFile's.
                return dialog.ShowDialog(this) == DialogResult.OK && dialog.FromPath.Length > 0 && this.OpenFile(dialog.FromPath, false);
            }
        }

        /// <summary>
        /// データ変換: 前の版のファイルを変換して開き、保存先に保存します。
        /// </summary>
        public bool ConvertFile()
        {
            using (FormConvert dialog = new FormConvert("FormConvert0", TOOL_CONVERT, "前の版のデータのファイルを、この版のデータに変換して保存します。", 2))
            {
                // SaveFile runs only after OpenFile succeeds. A failed open therefore never writes
                // to ToPath.
                return dialog.ShowDialog(this) == DialogResult.OK && dialog.FromPath.Length > 0 && dialog.ToPath.Length > 0
                    && this.OpenFile(dialog.FromPath, false) && this.SaveFile(dialog.ToPath);
            }
        }

        /// <summary>
        /// 修正申告データ作成: 開いているデータを修正申告のデータにします (ConvertMain.Syusei)。保存は新しいファイルにします。
        /// </summary>
        public bool MakeSyusei()
        {
            // With no data open, or with read-only data, the method returns false before any
            // dialog is shown.
            if (!_dataManager.IsDataAlive || _dataManager.IsReadOnly)
            {
                return false;
            }
            using (FormConvert dialog = new FormConvert("FormConvert3", TOOL_SYUSEI, "開いている申告のデータから、修正申告のデータを作ります。", 0))
            {
                // The dialog only asks for confirmation, and it is disposed before the conversion
                // starts.
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return false;
                }
            }
            base.ConvertData(delegate { ConvertMain.Syusei(_dataManager); });
            // Clearing the path detaches the amended data from the file it came from, so the next
            // save needs a new file name.
            base.Storage.FilePath = string.Empty;
            base.UpdateTitle();
            // Open screens are redrawn so none keeps showing pre-conversion values. Menus are then
            // re-enabled for the changed data.
            base.RedrawMDIChildren();
            this.MenuEnableSet();
            return true;
        }

        #endregion

        #region ヘルプ

        /// <summary>
        /// 前に出ている画面 ("ID_KUBUN") とそのタブのマニュアルのページを出します。画面がなければ始めから出します。
        /// </summary>
        protected override void HelpShow()
        {
            FormMDIBase form = this.ActiveMdiChild as FormMDIBase;
            // A name such as "KSOZK1_KIHON" splits into the ID "KSOZK1" and the group "KIHON". A
            // child that is not a FormMDIBase, or a name with no underscore, falls back to the
            // base help.
            string[] keys = form == null ? new string[0] : form.Name.Split('_');
            if (keys.Length < 2)
            {
                base.HelpShow();
                return;
            }
            SozokHelp.HelpMain(keys[0], keys[1], form.IsSelectTab);
        }

        #endregion
    }
}
