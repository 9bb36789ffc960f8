/*
 * Edits the list of successor companies for the share tax-deferral schedules in a grid dialog
 * built on FormSelectBase. The constructor turns the form ID into one schedule label. That label
 * filters the rows GetRows returns, sorted by C20, and also sets the default in the schedule
 * combo. Every edit runs through the work items: WriteWorkItems rebuilds them with calculation
 * suspended and copies the input boxes in, then S082A0_POST applies the operation code to the
 * table. ExecNew, ExecDelete and ExecMove then read the result back from the table, and each edit
 * that succeeds raises its event with the form ID, key C21 and rank C20.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Sozok29;

namespace CommonSozoku
{
    /// <summary>
    /// 株式等の納税猶予 (第8の2表・付表1～3) の承継会社の一覧 (表 S082A01: C20 順位、C21 キー、C22 名称、C11 相続人コード、C57 付表) の
    /// 編集ダイアログ (FormMain.Form_S082SubForm)。付表の画面 (S082F1～F3) から開くとその付表の行を、それ以外は全ての行を順位の順に並べます。
    /// 行の編集は作業項目 S082A0_T_… を通して CalculateDefault.MakeWorkTable_S082A01 (読込み) と
    /// CalculateDefaultToTable.S082A0_POST (書込み: 0 新規・1 変更・2 削除・3 上へ・4 下へ) で行い、
    /// 編集のあとに各ボタンのイベントで帳票ID・行のキー (C21)・順位 (C20) を FormMain に渡します。
    /// 行の編集は計算を止めて行うので、再計算は FormMain (イベントの受け手・閉じたあとの RecalculationProc) にまかせます。
    /// </summary>
    public class FormSyokeKaisyaSelect : FormSelectBase
    {
        #region 定数

        private const string TABLE = "S082A01";

        /// <summary>
        /// Schedule labels in order, one for each of S082F1 to S082F3; GetRows filters C57 and
        /// SelectFuhyo picks the combo item by comparing against these exact strings.
        /// </summary>
        private static readonly string[] FUHYO = { "付表１", "付表２", "付表３" };

        #endregion

        #region イベント

        /// <summary>新規で行を加えたあと</summary>
        public event Event_RowButton ButtonNewClick;

        /// <summary>変更で行を書き換えたあと</summary>
        public event Event_RowButton ButtonChangeClick;

        /// <summary>削除で行を消したあと (C21・C20 は消した行の値)</summary>
        public event Event_RowButton ButtonDeleteClick;

        /// <summary>上へで順位を入れ替えたあと</summary>
        public event Event_RowButton ButtonUpClick;

        /// <summary>下へで順位を入れ替えたあと</summary>
        public event Event_RowButton ButtonDownClick;

        #endregion

        #region フィールド

        /// <summary>
        /// Empty when the dialog is opened from a screen other than a schedule; GetRows then shows
        /// all rows and the title gets no suffix.
        /// </summary>
        private string _Fuhyo = string.Empty;
        private TextBox _NameBox;
        private ComboBox _HeirBox;
        private ComboBox _FuhyoBox;

        #endregion

        #region コンストラクタ

        public FormSyokeKaisyaSelect()
        {
        }

        /// <summary>
        /// 承継会社の編集ダイアログを作ります。
        /// </summary>
        /// <param name="D_">申告書データ</param>
        /// <param name="id_">帳票ID (S08200・S082S0・S082F1～F3・TEZ000)</param>
        /// <param name="enable_">対象の行があるか</param>
        /// <param name="check_">帳票を作成する設定か</param>
        public FormSyokeKaisyaSelect(DataManager D_, string id_, bool enable_, bool check_)
            : base(D_, id_, 0)
        {
            // Only S082F1 to S082F3 pick a schedule; any other ID, such as S08200 or TEZ000,
            // leaves _Fuhyo empty.
            switch (id_)
            {
                case "S082F1":
                    this._Fuhyo = FUHYO[0];
                    break;
                case "S082F2":
                    this._Fuhyo = FUHYO[1];
                    break;
                case "S082F3":
                    this._Fuhyo = FUHYO[2];
                    break;
            }
            this.Text = "承継会社の一覧" + (this._Fuhyo.Length == 0 ? string.Empty : " (" + this._Fuhyo + ")");
            this.AddColumn("順位", 50, true);
            this.AddColumn("会社名", 200, false);
            this.AddColumn("相続人等", 140, false);
            this.AddColumn("付表", 70, false);
            this.SetButtons(true, true, true, true, false);

            this._NameBox = this.AddInputText("textName", "会社名");
            this._HeirBox = this.AddInputCombo("comboHeir", "相続人等");
            this._FuhyoBox = this.AddInputCombo("comboFuhyo", "付表");
            // 株式等の納税猶予の対象の相続人等 (KSOZK11.C40=0)
            this.FillHeirs(this._HeirBox, "C40=0");
            // The combo items follow FUHYO order, so SelectFuhyo can use the array index directly
            // as SelectedIndex.
            foreach (string fuhyo in FUHYO)
            {
                this._FuhyoBox.Items.Add(fuhyo);
            }
            // Preselects the dialog's own schedule for new rows; with no schedule the first item
            // is chosen.
            this.SelectFuhyo(this._Fuhyo);

            // Only one message is shown: having no rows takes priority over the do-not-create
            // setting.
            if (!enable_)
            {
                this.SetMessage("対象の承継会社がありません。新規で入力してください。");
            }
            else if (!check_)
            {
                this.SetMessage("この帳票は「作成しない」に設定されています。");
            }
        }

        #endregion

        #region 一覧

        protected override DataRow[] GetRows()
        {
            // A null filter selects every row, otherwise only this schedule's rows; sorting by C20
            // keeps the grid in rank order.
            return this.D.T.Tables[TABLE].Select(this._Fuhyo.Length == 0 ? null : "C57='" + this._Fuhyo + "'", "C20");
        }

        protected override string[] GetTexts(DataRow row_)
        {
            // The heir column shows the name looked up from code C11, not the raw code.
            return new string[] { ToText(row_["C20"]), ToText(row_["C22"]), this.HeirName(ToInt(row_["C11"])), ToText(row_["C57"]) };
        }

        protected override void RowSelected(DataRow row_)
        {
            // No selection resets the inputs for a new entry: blank name, heir value 0 and the
            // dialog's own schedule.
            if (row_ == null)
            {
                this._NameBox.Text = string.Empty;
                SelectValue(this._HeirBox, 0);
                this.SelectFuhyo(this._Fuhyo);
                return;
            }
            this._NameBox.Text = ToText(row_["C22"]);
            SelectValue(this._HeirBox, ToInt(row_["C11"]));
            this.SelectFuhyo(ToText(row_["C57"]));
        }

        private void SelectFuhyo(string fuhyo_)
        {
            int index = Array.IndexOf(FUHYO, fuhyo_);
            // An unknown or empty label gives index -1 and falls back to the first schedule, so
            // the combo always has a selection.
            this._FuhyoBox.SelectedIndex = index < 0 ? 0 : index;
        }

        #endregion

        #region 編集

        /// <summary>
        /// 作業項目を新規の既定値にし (MakeWorkTable_S082A01 の 0)、入力欄の値を入れて行を加えます (S082A0_POST の 0)。
        /// </summary>
        protected override DataRow ExecNew()
        {
            // Type 0 fills the work items with new-row defaults, and the input values then
            // overwrite them; key 0 is passed because no row exists yet.
            this.WriteWorkItems(0, 0);
            CalculateDefaultToTable.S082A0_POST(this.D, 0, 0, 0);
            this.D.Modified = true;
            // The row with the largest C21 is taken as the new one; if none is found, no event is
            // raised and null is returned.
            DataRow row = this.FindRow(MaxOf(this.D.T.Tables[TABLE], "C21", null));
            if (row != null)
            {
                Raise(this.ButtonNewClick, this.IsID, row);
            }
            return row;
        }

        /// <summary>
        /// 作業項目に選んだ行を読み (MakeWorkTable_S082A01 の 1)、入力欄の値を入れて書き戻します (S082A0_POST の 1)。
        /// </summary>
        protected override bool ExecChange(DataRow row_)
        {
            // The key is read first so the same row is loaded into the work items and written back
            // from them.
            int c21 = ToInt(row_["C21"]);
            this.WriteWorkItems(1, c21);
            CalculateDefaultToTable.S082A0_POST(this.D, 1, c21, 0);
            this.D.Modified = true;
            Raise(this.ButtonChangeClick, this.IsID, row_);
            return true;
        }

        /// <summary>
        /// 選んだ行を消します (S082A0_POST の 2。順位は 1 から振り直されます)。
        /// </summary>
        protected override bool ExecDelete(DataRow row_)
        {
            // Key and rank are copied before POST, because the row is removed and the event must
            // still report the deleted row's values.
            int c21 = ToInt(row_["C21"]);
            int c20 = ToInt(row_["C20"]);
            CalculateDefaultToTable.S082A0_POST(this.D, 2, c21, 0);
            // If the key is still found, the delete did not happen; false is returned and no event
            // is raised.
            if (this.FindRow(c21) != null)
            {
                return false;
            }
            if (this.ButtonDeleteClick != null)
            {
                this.ButtonDeleteClick(this.IsID, c21, c20);
            }
            return true;
        }

        /// <summary>
        /// 順位を一つ上 (S082A0_POST の 3) / 下 (4) の行と入れ替えます。
        /// </summary>
        protected override bool ExecMove(DataRow row_, DataRow other_, bool up_)
        {
            // Moves are addressed by rank, not key: code 3 or 4 with rank c20. The rank is read
            // again afterwards; if it is unchanged, nothing moved, so the method returns false
            // without marking the data modified (e.g. rank 2 moved up should read back as 1).
            int c20 = ToInt(row_["C20"]);
            CalculateDefaultToTable.S082A0_POST(this.D, up_ ? 3 : 4, 0, c20);
            if (ToInt(row_["C20"]) == c20)
            {
                return false;
            }
            this.D.Modified = true;
            Raise(up_ ? this.ButtonUpClick : this.ButtonDownClick, this.IsID, row_);
            return true;
        }

        /// <summary>
        /// 作業項目を作り (MakeWorkTable_S082A01)、入力欄の値を作業項目 (S082A0_T_1_1_2 会社名、_10 相続人コード、_12 付表) に入れます。
        /// </summary>
        /// <param name="boolType_">0 新規 (既定値)、1 変更 (行 C21 の値)</param>
        /// <param name="C21_">変更する行のキー</param>
        private void WriteWorkItems(int boolType_, int C21_)
        {
            // Calculation stays suspended while the work items are built and filled, so setting
            // each item does not trigger recalculation part-way through.
            this.EditWithoutCalculate(delegate
            {
                CalculateDefault.MakeWorkTable_S082A01(this.D, boolType_, C21_);
                this.D["S082A0_T_1_1_2"].S = this._NameBox.Text.Trim();
                this.D["S082A0_T_1_1_10"].I = SelectedValue(this._HeirBox);
                // If no schedule is selected, the first label is written so the schedule item is
                // never left null.
                this.D["S082A0_T_1_1_12"].S = this._FuhyoBox.SelectedItem as string ?? FUHYO[0];
            });
        }

        private DataRow FindRow(int c21_)
        {
            // Returns the first match; C21 is an integer key, so the filter compares numbers.
            DataRow[] rows = this.D.T.Tables[TABLE].Select("C21=" + c21_.ToString());
            return rows.Length == 0 ? null : rows[0];
        }

        /// <summary>
        /// Reads C21 and C20 from the row after the edit, so the event gets the rank as it is after
        /// the change or move.
        /// </summary>
        private static void Raise(Event_RowButton event_, string id_, DataRow row_)
        {
            if (event_ != null)
            {
                event_(id_, ToInt(row_["C21"]), ToInt(row_["C20"]));
            }
        }

        #endregion
    }
}
