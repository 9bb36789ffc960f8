/*
 * Builds a fixed-size print settings dialog around a UCInjiSettei control, which receives the open
 * data manager. The control loads its settings when the form loads and saves them when OK is
 * clicked, after which the dialog closes with OK. The Help button and F1 both open the manual page
 * keyed by the form name, and Cancel or Esc closes without saving.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 印字設定の画面 (メイン画面の「印字設定」)。「OK」で設定を保存して閉じます。F1・「ヘルプ」でマニュアルを出します。
    /// </summary>
    public class DialogInjiSettei : Form
    {
        private readonly UCInjiSettei ucInjiSettei1 = new UCInjiSettei();

        /// <param name="dataManager_">開いているデータ</param>
        public DialogInjiSettei(DataManager dataManager_)
        {
            this.Name = "DialogInjiSettei";
            this.Text = "印字設定";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            // KeyPreview lets OnKeyDown see F1 even while a child control has focus.
            this.KeyPreview = true;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(560, 420);

            this.ucInjiSettei1.Dock = DockStyle.Fill;
            this.ucInjiSettei1.D = dataManager_;
            Panel panel = new Panel { Dock = DockStyle.Bottom, Height = 44 };
            Button helpButton = NewButton("ヘルプ", 8);
            helpButton.Click += delegate { SozokHelp.HelpMain(this.Name); };
            Button okButton = NewButton("OK", 352);
            okButton.DialogResult = DialogResult.OK;
            // Saving happens in the Click handler, and the button's OK DialogResult then ends the
            // modal dialog.
            okButton.Click += delegate { this.ucInjiSettei1.SaveSetting(); };
            Button cancelButton = NewButton("キャンセル", 456);
            cancelButton.DialogResult = DialogResult.Cancel;
            panel.Controls.AddRange(new Control[] { helpButton, okButton, cancelButton });
            // The Fill control is added before the bottom-docked panel, so the panel keeps its
            // strip and the settings control fills only the space above it.
            this.Controls.Add(this.ucInjiSettei1);
            this.Controls.Add(panel);
            this.AcceptButton = okButton;
            this.CancelButton = cancelButton;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Settings are loaded on Load, after the constructor has already given the control its
            // data manager.
            this.ucInjiSettei1.LoadSetting();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.F1)
            {
                SozokHelp.HelpMain(this.Name);
            }
        }

        /// <summary>
        /// Every button sits at y 8 inside the 44-pixel panel with a 96 by 28 size; only x differs
        /// (8, 352, 456).
        /// </summary>
        private static Button NewButton(string text_, int x_)
        {
            return new Button { Text = text_, Location = new Point(x_, 8), Size = new Size(96, 28) };
        }
    }
}
