/*
 * Prints forms from calculated or hand-filled data into a preview and checks, page by page, which
 * texts each field received. Each test instance gets its own temporary configuration folder,
 * created in the constructor and deleted in Dispose. Print loads a print class by name through
 * reflection, lets it choose its items, then passes it to Preview, which runs a HandDocument with
 * RecordingController and returns the recorded pages. Plain and AddRow make data with no
 * calculation for the detail sheets, while the form tests reuse CalculationTests.JobCase.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.Sozok29;
using Hand.Fendevio.Sozok29.Print;
using Xunit;

namespace Sozok29.Tests
{
    /// <summary>
    /// 帳票の印刷: 印刷クラスが選んだデータを、プレビューと同じ文書 (HandDocument + PreviewPrintController) でページにして、
    /// 1枚ごとに描いた項目の文字 (描画クラスが最後に描いたページについて持つ DrawnFields) を読み返します。
    /// プレビューにもプリンターが要ります (.ci/run が用意する PDF プリンター)。
    /// </summary>
    public class PrintTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance, and xUnit makes a new instance for each test, so no two tests
        /// share a configuration folder.
        /// </summary>
        private readonly string _Folder = Path.Combine(Path.GetTempPath(), "Sozok29Print_" + Guid.NewGuid().ToString("N"));

        public PrintTests()
        {
            Directory.CreateDirectory(this._Folder);
            // Static setting: from here on every configuration read or written in this test goes
            // to the temporary folder.
            ConfigManager.ConfigFolder = this._Folder;
        }

        public void Dispose()
        {
            // An IOException while deleting, such as a file still open, is ignored so that cleanup
            // cannot fail a test that passed.
            try { Directory.Delete(this._Folder, true); } catch (IOException) { }
        }

        #region 印刷して読み返す

        /// <summary>
        /// 印刷した1枚: 帳票 ID と、描いた項目の文字 (項目名ごとに描いた順)
        /// </summary>
        internal sealed class Page
        {
            public string ID;
            public readonly Dictionary<string, List<string>> Texts = new Dictionary<string, List<string>>();

            public List<string> this[string fieldName_]
            {
                get
                {
                    List<string> texts;
                    // A field never drawn gives a new empty list that is not stored, so
                    // Assert.Empty works and adding to it changes nothing.
                    return this.Texts.TryGetValue(fieldName_, out texts) ? texts : new List<string>();
                }
            }
        }

        /// <summary>
        /// プレビューの PrintController。1枚描き終えるたびに、文書が記録した最後の1枚の帳票 ID (DrawMyNumberDictionary) の
        /// 描画クラスが描いた項目を写します (ここで印刷する帳票では、1つの文書の中で帳票 ID は描画クラスごとに違います)。
        /// </summary>
        private sealed class RecordingController : PreviewPrintController
        {
            public readonly List<Page> Pages = new List<Page>();

            /// <summary>
            /// Runs once per page; the draw class's DrawnFields only describe the latest page, so
            /// they must be copied here before the next page is drawn.
            /// </summary>
            public override void OnEndPage(PrintDocument document, PrintPageEventArgs e)
            {
                // Base first, so the page's preview image is complete before the page is recorded.
                base.OnEndPage(document, e);
                HandDocument doc = (HandDocument)document;
                // The last entry of DrawMyNumberDictionary is the form ID of the page just drawn.
                Page page = new Page { ID = doc.DrawMyNumberDictionary[doc.DrawMyNumberDictionary.Count - 1].ID };
                // First throws InvalidOperationException if no draw class has that ID.
                DrawClass dc = doc.DrawClassList.Cast<DrawClass>().First(d => d.ID == page.ID);
                foreach (OutRecClass outrec in dc.DrawnFields)
                {
                    string name = outrec.FieldName.ToString();
                    if (!page.Texts.ContainsKey(name))
                    {
                        page.Texts.Add(name, new List<string>());
                    }
                    // Only the first string of each drawn field is kept; names repeat per row, so
                    // texts build up in drawing order.
                    page.Texts[name].Add(outrec.Text[0]);
                }
                this.Pages.Add(page);
            }
        }

        /// <summary>
        /// 印刷クラスを帳票 ID で作ります (PrintSozoku.Load と同じ new)。
        /// </summary>
        internal static SozokuPrintClass Load(string className_, string id_, DataManager dm_)
        {
            // Passing true makes GetType throw instead of returning null when the class name is
            // wrong.
            Type type = typeof(FormMain).Assembly.GetType("Hand.Fendevio.Sozok29." + className_, true);
            // NonPublic lets the constructor (id, data) be non-public.
            return (SozokuPrintClass)Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, new object[] { id_, dm_ }, null);
        }

        /// <summary>
        /// PrintSozoku.Preview と同じく、描画クラスを HandDocument に並べてプレビューに印刷します。プレビューの枚数も返します。
        /// </summary>
        internal static List<Page> Preview(SozokuPrintClass printClass_, out int images_)
        {
            // The document is disposed after printing, but the recorded pages and image count stay
            // with the controller.
            using (HandDocument doc = new HandDocument { PrintMode = PrintMode.Preview, DocumentName = printClass_.DocumentName })
            {
                doc.DrawClassList.AddRange(printClass_.DrawClasses);
                RecordingController controller = new RecordingController();
                doc.PrintController = controller;
                doc.Print();
                // Number of images the preview made, compared with the recorded pages by the
                // caller.
                images_ = controller.GetPreviewPageInfo().Length;
                return controller.Pages;
            }
        }

        private static List<Page> Print(string className_, string id_, DataManager dm_)
        {
            SozokuPrintClass printClass = Load(className_, id_, dm_);
            // The print class picks its data before its draw classes are put into the document.
            printClass.SetSelectedItems();
            int images;
            List<Page> pages = Preview(printClass, out images);
            // Each preview image must match exactly one recorded page, so no page was drawn
            // without being recorded.
            Assert.Equal(pages.Count, images);
            return pages;
        }

        /// <summary>
        /// 計算をつながない空のデータ (評価明細書の表だけを入れる)
        /// </summary>
        private static DataManager Plain()
        {
            // No calculation delegates and no DBChangeEventEntry, so added rows stay exactly as
            // given.
            DataManager D = new DataManager();
            D.DataSet = new DB();
            return D;
        }

        /// <summary>
        /// columnValues_ is pairs of column name and value; VIEWIDX and C1 both get no_. An odd
        /// count throws at the missing value.
        /// </summary>
        private static void AddRow(DataManager D, string table_, int no_, params object[] columnValues_)
        {
            DataRow row = D.T.Tables[table_].NewRow();
            row["VIEWIDX"] = no_;
            row["C1"] = no_;
            for (int i = 0; i < columnValues_.Length; i += 2)
            {
                row[(string)columnValues_[i]] = columnValues_[i + 1];
            }
            D.T.Tables[table_].Rows.Add(row);
        }

        #endregion

        /// <summary>
        /// 計算した申告 (CalculationTests.JobCase) の第1表: 1枚目 (S01000) は最初の相続人 (妻)、2枚目は続き (S01001) に
        /// 2人。氏名と課税価格 (千円未満切捨て) が各人の欄に、課税価格の合計が合計欄に印字されます。
        /// </summary>
        [Fact]
        public void 第1表は相続人ごとの欄に氏名と課税価格が印字される()
        {
            List<Page> pages = Print("PrintS01000", "S01000", CalculationTests.JobCase());

            // The first page holds one heir and the continuation the other two.
            Assert.Equal(new[] { "S01000", "S01001" }, pages.Select(p => p.ID));
            Assert.Equal(new[] { "相続　花子" }, pages[0]["KSOZK1_D_2_C11"]);
            Assert.Equal(new[] { "50,005,000" }, pages[0]["S01000_D_1_C106"]);
            // The total is printed only on the first page.
            Assert.Equal(new[] { "100,010,000" }, pages[0]["S01000_T_1_1_6"]);
            Assert.Equal(new[] { "相続　一郎", "相続　太郎" }, pages[1]["KSOZK1_D_2_C11"]);
            Assert.Equal(new[] { "30,003,000", "20,002,000" }, pages[1]["S01000_D_1_C106"]);
        }

        /// <summary>
        /// 預貯金の評価明細書は 1ページ 12 行: 入力のある 14 行は 2 ページに分かれ、後ろの入力のない行 (番号だけの 2 行) は除かれます。
        /// </summary>
        [Fact]
        public void 明細は1ページの行数で分かれ後ろの空の行は印刷されない()
        {
            DataManager D = Plain();
            for (int i = 1; i <= 16; i++)
            {
                // Rows 1 to 14 get 1,000 to 14,000; rows 15 and 16 get 0 and count as empty.
                AddRow(D, "HYOKIN1", i, "C10", i <= 14 ? 1000m * i : 0m);
            }

            List<Page> pages = Print("PrintHYOKIN", "HYOKIN", D);

            // 14 filled rows at 12 per page need 2 pages; the empty rows add none.
            Assert.Equal(2, pages.Count);
            Assert.Equal(12, pages[0]["HYOKIN_D_1_C10"].Count);
            // Amounts print with thousands separators.
            Assert.Equal(new[] { "13,000", "14,000" }, pages[1]["HYOKIN_D_1_C10"]);
        }

        /// <summary>
        /// 上場株式の評価明細書: 価格の後ろの「円」(PRINT_C17) は、価格 (C17) が 0 の行では印字しない条件です。
        /// </summary>
        [Fact]
        public void 条件に合わない行では項目が印字されない()
        {
            DataManager D = Plain();
            AddRow(D, "HZYOZY1", 1, "C17", 1500m, "C19", 1400m);
            // C17 is 0 here, so neither its price nor its "円" prints; C19 is 800, so its "円" does.
            AddRow(D, "HZYOZY1", 2, "C17", 0m, "C19", 800m);

            Page page = Print("PrintHZYOZY", "HZYOZY", D).Single();

            Assert.Equal(new[] { "1,500" }, page["HZYOZY_D_1_C17"]);
            Assert.Equal(new[] { "円" }, page["PRINT_C17"]);
            Assert.Equal(new[] { "円", "円" }, page["PRINT_C19"]);
        }

        /// <summary>
        /// 第2表の課税遺産総額 (2) は 0 なら印字しない項目で、第2表はそれを 課税価格の合計 (2) が 0 でないときだけ 0 と印字します。
        /// </summary>
        [Fact]
        public void 金額が0の項目は印刷クラスが認めるときだけ印字される()
        {
            DataManager D = CalculationTests.JobCase();
            // 0 after the calculation, which is why the first print leaves (2) blank.
            Assert.Equal(0m, D["S02000_T_1_1_2"].C);

            Page page = Print("PrintS02000", "S02000", D).Single();
            Assert.Equal(new[] { "52,010,000" }, page["S02000_T_1_3_1"]);
            Assert.Empty(page["S02000_T_1_3_2"]);

            // Without events, the value set next is not recalculated away before printing.
            D.InvokeEvent = false;
            // Any nonzero amount here lets the form print the 0.
            D["S02000_T_1_1_2"].C = 1000m;
            page = Print("PrintS02000", "S02000", D).Single();
            Assert.Equal(new[] { "0" }, page["S02000_T_1_3_2"]);
        }

        /// <summary>
        /// 第1表の個人番号は、番号の ID (KSOZK11.C100) から暗号化データの番号を引き、印字設定が「印字する」なら番号を、
        /// そうでなければ番号の桁数の「＊」を印字します。
        /// </summary>
        [Fact]
        public void 個人番号は印字しない設定では伏せ字になる()
        {
            DataManager D = CalculationTests.JobCase();
            // Events off, so setting the ID and adding the number row trigger no calculation.
            D.InvokeEvent = false;
            CalculateCommon.IsKSOZK11Row(D, CalculationTests.妻).C100 = "ID-HANAKO";
            // The encrypted data maps mynumber_id to mynumber; the row added here links the ID to
            // a 12-digit number.
            DataTable numbers = D.CipherD.T.Tables["NUMBER1"];
            DataRow number = numbers.NewRow();
            number["mynumber_id"] = "ID-HANAKO";
            number["mynumber"] = "123456789012";
            numbers.Rows.Add(number);

            ConfigManager.GetInstance().Setting.SozokSetting.IsS01000_T_P_2_1 = false;
            // Twelve digits give twelve full-width asterisks.
            Assert.Equal(new[] { "＊＊＊＊＊＊＊＊＊＊＊＊" }, Print("PrintS01000", "S01000", D)[0]["KSOZK1_D_2_C100"]);

            ConfigManager.GetInstance().Setting.SozokSetting.IsS01000_T_P_2_1 = true;
            Assert.Equal(new[] { "123456789012" }, Print("PrintS01000", "S01000", D)[0]["KSOZK1_D_2_C100"]);
        }

        /// <summary>
        /// 個人番号を確かめる印刷 (SozokDocument、白紙印刷の部数) では1部ずつ描きます。第1表を「印字のみ」(白紙印刷の画面が
        /// S01000 に付ける対象 4) で2部にすると、2部目も様式を描かずに1部目と同じ絵になります。
        /// </summary>
        [Fact]
        public void 個人番号を確かめる印刷の2部目は1部目と同じ印字対象で描く()
        {
            SozokuPrintClass printClass = Load("PrintS01000", "S01000", CalculationTests.JobCase());
            printClass.SetSelectedItems();
            // Two copies with the personal number check makes four images from the two pages of
            // the first table.
            using (SozokDocument doc = new SozokDocument { PrintMode = PrintMode.Preview, IsMyNumberPrintHantei = true, IsCopies = 2 })
            {
                foreach (DrawClass dc in printClass.DrawClasses)
                {
                    // Every draw class gets the print-only target before being added to the
                    // document.
                    dc.TargetFlags = (int)Targets.印字のみ;
                    doc.DrawClassList.Add(dc);
                }
                PreviewPrintController controller = new PreviewPrintController();
                doc.PrintController = controller;
                doc.Print();
                // Each preview image is PNG-encoded to Base64 so the bitmaps compare as strings.
                List<string> images = controller.GetPreviewPageInfo().Select(page =>
                {
                    using (MemoryStream stream = new MemoryStream())
                    {
                        page.Image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                        return Convert.ToBase64String(stream.ToArray());
                    }
                }).ToList();
                Assert.Equal(4, images.Count);
                // Copies of a page come out next to each other, so images 0 and 1 are the first
                // page and 2 and 3 the second.
                Assert.Equal(images[0], images[1]);
                Assert.Equal(images[2], images[3]);
            }
        }

        /// <summary>
        /// 第8の2表の持分 (分子 C111／分母 C112) の「／」は実体のない項目で、持分のある行にだけ印字されます (1ページ 7 行)。
        /// </summary>
        [Fact]
        public void 第8の2表の持分の斜線は持分のある行だけに印字される()
        {
            DataManager D = Plain();
            AddRow(D, "S082001", 1, "C10", 1, "C11", 2);
            // Both rows have a share, 1/3 and 2/3.
            AddRow(D, "S082002", 1, "C5", 1, "C102", 2, "C111", 1m, "C112", 3m);
            AddRow(D, "S082002", 2, "C5", 2, "C102", 3, "C111", 2m, "C112", 3m);
            // AddRow gave the second row C1 = 2; it is set back to 1, the value of the one S082001
            // row.
            D.T.Tables["S082002"].Rows[1]["C1"] = 1;

            Page page = Print("PrintS08200", "S08200", D).Single();

            // One slash per row with a share, and both rows fit on one 7-row page.
            Assert.Equal(2, page["S08200_D_2_C111"].Count(t => t == "／"));
        }
}
}
