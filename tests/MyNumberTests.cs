/*
 * Tests personal number handling from the main window's toolbar. Numbers are entered through
 * password dialogs, uploaded to and downloaded from a MyNumberCloudServer started for each test on
 * a free loopback port, saved, reopened with a password, and previewed either in full or masked.
 * Each dialog is driven by a handler queued with WhenDialogShown before the tool click that opens
 * it. Results are read from the NUMBER1 table of the cipher data, the heir ID columns C100 (local)
 * and C200 (cloud), the recorded message IDs and the fields drawn in previews.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.Sozok29;
using MyNumberCloud;
using Xunit;

namespace Sozok29.Tests
{
    /// <summary>
    /// 個人番号 (マイナンバー) を、メイン画面のマイナンバーのメニューから入れ、クラウド (テストが始める代わりのサーバー) と受け渡し、
    /// 保存・読込み・印刷します。メッセージは画面を出さずに「OK」と答えます (出た ID を覚えます)。
    /// </summary>
    public class MyNumberTests : MainWindowFixture
    {
        /// <summary>
        /// The password set when numbers are first entered, and typed again when a saved file is
        /// reopened.
        /// </summary>
        private const string PASSWORD = "himitsu";

        /// <summary>
        /// Heir name to number. Only rows whose name is a key here count as heirs in these tests.
        /// </summary>
        private static readonly Dictionary<string, string> Numbers = new Dictionary<string, string>
        {
            { "相続　花子", "123456789012" }, { "相続　一郎", "234567890123" }, { "相続　太郎", "345678901234" },
        };

        private readonly MyNumberCloudServer _Cloud;

        public MyNumberTests()
            : base("Sozok29MyNumber_")
        {
            // Binding to port 0 lets the operating system choose a free loopback port. The
            // listener is stopped before the server starts so that the server can take that port.
            TcpListener port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            this._Cloud = new MyNumberCloudServer(((IPEndPoint)port.LocalEndpoint).Port, null);
            port.Stop();
            this._Cloud.Start();
            // Points the application at the local server for the rest of the test.
            ConfigManager.GetInstance().Setting.MyNumberCloudAddress = this._Cloud.Address;
        }

        public override void Dispose()
        {
            // The base cleanup closes the main form and resets the shared hooks first, then the
            // server is disposed.
            base.Dispose();
            this._Cloud.Dispose();
        }

        #region 操作

        private IEnumerable<DB.KSOZK11Row> Heirs
        {
            // ToList takes a snapshot, so each assertion enumerates the same set of rows.
            get { return ((DB)this.D.T).KSOZK11.Cast<DB.KSOZK11Row>().Where(r => Numbers.ContainsKey(r.C11)).ToList(); }
        }

        private static void EnterPassword(Form dialog_, params string[] texts_)
        {
            // Fills textPassword0, textPassword1 and so on in order. Setting a password passes it
            // twice, and opening a file passes it once.
            for (int i = 0; i < texts_.Length; i++)
            {
                dialog_.Controls.Find("textPassword" + i, true)[0].Text = texts_[i];
            }
            Click(dialog_, "buttonOK");
        }

        /// <summary>
        /// マイナンバーのメニューの「個人番号の入力」で、パスワードを設定し、相続人の個人番号 (Numbers) を入れます。
        /// </summary>
        private void EnterNumbers()
        {
            // Both handlers are queued before the tool click. Each one waits for a visible dialog
            // of its own type, so the grid handler runs only once the input dialog appears after
            // the password is set.
            WhenDialogShown("DialogPasswordSetting", d => EnterPassword(d, PASSWORD, PASSWORD));
            WhenDialogShown("MyNumberInputDialog1", delegate (Form dialog)
            {
                foreach (DataGridViewRow row in ((DataGridView)dialog.Controls.Find("gridNumber", true)[0]).Rows)
                {
                    string number;
                    // Column 1 holds the name and column 2 the number. Rows whose names are not in
                    // Numbers are left unchanged.
                    if (Numbers.TryGetValue((string)row.Cells[1].Value, out number)) row.Cells[2].Value = number;
                }
                Click(dialog, "buttonOK");
            });
            this._Main.PerformToolClick("MYNINP_MYNUM");
        }

        /// <summary>
        /// 個人番号のデータ (NUMBER1) のうち、ID (クラウドの ID、なければこの PC の ID) が id_ の行の番号 (どちらかに番号のある行)
        /// </summary>
        private string NumberOf(string id_)
        {
            // Matching either ID column lets the same lookup work before upload (local ID) and
            // after it (cloud ID). Rows with an empty number are ignored, and null means no match.
            return this.D.CipherD.T.Tables["NUMBER1"].Rows.Cast<DataRow>()
                .Where(r => ((string)r["mynumber_id_cloud"] == id_ || (string)r["mynumber_id"] == id_) && (string)r["mynumber"] != string.Empty)
                .Select(r => (string)r["mynumber"]).FirstOrDefault();
        }

        /// <summary>
        /// 第1表の画面で印刷プレビューを出し、第1表の1枚目に印字した個人番号 (KSOZK1_D_2_C100) を返します。
        /// </summary>
        private List<string> PreviewS01000Numbers()
        {
            this._Main.PerformToolClick("S01000_SHINK");
            List<string> texts = null;
            this.Preview(delegate (HandDocument document)
            {
                // Printing to a PreviewPrintController fills DrawnFields. The first text of each
                // drawn KSOZK1_D_2_C100 field is collected.
                document.PrintController = new PreviewPrintController();
                document.Print();
                DrawClass s01000 = document.DrawClassList.Cast<DrawClass>().First(d => d.ID == "S01000");
                texts = s01000.DrawnFields.Where(f => f.FieldName.ToString() == "KSOZK1_D_2_C100").Select(f => f.Text[0]).ToList();
            });
            return texts;
        }

        #endregion

        /// <summary>
        /// 相続人 3 人の個人番号をパスワードを設定して入れ、クラウドに登録すると、人にクラウドの ID が付き、この PC の番号は消えます。
        /// クラウドから取得すると番号がクラウドの ID で戻って個人番号の入力の一覧に出、保存したファイルには番号が暗号化されたものしかなく、
        /// 閉じてパスワードを入れて開き直すと番号があり、印字しない設定の第1表は「＊」で印字します。
        /// </summary>
        [Fact]
        public void 個人番号を入れクラウドに登録して取得し保存して開き直す()
        {
            string path = this.OpenJobCase();
            this.EnterNumbers();
            // Before upload, each heir's number is found under the local ID in C100.
            Assert.All(this.Heirs, h => Assert.Equal(Numbers[h.C11], this.NumberOf(h.C100)));

            this._Main.PerformToolClick("MYNUPL_MYNUM");
            Assert.All(this.Heirs, h => Assert.NotEqual(string.Empty, h.C200));
            // After upload, each heir has a cloud ID in C200 with no number stored under it, and
            // X_Cloud becomes 1.
            Assert.All(this.Heirs, h => Assert.Null(this.NumberOf(h.C200)));
            Assert.Equal(1, this.D.CipherD["X_Cloud"].I);

            // Download stores the numbers again, this time under the cloud IDs.
            this._Main.PerformToolClick("MYNDWN_MYNUM");
            Assert.All(this.Heirs, h => Assert.Equal(Numbers[h.C11], this.NumberOf(h.C200)));
            List<string> shown = new List<string>();
            WhenDialogShown("MyNumberInputDialog1", delegate (Form dialog)
            {
                foreach (DataGridViewRow row in ((DataGridView)dialog.Controls.Find("gridNumber", true)[0]).Rows)
                {
                    if (Numbers.ContainsKey((string)row.Cells[1].Value)) shown.Add((string)row.Cells[2].Value);
                }
                // Cancel closes the input dialog unchanged. The shown numbers are then compared as
                // sorted sets.
                Click(dialog, "buttonCancel");
            });
            this._Main.PerformToolClick("MYNINP_MYNUM");
            Assert.Equal(Numbers.Values.OrderBy(n => n), shown.OrderBy(n => n));

            Assert.True(this._Main.SaveFile(path));
            string saved = File.ReadAllText(path);
            // The saved text contains none of the plain numbers. Closing the file then empties
            // NUMBER1.
            Assert.All(Numbers.Values, n => Assert.DoesNotContain(n, saved));
            Assert.True(this._Main.CloseFile());
            Assert.Equal(0, this.D.CipherD.T.Tables["NUMBER1"].Rows.Count);

            // Reopening asks for the password. With the right one, the file opens with all three
            // numbers and neither M11 nor M15 is raised.
            WhenDialogShown("DialogPasswordInputSozok", d => EnterPassword(d, PASSWORD));
            Assert.True(this._Main.OpenFile(path, false));
            Assert.Equal(3, this.Heirs.Count());
            Assert.All(this.Heirs, h => Assert.Equal(Numbers[h.C11], this.NumberOf(h.C200)));
            Assert.DoesNotContain("M11", this._Messages);
            Assert.DoesNotContain("M15", this._Messages);
            // With number printing turned off, the single drawn field is twelve full-width
            // asterisks.
            ConfigManager.GetInstance().Setting.SozokSetting.IsS01000_T_P_2_1 = false;
            Assert.Equal(new[] { "＊＊＊＊＊＊＊＊＊＊＊＊" }, this.PreviewS01000Numbers());
        }

        /// <summary>
        /// 相続人と同じ氏名の受遺者は、同姓同名の一括紐付けで相続人と同じ ID になります。
        /// </summary>
        [Fact]
        public void 同姓同名の一括紐付けで同じIDになる()
        {
            this.OpenJobCase();
            DB db = (DB)this.D.T;
            DB.KZYUZO1Row donee = db.KZYUZO1.NewKZYUZO1Row();
            donee.VIEWIDX = donee.C1 = 1;
            donee.C17 = "相続　一郎";
            db.KZYUZO1.AddKZYUZO1Row(donee);

            // The key dialog is confirmed with OK. The bulk link then gives the donee the C100 of
            // the heir with the same name.
            WhenDialogShown("DialogMyNumberKey", d => Click(d, "buttonOK"));
            this._Main.PerformToolClick("WSOZO_MYNUM");

            DB.KSOZK11Row heir = this.Heirs.First(h => h.C11 == "相続　一郎");
            Assert.NotEqual(string.Empty, heir.C100);
            Assert.Equal(heir.C100, donee.C100);
            // A heir with a different name keeps a different ID.
            Assert.NotEqual(heir.C100, this.Heirs.First(h => h.C11 == "相続　花子").C100);
        }

        /// <summary>
        /// 個人番号のあるファイルを開くとき、違うパスワードは断られ (M11)、取りやめるとファイルは開きません。
        /// </summary>
        [Fact]
        public void 違うパスワードでは開けない()
        {
            string path = this.OpenJobCase();
            this.EnterNumbers();
            Assert.True(this._Main.SaveFile(path));
            Assert.True(this._Main.CloseFile());

            // A wrong password leaves the dialog open and records M11. Cancel then makes OpenFile
            // return false with no data loaded.
            WhenDialogShown("DialogPasswordInputSozok", delegate (Form dialog)
            {
                EnterPassword(dialog, "chigau");
                Assert.True(dialog.Visible);
                Click(dialog, "buttonCancel");
            });
            Assert.False(this._Main.OpenFile(path, false));
            Assert.Contains("M11", this._Messages);
            Assert.False(this.D.IsDataAlive);
        }

        /// <summary>
        /// 生年月日が正しくない人 (平成30年2月30日) がいるとクラウドに登録しません (M13)。
        /// </summary>
        [Fact]
        public void 生年月日が正しくないとクラウドに登録しない()
        {
            this.OpenJobCase();
            DB.KSOZK11Row heir = this.Heirs.First();
            // The birth date is not a valid calendar date, so upload stops with M13. No heir gets
            // a cloud ID, and X_Cloud stays 0.
            heir.C12 = "平成";
            heir.C13 = 30;
            heir.C14 = 2;
            heir.C15 = 30;
            this.EnterNumbers();

            this._Main.PerformToolClick("MYNUPL_MYNUM");

            Assert.Contains("M13", this._Messages);
            Assert.All(this.Heirs, h => Assert.Equal(string.Empty, h.C200));
            Assert.Equal(0, this.D.CipherD["X_Cloud"].I);
        }

        /// <summary>
        /// 個人番号を印字する設定で第1表をプレビューすると、先に注意 (M10) が出て、「OK」でクラウドから取った番号を印字したプレビューが出ます。
        /// </summary>
        [Fact]
        public void 第1表のプレビューの前に注意を出しクラウドの番号を印字する()
        {
            this.OpenJobCase();
            this.EnterNumbers();
            this._Main.PerformToolClick("MYNUPL_MYNUM");
            // With number printing on, the preview first raises the caution M10. After the auto
            // "OK", it prints the number taken from the cloud.
            ConfigManager.GetInstance().Setting.SozokSetting.IsS01000_T_P_2_1 = true;

            List<string> printed = this.PreviewS01000Numbers();

            Assert.Contains("M10", this._Messages);
            Assert.NotNull(printed);
            Assert.Contains(Numbers["相続　花子"], printed);
        }

        /// <summary>
        /// クラウドに登録した後、個人番号を印字する設定の受贈財産明細書 (TEZ020、白紙印刷が確かめる) は、相続人のクラウドの ID で番号を取ります。
        /// </summary>
        [Fact]
        public void 受贈財産明細書は相続人のクラウドの番号を取る()
        {
            this.OpenJobCase();
            this.EnterNumbers();
            this._Main.PerformToolClick("MYNUPL_MYNUM");
            ConfigManager.GetInstance().Setting.SozokSetting.IsTEZ020_T_P_1_1 = true;

            // Calls the caution-and-preview step directly for TEZ020. It returns true, and the
            // numbers are loaded under each heir's cloud ID.
            Assert.True(this._Main.MessageShowCautionPrintPreview("TEZ020", "受贈財産明細書（A表）", -1, false, true));

            // The loaded cloud IDs follow the heirs' row order, and myHash maps each ID to that
            // heir's number.
            Assert.Equal(this.Heirs.Select(h => h.C200), this.D.LinkD.mynumberT.mynumber.Rows.Cast<DataRow>().Select(r => (string)r["mynumber_id_cloud"]));
            Assert.All(this.Heirs, h => Assert.Equal(Numbers[h.C11], this.D.myHash[h.C200][0]));
        }

        /// <summary>
        /// 個人番号を印字しない設定では、注意を出さずに第1表の番号を「＊」で伏せて印字します。
        /// </summary>
        [Fact]
        public void 印字しない設定では個人番号を伏せて印字する()
        {
            this.OpenJobCase();
            this.EnterNumbers();
            // Numbers stay local here. With printing off, no M10 is raised and the number is drawn
            // masked.
            ConfigManager.GetInstance().Setting.SozokSetting.IsS01000_T_P_2_1 = false;

            List<string> printed = this.PreviewS01000Numbers();

            Assert.DoesNotContain("M10", this._Messages);
            Assert.Contains("＊＊＊＊＊＊＊＊＊＊＊＊", printed);
            Assert.DoesNotContain(Numbers["相続　花子"], printed);
        }
    }
}
