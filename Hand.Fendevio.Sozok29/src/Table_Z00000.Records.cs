/*
 * Creates the empty per-recipient records this screen needs, then handles the buttons and the tab
 * event that refresh them. KeyListSetting first calls MakeZouyoRecords and only then the base
 * class, so the rows the key list is built from already exist. The three buttons share
 * ShowKZYUZOForm, which opens the recipient dialog on base.D and, after it closes, runs the same
 * record-making and redraw chain again. base.D's InvokeEvent flag is the shared state: it is
 * switched off while rows are added and then put back.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 贈与税の申告 (受贈者ごと) の画面の、受贈者の記録の用意とボタンの処理。
    /// </summary>
    public partial class Table_Z00000
    {
        /// <summary>
        /// 選んでいるタブ (0～5: KSA010・KSA011・KSA020・KSA030 (特定贈与者あり)・KSA030 (なし)・TEA065)
        /// </summary>
        public int SelectedTabIndex
        {
            get { return this.ultraTabControl1.SelectedTab.Index; }
        }

        #region 受贈者の記録

        /// <summary>
        /// 受贈者ごとの記録を用意してから、切り替えられる受贈者の一覧 (KSA0101 の C2、C1 の順) を作ります。
        /// </summary>
        protected override void KeyListSetting()
        {
            // This must run before base.KeyListSetting; otherwise a recipient added in the dialog
            // would have no KSA0101 row to appear in the list.
            this.MakeZouyoRecords();
            base.KeyListSetting();
        }

        /// <summary>
        /// 受贈者 (KZYUZO1 の C1&lt;&gt;0 の行) ごとに、1行の記録 (KSA0101・KSA0111・KSA0301・TEA0651、C2 が受贈者) と、
        /// 特定贈与者 (KTOKUT1 の C3 が受贈者) ごとの記録 (KSA0201、C3 が特定贈与者) がなければ作ります。
        /// 明細 (KSA0102・KSA0103・KSA0202・KSA0302) の行は、入力のときに RowAdd が足します。
        /// </summary>
        private void MakeZouyoRecords()
        {
            // With no data or read-only data nothing is created, and the base list is built from
            // the existing rows only.
            if (base.D == null || base.D.T == null || base.D.IsReadOnly) return;
            // The previous value is kept so that the finally block restores it, even when adding a
            // row throws.
            bool invokeEvent = base.D.InvokeEvent;
            try
            {
                // 空の記録を作るだけなので計算はしません
                base.D.InvokeEvent = false;
                // Rows whose C1 is 0 are skipped, and the rest are handled in ascending C1 order,
                // so VIEWIDX grows in that order for new rows.
                foreach (DataRow zyuzo in base.D.T.Tables["KZYUZO1"].Select("C1<>0", "C1"))
                {
                    object c1 = zyuzo["C1"];
                    object c2 = zyuzo["C2"];
                    // AddRecord skips a table that already has a row for this C2, so calling this
                    // again after each dialog adds no duplicates.
                    foreach (string table in new string[] { "KSA0101", "KSA0111", "KSA0301", "TEA0651" })
                    {
                        this.AddRecord(table, "C2=" + c2, "C1", c1, "C2", c2);
                    }
                    // c2 is concatenated into the filter without quotes, so it is compared as a
                    // number; only KTOKUT1 rows whose C11 is not empty give a KSA0201 record,
                    // taken in C4 order.
                    foreach (DataRow tokutei in base.D.T.Tables["KTOKUT1"].Select("C3=" + c2 + " AND C11<>''", "C4"))
                    {
                        // The KTOKUT1 column C2 becomes KSA0201's C3, and the existence check uses
                        // the pair C2 and C3, so one row is kept per recipient and donor pair.
                        this.AddRecord("KSA0201", "C2=" + c2 + " AND C3=" + tokutei["C2"], "C1", c1, "C2", c2, "C3", tokutei["C2"], "C4", tokutei["C4"]);
                    }
                }
            }
            catch
            {
            }
            finally
            {
                base.D.InvokeEvent = invokeEvent;
            }
        }

        /// <summary>
        /// 表 table_ に条件 where_ の行がなければ、値 (列名・値の組) を入れた行を最後 (VIEWIDX は最大+1) に足します。
        /// </summary>
        private void AddRecord(string table_, string where_, params object[] columnValues_)
        {
            // DataTableCollection returns null for an unknown name, so a table missing from the
            // data set is silently skipped.
            DataTable table = base.D.T.Tables[table_];
            if (table == null || table.Select(where_).Length > 0) return;
            DataRow row = table.NewRow();
            // On a table with no rows MAX gives DBNull, so the first row gets VIEWIDX 1; if the
            // largest existing value is 3, the new row gets 4.
            object max = table.Compute("MAX(VIEWIDX)", string.Empty);
            row["VIEWIDX"] = (max is DBNull ? 0 : Convert.ToInt32(max)) + 1;
            // Arguments are read as name and value pairs, for example "C1", c1, "C2", c2 sets two
            // columns; a trailing unpaired name is ignored.
            for (int i = 0; i + 1 < columnValues_.Length; i += 2)
            {
                string column = (string)columnValues_[i];
                // A column the table lacks is skipped rather than throwing.
                if (table.Columns.Contains(column)) row[column] = columnValues_[i + 1];
            }
            table.Rows.Add(row);
        }

        #endregion

        #region ボタン

        /// <summary>
        /// 受贈者の入力 (タブの表示を決める区分と、特定贈与者)
        /// </summary>
        private void laButton1Click_ShowForm()
        {
            // Each button passes its own flag, so only a second click on the same button is
            // blocked while its dialog is open.
            this.ShowKZYUZOForm(ref this._IsShowForm1);
        }

        /// <summary>
        /// 特定贈与者の入力 (修正申告書付表のタブ)
        /// </summary>
        private void laButton2Click_ShowForm()
        {
            this.ShowKZYUZOForm(ref this._IsShowForm2);
        }

        /// <summary>
        /// 特定贈与者の入力 (特定贈与者ごとのタブ)
        /// </summary>
        private void laButton3Click_ShowForm()
        {
            this.ShowKZYUZOForm(ref this._IsShowForm3);
        }

        /// <summary>
        /// この受贈者の入力画面 (Table_KZYUZO: 受贈者の1行と特定贈与者) をダイアログで開き (Esc で閉じる)、閉じたら
        /// 記録を作り直して、タブの表示・特定贈与者の一覧・明細を読み直します。開いている間は isShowForm_ が true です。
        /// </summary>
        private void ShowKZYUZOForm(ref bool isShowForm_)
        {
            // Without an active recipient row there is nothing to edit, so the click does nothing.
            if (isShowForm_ || this.ActiveKZYUZO1Row == null) return;
            isShowForm_ = true;
            try
            {
                base.LeaveCell();
                using (Table_KZYUZO form = new Table_KZYUZO(base.D, this.ActiveKZYUZO1Row.C1, base.IsKey))
                {
                    form.IsDialog = true;
                    form.DialogFormMainBase = base.Parent != null ? base.Parent.Parent as FormMainBase : null;
                    form.StartPosition = FormStartPosition.CenterParent;
                    // Esc でも閉じます
                    form.KeyPreview = true;
                    form.KeyDown += delegate (object sender_, KeyEventArgs e_) { if (e_.KeyCode == Keys.Escape) ((Form)sender_).Close(); };
                    // ShowDialog blocks until the form closes, so the refresh below sees whatever
                    // the dialog changed.
                    form.ShowDialog(this);
                }
                // Records are rebuilt first so that new recipients or donors have rows before the
                // buttons, lists and fields are redrawn.
                this.KeyListSetting();
                this.ChangeIndex_EnableButton();
                this.ChangeIndex_DBReDraw_Before();
                this.DBReDraw();
                this.ChangeIndex_MoveFirstField();
            }
            catch
            {
            }
            finally
            {
                // Cleared in finally so that an exception in the dialog or the refresh does not
                // leave the button blocked for good.
                isShowForm_ = false;
            }
        }

        #endregion

        #region タブ

        /// <summary>
        /// 隠していたタブが表示に戻ったとき (ページがタブに加わったとき)、その明細の一覧を画面に結び付け直します。
        /// </summary>
        private void ultraTabControl1_ControlAdded(object sender, ControlEventArgs e)
        {
            // BindControls is skipped before the handle exists or after disposal, when pages are
            // added during construction or teardown.
            if (this.IsHandleCreated && !this.IsDisposed) base.BindControls();
        }

        #endregion
    }
}
