/*
 * Starts an outside program to show the manual PDF and reports whether it started. The viewer is
 * chosen in a fixed order: the viewer from the settings with its own argument format, then on Unix
 * or macOS a fixed viewer opened at a page, and otherwise the PDF itself opened through the shell.
 * The program name and arguments are saved in LastFileName and LastArguments before the start is
 * tried. The process is not waited on.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace Hand.Fendevio.Lambda
{
    /// <summary>
    /// マニュアル (PDF) を表示します。PDF を開くのは別のプログラム (設定の PdfViewer、なければ Unix では evince、Windows ではシステムの既定) です。
    /// </summary>
    public static class ShowHelp
    {
        /// <summary>
        /// マニュアルのファイル名 ("Sozok29.pdf" など)。プログラムのフォルダ (PdfFolder) にあります。
        /// </summary>
        public static string pdfName = string.Empty;

        /// <summary>
        /// A null or empty value makes PdfFolder fall back to the startup folder (see the getter).
        /// </summary>
        private static string _PdfFolder;

        /// <summary>
        /// マニュアルのフォルダ (既定はプログラムのフォルダ)
        /// </summary>
        public static string PdfFolder
        {
            get { return string.IsNullOrEmpty(_PdfFolder) ? Application.StartupPath : _PdfFolder; }
            set { _PdfFolder = value; }
        }

        /// <summary>最後に起動したプログラム</summary>
        public static string LastFileName { get; private set; }

        /// <summary>最後に起動したプログラムの引数</summary>
        public static string LastArguments { get; private set; }

        /// <summary>
        /// マニュアルをページ page_ (0 以下は始めから) で開きます。
        /// 表示のプログラムがない・起動できないときは何もせずに false を返します。
        /// </summary>
        public static bool ShowPDFHelp(int page_)
        {
            // A null pdfName counts as empty, so the path is then just the folder.
            string pdf = Path.Combine(PdfFolder, pdfName ?? string.Empty);
            ConfigSetting setting = ConfigManager.GetInstance().Setting;
            ProcessStartInfo info = new ProcessStartInfo();
            // With the shell off, FileName is run directly as a program. Only the last branch
            // turns the shell on, so the operating system picks the program for the PDF.
            info.UseShellExecute = false;
            if (!string.IsNullOrEmpty(setting.PdfViewer))
            {
                info.FileName = setting.PdfViewer;
                // The configured format is used only when a positive page is asked for and the
                // format is set. In it, {0} is the path and {1} is the page. In every other case
                // the page is dropped and only the quoted path is passed.
                string format = page_ > 0 && !string.IsNullOrEmpty(setting.PdfViewerArguments) ? setting.PdfViewerArguments : "\"{0}\"";
                info.Arguments = string.Format(format, pdf, page_);
            }
            else if (Environment.OSVersion.Platform == PlatformID.Unix || Environment.OSVersion.Platform == PlatformID.MacOSX)
            {
                // Debian の evince は --page-index でページを開きます
                info.FileName = "evince";
                // Page 3 gives --page-index=3 followed by the quoted path. A page of 0 or less
                // gives just the quoted path.
                info.Arguments = string.Format(page_ > 0 ? "--page-index={1} \"{0}\"" : "\"{0}\"", pdf, page_);
            }
            else
            {
                // No arguments are set here, so the page number is ignored when the file is opened
                // through the shell.
                info.FileName = pdf;
                info.UseShellExecute = true;
            }
            // These are recorded before the start is tried, so they describe the last attempt even
            // if it fails.
            LastFileName = info.FileName;
            LastArguments = info.Arguments;
            try
            {
                // Disposing releases only this process handle. The viewer keeps running and
                // nothing waits for it.
                using (Process process = Process.Start(info))
                {
                }
                return true;
            }
            catch
            {
                // Any failure to start, such as a program that can't be found, becomes false with
                // no exception.
                return false;
            }
        }
    }
}
