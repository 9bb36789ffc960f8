/*
 * Each test instance gets its own temporary configuration folder, created in the constructor and
 * deleted in Dispose. The nested Dialog subclass adds a handler before each print so that it
 * records every draw class the print is about to output. The test fills two heirs and one gift row
 * per heir, ticks the CRZ160 form in the grid and clicks its range cell. A timer answers the range
 * dialog that this click opens, and the test then prints and inspects what was captured.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.Sozok29;
using Xunit;

namespace Sozok29.Tests
{
    /// <summary>
    /// 白紙印刷の画面: 帳票にチェックを付け、範囲の画面で印刷する人を選んで、PDF プリンターに印刷します (Xvfb の上)。
    /// </summary>
    public class PrintHakushiTests : IDisposable
    {
        /// <summary>
        /// A new GUID gives each instance a folder of its own, so configuration written by one test
        /// is not read by another.
        /// </summary>
        private readonly string _Folder = Path.Combine(Path.GetTempPath(), "Sozok29Hakushi_" + Guid.NewGuid().ToString("N"));

        public PrintHakushiTests()
        {
            Directory.CreateDirectory(this._Folder);
            // The configuration folder is redirected before any dialog is created, so settings
            // read or saved during the test land in the temporary folder.
            ConfigManager.ConfigFolder = this._Folder;
        }

        public void Dispose()
        {
            // Only IOException is swallowed, so a leftover file does not fail the test; other
            // exceptions still propagate.
            try { Directory.Delete(this._Folder, true); } catch (IOException) { }
        }

        /// <summary>
        /// 印刷した描画クラスを覚える白紙印刷の画面
        /// </summary>
        private sealed class Dialog : PrintHakushiDialog
        {
            public readonly List<DrawClass> Printed = new List<DrawClass>();

            public HandDataGridView Others
            {
                get { return this.handDataGridView6; }
            }

            public void ClickPrint()
            {
                this.buttonPrintOut.PerformClick();
            }

            protected override int OnPrintOut()
            {
                // The handler is attached before the base call, so it sees the finished document
                // just before printing and copies its draw classes into Printed.
                this.onBeforePrint += delegate (ref HandDocument document_, DataGridView grid_)
                {
                    this.Printed.AddRange(document_.DrawClassList.Cast<DrawClass>());
                };
                return base.OnPrintOut();
            }
        }

        /// <summary>
        /// 相続時精算課税の贈与の明細 (1人1ページ) を、範囲の画面で2人目 (相続　一郎) だけにして印刷すると、
        /// 文書はその人の1ページだけで、氏名の欄にその人が印字されます。
        /// </summary>
        [Fact]
        public void 範囲で選んだ相続人の帳票だけが印刷される()
        {
            DataManager D = new DataManager();
            D.DataSet = new DB();
            D["X_SHINKOKUKUBUN"].S = "確定";
            DB db = (DB)D.T;
            db.KSOZK11.AddKSOZK11Row(Heir(db, 1, 2, "相続　花子"));
            db.KSOZK11.AddKSOZK11Row(Heir(db, 2, 3, "相続　一郎"));
            // The gift rows carry C2 values 2 and 3, the same as the two heirs' C2, and C101
            // values of 2000 and 3000, so unchecking the first heir should leave only the row with
            // C2 = 3.
            foreach (int heir in new[] { 2, 3 })
            {
                DB.CRZ1601Row row = db.CRZ1601.NewCRZ1601Row();
                row.VIEWIDX = heir;
                row.C2 = heir;
                row.C101 = 1000m * heir;
                db.CRZ1601.AddCRZ1601Row(row);
            }

            using (Dialog dialog = new Dialog { DataManager = D })
            {
                dialog.Show();
                // Pumping messages once lets the grid fill before its rows are searched.
                Application.DoEvents();
                // Column 8 holds the form ID, and setting column 3 to true ticks the form for
                // printing.
                DataGridViewRow crz160 = dialog.Others.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[8].Value == "CRZ160");
                crz160.Cells[3].Value = true;

                // 範囲ボタン → 範囲の画面で1人目のチェックを外して OK
                Timer timer = new Timer { Interval = 50 };
                // The cell click below does not return while the range dialog is open, so this
                // timer polls every 50 ms on the UI thread until the dialog is visible. It then
                // stops itself, unchecks item 0 (the first heir) and presses OK.
                timer.Tick += delegate
                {
                    Form range = Application.OpenForms.OfType<HandPrintRangeDialog>().FirstOrDefault(f => f.Visible);
                    if (range == null) return;
                    timer.Stop();
                    range.Controls.OfType<CheckedListBox>().Single().SetItemChecked(0, false);
                    range.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
                };
                timer.Start();
                // OnCellContentClick is protected, so it is invoked through reflection with column
                // 6 of the CRZ160 row, as if the user had clicked that cell.
                typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(dialog.Others, new object[] { new DataGridViewCellEventArgs(6, crz160.Index) });
                timer.Dispose();

                dialog.ClickPrint();

                // Single also asserts that exactly one draw class was printed.
                DrawClass printed = dialog.Printed.Single();
                Assert.Equal("CRZ160", printed.ID);
                Assert.Equal(1, printed.MaxPageNo);
                Assert.Equal(new[] { 3 }, printed.DataRows[0].Select(r => (int)r["C2"]));
                Assert.Equal(new[] { "相続　一郎" }, printed.DrawnFields.Where(f => f.FieldName.ToString() == "KSOZK1_D_2_C11").Select(f => f.Text[0]));
                dialog.Close();
            }
        }

        private static DB.KSOZK11Row Heir(DB db_, int c1_, int c2_, string name_)
        {
            DB.KSOZK11Row row = db_.KSOZK11.NewKSOZK11Row();
            row.VIEWIDX = c1_;
            row.C1 = c1_;
            row.C2 = c2_;
            row.C11 = name_;
            return row;
        }
    }
}
