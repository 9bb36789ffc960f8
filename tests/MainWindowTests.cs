/*
 * Runs end-to-end scenarios through the main window on top of MainWindowFixture. Each test opens
 * screens from toolbar tools or menus and enters data either through dialogs handled with
 * WhenDialogShown or by writing typed data rows directly. It then checks calculated items, text
 * shown on screens, recorded message IDs, preview contents and page counts of newly printed PDFs.
 * Private helpers find MDI children by name, add heirs via the select dialog, and fill heir, asset
 * and acquirer rows. The nested NeedCheckScreen lets a test switch IsNeedCheck on and off.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Hand.Fendevio;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Controls;
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.Sozok29;
using Infragistics.Win.UltraWinTabControl;
using Xunit;

// 画面の部品は1つのスレッドで順に動かします (計算クラスも共有なので、計算のテストとも並べて走らせません)
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Sozok29.Tests
{
    /// <summary>
    /// メイン画面 (FormMain、Program が作るのと同じ) から、メニューで画面を開き、入力し、計算・保存・読込みをします (Xvfb の上)。
    /// 設定とファイルは一時フォルダに置き、メッセージは画面を出さずに答えます (出た ID を覚えます)。
    /// </summary>
    public class MainWindowTests : MainWindowFixture
    {
        /// <summary>
        /// The full-width spaces are part of the text and must be kept exactly. EnterAsset stores
        /// this string as the asset's item name.
        /// </summary>
        private const string 宅地 = "宅　　　　地";
        /// <summary>
        /// Heir keys passed to CalculateCommon.IsKSOZK11Row as C2. The tests add three heirs in
        /// this order and then address them by these values.
        /// </summary>
        private const int 妻 = 2, 長男 = 3, 孫養子 = 4;

        public MainWindowTests()
            : base("Sozok29MainWindow_")
        {
        }

        #region 操作

        /// <summary>
        /// Disposed forms are skipped. The result is null when no live child has that name, which
        /// tests use to show that a screen did not open.
        /// </summary>
        private Form Child(string name_)
        {
            return this._Main.MdiChildren.FirstOrDefault(c => c.Name == name_ && !c.IsDisposed);
        }

        /// <summary>
        /// 相続人等の画面をメニューから開き、一覧のダイアログで相続人を新規で加え、最後の人を選んで OK します。
        /// </summary>
        private void AddHeirsFromMenu(params string[] names_)
        {
            // Queued first because PerformToolClick opens the modal select dialog and returns only
            // after it closes.
            WhenDialogShown("FormKSozokSelect", delegate (Form dialog)
            {
                foreach (string name in names_)
                {
                    dialog.Controls.Find("textName", true)[0].Text = name;
                    // Each name is typed into textName and added with buttonNew in turn, before
                    // the single OK.
                    Click(dialog, "buttonNew");
                }
                Click(dialog, "buttonOK");
            });
            this._Main.PerformToolClick("KSOZK1_KIHON");
        }

        /// <summary>
        /// 相続人等の画面の欄 (続柄 C26、配偶者 C27、法定相続分 C30/C31) を入れます (画面の入力と同じくデータの行に書きます)。
        /// </summary>
        private void EnterHeir(int c2_, string zokugara_, bool spouse_, int bunshi_, int bunbo_)
        {
            // Finds the heir row by its C2 key and assigns the columns one by one.
            DB.KSOZK11Row row = CalculateCommon.IsKSOZK11Row(this.D, c2_);
            row.C26 = zokugara_;
            // C27 holds 0 for the spouse and 1 for everyone else.
            row.C27 = spouse_ ? 0 : 1;
            // The statutory share is stored as numerator C30 over denominator C31, so 1 and 4
            // means one quarter.
            row.C30 = bunshi_;
            row.C31 = bunbo_;
            // A chained assignment sets all four columns to 1.
            row.C39 = row.C40 = row.C47 = row.C49 = 1;
        }

        /// <summary>
        /// 相続財産の一覧の画面で、種類 kind_ の空き行に財産を入れ、取得者の行を作ります。
        /// </summary>
        private void EnterAsset(int kind_, string item_, decimal value_, params (int heir, decimal amount)[] acquirers_)
        {
            // Takes the first row of kind_ that matches SZAIRI1_Where1, ordered by C3. Indexing
            // [0] throws, and so fails the test, when that kind has no such row.
            DB.SZAIRI1Row asset = (DB.SZAIRI1Row)this.Db.SZAIRI1.Select("C2=" + kind_ + " AND " + SozokCommonCls.SZAIRI1_Where1, "C3")[0];
            asset.C101 = item_;
            asset.C124 = value_;
            for (int i = 0; i < acquirers_.Length; i++)
            {
                DB.KSOZK11Row heir = CalculateCommon.IsKSOZK11Row(this.D, acquirers_[i].heir);
                DB.SZAKYO1Row row = this.Db.SZAKYO1.NewSZAKYO1Row();
                // The key is one past the current row count and is used for both VIEWIDX and C1.
                // With two acquirer rows present, the next row gets 3.
                row.VIEWIDX = row.C1 = this.Db.SZAKYO1.Rows.Count + 1;
                // C2 to C4 copy the asset's keys so that the acquirer row refers to its asset. C5
                // numbers the acquirers of that asset from 1.
                row.C2 = asset.C1;
                row.C3 = asset.C2;
                row.C4 = asset.C3;
                row.C5 = i + 1;
                row.C6 = asset.C101;
                // The heir's identifying columns are copied from the heir row, and C215 takes the
                // amount this heir receives.
                row.C101 = heir.C1;
                row.C102 = heir.C2;
                row.C111 = heir.C11;
                row.C215 = acquirers_[i].amount;
                this.Db.SZAKYO1.AddSZAKYO1Row(row);
            }
        }

        /// <summary>
        /// 画面の項目の編集部品 (DataItem が item_) の表示
        /// </summary>
        private static decimal ShownAmount(Form screen_, string item_)
        {
            // Matches the text box bound to item_. NumberStyles.Number with the invariant culture
            // accepts thousands separators, so "100,010,000" parses to 100010000.
            Control box = AllControls(screen_).OfType<laTextBox>().First(c => c.DataItem == item_);
            return decimal.Parse(box.Text, NumberStyles.Number, CultureInfo.InvariantCulture);
        }

        #endregion

        /// <summary>
        /// 新規作成、メニューから相続人等・相続財産の一覧・第1表を開いて、被相続人・相続人 3 人・財産 2 件を入れると、
        /// 課税価格の合計 100,010,000 と相続税の総額 6,301,300 (CalculationTests の手計算) が第1表に出ます。
        /// 保存して閉じ、開き直すと同じデータです。
        /// </summary>
        [Fact]
        public void 新規作成から入力して計算し保存して開き直す()
        {
            Assert.True(this._Main.NewFile());
            Assert.NotNull(this.Child("KKIHON_KIHON"));
            // The header items are written through the data manager's named items. The era, year,
            // month and day items together give the date used in the calculation.
            this.D["X_SHINKOKUKUBUN"].S = "確定";
            this.D["X_HISOZOKUNINNM"].S = "相続　一男";
            this.D["X_SOZOKUDAYera"].S = "平成";
            this.D["X_SOZOKUDAYyy"].I = 29;
            this.D["X_SOZOKUDAYmm"].I = 5;
            this.D["X_SOZOKUDAYdd"].I = 10;
            this.D["KKIHON_T_1_1_2"].I = 2;

            this.AddHeirsFromMenu("相続　花子", "相続　一郎", "相続　太郎");
            Assert.NotNull(this.Child("KSOZK1_KIHON"));
            this.EnterHeir(妻, "妻", true, 1, 2);
            this.EnterHeir(長男, "長男", false, 1, 4);
            this.EnterHeir(孫養子, "養子（孫）", false, 1, 4);

            this._Main.PerformToolClick("SZAIRI_SHINK");
            Assert.NotNull(this.Child("SZAIRI_SHINK"));
            // The wife takes the whole land value. The cash of 50,006,600 is split 30,003,700 +
            // 20,002,900 between the other two heirs, so both assets are fully allocated.
            this.EnterAsset(1, 宅地, 50005400m, (妻, 50005400m));
            this.EnterAsset(5, "現金預貯金", 50006600m, (長男, 30003700m), (孫養子, 20002900m));

            this._Main.PerformToolClick("S01000_SHINK");
            Form s01000 = this.Child("S01000_SHINK");
            Assert.NotNull(s01000);
            // The taxable total is 50,005,400 + 50,006,600 = 100,010,000. The total tax from
            // S02000 appears on the first-table screen as S01000_T_1_2_5.
            Assert.Equal(100010000m, this.D["S01000_T_1_1_6"].C);
            Assert.Equal(6301300m, this.D["S02000_T_2_1_1"].C);
            // Checking the text boxes as well as the data items shows that the open screen
            // displays the calculated values, not just the data.
            Assert.Equal(100010000m, ShownAmount(s01000, "S01000_T_1_1_6"));
            Assert.Equal(6301300m, ShownAmount(s01000, "S01000_T_1_2_5"));

            string path = Path.Combine(this._Folder, "case.xml");
            Assert.True(this._Main.SaveFile(path));
            Assert.True(this._Main.CloseFile());
            Assert.False(this.D.IsDataAlive);
            Assert.Empty(this._Main.MdiChildren);

            Assert.True(this._Main.OpenFile(path, false));
            Assert.Equal(path, this._Main.CurrentFilePath);
            Assert.Equal("相続　一男", this.D["X_HISOZOKUNINNM"].S);
            // Heirs are read back in C1 order, skipping rows whose C1 is 0, to show that both
            // names and order survived saving and reopening.
            Assert.Equal(new[] { "相続　花子", "相続　一郎", "相続　太郎" }, this.Db.KSOZK11.Select("C1<>0", "C1").Cast<DB.KSOZK11Row>().Select(r => r.C11));
            Assert.Equal(100010000m, this.D["S01000_T_1_1_6"].C);
            Assert.Equal(6301300m, this.D["S02000_T_2_1_1"].C);
            // No message was raised at any step of entry, calculation, saving or reopening.
            Assert.Empty(this._Messages);
        }

        /// <summary>
        /// 前に出ている画面にまだ確かめの要る入力があるあいだ (IsNeedCheck が true) は保存せず、画面を描き直します。
        /// </summary>
        [Fact]
        public void 確かめの要る入力がある画面の間は保存しない()
        {
            Assert.True(this._Main.NewFile());
            // The screen is created directly instead of from a menu, so that the test controls
            // what IsNeedCheck returns.
            NeedCheckScreen screen = new NeedCheckScreen(this.D);
            screen.MdiParent = this._Main;
            screen.Show();
            screen.Activate();
            Application.DoEvents();

            string path = Path.Combine(this._Folder, "refused.xml");
            // While the check is pending, saving returns false, writes no file, records M06 and
            // redraws the front screen.
            Assert.False(this._Main.SaveFile(path));
            Assert.False(File.Exists(path));
            Assert.Contains("M06", this._Messages);
            Assert.True(screen.ReDrawCount > 0);

            // Once nothing is pending, the same save to the same path succeeds.
            screen.IsPending = false;
            Assert.True(this._Main.SaveFile(path));
            Assert.True(File.Exists(path));
        }

        /// <summary>
        /// 贈与税の画面は受贈者がいなければ SOZOKI044 で、非課税資産等の贈与は「作成する」特定贈与者がいなければ SOZOKI059 で止まります。
        /// </summary>
        [Fact]
        public void 受贈者のない贈与税の画面はメッセージで止まる()
        {
            Assert.True(this._Main.NewFile());
            // With no donee rows, each tool raises its message and opens nothing. The messages are
            // recorded in the order the tools were clicked.
            this._Main.PerformToolClick("Z00000_ZOUYO");
            this._Main.PerformToolClick("KSB010_ZOUYO");

            Assert.Equal(new[] { "SOZOKI044", "SOZOKI059" }, this._Messages);
            Assert.Null(this.Child("Z00000_ZOUYO"));
            Assert.Null(this.Child("KSB010_ZOUYO"));
        }

        /// <summary>
        /// 一覧で行を変えて再計算を待っている間は再計算ツールバーが出ていて、再計算を押すと計算してツールバーが隠れます。
        /// </summary>
        [Fact]
        public void 再計算ツールバーで待っている計算をする()
        {
            Assert.True(this._Main.NewFile());
            this.D["X_SHINKOKUKUBUN"].S = "確定";
            this.D["X_SOZOKUDAYyy"].I = 29;
            this.AddHeirsFromMenu("相続　花子");
            this.EnterHeir(妻, "妻", true, 1, 1);
            this._Main.PerformToolClick("SZAIRI_SHINK");

            // 一覧のダイアログの中の編集は計算を止めて行い、再計算を待たせます
            this._Main.DBRowEdit_Recalculation("SZAIRI");
            this.D.InvokeEvent = false;
            this.EnterAsset(5, "現金預貯金", 40000000m, (妻, 40000000m));
            this.D.InvokeEvent = true;
            // SZAIRI was marked as waiting, and InvokeEvent was off during the edit, so the
            // recalculation button is showing and the total is still 0.
            Assert.True(this._Main.Is再計算ボタンVisible);
            Assert.Equal(0m, this.D["S01000_T_1_1_6"].C);

            // The recalculation tool runs the waiting calculation, hides the button, and leaves
            // the shared calculation group reset to 0.
            this._Main.PerformToolClick(FormMainBase.TOOL_RECALC);
            Assert.False(this._Main.Is再計算ボタンVisible);
            Assert.Equal(40000000m, this.D["S01000_T_1_1_6"].C);
            Assert.Equal(0, CalculateMain.IsCalculateGroup);
        }

        /// <summary>
        /// 受贈者ごとの贈与税の画面のタブは受贈者の区分で決まり (C93 で 1、修正で特定贈与者がなければ 4)、明細は 10 行までです。
        /// </summary>
        [Fact]
        public void 贈与税の画面のタブと明細の行数の上限()
        {
            Assert.True(this._Main.NewFile());
            // One donee with key 7 and C93 set to 1, on a correction return, which selects the
            // visible tabs checked below.
            DB.KZYUZO1Row donee = this.Db.KZYUZO1.NewKZYUZO1Row();
            donee.VIEWIDX = donee.C1 = 1;
            donee.C2 = 7;
            donee.C93 = 1;
            donee.C31 = "修正";
            this.Db.KZYUZO1.AddKZYUZO1Row(donee);

            // Opened directly for donee 7. Opening it creates exactly one KSA0101 row for that
            // donee.
            Table_Z00000 screen = new Table_Z00000(this.D, 7);
            screen.MdiParent = this._Main;
            screen.Show();
            Application.DoEvents();

            UltraTabControl tabs = AllControls(screen).OfType<UltraTabControl>().Single();
            // Of the six tabs, only the first, second and fifth are visible for this donee.
            Assert.Equal(new[] { true, true, false, false, true, false }, tabs.Tabs.Cast<UltraTab>().Select(t => t.Visible));
            Assert.Single(this.Db.KSA0101.Select("C2=7"));

            // Twelve add requests against the limit still leave exactly 10 detail rows for donee
            // 7.
            for (int i = 0; i < 12; i++)
            {
                screen.RowAdd(0, "KSA0102", "KSA010_D_2_C101");
            }
            Assert.Equal(10, this.Db.KSA0102.Select("C2=7").Length);
        }

        /// <summary>
        /// 還付金の受取場所: 銀行・ゆうちょ・郵便局は一つだけ選べ (他は 5 で入力不可になり外れる)、
        /// 最後の入力のある行を消すと空の行が1行残ります。
        /// </summary>
        [Fact]
        public void 還付金の受取場所は一つだけ選べ消しても空の行が残る()
        {
            Assert.True(this._Main.NewFile());
            this._Main.PerformToolClick("S010F2_SHINK");
            Table_S010F2 screen = (Table_S010F2)this.Child("S010F2_SHINK");
            Assert.NotNull(screen);

            // Adds the refund row. Single then fails if more or fewer than one row exists.
            screen.RowAdd(0, "S010F21", "S010F2_D_1_C10");
            DB.S010F21Row row = this.Db.S010F21.Cast<DB.S010F21Row>().Single();
            row.C10 = "相続　花子";
            row.C201 = 1;
            row.C211 = "第一銀行";
            // After the bank is chosen (C201), the attribute bytes are 2 for the bank and its name
            // C211, and 5 for the other two choices C301 and C401.
            Assert.Equal(new byte[] { 2, 5, 5, 2 }, new[] { row.A_C201, row.A_C301, row.A_C401, row.A_C211 });

            // Choosing C401 clears the bank choice and name. The attributes flip so that C201 and
            // C301 become 5, C401 becomes 2 and C211 becomes 1.
            row.C401 = 1;
            Assert.Equal(0m, row.C201);
            Assert.Equal(string.Empty, row.C211);
            Assert.Equal(new byte[] { 5, 5, 2, 1 }, new[] { row.A_C201, row.A_C301, row.A_C401, row.A_C211 });

            // The redraw and the move to the name field of row 0 make EditDelete act on that row.
            // Its confirmation SOZOKI001 is auto-answered OK.
            screen.DBReDraw();
            screen.MoveFieldNo("S010F2_D_1_C10", 0);
            screen.EditDelete(this.D, screen);
            Assert.Contains("SOZOKI001", this._Messages);
            DB.S010F21Row blank = this.Db.S010F21.Cast<DB.S010F21Row>().Single();
            Assert.Equal(string.Empty, blank.C10);
            Assert.Equal(0m, blank.C401);
        }

        /// <summary>
        /// 保存の前に確かめる入力が残っている画面 (IsPending のあいだ IsNeedCheck が true)
        /// </summary>
        private class NeedCheckScreen : FormMDIBaseSozokNeedCheck
        {
            /// <summary>
            /// Built on the SZAIRI/SZAIRI1 base with no further setup. Only the two overrides below
            /// change its behaviour.
            /// </summary>
            public NeedCheckScreen(DataManager D_)
                : base(D_, "SZAIRI", "SZAIRI1", string.Empty, 0)
            {
            }

            /// <summary>
            /// Starts true so that the first save attempt is refused. The test sets it to false to
            /// allow the second.
            /// </summary>
            public bool IsPending = true;

            /// <summary>
            /// Counts ReDraw calls so the test can see that a refused save redrew this screen.
            /// </summary>
            public int ReDrawCount;

            public override bool IsNeedCheck()
            {
                return this.IsPending;
            }

            public override void ReDraw()
            {
                // Counts before delegating, so the base redraw still runs.
                this.ReDrawCount++;
                base.ReDraw();
            }
        }
    
        /// <summary>
        /// 計算した申告を開き、第1表の画面を前にして印刷のメニューの「印刷プレビュー」を押すと第1表 (相続人 3 人で 2 ページ) の
        /// プレビューが出て、その印刷ボタンから印刷の画面で OK すると 2 ページがプリンター (PDF) に出ます。
        /// </summary>
        [Fact]
        public void 第1表の画面から印刷プレビューを出して印刷する()
        {
            this.OpenJobCase();
            this._Main.PerformToolClick("S01000_SHINK");
            Assert.NotNull(this.Child("S01000_SHINK"));

            // A snapshot of the existing PDF files. NewPdfPages counts pages only in files that
            // appear after it.
            string[] before = PrintPreviewTests.PdfFiles();
            string[] ids = null;
            // Inside the preview handler, the handler for the print dialog is queued before the
            // print button is clicked, because that click blocks until the dialog closes.
            WhenDialogShown("PrintPreviewDialog", delegate (Form preview)
            {
                HandPreviewDialog dialog = (HandPreviewDialog)preview;
                // Only draw classes with pages are kept. With three heirs, the first table needs a
                // second page, so the list is S01000 then S01001.
                ids = dialog.Document.DrawClassList.Cast<DrawClass>().Where(d => d.MaxPageNo > 0).Select(d => d.ID).ToArray();
                WhenDialogShown("PrintKobetsuDialog", delegate (Form kobetsu) { Click(kobetsu, "buttonOK"); });
                dialog.ButtonPrintOut.PerformClick();
                preview.Close();
            });
            this.ClickMenu("印刷(&P)", FormMainBase.TOOL_PREVIEW);

            Assert.Equal(new[] { "S01000", "S01001" }, ids);
            Assert.Equal(2, PrintPreviewTests.NewPdfPages(before));
            Assert.Empty(this._Messages);
        }

        /// <summary>
        /// 遺産分割協議書の画面のプレビューの印刷ボタンから印刷の画面で見出しを左上にし、ページ指定 (1ページ目) で OK すると、
        /// 見出しは左上のまま設定に残り、左上の見出しの1ページ目 (ISANCL) がプリンター (PDF) に出ます。
        /// </summary>
        [Fact]
        public void 遺産分割協議書はページ指定でも選んだ側に見出しを印刷する()
        {
            Assert.True(this._Main.NewFile());
            this._Main.PerformToolClick("ISANBU_OTHER");

            string[] before = PrintPreviewTests.PdfFiles();
            string title = null;
            WhenDialogShown("PrintPreviewDialog", delegate (Form preview)
            {
                // In the print dialog, the handler chooses the left title, a page range ending at
                // 1, and OK. The first draw class of the dialog's document then shows which title
                // side was used.
                WhenDialogShown("PrintIsanbuDialog", delegate (Form isanbu)
                {
                    ((RadioButton)isanbu.Controls.Find("radioTitleLeft", true)[0]).Checked = true;
                    ((RadioButton)isanbu.Controls.Find("radioRange", true)[0]).Checked = true;
                    ((NumericUpDown)isanbu.Controls.Find("numericTo", true)[0]).Value = 1;
                    Click(isanbu, "buttonOK");
                    title = ((DrawClass)((PrintKobetsuDialog)isanbu).Document.DrawClassList[0]).ID;
                });
                ((HandPreviewDialog)preview).ButtonPrintOut.PerformClick();
                preview.Close();
            });
            this.ClickMenu("印刷(&P)", FormMainBase.TOOL_PREVIEW);

            Assert.Equal("ISANCL", title);
            // The left-title choice was written back to the settings by the dialog.
            Assert.True(ConfigManager.GetInstance().Setting.SozokSetting.IsPrintIsanbuTitleLeft);
            Assert.Equal(1, PrintPreviewTests.NewPdfPages(before));
        }

        /// <summary>
        /// 遺産分割協議書 (横向きの帳票) のプレビューのページは、印刷と同じく横長です。
        /// </summary>
        [Fact]
        public void 遺産分割協議書のプレビューは横長のページ()
        {
            Assert.True(this._Main.NewFile());
            this._Main.PerformToolClick("ISANBU_OTHER");

            Size page = Size.Empty;
            this.Preview(delegate (HandDocument document)
            {
                // Printing to a PreviewPrintController renders page images without a printer. The
                // first image's width and height show the page orientation.
                PreviewPrintController controller = new PreviewPrintController();
                document.PrintController = controller;
                document.Print();
                page = controller.GetPreviewPageInfo()[0].Image.Size;
            });
            Assert.True(page.Width > page.Height, page.ToString());
        }

        /// <summary>
        /// 印刷のメニューの「OCR印刷（贈与税）」は受贈者ごとの贈与税の申告書を受贈者の氏名で並べ、印刷ボタンから印刷の画面で OK すると
        /// その申告書 (1ページ) がプリンター (PDF) に出ます。
        /// </summary>
        [Fact]
        public void OCR印刷の贈与税は受贈者の氏名で並べて印刷する()
        {
            Assert.True(this._Main.NewFile());
            DB.KZYUZO1Row donee = this.Db.KZYUZO1.NewKZYUZO1Row();
            donee.VIEWIDX = donee.C1 = 1;
            donee.C2 = 7;
            donee.C11 = "麹町";
            donee.C17 = "受贈　花子";
            this.Db.KZYUZO1.AddKZYUZO1Row(donee);
            // Opening the gift tax screen shows the donee select dialog, which is confirmed with
            // OK so that the screen opens for that donee.
            WhenDialogShown("FormZSozokSelect", delegate (Form select) { Click(select, "buttonOK"); });
            this._Main.PerformToolClick("Z00000_ZOUYO");

            string[] before = PrintPreviewTests.PdfFiles();
            object[] items = null;
            WhenDialogShown("PrintOCRDialog", delegate (Form ocr)
            {
                // The OCR dialog's list is captured before printing. A second handler clicks OK in
                // the print dialog that buttonPrint opens.
                items = ((ListBox)ocr.Controls.Find("listBoxForms", true)[0]).Items.Cast<object>().ToArray();
                WhenDialogShown("PrintKobetsuDialog", delegate (Form kobetsu) { Click(kobetsu, "buttonOK"); });
                Click(ocr, "buttonPrint");
                ocr.Close();
            });
            this.ClickMenu("印刷(&P)", "OCR印刷（贈与税）");

            Assert.Equal(new object[] { "贈与税の申告書　受贈　花子" }, items);
            Assert.Equal(1, PrintPreviewTests.NewPdfPages(before));
        }

        /// <summary>
        /// 専用の画面のない第8の2表 (株式等の納税猶予) も、画面で選んでいる相続人 (開いたときは最初の行、C11) の分だけをプレビューします。
        /// </summary>
        [Fact]
        public void 第8の2表の画面から選んでいる相続人の分をプレビューする()
        {
            this.OpenJobCase();
            // With C40 set to 0 for these two heirs, the job case has two S082001 rows.
            CalculateCommon.IsKSOZK11Row(this.D, 長男).C40 = 0;
            CalculateCommon.IsKSOZK11Row(this.D, 孫養子).C40 = 0;
            Assert.Equal(2, this.Db.S082001.Rows.Count);
            this._Main.PerformToolClick("S08200_SHINK");
            Assert.NotNull(this.Child("S08200_SHINK"));

            int[] heirs = null;
            this.Preview(delegate (HandDocument document)
            {
                // Collects the distinct C11 values of the first draw class's first row set. A
                // single value shows that only one heir's rows were drawn.
                heirs = ((DrawClass)document.DrawClassList[0]).DataRows[0].Select(r => (int)r["C11"]).Distinct().ToArray();
            });

            Assert.Equal(new[] { 長男 }, heirs);
            Assert.Empty(this._Messages);
        }

        /// <summary>
        /// 評価明細書のメニューから取引相場のない株式を開き、一覧で会社を新規に作って OK、HhzTests の会社を入れると、
        /// 画面の第3表のタブの 1株当たりの価額が 2,704 円 (HhzTests の手計算)。第3表のタブで印刷プレビューを出すと、
        /// その会社の第1表の1～第5表が並び、第3表に 2,704 円が印字されます。
        /// </summary>
        [Fact]
        public void 取引相場のない株式の画面で評価した会社をプレビューする()
        {
            Assert.True(this._Main.NewFile());
            this.D["X_SHINKOKUKUBUN"].S = "確定";
            this.D["X_SOZOKUDAYera"].S = "平成";
            this.D["X_SOZOKUDAYyy"].I = 29;
            this.D["X_SOZOKUDAYmm"].I = 5;
            this.D["X_SOZOKUDAYdd"].I = 10;
            // Adding one company from the list creates one row in each of HTOTIK1 and HHZ0301.
            WhenDialogShown("FormHyokaSelect", delegate (Form dialog)
            {
                dialog.Controls.Find("textName", true)[0].Text = "見本株式会社";
                Click(dialog, "buttonNew");
                Click(dialog, "buttonOK");
            });
            this._Main.PerformToolClick("HHZ000_HYOKA");
            Table_HHZ000 screen = this._Main.MdiChildren.OfType<Table_HHZ000>().Single();
            Assert.Equal(1, this.Db.HTOTIK1.Rows.Count);
            Assert.Equal(1, this.Db.HHZ0301.Rows.Count);
            HhzTests.Enter(this.D);
            // HhzTests.Enter fills the company, and its per-share value C800 comes to 2,704.
            Assert.Equal(2704M, this.Db.HHZ0301[0].C800);

            AllControls(screen).OfType<TabControl>().Single().SelectedIndex = 3;
            string[] ids = null;
            string value = null;
            this.Preview(delegate (HandDocument document)
            {
                ids = document.DrawClassList.Cast<DrawClass>().Where(d => d.MaxPageNo > 0).Select(d => d.ID).ToArray();
                value = Convert.ToString(((DrawClass)document.DrawClassList[3]).DataRows[0][0]["C800"]);
            });
            Assert.Equal(new[] { "HHZ010", "HHZ012", "HHZ020", "HHZ030", "HHZ040", "HHZ050" }, ids);
            Assert.Equal("2704", value);

            // Reads C507 of the first HHZ0501 row matching the filter. "C1=1" selects the first
            // company, and "C1<>1" selects the other.
            Func<string, decimal> C507 = where => (decimal)this.Db.HHZ0501.Select(where)[0]["C507"];
            // 2社目を一覧で作ると、第5表の項目はその会社のもの (空) になり、その会社の純資産価額だけが変わります。
            ChooseCompany(-1);
            // The new company's items start empty. Entering its figures gives it a value different
            // from the first company's 3,630.
            Assert.Equal(0M, this.D["HHZ050_T_1_1_1"].C);
            this.D["HHZ050_T_1_1_1"].C = 50000000M;
            this.D["HHZ050_T_1_1_2"].C = 50000000M;
            this.D["HHZ050_T_1_1_4"].C = 10000000M;
            this.D["HHZ050_T_1_1_5"].C = 10000000M;
            decimal second = C507("C1<>1");
            Assert.NotEqual(3630M, second);

            // 1社目に戻って入れ直しても、保存して開き直しても、それぞれの会社の項目と価額のままです。
            ChooseCompany(0);
            // Switching back brings back the first company's own item value. Writing it again must
            // leave that company's C507 at 3,630.
            Assert.Equal(120000000M, this.D["HHZ050_T_1_1_1"].C);
            this.D["HHZ050_T_1_1_1"].C = 120000000M;
            Assert.Equal(3630M, C507("C1=1"));
            string path = Path.Combine(this._Folder, "case.xml");
            Assert.True(this._Main.SaveFile(path));
            Assert.True(this._Main.CloseFile());
            Assert.True(this._Main.OpenFile(path, false));
            // After reopening, index 1 in the list is the second company, whose item and value
            // must be unchanged.
            ChooseCompany(1);
            Assert.Equal(50000000M, this.D["HHZ050_T_1_1_1"].C);
            Assert.Equal(second, C507("C1<>1"));
        }

        /// <summary>
        /// 評価の一覧で index_ 番目の会社 (-1 は新しい会社) を選んで、取引相場のない株式の画面に出します。
        /// </summary>
        private void ChooseCompany(int index_)
        {
            // Queued before the tool click that shows the list dialog. A negative index adds a new
            // company, and otherwise the list row at index_ is selected.
            WhenDialogShown("FormHyokaSelect", delegate (Form dialog)
            {
                if (index_ < 0)
                {
                    dialog.Controls.Find("textName", true)[0].Text = "第二株式会社";
                    Click(dialog, "buttonNew");
                }
                else ((ListView)dialog.Controls.Find("listViewRows", true)[0]).Items[index_].Selected = true;
                Click(dialog, "buttonOK");
            });
            // 画面が出ていれば一覧のツールで開き直します
            if (!this._Main.MdiChildren.OfType<Table_HHZ000>().Any()) this._Main.PerformToolClick("HHZ000_HYOKA");
            else AllControls(this._Main).OfType<ToolStrip>().SelectMany(s => s.Items.Cast<ToolStripItem>()).First(i => i.Text == "一覧").PerformClick();
        }

        /// <summary>
        /// 修正申告の受贈財産明細書等 (TEZ000) の画面は相続人ごとの行 (TEZ02K1) を並べ、入った行の相続人 (C2) の分だけをプレビューします。
        /// </summary>
        [Fact]
        public void 受贈財産明細書等の画面から入った行の相続人の分をプレビューする()
        {
            this.OpenJobCase();
            // Switching to a correction and marking two heirs for creation (C43, with attribute 3)
            // gives the TEZ02K1 list a row for each of them.
            this.D["X_SHINKOKUKUBUN"].S = "修正";
            foreach (int heir in new[] { 妻, 長男 })
            {
                CalculateCommon.IsKSOZK11Row(this.D, heir).A_C43 = 3;
                CalculateCommon.IsKSOZK11Row(this.D, heir).C43 = "作成する";
            }
            this._Main.PerformToolClick("TEZ000_OTHER");
            Rows rows = AllControls(this.Child("TEZ000_OTHER")).OfType<RowList>().First(l => l.Name.StartsWith("rowList_TEZ02K1")).meisai;
            // Moving to row 1 makes the second listed heir current, so the preview should hold
            // only that heir's rows.
            rows.MoveTo(1, rows.Cells[0], true);

            int[] heirs = null;
            this.Preview(delegate (HandDocument document)
            {
                // Collects the distinct C2 values over the first row set of every draw class that
                // has pages.
                heirs = document.DrawClassList.Cast<DrawClass>().Where(d => d.MaxPageNo > 0).SelectMany(d => d.DataRows[0]).Select(r => Convert.ToInt32(r["C2"])).Distinct().ToArray();
            });

            Assert.Equal(new[] { 長男 }, heirs);
            Assert.Empty(this._Messages);
        }
    }
}
