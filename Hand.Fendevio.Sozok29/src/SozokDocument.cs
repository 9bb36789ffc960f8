/*
 * Replaces the base page printing when IsMyNumberPrintHantei is true, otherwise deferring to
 * HandDocument. Each OnPrintPage call clears the first set bit of targetflags in Enum.GetValues
 * order, and draws that layer only if the current draw class's Target includes it. Each drawn
 * layer is logged in DrawMyNumberDictionary under a running key. The call then picks what follows:
 * remaining layers, another copy of the same page, more pages from the draw class, the next draw
 * class, or the end. The finally block advances the progress dialog and CurrentPageNo and reloads
 * targetflags, stopping once CurrentPageNo passes EndPageNo.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Drawing;
using Hand.Fendevio.Lambda.DB;
using Hand.Fendevio.Lambda.Print;


namespace Hand.Fendevio.Sozok29
{
    public class SozokDocument : HandDocument
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Chooses this printing path; false hands every page to the base implementation.
        /// </summary>
        public bool IsMyNumberPrintHantei { get; set; }
        /// <summary>
        /// Copies per page; values of 0 or 1 both print one copy, since repeating needs IsCopies
        /// greater than 1.
        /// </summary>
        public int IsCopies { get; set; }
        /// <summary>
        /// Zero-based count of copies already printed of the current page; reset whenever printing
        /// moves to another page.
        /// </summary>
        private int IsCopiesCount { get; set; }
        /// <summary>
        /// Key for DrawMyNumberDictionary, incremented after each drawn layer so keys follow
        /// drawing order.
        /// </summary>
        private int IsRepertCount { get; set; }
        /// <summary>
        /// Indexes DrawClassList with drawClassIndex, so it throws once the index reaches Count.
        /// </summary>
        private DrawClass CurrentDrawClass
        {
            get
            {
                return (DrawClass)DrawClassList[drawClassIndex];
            }
        }
        public SozokDocument()
            : base()
        {
            InitializeComponent();
        }

        #region override メソッド
        protected override void OnPrintPage(System.Drawing.Printing.PrintPageEventArgs e)
        {
            // Marks a call that ends by repeating the same page, which changes how the finally
            // block reloads targetflags and counts progress.
            bool reperat_ = false;
            if (IsMyNumberPrintHantei == true)
            {
                try
                {
                    if (this.PrintingDlg != null)
                    {
                        this.PrintingDlg.Caption = CurrentDrawClass.DocumentName;
                    }
                    e.Graphics.PageUnit = GraphicsUnit.Millimeter;
                    foreach (int v in Enum.GetValues(typeof(Targets)))
                    {
                        if ((targetflags & v) != 0)
                        {
                            if ((CurrentDrawClass.Target.Target & v) != 0)
                            {
                                // Colour applies only to the target value 1 and only on a colour
                                // form.
                                CurrentDrawClass.IsColor = CurrentDrawClass.IsColorForm && (v.Equals(1));
                                // Reset before Draw and read after it, so the log entry records
                                // whether this draw wrote the number.
                                CurrentDrawClass.IsMyNumberWrite = false;
                                CurrentDrawClass.RepeatCount = this.IsCopiesCount;
                                CurrentDrawClass.Draw(e.Graphics, v);
                                this.DrawMyNumberDictionary.Add(this.IsRepertCount, new HandDocument.DrawMyNumberCls(this.CurrentDrawClass.ID, this.CurrentDrawClass.DocumentNameForLog, this.CurrentDrawClass.PrintAction, this.CurrentDrawClass.IsMyNumberWrite));
                                this.IsRepertCount += 1;
                                // Lets the progress dialog process input so its IsCancel can be
                                // set mid-job.
                                Application.DoEvents();
                                if (PrintingDlg != null && PrintingDlg.IsCancel)
                                    IsAbort = true;
                            }
                            // The bit is cleared even when the draw class lacks that target, and
                            // the break limits each call to one layer.
                            targetflags &= ~v;
                            break;
                        }
                    }
                    if (!targetflags.Equals(0))
                    {
                        e.HasMorePages = true;
                    }
                    else if (IsCopies - 1 > this.IsCopiesCount && IsCopies > 1)
                    {
                        reperat_ = true;
                        e.HasMorePages = true;
                        this.IsCopiesCount += 1;
                    }
                    else if (CurrentDrawClass.OnMorePage() == true)
                    {
                        this.IsCopiesCount = 0;
                        e.HasMorePages = true;
                    }
                    else if ((drawClassIndex = (drawClassIndex + 1)) < DrawClassList.Count)
                    {
                        this.IsCopiesCount = 0;
                        e.HasMorePages = true;
                    }
                    else
                    {
                        this.IsCopiesCount = 0;
                        e.HasMorePages = false;
                    }
                }
                catch
                {
                }
                finally
                {
                    // Runs even after a swallowed exception, but only once every layer of the page
                    // is done.
                    if (targetflags.Equals(0))
                    {
                        // Progress rises once per page, not once per extra copy.
                        if (this.PrintingDlg != null && !reperat_)
                        {
                            this.PrintingDlg.Value += 1;
                        }
                        if (e.HasMorePages)
                        {
                            // Searches for the next page that has a layer to print. Pages whose
                            // draw class shares no bit with its Target move on to the next draw
                            // class, and the loop ends when the classes or EndPageNo run out.
                            do
                            {
                                if (reperat_)
                                {
                                    // A repeated copy restarts with every target of the same
                                    // page.
                                    targetflags = CurrentDrawClass.TargetFlags;//枚数以上の時はStart
                                }
                                else
                                {
                                    // A page number beyond EndPageNo ends the job even if draw
                                    // classes remain.
                                    this.CurrentPageNo += 1;
                                    if (this.CurrentPageNo > this.EndPageNo)
                                    {
                                        this.IsCopiesCount = 0;
                                        e.HasMorePages = false;
                                        break;
                                    }
                                    else if ((CurrentDrawClass.TargetFlags & CurrentDrawClass.Target.Target) != 0)
                                    {
                                        targetflags = CurrentDrawClass.TargetFlags;
                                    }
                                    else if ((drawClassIndex = (drawClassIndex + 1)) >= DrawClassList.Count)
                                    {
                                        this.IsCopiesCount = 0;
                                        e.HasMorePages = false;
                                    }
                                }
                            }
                            while (e.HasMorePages && targetflags == 0);
                        }
                    }
                }
            }
            else
            {
                base.OnPrintPage(e);
            }
        }
        #endregion 

        #region Dispose メソッド
        /// <summary>
        /// 使用されているすべてのリソースをクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region コンポーネント デザイナで生成されたコード
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion

    }
}
