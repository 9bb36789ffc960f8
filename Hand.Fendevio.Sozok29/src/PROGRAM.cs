/*
 * Entry point for a Windows Forms program, plus product constants such as file names and version
 * strings. Main calls a Utility check on the product name. Only when that check returns false does
 * it start a splash process and run FormMain's message loop; otherwise it returns at once.
 */
namespace Hand.Fendevio.Sozok29
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    internal static class Program
    {
        public const string COPYRIGHT_YEAR = "2017";
        public const int EDITION_VER = 0x7e1;
        public const string LAMBDA_VER = "2.0.16.0";
        public const int OLD_EDITION_VER = 0x7e0;
        public const string ONEN = "28";
        public const string EXE = "Sozoku29.exe";
        public const string HELP = "Sozok29.pdf";
        public const string MSDLL = "FendevioShared29.dll";
        public const string NEN = "29";
        public const string NENDO = "29";
        public const string OLDNEN = "28";
        public const string PRINTDLL = "SozokPrn29.dll";
        public const string PRODUCT_ID = "";
        public const string PRODUCTNAME = "魔法陣 相続税 平成29年改訂版";
        public const string SHARED_VER = "1.0.1.0";
        public const string COMMON_VER = "2.0.13.0";
        public const string DB_SCHEMA = "Hand.Fendevio.Sozok29.Sozok2017.xsd";
        public const string DENSHI_VER = "4.0.0.0";
        public const string SCHEMACHECK_DLL_VER = "1.0.6.0";
        public const string VERSION = "2.0";

        [DllImport("shell32.dll")]
        private static extern IntPtr ShellExecute(IntPtr hWnd, string lpVerb, string lpFile, string lpParameters, string lpDirectory, int nShowCmd);

        /// <summary>
        /// Windows Forms needs a single-threaded apartment for COM-based features such as the
        /// clipboard, drag and drop and common dialogs.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            // The product name is written here as a literal rather than PRODUCTNAME, so editing
            // one does not change the other.
            if (!Hand.Fendevio.Lambda.Utility.IsDuplexExecution("魔法陣 相続税 平成29年改訂版"))
            {
                // Splash.exe runs as a separate process and is not waited on, so the main form
                // loads while the splash shows; 5 is SW_SHOW. Without shell32.dll (Mono) it starts without the splash.
                try { ShellExecute(IntPtr.Zero, "open", "Splash.exe", null, null, 5); } catch (Exception) { }
                // Both settings must come before any window is created;
                // SetCompatibleTextRenderingDefault throws InvalidOperationException once a window
                // exists.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                // Run blocks until FormMain closes, after which Main returns and the process ends.
                Application.Run(new FormMain());
            }
        }
    }
}
