/*
 * Base class for UI tests that drive the real main form on its message loop. The constructor
 * points configuration at a fresh temporary folder, replaces every message box with an automatic
 * "OK" answer that records the message ID in _Messages, and shows FormMain. Subclasses reach the
 * data through D and Db, and click toolbar menus with ClickMenu. They queue dialog handlers with
 * WhenDialogShown before the action that opens a modal dialog. Dispose clears the modified flag,
 * closes the form, resets the shared static hooks and removes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.Sozok29;
using Xunit;

namespace Sozok29.Tests
{
    /// <summary>
    /// メイン画面 (FormMain、Program が作るのと同じ) を出して操作するテストの共通部分 (Xvfb の上)。
    /// 設定とファイルは一時フォルダに置き、メッセージは画面を出さずに「OK」と答えます (出た ID を覚えます)。
    /// </summary>
    public abstract class MainWindowFixture : IDisposable
    {
        protected readonly string _Folder;
        protected readonly List<string> _Messages = new List<string>();
        protected readonly FormMain _Main;

        /// <param name="folderPrefix_">一時フォルダの名前の頭</param>
        protected MainWindowFixture(string folderPrefix_)
        {
            // A hyphen-free GUID after the prefix gives each fixture instance its own folder, so
            // saved files and configuration do not carry over between tests.
            this._Folder = Path.Combine(Path.GetTempPath(), folderPrefix_ + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(this._Folder);
            // The configuration folder is redirected under the temporary folder before the
            // settings instance is touched on the next line.
            ConfigManager.ConfigFolder = Path.Combine(this._Folder, "config");
            // Set before FormMain is created, so the form's startup already sees this setting.
            ConfigManager.GetInstance().Setting.IsStartPageShow = false;
            // Each message is answered "OK" without a window, and its ID is appended in order.
            // Tests assert on this list, and an empty list means no message appeared.
            MessageManager.AutoAnswer = delegate (string id_) { this._Messages.Add(id_); return "OK"; };
            this._Main = new FormMain();
            this._Main.Show();
            // DoEvents lets the shown form handle its pending window messages before any test step
            // runs.
            Application.DoEvents();
        }

        public virtual void Dispose()
        {
            // Cleared first so that closing the form does not treat the test's data as unsaved.
            this._Main.MainDataManager.Modified = false;
            this._Main.Close();
            this._Main.Dispose();
            // AutoAnswer and IsCalculateGroup are static and shared by every test in the process,
            // so they are reset here. The test assembly also disables parallel runs.
            MessageManager.AutoAnswer = null;
            CalculateMain.IsCalculateGroup = 0;
            // An IOException during deletion is swallowed so that cleanup cannot turn a passing
            // test into a failure.
            try { Directory.Delete(this._Folder, true); } catch (IOException) { }
        }

        #region 操作

        protected DataManager D
        {
            get { return this._Main.MainDataManager; }
        }

        protected DB Db
        {
            get { return (DB)this.D.T; }
        }

        /// <summary>
        /// 次に開くダイアログ (型の名前 typeName_) が出たら、handle_ で操作します (ダイアログの中のメッセージの処理で呼ばれます)。
        /// </summary>
        internal static void WhenDialogShown(string typeName_, Action<Form> handle_)
        {
            // A modal dialog blocks the test inside the call that opened it, so the handler cannot
            // simply run afterwards. This WinForms Timer ticks on the UI thread from within the
            // dialog's own message loop every 50 ms until a matching form is found. The handler
            // must therefore be registered before the call that opens the dialog.
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                // Only a visible form counts, so a dialog that exists but is not yet shown is not
                // handled too early. The first matching open form is taken.
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == typeName_ && f.Visible);
                if (dialog == null) return;
                // The timer is stopped and disposed before handle_ runs, so it cannot fire again
                // while dialogs opened by the handler are still up.
                timer.Stop();
                timer.Dispose();
                handle_(dialog);
            };
            timer.Start();
        }

        /// <summary>
        /// Finds the button by name anywhere in the dialog's control tree and takes the first
        /// match. PerformClick raises Click as a user press would.
        /// </summary>
        protected static void Click(Form dialog_, string button_)
        {
            ((Button)dialog_.Controls.Find(button_, true)[0]).PerformClick();
        }

        /// <summary>
        /// Walks depth-first in pre-order: each control is yielded before its children, recursing
        /// through every level.
        /// </summary>
        protected static IEnumerable<Control> AllControls(Control parent_)
        {
            foreach (Control control in parent_.Controls)
            {
                yield return control;
                foreach (Control child in AllControls(control))
                {
                    yield return child;
                }
            }
        }

        /// <summary>
        /// メイン画面のツールバーのポップアップ popup_ の項目 item_ をクリックします (利用者がメニューを選ぶのと同じ)。
        /// </summary>
        protected void ClickMenu(string popup_, string item_)
        {
            // Searches every ToolStrip on the main form for a drop-down whose text equals popup_,
            // then clicks its item with text item_. First throws when either is absent, which
            // fails the test.
            ToolStripDropDownItem popup = AllControls(this._Main).OfType<ToolStrip>().SelectMany(s => s.Items.OfType<ToolStripDropDownItem>()).First(i => i.Text == popup_);
            popup.DropDownItems.Cast<ToolStripItem>().First(i => i.Text == item_).PerformClick();
        }

        /// <summary>
        /// 計算した申告 (CalculationTests.JobCase) をファイルにして開き、そのファイルを返します。
        /// </summary>
        protected string OpenJobCase()
        {
            // NewFile supplies the document's MainMenu table. This table is merged into the
            // calculated job case, and the result is saved and then opened through the normal open
            // path.
            Assert.True(this._Main.NewFile());
            DataManager job = CalculationTests.JobCase();
            job.T.Merge(this.D.T.Tables["MainMenu"]);
            string path = Path.Combine(this._Folder, "case.xml");
            new LambdaStorage().Save(job.T, path);
            // Cleared so that opening the saved file does not treat the new, unsaved document as
            // modified.
            this.D.Modified = false;
            Assert.True(this._Main.OpenFile(path, false));
            return path;
        }

        /// <summary>
        /// 前の画面で印刷プレビューを出し、その文書 (描画クラス) を handle_ で調べてから閉じます。
        /// </summary>
        protected void Preview(Action<HandDocument> handle_)
        {
            // shown stays false when no preview dialog appears, so the final assert fails instead
            // of the test passing silently.
            bool shown = false;
            WhenDialogShown("PrintPreviewDialog", delegate (Form preview)
            {
                shown = true;
                handle_(((HandPreviewDialog)preview).Document);
                preview.Close();
            });
            // The click returns only after the handler has closed the modal preview, so shown is
            // already set when it is checked.
            this.ClickMenu("印刷(&P)", FormMainBase.TOOL_PREVIEW);
            Assert.True(shown);
        }

        #endregion
    }
}
