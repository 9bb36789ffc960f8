/*
 * Wraps a PrinterSettings for the default printer together with a PrintMode that sets the default
 * page orientation. PrinterName and PrintableRect read through the current settings object.
 * IsValid checks a name against the installed printers without touching this instance's settings.
 */
using System.Drawing;
using System.Drawing.Printing;

namespace Hand.Fendevio.Lambda.Print
{
    /// <summary>
    /// 印刷に使うプリンターとその設定
    /// </summary>
    public class PrinterManager
    {
        /// <summary>
        /// Without a mode, the page orientation is portrait.
        /// </summary>
        public PrinterManager()
            : this(PrintMode.Portrait)
        {
        }

        /// <summary>
        /// 既定のプリンターで作ります。Landscape・Isanbu は用紙を横向きにします。
        /// </summary>
        public PrinterManager(PrintMode printMode_)
        {
            this.PrintMode = printMode_;
            this.PrinterSettings = new PrinterSettings();
            // Only Landscape and Isanbu turn the page sideways. Preview, Print and Portrait stay
            // portrait.
            this.PrinterSettings.DefaultPageSettings.Landscape = printMode_ == PrintMode.Landscape || printMode_ == PrintMode.Isanbu;
        }

        /// <summary>用紙の向きなど</summary>
        public PrintMode PrintMode { get; private set; }

        /// <summary>プリンターの設定</summary>
        public PrinterSettings PrinterSettings { get; set; }

        /// <summary>プリンター名</summary>
        public string PrinterName
        {
            get { return this.PrinterSettings.PrinterName; }
            set { this.PrinterSettings.PrinterName = value; }
        }

        /// <summary>印刷できる範囲 (1/100 インチ)</summary>
        public RectangleF PrintableRect
        {
            get { return this.PrinterSettings.DefaultPageSettings.PrintableArea; }
        }

        /// <summary>
        /// printerName_ がインストールされた使えるプリンターか
        /// </summary>
        public bool IsValid(string printerName_)
        {
            if (string.IsNullOrEmpty(printerName_))
            {
                return false;
            }
            foreach (string name in PrinterSettings.InstalledPrinters)
            {
                // The name must match exactly, including case.
                if (name == printerName_)
                {
                    // A separate settings object is used so that probing leaves this instance's
                    // printer unchanged.
                    PrinterSettings settings = new PrinterSettings { PrinterName = printerName_ };
                    return settings.IsValid;
                }
            }
            return false;
        }
    }
}
