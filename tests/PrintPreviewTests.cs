/*
 * Each instance redirects configuration to a temporary folder that is deleted on dispose. The
 * helpers build a preview document the way PrintSozoku.Preview does and show the dialog
 * modelessly. They pump the message loop until the preview is generated or a bounded wait ends,
 * and press toolbar items by their text. Printing goes through PrintKobetsuDialog to the CUPS
 * printer "PDF"; the page count comes from the one new file that appears in the cups-pdf output
 * folder. The tests cover page navigation, printing the current page or all pages, how the
 * agreement rows fill its fields, the saved heading side and the two-page operation-log list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Hand.Fendevio.FendevioLog;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.Sozok29;
using Hand.Fendevio.Sozok29.Print;
using Xunit;
using PrintPreviewDialog = Hand.Fendevio.Sozok29.PrintPreviewDialog;

namespace Sozok29.Tests
{
    /// <summary>
    /// 印刷プレビューの画面 (PrintSozoku.Preview と同じに組み立てる)、そこからの印刷 (PrintKobetsuDialog)、遺産分割協議書の印刷 (Xvfb の上)。
    /// 印刷は CUPS の PDF プリンター "PDF" に出し、cups-pdf の出力先 (/etc/cups/cups-pdf.conf の Out、${HOME}/PDF) にできた PDF のページ数を見ます。
    /// </summary>
    public class PrintPreviewTests : IDisposable
    {
        /// <summary>
        /// If HOME is unset, the empty string makes this the relative path "PDF".
        /// </summary>
        private static readonly string PdfFolder = Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? string.Empty, "PDF");
        private readonly string _Folder = Path.Combine(Path.GetTempPath(), "Sozok29Preview_" + Guid.NewGuid().ToString("N"));

        public PrintPreviewTests()
        {
            Directory.CreateDirectory(this._Folder);
            ConfigManager.ConfigFolder = this._Folder;
        }

        public void Dispose()
        {
            try { Directory.Delete(this._Folder, true); } catch (IOException) { }
        }

        #region 操作

        private static SozokuPrintClass Load(string id_, DataManager dm_)
        {
            // The type is resolved by name with throwOnError set, so a missing type fails the test
            // at once instead of returning null.
            Type type = typeof(FormMain).Assembly.GetType("Hand.Fendevio.Sozok29.PrintSozoku", true);
            // Load is static, so it is invoked with a null target, and the overload is chosen by
            // its (string, DataManager) signature.
            return (SozokuPrintClass)type.GetMethod("Load", new[] { typeof(string), typeof(DataManager) }).Invoke(null, new object[] { id_, dm_ });
        }

        /// <summary>
        /// PrintSozoku.Preview と同じく文書を作って、印刷プレビューの画面に渡して (モードレスで) 出します。
        /// </summary>
        private static PrintPreviewDialog ShowPreview(string id_, DataManager dm_, int defPageNo_)
        {
            SozokuPrintClass printClass = Load(id_, dm_);
            printClass.PrintBy = PrintByFormType.印刷プレビュー;
            // The selected items must be set before DrawClasses is read, because the document is
            // filled from it on the next lines.
            printClass.SetSelectedItems();
            HandDocument document = new HandDocument { PrintMode = PrintMode.Preview, DocumentName = printClass.DocumentName };
            document.DrawClassList.AddRange(printClass.DrawClasses);
            PrintPreviewDialog dialog = new PrintPreviewDialog(id_);
            dialog.ID = id_;
            dialog.Document = document;
            dialog.IsDataManager = dm_;
            dialog.MessageMan = new MessageManager();
            dialog.IsDefPageNo = defPageNo_;
            bool generated = false;
            // The handler is attached before Show, so a preview that is generated during Show is
            // not missed.
            dialog.PreviewControl.PreviewGenerated += delegate { generated = true; };
            dialog.Show();
            // The wait is bounded at 100 × 20 ms, about two seconds, and it does not fail on
            // timeout; the caller's assertions catch a preview that was never generated.
            DoEvents(() => generated);
            return dialog;
        }

        private static void DoEvents(Func<bool> until_)
        {
            // The condition is checked before each pump, so the loop returns at once if the
            // condition already holds.
            for (int i = 0; i < 100 && !until_(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        private static void Click(PrintPreviewDialog dialog_, string text_)
        {
            // First throws when no toolbar item has that text, which makes a renamed button fail
            // the test.
            dialog_.toolStrip1.Items.Cast<ToolStripItem>().First(i => i.Text == text_).PerformClick();
            Application.DoEvents();
        }

        /// <summary>
        /// 印刷の画面で PDF プリンターを選んで OK し、cups-pdf が書いた PDF のページ数を返します。
        /// </summary>
        private static int PrintToPdf(PrintKobetsuDialog dialog_, string range_)
        {
            // The existing files are listed before printing, so the new PDF can be found as the
            // difference between the two lists.
            string[] before = PdfFiles();
            dialog_.Show();
            Application.DoEvents();
            ((ComboBox)dialog_.Controls.Find("comboBoxPrinters", true)[0]).SelectedItem = "PDF";
            ((RadioButton)dialog_.Controls.Find(range_, true)[0]).Checked = true;
            ((Button)dialog_.Controls.Find("buttonOK", true)[0]).PerformClick();
            // The result is OK only if the dialog accepted the OK click, and this is checked
            // before waiting for the file.
            Assert.Equal(DialogResult.OK, dialog_.DialogResult);
            return NewPdfPages(before);
        }

        /// <summary>
        /// cups-pdf の出力先の PDF
        /// </summary>
        internal static string[] PdfFiles()
        {
            return Directory.Exists(PdfFolder) ? Directory.GetFiles(PdfFolder) : new string[0];
        }

        /// <summary>
        /// before_ の後に cups-pdf が書いた PDF (待ちます) のページ数
        /// </summary>
        internal static int NewPdfPages(string[] before)
        {
            string pdf = null;
            // The loop polls every 100 ms for up to 300 tries, about 30 seconds, and takes the
            // first file that was not in before.
            for (int i = 0; i < 300 && pdf == null; i++)
            {
                Thread.Sleep(100);
                pdf = Directory.Exists(PdfFolder) ? Directory.GetFiles(PdfFolder).Except(before).FirstOrDefault() : null;
            }
            Assert.NotNull(pdf);
            // The extra half second gives cups-pdf time to finish writing the file after it first
            // appears.
            Thread.Sleep(500);
            // The regex counts page objects; the negative lookahead excludes the "/Type /Pages"
            // tree node. For example, a two-page file has two "/Type /Page" entries and one "/Type
            // /Pages" entry, which gives 2.
            return Regex.Matches(File.ReadAllText(pdf), @"/Type\s*/Page(?!s)").Count;
        }

        /// <summary>
        /// 遺産分割協議書の 1 行ずつの文 (ISANBU1 の C1) を n_ 行入れます。
        /// </summary>
        private static DataManager Isanbu(int n_)
        {
            DataManager D = new DataManager();
            D.DataSet = new DB();
            for (int i = 1; i <= n_; i++)
            {
                // Rows are added through the table name, and VIEWIDX follows the input order
                // 1..n_.
                DataRow row = D.T.Tables["ISANBU1"].NewRow();
                row["VIEWIDX"] = i;
                row["C1"] = "第" + i + "行";
                D.T.Tables["ISANBU1"].Rows.Add(row);
            }
            return D;
        }

        #endregion

        /// <summary>
        /// 計算した申告の第1表 (2ページ) のプレビュー: 見出しは帳票名、指定のページ (2) を出し、ボタンでページをめくれます。
        /// </summary>
        [Fact]
        public void プレビューは文書のページを出してめくれる()
        {
            using (PrintPreviewDialog dialog = ShowPreview("S01000", CalculationTests.JobCase(), 2))
            {
                Assert.Equal("印刷プレビュー《相続税の申告書（第1表）》", dialog.Text);
                Assert.Equal(2, dialog.MaxPageNo);
                Assert.Equal(2, dialog.CurrentPageNo);
                // Pressing "<" on page 1 keeps the page at 1, so going back stops at the first
                // page.
                Click(dialog, "<");
                Assert.Equal(1, dialog.CurrentPageNo);
                Click(dialog, "<");
                Assert.Equal(1, dialog.CurrentPageNo);
                Click(dialog, ">|");
                Assert.Equal(2, dialog.CurrentPageNo);
            }
        }

        /// <summary>
        /// プレビューからの印刷: 表示中のページだけ、またはすべてのページが PDF プリンターに出ます。印刷の後もプレビューは全ページのまま。
        /// </summary>
        [Fact]
        public void 印刷の画面は選んだページをプリンターに印刷する()
        {
            using (PrintPreviewDialog preview = ShowPreview("S01000", CalculationTests.JobCase(), 2))
            {
                // Both print dialogs share the preview's document and start from its current page
                // (2), so "radioCurrent" prints one page and "radioAll" prints two.
                using (PrintKobetsuDialog dialog = new PrintKobetsuDialog { Document = preview.Document, CurrentPageNo = preview.CurrentPageNo, Printer = preview.Printer })
                {
                    Assert.Equal(1, PrintToPdf(dialog, "radioCurrent"));
                }
                using (PrintKobetsuDialog dialog = new PrintKobetsuDialog { Document = preview.Document, CurrentPageNo = preview.CurrentPageNo, Printer = preview.Printer })
                {
                    Assert.Equal(2, PrintToPdf(dialog, "radioAll"));
                }
                Assert.Equal(2, preview.MaxPageNo);
            }
        }

        /// <summary>
        /// 遺産分割協議書のプレビュー: 入れた 25 行は 1ページ目 (ISANBU) の 20 行の欄と 40 行の欄に順に入ります。
        /// </summary>
        [Fact]
        public void 遺産分割協議書の行は欄に順に印字される()
        {
            using (PrintPreviewDialog preview = ShowPreview("ISANBU", Isanbu(25), 1))
            {
                // The document holds ISANCL first, so the page filled with lines is at index 1.
                Assert.Equal(new[] { "ISANCL", "ISANBU" }, preview.Document.DrawClassList.Cast<DrawClass>().Select(d => d.ID));
                DrawClass page = (DrawClass)preview.Document.DrawClassList[1];
                Assert.Equal(Enumerable.Range(1, 20).Select(i => "第" + i + "行"), page.DrawnFields.Where(f => f.FieldName.ToString() == "ISANBU_D_1_C1").Select(f => f.Text[0]));
                Assert.Equal(Enumerable.Range(21, 5).Select(i => "第" + i + "行"), page.DrawnFields.Where(f => f.FieldName.ToString() == "ISANBU_D_2_C1").Select(f => f.Text[0]));
            }
        }

        /// <summary>
        /// メイン画面からの遺産分割協議書印刷: 見出しを右上にすると設定に残り、65 行の協議書 (表紙・1ページ目・続き1ページ) を印刷します。
        /// </summary>
        [Fact]
        public void 遺産分割協議書印刷は見出しの側を残して協議書を印刷する()
        {
            Type type = typeof(FormMain).Assembly.GetType("Hand.Fendevio.Sozok29.PrintIsanbuDialog", true);
            // The nonPublic argument set to true lets Activator use a constructor that is not
            // public.
            using (PrintKobetsuDialog dialog = (PrintKobetsuDialog)Activator.CreateInstance(type, true))
            {
                dialog.DataManager = Isanbu(65);
                dialog.Show();
                ((RadioButton)dialog.Controls.Find("radioTitleRight", true)[0]).Checked = true;
                Assert.Equal(3, PrintToPdf(dialog, "radioAll"));
                Assert.False(ConfigManager.GetInstance().Setting.SozokSetting.IsPrintIsanbuTitleLeft);
                Assert.Equal("ISANCR", ((DrawClass)dialog.Document.DrawClassList[0]).ID);
            }
        }
    
        /// <summary>
        /// 別のプログラムが渡すマイナンバー操作ログの1ページ (ログのライブラリの表 "Log") の一覧: 21 件は 1ページ 20 行で 2 ページになり、
        /// 2 ページ目の番号は 21 の1行だけです。
        /// </summary>
        [Fact]
        public void 操作ログの一覧はログのライブラリのページを印刷する()
        {
            // The logs are written under the instance folder, so Dispose removes them.
            string root = Path.Combine(this._Folder, "logs");
            DateTime day = new DateTime(2017, 4, 3);
            // Twenty-one tab-separated lines are written, one second apart, with names numbered 0
            // to 20.
            Hand.Fendevio.FendevioLog.Example.Program.WriteLogFile(Path.Combine(root, "user1", "PC01", "Sozok", "201704001.mlog"), "k1", day, day.AddSeconds(20), "value",
                Enumerable.Range(0, 21).Select(i => string.Join("\t", "8", day.AddSeconds(i).ToString("yyyy/MM/dd HH:mm:ss", FendevioLogCommon._CultureInfo), "4", "29", "\"相続人" + i + "\"")));
            FendevioMyNumberLogList logList = new FendevioMyNumberLogList(root, true);
            logList.Thread_ReadTargetUserMeisai("user1", "PC01", 4, day, day.AddDays(1), 3);
            // Only page 1 of the log list is read, and that page becomes the DataSet that
            // PrintSozoku prints.
            DataSet page = logList.ReadPageData(1);

            Type type = typeof(FormMain).Assembly.GetType("Hand.Fendevio.Sozok29.PrintSozoku", true);
            object printSozoku = Activator.CreateInstance(type, page, new MessageManager());
            DrawClass list = null;
            int pages = 0;
            // When the preview dialog appears, the handler waits until fields are drawn, records
            // the page count and closes the dialog, so the asserts below see the values it
            // captured.
            MainWindowFixture.WhenDialogShown("PrintPreviewDialog", delegate (Form preview)
            {
                PrintPreviewDialog dialog = (PrintPreviewDialog)preview;
                list = (DrawClass)dialog.Document.DrawClassList[0];
                DoEvents(() => list.DrawnFields.Count > 0);
                pages = dialog.MaxPageNo;
                preview.Close();
            });
            type.GetMethod("Preview", new[] { typeof(string) }).Invoke(printSozoku, new object[] { "LOGLST" });

            Assert.Equal(2, pages);
            // Index fields with empty text are skipped, so only the filled rows are counted.
            Assert.Equal(new[] { "21" }, list.DrawnFields.Where(f => f.FieldName.ToString() == "LOGLST_INDEX" && f.Text[0] != string.Empty).Select(f => f.Text[0]));
            // The names start at 0, so the 21st log line, the only row on page 2, holds 相続人20.
            Assert.Equal(new[] { "相続人20" }, list.DrawnFields.Where(f => f.FieldName.ToString() == "LOGLST_D_1_DETAIL1").Select(f => f.Text[0]));
        }
}
}
