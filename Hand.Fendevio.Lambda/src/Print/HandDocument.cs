/*
 * Prints a list of drawing objects as one document, page by page. A page can take several sheets,
 * one for each target bit that is set both in the object's TargetFlags and in its Target.Target.
 * OnBeginPrint resets every object, finds the first printable one and skips ahead to StartPageNo.
 * For each sheet, OnQueryPageSettings picks the paper from the current layout. OnPrintPage then
 * draws one target per call, records a DrawMyNumberCls entry, and asks MoveNextPage for the next
 * page once the page's targets are used up. targetflags and drawClassIndex carry the position from
 * one of these calls to the next.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Hand.Fendevio.Lambda.Print
{
    /// <summary>
    /// 描画クラスの並び (DrawClassList) を、描画クラスごとに1ページ目からページ数まで印刷する文書。
    /// 1ページは描画クラスの TargetFlags のうち描ける対象 (Target) ごとに1枚ずつ印刷します。
    /// 用紙の大きさと向きは描画クラスのレイアウトのもの、描く長さは mm です。
    /// </summary>
    public class HandDocument : PrintDocument
    {
        #region 個人番号の印字の記録

        /// <summary>
        /// 印刷した1枚の記録 (個人番号を印字したか)
        /// </summary>
        public class DrawMyNumberCls
        {
            public DrawMyNumberCls(string id_, string documentName_, PrintAction printAction_, bool isMyNumberWrite_)
            {
                this.ID = id_;
                this.DocumentName = documentName_;
                this.PrintAction = printAction_;
                this.IsMyNumberWrite = isMyNumberWrite_;
            }

            /// <summary>帳票 ID</summary>
            public string ID { get; private set; }

            /// <summary>帳票名</summary>
            public string DocumentName { get; private set; }

            /// <summary>プレビューか印刷か</summary>
            public PrintAction PrintAction { get; private set; }

            /// <summary>個人番号を印字したか</summary>
            public bool IsMyNumberWrite { get; private set; }
        }

        #endregion

        #region フィールド

        /// <summary>今のページでまだ印刷していない対象 (Targets のビット)</summary>
        protected int targetflags;

        /// <summary>印刷している描画クラスの番号</summary>
        protected int drawClassIndex;

        /// <summary>
        /// Holds DrawClass objects; the list is untyped, so any other item added makes the casting
        /// foreach loops below throw InvalidCastException.
        /// </summary>
        private readonly ArrayList _DrawClassList = new ArrayList();
        /// <summary>
        /// Keys run 0, 1, 2 in the order sheets are drawn, because each key is the Count before the
        /// Add; the dictionary is cleared at each OnBeginPrint.
        /// </summary>
        private readonly Dictionary<int, DrawMyNumberCls> _DrawMyNumberDictionary = new Dictionary<int, DrawMyNumberCls>();

        #endregion

        #region コンストラクタ

        public HandDocument()
        {
            // By default every page from 1 is printed; EndPageNo at int.MaxValue means there is no
            // upper limit.
            this.PrintMode = PrintMode.Preview;
            this.StartPageNo = 1;
            this.EndPageNo = int.MaxValue;
        }

        #endregion

        #region プロパティ

        /// <summary>描画クラス (DrawClass) の並び</summary>
        public ArrayList DrawClassList
        {
            get { return this._DrawClassList; }
        }

        /// <summary>印刷の形態</summary>
        public PrintMode PrintMode { get; set; }

        /// <summary>印刷中の画面 (なければ null)</summary>
        public PrintingDialog PrintingDlg { get; set; }

        /// <summary>印刷した1枚ごとの記録 (印刷の順の番号 → 記録)</summary>
        public Dictionary<int, DrawMyNumberCls> DrawMyNumberDictionary
        {
            get { return this._DrawMyNumberDictionary; }
        }

        /// <summary>印刷しているページ (文書の中で 1 から)</summary>
        public int CurrentPageNo { get; set; }

        /// <summary>印刷する最初のページ</summary>
        public int StartPageNo { get; set; }

        /// <summary>印刷する最後のページ</summary>
        public int EndPageNo { get; set; }

        /// <summary>中止した</summary>
        public bool IsAbort { get; set; }

        /// <summary>テスト印字</summary>
        public bool IsTest { get; set; }

        /// <summary>プリンターの印刷できる範囲 (1/100 インチ)</summary>
        public RectangleF PrintableRect { get; set; }

        /// <summary>文書のページ数</summary>
        public int TotalPageNo
        {
            get
            {
                // Counts pages only of objects that IsPrintable accepts, the same test the print
                // loop uses to skip objects, so page numbers line up; for example, objects with 3,
                // 0 and 2 pages give 5.
                int pages = 0;
                foreach (DrawClass dc in this._DrawClassList)
                {
                    if (IsPrintable(dc))
                    {
                        pages += dc.MaxPageNo;
                    }
                }
                return pages;
            }
        }

        private DrawClass Current
        {
            // Throws if drawClassIndex is past the end, which is why callers check the count
            // first.
            get { return (DrawClass)this._DrawClassList[this.drawClassIndex]; }
        }

        #endregion

        #region 印刷

        protected override void OnBeginPrint(PrintEventArgs e)
        {
            base.OnBeginPrint(e);
            // 印刷の始まりではまだ PrintAction が決まっていない環境 (Mono) があるので、PrintController から決めます
            PrintAction action = this.PrintController != null && this.PrintController.IsPreview ? PrintAction.PrintToPreview
                : this.PrinterSettings.PrintToFile ? PrintAction.PrintToFile : PrintAction.PrintToPrinter;
            // Each object gets its page counter reset, plus the same print action and test flag,
            // before any page is drawn.
            foreach (DrawClass dc in this._DrawClassList)
            {
                dc.ResetPage();
                dc.PrintAction = action;
                dc.IsTest = this.IsTest;
            }
            this._DrawMyNumberDictionary.Clear();
            this.IsAbort = false;
            this.CurrentPageNo = 1;
            this.drawClassIndex = 0;
            // Skips objects with no pages or no target in common; if none remain, the whole job is
            // cancelled.
            while (this.drawClassIndex < this._DrawClassList.Count && !IsPrintable(this.Current))
            {
                this.drawClassIndex++;
            }
            if (this.drawClassIndex >= this._DrawClassList.Count)
            {
                // 印刷するページがない
                e.Cancel = true;
                return;
            }
            // Only bits that are both requested and allowed are queued for the first page;
            // OnPrintPage clears them one at a time.
            this.targetflags = this.Current.TargetFlags & this.Current.Target.Target;
            if (action != PrintAction.PrintToPreview && (this.Current.Layout.Landscape || this.PrintMode == PrintMode.Isanbu))
            {
                // Mono のプリンターは文書全体を既定のページ設定の用紙で印刷し、横向き (Landscape) は CUPS にページを回させるので、
                // 横向きの帳票は幅と高さを入れ替えた用紙で伝えます
                PaperSize paper = this.DefaultPageSettings.PaperSize;
                // Width becomes the longer side; for example, A4 at 827 by 1169 hundredths of an
                // inch becomes 1169 by 827. This is decided only from the first printable object,
                // because DefaultPageSettings covers the whole document.
                this.DefaultPageSettings.PaperSize = new PaperSize(paper.PaperName, Math.Max(paper.Width, paper.Height), Math.Min(paper.Width, paper.Height));
                this.DefaultPageSettings.Landscape = false;
            }
            // When StartPageNo is above 1, MoveNextPage walks through the earlier pages without
            // drawing them; if it runs out of pages, nothing is printed.
            if (this.StartPageNo > 1 && !this.MoveNextPage())
            {
                e.Cancel = true;
            }
        }

        protected override void OnQueryPageSettings(QueryPageSettingsEventArgs e)
        {
            base.OnQueryPageSettings(e);
            // Past the end there is no layout to read, so the settings are left as they were
            // passed in.
            if (this.drawClassIndex >= this._DrawClassList.Count)
            {
                return;
            }
            Layout layout = this.Current.Layout;
            bool landscape = layout.Landscape || this.PrintMode == PrintMode.Isanbu;
            // Mono のプレビュー (PreviewPrintController) はページの画像を用紙の幅と高さだけで作り、横向き (Landscape) を見ないので、
            // プレビューでは横向きのページを幅と高さを入れ替えた用紙で伝えます
            bool turn = landscape && this.PrintController != null && this.PrintController.IsPreview;
            e.PageSettings.Landscape = landscape && !turn;
            // Swaps the sides when exactly one of layout.Landscape and turn is true. PaperSize
            // already returns landscape sides, so a landscape print gets portrait sides plus the
            // Landscape flag, while a landscape preview keeps landscape sides with the flag off.
            SizeF mm = layout.Landscape != turn ? new SizeF(layout.PaperSize.Height, layout.PaperSize.Width) : layout.PaperSize;
            // Converts mm to hundredths of an inch (one hundredth is 0.254 mm), so 210 by 297 mm
            // gives 827 by 1169.
            int width = (int)Math.Round(mm.Width / 0.254f);
            int height = (int)Math.Round(mm.Height / 0.254f);
            foreach (PaperSize size in e.PageSettings.PrinterSettings.PaperSizes)
            {
                // Prefers a size the printer lists, allowing 2 hundredths of slack for rounding;
                // only when none matches is a custom size made, named after the layout's paper.
                if (Math.Abs(size.Width - width) <= 2 && Math.Abs(size.Height - height) <= 2)
                {
                    e.PageSettings.PaperSize = size;
                    return;
                }
            }
            e.PageSettings.PaperSize = new PaperSize(layout.PaperName, width, height);
        }

        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            base.OnPrintPage(e);
            // This point is reached only after a user abort or when no object is left; Cancel is
            // set only for the abort.
            if (this.IsAbort || this.drawClassIndex >= this._DrawClassList.Count)
            {
                e.Cancel = this.IsAbort;
                e.HasMorePages = false;
                return;
            }

            DrawClass dc = this.Current;
            if (this.PrintingDlg != null)
            {
                this.PrintingDlg.Caption = dc.DocumentName;
            }
            // From here on, drawing code works in millimetres.
            e.Graphics.PageUnit = GraphicsUnit.Millimeter;
            // プリンターの原点は印刷できる範囲の左上なので、用紙の左上に合わせます
            dc.Origin = this.PrintController != null && !this.PrintController.IsPreview
                ? new PointF(-e.PageSettings.HardMarginX * 0.254f, -e.PageSettings.HardMarginY * 0.254f)
                : PointF.Empty;
            // Pending bits are checked in the order Enum.GetValues returns them, and only the
            // first one found is handled, so each call produces at most one sheet.
            foreach (int v in Enum.GetValues(typeof(Targets)))
            {
                if ((this.targetflags & v) != 0)
                {
                    if ((dc.Target.Target & v) != 0)
                    {
                        // Colour is used only for the blank-paper target of a colour form;
                        // IsMyNumberWrite is cleared so that Draw alone sets the value logged for
                        // this sheet.
                        dc.IsColor = dc.IsColorForm && v == (int)Targets.白紙;
                        dc.IsMyNumberWrite = false;
                        dc.Draw(e.Graphics, v);
                        this._DrawMyNumberDictionary.Add(this._DrawMyNumberDictionary.Count, new DrawMyNumberCls(dc.ID, dc.DocumentNameForLog, dc.PrintAction, dc.IsMyNumberWrite));
                    }
                    // The bit is cleared whether or not it was drawn, so each call uses up exactly
                    // one pending target.
                    this.targetflags &= ~v;
                    break;
                }
            }

            if (this.PrintingDlg != null)
            {
                // DoEvents lets the printing dialog process a cancel click between sheets.
                Application.DoEvents();
                if (this.PrintingDlg.IsCancel)
                {
                    this.IsAbort = true;
                }
            }
            if (this.IsAbort)
            {
                e.HasMorePages = false;
                return;
            }
            // If targets for this page are still queued, another sheet of the same page follows,
            // without advancing CurrentPageNo or the progress.
            if ((this.targetflags & dc.Target.Target) != 0)
            {
                // 同じページの次の対象
                e.HasMorePages = true;
                return;
            }
            if (this.PrintingDlg != null)
            {
                // Progress moves once per page, not once per sheet.
                this.PrintingDlg.Value += 1;
            }
            e.HasMorePages = this.MoveNextPage();
        }

        /// <summary>
        /// 次に印刷するページへ進みます (StartPageNo より前のページは飛ばします)。もうなければ false。
        /// </summary>
        private bool MoveNextPage()
        {
            // Each turn advances one page. When the current object returns false from OnMorePage,
            // the loop moves to the next printable object and resets it. Turns repeat until the
            // page reaches StartPageNo.
            while (true)
            {
                if (!this.Current.OnMorePage())
                {
                    do
                    {
                        this.drawClassIndex++;
                    }
                    while (this.drawClassIndex < this._DrawClassList.Count && !IsPrintable(this.Current));
                    if (this.drawClassIndex >= this._DrawClassList.Count)
                    {
                        return false;
                    }
                    this.Current.ResetPage();
                }
                // For example, with StartPageNo 3 from page 1, the first turn reaches page 2 and
                // loops, and the second returns true at page 3; with EndPageNo 2, the turn that
                // reaches page 3 returns false instead.
                this.CurrentPageNo++;
                if (this.CurrentPageNo > this.EndPageNo)
                {
                    return false;
                }
                this.targetflags = this.Current.TargetFlags & this.Current.Target.Target;
                if (this.CurrentPageNo >= this.StartPageNo)
                {
                    return true;
                }
            }
        }

        private static bool IsPrintable(DrawClass dc_)
        {
            // An object counts only if it has pages and at least one requested target is also in
            // Target.Target.
            return dc_.MaxPageNo > 0 && (dc_.TargetFlags & dc_.Target.Target) != 0;
        }

        #endregion
    }
}
