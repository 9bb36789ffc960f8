/*
 * Lets the user pick one property for a Schedule 11 appendix screen, taking the list from a source
 * chosen by screen type. Types 1 and 3 list properties flagged in SZAIRI1, and type 2 lists
 * special-selection rows of SELECT1. OK stores the chosen row's number as a string in IsNo. New
 * instead raises ButtonNewClick, sets IsNo to NO_NEW and closes with OK. Up and Down swap the
 * number column between adjacent rows with calculation suspended, then raise
 * DBRowEdit_Recalculation; type 2 has no number column to swap, so ExecMove refuses there.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Sozok29;

namespace CommonSozoku
{
    /// <summary>
    /// 第11表付表の財産の選択ダイアログ (FormMain.Form_S11SubForm)。画面の種類 (SELECT1.C1 と同じ) ごとに:
    /// 1 = 付表2の1の2 (S11F21): 財産 SZAIRI1 の C201=1 の行を番号 C211 の順に、
    /// 2 = 付表2の3 (S11F23): 特例の選択 SELECT1 の C1=2 の行を C2 の順に (番号は C233 = S11F231 の C1)、
    /// 3 = 付表4 (S11F40): 財産 SZAIRI1 の C401=1 の行を番号 C411 の順に並べます。
    /// OK で選んだ番号を IsNo に返します。新規 (種類 1・3) は財産を入力させるため IsNo = "-99" で閉じます
    /// (FormMain は相続財産の一覧 Table_SZAIRI を開きます)。上へ・下へで番号を入れ替えます。
    /// </summary>
    public class FormZaisanSelect : FormSelectBase
    {
        #region 定数

        /// <summary>財産の入力 (相続財産の一覧) へ進むときの IsNo</summary>
        public const string NO_NEW = "-99";

        #endregion

        #region イベント

        /// <summary>番号を入れ替えた画面の帳票ID を知らせ、再計算を待たせます。</summary>
        public event Event_ID DBRowEdit_Recalculation;

        /// <summary>新規 (財産の入力へ進む) を押したとき、閉じる前に帳票IDを渡します。</summary>
        public event Event_ID ButtonNewClick;

        #endregion

        #region フィールド

        /// <summary>
        /// Chooses the row source in GetRows; value 2 also switches the number column and the
        /// property lookup in GetTexts and NoOf.
        /// </summary>
        private int _ScreenType;
        /// <summary>
        /// When false, GetRows returns no rows at all, so the list stays empty.
        /// </summary>
        private bool _Enable;
        private bool _Check;
        /// <summary>
        /// Column that ExecMove swaps; it is empty for type 2 and for unknown types.
        /// </summary>
        private string _NoColumn = string.Empty;
        /// <summary>
        /// Empty until OK or New sets it.
        /// </summary>
        private string _No = string.Empty;

        #endregion

        #region コンストラクタ

        public FormZaisanSelect()
        {
        }

        /// <summary>
        /// 財産の選択ダイアログを作ります。
        /// </summary>
        /// <param name="D_">申告書データ</param>
        /// <param name="id_">帳票ID ("S11F21"/"S11F23"/"S11F40")</param>
        /// <param name="screenType_">画面の種類 (1/2/3)</param>
        /// <param name="enable_">選べる財産があるか (特例の選択 SELECT1 に行があるか)</param>
        /// <param name="check_">帳票を作成する設定か</param>
        /// <param name="index_">最初に選ぶ行の位置</param>
        public FormZaisanSelect(DataManager D_, string id_, int screenType_, bool enable_, bool check_, int index_)
            : base(D_, id_, index_)
        {
            this._ScreenType = screenType_;
            this._Enable = enable_;
            this._Check = check_;
            // Type 2 rows carry their number in C233 instead, which NoOf reads directly.
            switch (screenType_)
            {
                case 1:
                    this._NoColumn = "C211";
                    this.Text = "財産の選択 (第11・11の2表の付表1 小規模宅地等)";
                    break;
                case 2:
                    this._NoColumn = string.Empty;
                    this.Text = "財産の選択 (第11・11の2表の付表2 特定計画山林)";
                    break;
                case 3:
                    this._NoColumn = "C411";
                    this.Text = "財産の選択 (第11・11の2表の付表4)";
                    break;
                default:
                    this.Text = "財産の選択";
                    break;
            }
            this.AddColumn("番号", 50, true);
            this.AddColumn("種類", 120, false);
            this.AddColumn("細目", 120, false);
            this.AddColumn("所在場所等", 180, false);
            this.AddColumn("価額", 110, true);

            // New and the move buttons are offered only where rows have their own number column,
            // so type 2 gets neither.
            bool numbered = this._NoColumn.Length != 0;
            this.SetButtons(numbered, false, false, numbered, true);

            if (!enable_)
            {
                this.SetMessage("特例の対象として選んだ財産がありません。新規で財産を入力してください。");
            }
            else if (!check_)
            {
                this.SetMessage("この帳票は「作成しない」に設定されています。");
            }
        }

        #endregion

        #region プロパティ

        /// <summary>選んだ財産の番号 (C211 / C233 / C411)。新規のときは "-99"。</summary>
        public string IsNo
        {
            get { return this._No; }
        }

        #endregion

        #region 一覧

        protected override DataRow[] GetRows()
        {
            // With no selectable property the list is empty and no table is queried.
            if (!this._Enable)
            {
                return new DataRow[0];
            }
            // An unknown type falls through to an empty list.
            switch (this._ScreenType)
            {
                case 1:
                    return this.D.T.Tables["SZAIRI1"].Select("C201=1", "C211");
                case 2:
                    return this.D.T.Tables["SELECT1"].Select("C1=2", "C2");
                case 3:
                    return this.D.T.Tables["SZAIRI1"].Select("C401=1", "C411");
            }
            return new DataRow[0];
        }

        protected override string[] GetTexts(DataRow row_)
        {
            // For types 1 and 3 the listed row is itself the SZAIRI1 property row.
            DataRow zaisan = row_;
            if (this._ScreenType == 2)
            {
                // 特例の選択の行 (C2 = 財産の C1) から財産の行を引きます
                zaisan = CalculateCommon.IsSZAIRI1Row(this.D, ToInt(row_["C2"]));
                // If the property row is not found, the line still shows its number and C116/C117
                // from the selection row, leaving type and value blank.
                if (zaisan == null)
                {
                    return new string[] { this.NoOf(row_), string.Empty, ToText(row_["C116"]), ToText(row_["C117"]), string.Empty };
                }
            }
            return new string[] { this.NoOf(row_), ToText(zaisan["C101"]), ToText(zaisan["C111"]), ToText(zaisan["C116"]), ToText(zaisan["C124"]) };
        }

        private string NoOf(DataRow row_)
        {
            // Type 2 reads C233, the other types read _NoColumn; e.g. a C211 of 3 gives "3", the
            // same text the grid shows.
            return ToInt(row_[this._ScreenType == 2 ? "C233" : this._NoColumn]).ToString();
        }

        #endregion

        #region 編集

        /// <summary>
        /// 新規: 財産の入力 (相続財産の一覧) へ進むため、IsNo = "-99" で OK として閉じます。
        /// </summary>
        protected override DataRow ExecNew()
        {
            // The event fires before closing, so the caller gets the form ID while the dialog is
            // still open.
            if (this.ButtonNewClick != null)
            {
                this.ButtonNewClick(this.IsID);
            }
            // The caller tells New apart from a real selection by this value.
            this._No = NO_NEW;
            this.CloseWithOK();
            return null;
        }

        /// <summary>
        /// 隣の財産と番号 (C211 / C411) を入れ替えます。
        /// </summary>
        protected override bool ExecMove(DataRow row_, DataRow other_, bool up_)
        {
            if (this._NoColumn.Length == 0)
            {
                return false;
            }
            // Only the number values change places between the two rows, e.g. numbers 2 and 3
            // trade; calculation is suspended while they do.
            this.EditWithoutCalculate(delegate { Swap(row_, other_, this._NoColumn); });
            // Passes the form ID so the caller can recalculate after the swap.
            if (this.DBRowEdit_Recalculation != null)
            {
                this.DBRowEdit_Recalculation(this.IsID);
            }
            return true;
        }

        protected override bool ExecOK(DataRow row_)
        {
            if (row_ == null)
            {
                return false;
            }
            // Returns the same string the grid shows in its number column.
            this._No = this.NoOf(row_);
            return true;
        }

        #endregion
    }
}
