/*
 * Builds a dialog for choosing either an heir row of table KSOZK11 or a recipient row of table
 * KZYUZO1. The id given to the constructor makes that choice, and it fixes the table name and name
 * column that every later step uses. The overrides hand the base dialog its rows, their display
 * texts and the selected row, and the Exec overrides carry out new, change, delete, move and OK.
 * Each edit raises RecalculationProc first, changes rows inside EditWithoutCalculate, then raises
 * DBRowEdit_Recalculation with IsID. Deletes and moves also raise events before the change, so the
 * host can close related screens. OK copies the chosen row's number, code and name into
 * properties; the Kihon button closes the dialog and asks for the basic-information form once it
 * has closed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Sozok29;
using DB = Hand.Fendevio.Sozok29.DB;

namespace CommonSozoku
{
    /// <summary>
    /// 相続人等 (KSOZK1: 表 KSOZK11 の C1&lt;&gt;0 の行) または受贈者 (KZYUZO: 表 KZYUZO1) の選択ダイアログ。
    /// 人を選んで OK で、その人の画面を開かせます (FormMain.Form_KihonSubForm)。
    /// 新規・変更 (氏名)・削除・上へ・下へで人の行を編集し、そのたびに FormMain へ画面を閉じさせ、再計算を待たせます。
    /// </summary>
    public class FormKSozokSelect : FormSelectBase
    {
        #region 定数

        /// <summary>相続人等の帳票ID</summary>
        public const string ID_KSOZK1 = "KSOZK1";
        /// <summary>受贈者の帳票ID</summary>
        public const string ID_KZYUZO = "KZYUZO";

        /// <summary>相続人等の画面のグループ (FormMain.Hantei_FormClose)</summary>
        private const int GROUP_KSOZK1 = 25;

        /// <summary>作成区分の既定値</summary>
        private const string SAKUSEI_SHINAI = "作成しない";

        /// <summary>
        /// 削除した相続人の値を FormMain.After_Delete(string[]) に渡す列の順
        /// (財産・遺贈・遺贈寄付特例・生命保険金・退職金・贈与4種・相続開始前相続人・相続人以外の遺贈・非課税資産等贈与)
        /// </summary>
        private static readonly string[] AFTER_DELETE_COLUMNS = { "C27", "C39", "C40", "C41", "C42", "C43", "C44", "C45", "C46", "C47", "C49", "C1001" };

        /// <summary>
        /// 削除する受贈者の値を FormMain.Before_Delete(string[]) に渡す列の順 (代理権限証書・添付書面1・添付書面2 の作成区分)
        /// </summary>
        private static readonly string[] BEFORE_DELETE_COLUMNS = { "C32", "C33", "C34" };

        /// <summary>新しい相続人の「該当・非該当」の欄 (0 が該当) を非該当 (1) にする列</summary>
        private static readonly string[] NEW_KSOZK11_HIGAITO = { "C27", "C34", "C35", "C36", "C39", "C40", "C41", "C42", "C47", "C49", "C1001" };

        /// <summary>新しい相続人の作成区分の列</summary>
        private static readonly string[] NEW_KSOZK11_SAKUSEI = { "C43", "C44", "C45", "C46" };

        /// <summary>新しい受贈者の作成区分の列</summary>
        private static readonly string[] NEW_KZYUZO1_SAKUSEI = { "C32", "C33", "C34" };

        #endregion

        #region イベント

        /// <summary>画面のグループを閉じさせます (削除の前)。</summary>
        public event Event_HanteiFormClose Hantei_FormClose;

        /// <summary>待っている再計算をさせます (行を編集する前)。</summary>
        public event Event_Notice RecalculationProc;

        /// <summary>待っている再計算をさせます (行を編集したあと、OK で閉じるとき)。</summary>
        public event Event_Notice RecalculationProcs;

        /// <summary>行を編集した表の帳票ID ("KSOZK1"/"KZYUZO") を知らせ、再計算を待たせます。</summary>
        public event Event_ID DBRowEdit_Recalculation;

        /// <summary>受贈者を削除する前に、その C32・C33・C34 (作成区分) を渡します (FormMain.Before_Delete(string[]))。</summary>
        public event Event_Values Before_Delete;

        /// <summary>相続人を削除したあとに、その C27・C39～C47・C49・C1001 を渡します (FormMain.After_Delete(string[]))。</summary>
        public event Event_Values After_Delete;

        /// <summary>受贈者を削除したあとに起こします。</summary>
        public event Event_Notice After_Delete_Zuzo;

        /// <summary>上へ・下へで並べ替える前に帳票IDを渡します。</summary>
        public event Event_ID Before_UpDown;

        /// <summary>帳票を開かせます (「基本情報」ボタン、ダイアログを閉じたあと)。</summary>
        public event Event_TyouhyouShow TyouhyouShow;

        #endregion

        #region フィールド

        /// <summary>
        /// True only for the "KZYUZO" id; it selects table KZYUZO1, name column C17 and the
        /// recipient branches of GetTexts, ExecNew and ExecDelete.
        /// </summary>
        private bool _Zuzo;
        private string _TableName;
        private string _NameColumn;
        /// <summary>
        /// Input box for the name: RowSelected fills it from the selected row, and ExecNew and
        /// ExecChange read its trimmed text.
        /// </summary>
        private TextBox _NameBox;
        /// <summary>
        /// Set only by the Kihon button, so the FormClosed handler raises TyouhyouShow for that
        /// close and for no other.
        /// </summary>
        private bool _ShowKihon;

        /// <summary>
        /// These stay 0, 0 and empty until ExecOK accepts a row; for recipients _C11 holds the C17
        /// name.
        /// </summary>
        private int _C1;
        private int _C2;
        private string _C11 = string.Empty;

        #endregion

        #region コンストラクタ

        public FormKSozokSelect()
        {
        }

        /// <summary>
        /// 相続人等・受贈者の選択ダイアログを作ります。
        /// </summary>
        /// <param name="D_">申告書データ</param>
        /// <param name="id_">"KSOZK1" (相続人等) または "KZYUZO" (受贈者)</param>
        /// <param name="index_">最初に選ぶ行の位置</param>
        public FormKSozokSelect(DataManager D_, string id_, int index_)
            : base(D_, id_, index_)
        {
            // Any id other than "KZYUZO", including "KSOZK1", takes the heir branch below.
            this._Zuzo = id_ == ID_KZYUZO;
            if (this._Zuzo)
            {
                this._TableName = "KZYUZO1";
                this._NameColumn = "C17";
                this.Text = "受贈者の選択";
                this.AddColumn("番号", 50, true);
                this.AddColumn("受贈者の氏名", 220, false);
                this.AddColumn("年分", 60, true);
                this.AddColumn("修正区分", 80, false);
            }
            else
            {
                this._TableName = "KSOZK11";
                this._NameColumn = "C11";
                this.Text = "相続人等の選択";
                this.AddColumn("番号", 50, true);
                this.AddColumn("氏名", 220, false);
                this.AddColumn("続柄", 120, false);
            }
            this.SetButtons(true, true, true, true, true);
            this.AddButton("buttonKihon", "基本情報(&K)", new EventHandler(this.buttonKihon_Click));
            this._NameBox = this.AddInputText("textName", "氏名");
            // Attached once here, so the basic-information form is requested only after this
            // dialog has finished closing.
            this.FormClosed += new FormClosedEventHandler(this.FormKSozokSelect_FormClosed);
        }

        #endregion

        #region プロパティ

        /// <summary>選んだ人の番号 (表示順 C1)</summary>
        public int IsC1
        {
            get { return this._C1; }
        }

        /// <summary>選んだ人のコード (C2)</summary>
        public int IsC2
        {
            get { return this._C2; }
        }

        /// <summary>選んだ人の氏名 (相続人 C11、受贈者 C17)</summary>
        public string IsC11
        {
            get { return this._C11; }
        }

        private DataTable Table
        {
            // Looked up on every access rather than cached, so each edit works on the table
            // currently held in the collection.
            get { return this.D.T.Tables[this._TableName]; }
        }

        #endregion

        #region 一覧

        protected override DataRow[] GetRows()
        {
            // Only rows with nonzero C1 are listed, in C1 order; Renumber uses the same filter, so
            // renumbering covers exactly the listed rows.
            return this.Table.Select("C1<>0", "C1");
        }

        protected override string[] GetTexts(DataRow row_)
        {
            if (this._Zuzo)
            {
                // A year of 0 shows as blank; a value of 5 shows as "5年分".
                int nen = ToInt(row_["C10"]);
                return new string[] { ToText(row_["C1"]), ToText(row_["C17"]), nen == 0 ? string.Empty : nen.ToString() + "年分", ToText(row_["C31"]) };
            }
            return new string[] { ToText(row_["C1"]), ToText(row_["C11"]), ToText(row_["C26"]) };
        }

        protected override void RowSelected(DataRow row_)
        {
            // A null row, meaning nothing is selected, clears the box.
            this._NameBox.Text = row_ == null ? string.Empty : ToText(row_[this._NameColumn]);
        }

        #endregion

        #region 編集

        /// <summary>
        /// 新しい人を最後に加えます。番号 (C1) とコード (C2) は最大＋1 (相続人のコードは 2 から。1 は合計の行)。
        /// </summary>
        protected override DataRow ExecNew()
        {
            // Pending recalculation is requested before the table is touched, and the new row is
            // built inside EditWithoutCalculate.
            this.OnRecalculationProc();
            DataTable table = this.Table;
            DataRow row = table.NewRow();
            this.EditWithoutCalculate(delegate
            {
                // VIEWIDX and C1 are one more than MaxOf returns for the column; if it returns 3
                // the new row gets 4, placing it after the existing rows in C1 order.
                row["VIEWIDX"] = MaxOf(table, "VIEWIDX", null) + 1;
                row["C1"] = MaxOf(table, "C1", null) + 1;
                if (this._Zuzo)
                {
                    row["C2"] = MaxOf(table, "C2", null) + 1;
                    row["C17"] = this._NameBox.Text.Trim();
                    foreach (string column in NEW_KZYUZO1_SAKUSEI)
                    {
                        row[column] = SAKUSEI_SHINAI;
                    }
                }
                else
                {
                    // Math.Max keeps a new heir code at 2 or more: if MaxOf gives 0 the code is 2,
                    // and if it gives 5 the code is 6. Recipient codes have no such floor and
                    // start at 1.
                    row["C2"] = Math.Max(MaxOf(table, "C2", null), 1) + 1;
                    row["C11"] = this._NameBox.Text.Trim();
                    // Sets 1 in each applicability column, which per the constant's note means not
                    // applicable.
                    foreach (string column in NEW_KSOZK11_HIGAITO)
                    {
                        row[column] = 1;
                    }
                    foreach (string column in NEW_KSOZK11_SAKUSEI)
                    {
                        row[column] = SAKUSEI_SHINAI;
                    }
                }
                // The row joins the table only after all its values are set, still inside the
                // delegate.
                table.Rows.Add(row);
            });
            // Raised after the delegate returns, with IsID, so the host knows which table changed.
            this.OnDBRowEdit_Recalculation();
            return row;
        }

        /// <summary>
        /// 選んだ人の氏名を入力欄の氏名にします。
        /// </summary>
        protected override bool ExecChange(DataRow row_)
        {
            // The trimmed text is compared with the stored name. An unchanged name returns false
            // and raises no event, but an empty box still overwrites a non-empty name.
            string name = this._NameBox.Text.Trim();
            if (ToText(row_[this._NameColumn]) == name)
            {
                return false;
            }
            this.OnRecalculationProc();
            this.EditWithoutCalculate(delegate { row_[this._NameColumn] = name; });
            this.OnDBRowEdit_Recalculation();
            return true;
        }

        /// <summary>
        /// 選んだ人を消し、残りの番号 (C1) を 1 から振り直します。
        /// 消す前に関係する画面を閉じさせ (受贈者は Before_Delete、相続人は相続人等の画面のグループ)、
        /// 消したあとに After_Delete (相続人) / After_Delete_Zuzo (受贈者) を起こします。
        /// </summary>
        protected override bool ExecDelete(DataRow row_)
        {
            this.OnRecalculationProc();

            // Read before the row is removed, because After_Delete receives these values
            // afterwards. Values puts an empty string for any column the table lacks.
            string[] afterValues = Values(row_, AFTER_DELETE_COLUMNS);
            if (this._Zuzo)
            {
                if (this.Before_Delete != null)
                {
                    // Recipients pass C32–C34 out while the row can still be read.
                    this.Before_Delete(Values(row_, BEFORE_DELETE_COLUMNS));
                }
            }
            else
            {
                // Heirs close the screen group 25 before their row goes.
                this.OnHantei_FormClose(GROUP_KSOZK1);
            }

            this.EditWithoutCalculate(delegate
            {
                // Removal and renumbering share one delegate. With numbers 1,2,3,4, deleting the
                // second leaves 1,2,3 with no gap.
                this.D.DBRowEdit(row_, DBEditType.行消去);
                this.Renumber();
            });
            // The host is told of the edit before the after-delete events, which carry the values
            // captured earlier.
            this.OnDBRowEdit_Recalculation();

            if (this._Zuzo)
            {
                if (this.After_Delete_Zuzo != null)
                {
                    this.After_Delete_Zuzo();
                }
            }
            else
            {
                if (this.After_Delete != null)
                {
                    this.After_Delete(afterValues);
                }
            }
            return true;
        }

        /// <summary>
        /// 隣の人と番号 (C1) と表示位置 (VIEWIDX) を入れ替えます。その前に Before_UpDown で画面を閉じさせます。
        /// </summary>
        protected override bool ExecMove(DataRow row_, DataRow other_, bool up_)
        {
            this.OnRecalculationProc();
            if (this.Before_UpDown != null)
            {
                // Raised with IsID before the swap, so the host can close screens before the order
                // changes.
                this.Before_UpDown(this.IsID);
            }
            this.EditWithoutCalculate(delegate
            {
                // C1 and VIEWIDX are both swapped so the list order and the view order stay in
                // step.
                Swap(row_, other_, "C1");
                Swap(row_, other_, "VIEWIDX");
            });
            this.OnDBRowEdit_Recalculation();
            return true;
        }

        /// <summary>
        /// 選んだ人の C1・C2・氏名を受け取ります。行を編集していたら、開く前に再計算させます。
        /// </summary>
        protected override bool ExecOK(DataRow row_)
        {
            // With nothing selected, OK is refused and the properties keep their old values.
            if (row_ == null)
            {
                return false;
            }
            this._C1 = ToInt(row_["C1"]);
            this._C2 = ToInt(row_["C2"]);
            this._C11 = ToText(row_[this._NameColumn]);
            // RecalculationProcs is raised only when IsEdited reports that this dialog changed
            // rows.
            if (this.IsEdited && this.RecalculationProcs != null)
            {
                this.RecalculationProcs();
            }
            return true;
        }

        /// <summary>
        /// 番号 (C1&lt;&gt;0 の行の C1) を今の順に 1 から振り直します。
        /// </summary>
        private void Renumber()
        {
            // Walks the listed rows in their current C1 order and gives them 1, 2, 3 …; the values
            // 1,3,4 become 1,2,3.
            int no = 1;
            foreach (DataRow row in this.Table.Select("C1<>0", "C1"))
            {
                // Rows that already hold their number are not written.
                if (ToInt(row["C1"]) != no)
                {
                    row["C1"] = no;
                }
                no++;
            }
        }

        private static string[] Values(DataRow row_, string[] columns_)
        {
            List<string> values = new List<string>();
            foreach (string column in columns_)
            {
                // A missing column yields an empty string, so the result always has the length and
                // order of columns_.
                values.Add(row_.Table.Columns.Contains(column) ? ToText(row_[column]) : string.Empty);
            }
            return values.ToArray();
        }

        #endregion

        #region イベントを起こす

        private void OnHantei_FormClose(int group_)
        {
            // With no handler attached, each raiser does nothing.
            if (this.Hantei_FormClose != null)
            {
                this.Hantei_FormClose(group_);
            }
        }

        private void OnRecalculationProc()
        {
            if (this.RecalculationProc != null)
            {
                this.RecalculationProc();
            }
        }

        private void OnDBRowEdit_Recalculation()
        {
            if (this.DBRowEdit_Recalculation != null)
            {
                this.DBRowEdit_Recalculation(this.IsID);
            }
        }

        private void buttonKihon_Click(object sender, EventArgs e)
        {
            // 被相続人の情報は基本情報の画面にあります。閉じたあとで開かせます。
            this._ShowKihon = true;
            // Cancel lets the caller see that no person was chosen.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void FormKSozokSelect_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (this._ShowKihon && this.TyouhyouShow != null)
            {
                // The flag is cleared before raising, so one button press requests the form once.
                this._ShowKihon = false;
                this.TyouhyouShow("KKIHON_KIHON", "基本情報");
            }
        }

        #endregion
    }
}
