/*
 * Shows a small fixed dialog with the product name and a two-part program version. The static
 * ProgramVersion reads the version from the entry assembly, or from the calling assembly when
 * there is no entry assembly. It keeps only the major and minor numbers.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Hand.Fendevio.Lambda
{
    /// <summary>
    /// バージョン情報の画面。ProgramVersion はプログラム (起動した exe) の版です。
    /// </summary>
    public class FormVersionInfo : Form
    {
        /// <summary>
        /// プログラムの版 ("2.0" のように主・副の2つ。データの X_Version に入れ、数として読みます)。
        /// exe から起動していないとき (テストなど) は、版を尋ねたアセンブリ (製品) の版です。
        /// </summary>
        public static Version ProgramVersion
        {
            // No inlining keeps GetCallingAssembly pointing at the assembly that called this
            // getter; if the getter were inlined, the reported calling assembly could change.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // GetEntryAssembly is null when no managed exe started the process, for example
                // under a test host.
                Assembly assembly = Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly();
                Version version = assembly.GetName().Version ?? new Version(1, 0);
                return new Version(version.Major, version.Minor);
            }
        }

        public FormVersionInfo()
            : this(string.Empty)
        {
        }

        /// <param name="productName_">製品名</param>
        public FormVersionInfo(string productName_)
        {
            this.Text = "バージョン情報";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(360, 110);

            Label label = new Label();
            label.Location = new Point(16, 16);
            label.Size = new Size(328, 48);
            label.Text = productName_ + Environment.NewLine + "バージョン " + ProgramVersion.ToString();
            this.Controls.Add(label);

            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.Location = new Point(264, 72);
            ok.Size = new Size(80, 26);
            this.Controls.Add(ok);
            // OK is both the accept and the cancel button, so Enter and Esc both close the dialog
            // with DialogResult.OK.
            this.AcceptButton = ok;
            this.CancelButton = ok;
        }
    }
}
