/*
 * Drives the main window through the conversion paths and the help menu. WriteOldCase writes a
 * data set marked with an older 版 and 版数, holding values the conversion rewrites. The tests either
 * open that file directly or feed it through a convert dialog answered by AnswerConvert, then
 * check the converted rows, the version fields and whether a file path was set. The help test
 * swaps the configured PDF viewer for a script that records the arguments it was started with.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Sozok29;
using Xunit;

namespace Sozok29.Tests
{
    /// <summary>
    /// メイン画面から: 前の版 (平成28) のファイルを開いて変換する、修正申告のデータを作る、前の画面のマニュアルのページを出す。
    /// </summary>
    public class ConvertHelpTests : MainWindowFixture
    {
        public ConvertHelpTests()
            : base("Sozok29ConvertHelp_")
        {
        }

        /// <summary>
        /// 次に出る変換の画面 (名前 name_) にファイル from_ (と保存先 to_) を入れて OK します。
        /// </summary>
        private static void AnswerConvert(string name_, string from_, string to_)
        {
            // Each caller registers this handler before the menu click that shows the dialog, and
            // the name check makes a test fail if a different convert dialog appears.
            WhenDialogShown("FormConvert", delegate (Form dialog)
            {
                Assert.Equal(name_, dialog.Name);
                // A null argument leaves the box as the dialog filled it; FormConvert3 is answered
                // with both null.
                if (from_ != null) dialog.Controls.Find("textFrom", true)[0].Text = from_;
                if (to_ != null) dialog.Controls.Find("textTo", true)[0].Text = to_;
                ((Button)dialog.Controls.Find("buttonOK", true)[0]).PerformClick();
            });
        }

        /// <summary>
        /// 版 ban_ (28 は平成28年版: X_Nendo 2016、29 はこの版: 2017)、X_Version version_ のファイルを書きます:
        /// 受遺者 (元号 昭和)、第1表の付表の続柄「8 兄弟姉妹」、特例の選択 (TEA0651) の「有」。
        /// </summary>
        private string WriteOldCase(string ban_, string version_)
        {
            Assert.True(this._Main.NewFile());
            // Works on a copy of the window's data set, so the rows added below go into the
            // written file without touching the open document.
            DB db = (DB)this.D.T.Copy();
            DB.XRow x = (DB.XRow)db.X.Rows[0];
            // Only "28" gives 2016; any other 版 is written as 2017.
            x.X_Nendo = ban_ == "28" ? "2016" : "2017";
            x.X_Ban = ban_;
            x.X_Version = version_;
            // The row carries 元号 昭和; after conversion the tests expect 平成 in C9.
            db.KZYUZO1.Rows.Add(1, 1, 1, "昭和");
            db.KZYUZO1[0].C11 = "受遺　一郎";
            db.KSA0103.Rows.Add(1, 1, 0, string.Empty, "8 兄弟姉妹");
            DB.TEA0651Row tea = db.TEA0651.NewTEA0651Row();
            tea.VIEWIDX = tea.C1 = 1;
            tea.C153 = tea.C855 = "有";
            db.TEA0651.AddTEA0651Row(tea);
            // For 版 28 and 版数 1.0 the file is h28_1.0.xml in the test folder.
            string path = Path.Combine(this._Folder, "h" + ban_ + "_" + version_ + ".xml");
            new LambdaStorage().Save(db, path);
            // Clears the modified flag on the window's document before the test opens the written
            // file.
            this.D.Modified = false;
            return path;
        }

        /// <summary>
        /// 平成28年版のファイルを「開く」と、この版に変換されて開きます (行は移り、X_Ban 29・元号・続柄・特例の選択を直し、上書きはしません)。
        /// </summary>
        [Fact]
        public void 前の版のファイルを開くと変換される()
        {
            string path = this.WriteOldCase("28", "1.0");
            Assert.True(this._Main.OpenFile(path, false));

            Assert.Equal("29", this.D["X_Ban"].S);
            Assert.Equal("2017", this.D["X_Nendo"].S);
            double version;
            // X_Version must equal the program's data version and parse as an invariant-culture
            // number, while the assembly itself is 2.0.0.0.
            Assert.Equal(this.D.Version.ToString(), this.D["X_Version"].S);
            Assert.True(double.TryParse(this.D["X_Version"].S, NumberStyles.Float, CultureInfo.InvariantCulture, out version));
            Assert.Equal(new Version(2, 0, 0, 0), typeof(FormMain).Assembly.GetName().Version);
            Assert.Equal("受遺　一郎", this.Db.KZYUZO1[0].C11);
            Assert.Equal("平成", this.Db.KZYUZO1[0].C9);
            // The old 続柄 "8 兄弟姉妹" is split: C129 gets the code "8 上記以外" and the text 兄弟姉妹 moves to
            // C105.
            Assert.Equal("8 上記以外", this.Db.KSA0103[0].C129);
            Assert.Equal("兄弟姉妹", this.Db.KSA0103[0].C105);
            // Both 特例 choices that were 有 come back as 無.
            Assert.Equal("無", this.Db.TEA0651[0].C153);
            Assert.Equal("無", this.Db.TEA0651[0].C855);
            Assert.True(this.Db.Tables["MainMenu"].Rows.Count > 0);
            // Opening with conversion leaves no current path and marks the document modified.
            Assert.Equal(string.Empty, this._Main.CurrentFilePath);
            Assert.True(this.D.Modified);
        }

        /// <summary>
        /// 計算した確定申告のデータから「修正申告データ作成」で修正申告のデータを作ると、修正前の列に前の額が入り、差は全て 0 です。
        /// </summary>
        [Fact]
        public void 確定申告から修正申告のデータを作る()
        {
            this.OpenJobCase();
            Assert.Equal("確定", this.D["X_SHINKOKUKUBUN"].S);

            // Registered before the menu click; FormConvert3 is accepted with the fields it shows.
            AnswerConvert("FormConvert3", null, null);
            this.ClickMenu("ファイル(&F)", "修正申告データ作成");

            Assert.Equal("修正", this.D["X_SHINKOKUKUBUN"].S);
            DB.S010S01Row[] rows = this.Db.S010S01.Select(string.Empty, "C1").Cast<DB.S010S01Row>().ToArray();
            // Rows sorted by C1 hold 1.0, 0.5, 0.3 and 0.2 in C1204.
            Assert.Equal(new[] { 1.0m, 0.5m, 0.3m, 0.2m }, rows.Select(r => r.C1204));
            // Row C1 = 0 is read from C1203 and the others from C1205; each equals 6,301,300 times
            // that row's C1204, e.g. 6,301,300 × 0.3 = 1,890,390.
            Assert.Equal(new[] { 6301300m, 3150650m, 1890390m, 1260260m }, rows.Select(r => r.C1 == 0 ? r.C1203 : r.C1205));
            foreach (DB.S010S01Row row in rows)
            {
                // Every five-character decimal column whose name starts with C2 must be 0 in each
                // row.
                foreach (DataColumn column in this.Db.S010S01.Columns.Cast<DataColumn>().Where(c => c.ColumnName.StartsWith("C2") && c.ColumnName.Length == 5 && c.DataType == typeof(decimal)))
                {
                    Assert.Equal(0m, (decimal)row[column]);
                }
            }
            Assert.Equal(string.Empty, this._Main.CurrentFilePath);
        }

        /// <summary>
        /// 第1表の画面の前で「マニュアル」を選ぶと、設定の PdfViewer がマニュアルの 185 ページで起動します。
        /// </summary>
        [Fact]
        public void 第1表の画面のヘルプはマニュアルの185ページ()
        {
            string record = Path.Combine(this._Folder, "viewer.txt");
            string viewer = Path.Combine(this._Folder, "viewer.sh");
            // The script writes all its arguments on one line to viewer.txt; chmod makes it
            // executable, which ties this test to a Unix-like system.
            File.WriteAllText(viewer, "#!/bin/sh\necho \"$@\" > " + record + "\n");
            Process.Start("chmod", "+x " + viewer).WaitForExit();
            ConfigManager.GetInstance().Setting.PdfViewer = viewer;

            Assert.True(this._Main.NewFile());
            // Puts the 第1表 screen in front first, since the help page asserted below belongs to
            // that screen.
            this._Main.PerformToolClick("S01000_SHINK");
            this.ClickMenu("ヘルプ(&H)", FormMainBase.TOOL_HELP);

            // Waits at most 100 × 50 ms = 5 s for the viewer to create the file, then 100 ms more
            // so its echo has finished writing.
            for (int i = 0; i < 100 && !File.Exists(record); i++) Thread.Sleep(50);
            Thread.Sleep(100);
            // Expected arguments: /A page=185 followed by Sozok29.pdf in the application's start
            // folder.
            Assert.Equal("/A page=185 " + Path.Combine(Application.StartupPath, "Sozok29.pdf"), File.ReadAllText(record).Trim());
        }

        /// <summary>
        /// この版でも版 1.00 のファイルは開くと 1.00 から 2.00 への変換 (Convert100to200) を通り、前の版でも 2.00 のファイルは通りません
        /// (データ変換で保存先に保存する)。どちらも版 2.0 になります。
        /// </summary>
        [Theory]
        [InlineData("29", "1.00", "無", "8 上記以外")]
        [InlineData("28", "2.00", "有", "8 兄弟姉妹")]
        public void 版による変換(string ban_, string version_, string tokurei_, string zokugara_)
        {
            string path = this.WriteOldCase(ban_, version_);
            // Case 29/1.00 is opened directly and gets 無 and 8 上記以外 from Convert100to200; case
            // 28/2.00 goes through データ変換 to h29.xml and keeps 有 and 8 兄弟姉妹.
            string to = ban_ == "28" ? Path.Combine(this._Folder, "h29.xml") : null;
            if (to == null)
            {
                Assert.True(this._Main.OpenFile(path, false));
            }
            else
            {
                AnswerConvert("FormConvert0", path, to);
                this.ClickMenu("ファイル(&F)", "データ変換");
            }

            Assert.Equal("29", this.D["X_Ban"].S);
            Assert.Equal("2.0", this.D["X_Version"].S);
            Assert.Equal("平成", this.Db.KZYUZO1[0].C9);
            Assert.Equal(tokurei_, this.Db.TEA0651[0].C153);
            Assert.Equal(zokugara_, this.Db.KSA0103[0].C129);
            if (to != null)
            {
                // Only the データ変換 path sets the current path to the target and writes X_Ban 29 into
                // it.
                Assert.Equal(to, this._Main.CurrentFilePath);
                Assert.Contains("<X_Ban>29</X_Ban>", File.ReadAllText(to));
            }
        }
    }
}
