/*
 * Drives a blank-paper print dialog for inheritance and gift tax forms, answering the hooks of
 * SozokuPrintHakushiDialog for which forms are listed, selectable, ranged, ordered and printed.
 * Load fills seven grids, retitles some rows and restores options from ConfigManager; SaveSetting
 * and ucInjiSettei1.SaveSetting write them back on close or through SaveInjiSettei. IsRange seeds
 * RangeSelection, RangeKeys and DBTableName from GetRangeDataRows, and RangeButtonClick later
 * reads them so the user can narrow the rows. At print time OnBeforePrint reorders draw classes
 * per person, while SozokuPrintHantei and IsPrintHantei pick the output mode and skip ranges with
 * nothing ticked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Text;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinTabControl;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.FendevioCommon2;
using Hand.Fendevio.Sozok29.Print;

namespace Hand.Fendevio.Sozok29
{
    public partial class PrintHakushiDialog : SozokuPrintHakushiDialog
    {
        /// <summary>
        /// True from construction until the Shown handler clears it; while it is true,
        /// tabPrint_SelectedTabChanged leaves focus alone, so tab changes raised during setup do
        /// not pull focus into ucInjiSettei1.
        /// </summary>
        bool _Setting = false;

        public PrintHakushiDialog()
        {
            // InitializeComponent must run before anything below, because the event hookups and
            // the flag refer to controls and tabs it configures.
            InitializeComponent();
            _Setting = true;
            // ハンドフォーム設定
            this.PRINTDATADLL = "SozokPrn29.dll";

            // The base dialog's onRangeButtonClick event is routed to RangeButtonClick, which
            // reads the RangeSelection and DBTableName entries that IsRange created for the same
            // form ID.
            this.onRangeButtonClick += new RangeButtonClick(RangeButtonClick);
            // Attached after InitializeComponent, so the tab additions made there cannot reach
            // tabPrint_SelectedTabChanged.
            this.tabPrint.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(tabPrint_SelectedTabChanged);
        }

        /// <summary>
        /// Moves focus into the print-settings control when tabPrint switches to the tab at index
        /// 4, but only once _Setting has been cleared by the Shown handler.
        /// </summary>
        private void tabPrint_SelectedTabChanged(object sender, Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventArgs e)
        {
            // Any other tab index does nothing here.
            if (e.Tab.Index == 4)
            {
                // tabPrint_SelectedTabChangedで_Settingフラグでコントロールしてたのですが
                //_Settingがtrueのとき、フォームをShowModalではなくShow（非同期表示）して印刷するとき
                //このイベントが強制的に発生してしまってFocusがucInjiSettei1のコントロールに渡ってしまい
                //印刷したのですが、印刷ダイアログがFocusに入る前に印刷してしまうという現象になっていました
                //ucInjiSettei1.LoadSetting();を部分的に切り離して_Settingがtrueのとき、フォーカスを設定しないということで
                //強制的なフォーカスイベント発生を回避。_Settingがfalseとの時は、ユーザーが印刷設定確認へ移動したのがアクティブなので
                //フォーカスを設定する。
                if (_Setting == false)
                {
                    ucInjiSettei1.Focus();
                    // The container is focused first, then FocusSetting is given the index of the
                    // inner tab currently selected in ucInjiSettei1.ultraTabControl1.
                    ucInjiSettei1.FocusSetting(ucInjiSettei1.ultraTabControl1.SelectedTab.Index);;
                }
            }
        }

        /// <summary>
        /// Reports whether any ticked row is one of the three forms S010S0, S010F1 or TEZ020 whose
        /// matching page checkbox in ucInjiSettei1 is also on. An empty password from CipherD
        /// short-circuits to false before any row is read, so these forms never count without one.
        /// </summary>
        protected override bool IsMyNumberPrint(HandDataGridView DataGridView_)
        {
            // パスワード未設定時は、マイナンバー帳票を出力しない。
            if (base.DataManager.CipherD.GetPassword() == string.Empty)
            {
                return false;
            }

            // Rows are scanned in grid order and the first hit ends the scan; rows with other IDs
            // fall through the switch, and a null tick cell counts as unticked.
            foreach (DataGridViewRow dgvRow in DataGridView_.Rows)
            {
                switch (dgvRow.Cells[8].Value.ToString())
                {
                    case "S010S0":
                        // Each case needs both the grid tick in cell 3 and that form's own page
                        // checkbox; for example, an S010F1 row ticked in the grid while
                        // ckS010F1_Page is off does not count, and the scan goes on to the next
                        // row.
                        if (dgvRow.Cells[3].Value != null
                            && (bool)dgvRow.Cells[3].Value == true)
                        {
                            if (ucInjiSettei1.ckS010S0_Page.Checked == true)
                            {
                                return true;
                            }
                        }
                        break;
                    case "S010F1":
                        if (dgvRow.Cells[3].Value != null
                            && (bool)dgvRow.Cells[3].Value == true)
                        {
                            if (ucInjiSettei1.ckS010F1_Page.Checked == true)
                            {
                                return true;
                            }
                        }
                        break;
                    case "TEZ020":
                        if (dgvRow.Cells[3].Value != null
                            && (bool)dgvRow.Cells[3].Value == true)
                        {
                            if (ucInjiSettei1.ckTEZ020_Page.Checked == true)
                            {//確定・修正の判定がない
                                return true;
                            }
                        }
                        break;
                }
            }
            return false;
        }

        /// <summary>
        /// Applies the same test as the grid overload to a single row: password present, ID among
        /// the three forms, row ticked and the matching ucInjiSettei1 page checkbox on.
        /// </summary>
        protected override bool IsMyNumberPrint(DataGridViewRow DataGridView_)
        {
            // パスワード未設定時は、マイナンバー帳票を出力しない。
            if (base.DataManager.CipherD.GetPassword() == string.Empty)
            {
                return false;
            }
            // Cell 8 is converted with ToString, so the row must carry an ID there; IDs outside
            // the three cases reach the final false.
            switch (DataGridView_.Cells[8].Value.ToString())
            {
                case "S010S0":
                    if (DataGridView_.Cells[3].Value != null
                        && (bool)DataGridView_.Cells[3].Value == true)
                    {
                        if (ucInjiSettei1.ckS010S0_Page.Checked == true)
                        {
                            return true;
                        }
                    }
                    break;
                case "S010F1":
                    if (DataGridView_.Cells[3].Value != null
                        && (bool)DataGridView_.Cells[3].Value == true)
                    {
                        if (ucInjiSettei1.ckS010F1_Page.Checked == true)
                        {
                            return true;
                        }
                    }
                    break;
                case "TEZ020":
                    if (DataGridView_.Cells[3].Value != null
                        && (bool)DataGridView_.Cells[3].Value == true)
                    {
                        if (ucInjiSettei1.ckTEZ020_Page.Checked == true)
                        {//確定・修正の判定がない
                            return true;
                        }
                    }
                    break;
            }

            return false;
        }


        /// <summary>
        /// Returns true only when checkBoxSin_ExceptHikae is on and at least one of SZAIRI, S01000,
        /// S11F21 or S15000 is ticked in the grid; with the checkbox off, the rows are not examined
        /// at all.
        /// </summary>
        protected override bool IsItibuHikaePrint(HandDataGridView DataGridView_)
        {
            if (checkBoxSin_ExceptHikae.Checked == true)
            {
                // 一部控除税額集計明細書の控があるかどうか
                foreach (DataGridViewRow dgvRow in DataGridView_.Rows)
                {
                    switch (dgvRow.Cells[8].Value.ToString())
                    {
                        case "SZAIRI":
                        case "S01000":
                        case "S11F21":
                        case "S15000":
                            if (dgvRow.Cells[3].Value != null && (bool)dgvRow.Cells[3].Value == true)
                            {
                                return true;
                            }
                            break;
                    }
                }
                return false;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Row version of the same test: checkbox on, ID among the four, and cell 3 ticked.
        /// </summary>
        protected override bool IsItibuHikaePrint(DataGridViewRow DataGridView_)
        {
            if (checkBoxSin_ExceptHikae.Checked == true)
            {
                switch (DataGridView_.Cells[8].Value.ToString())
                {
                    case "SZAIRI":
                    case "S01000":
                    case "S11F21":
                    case "S15000":
                        if (DataGridView_.Cells[3].Value != null && (bool)DataGridView_.Cells[3].Value == true)
                        {
                            return true;
                        }
                        break;
                }
            }
            return false;
        }

        /// <summary>
        /// With checkBoxSin_ExceptHikae on, builds a new list holding every draw class except those
        /// with the seven IDs below, keeping the input order. With the checkbox off, the input list
        /// itself is returned, so callers get the same instance back.
        /// </summary>
        protected override ArrayList IsRemoveItibuHikae(ArrayList DrawClassList_)
        {
            ArrayList drawClassList = new ArrayList();
            try
            {
                if (checkBoxSin_ExceptHikae.Checked == true)
                {
                    // 一部控除税額集計明細書の控があるかどうか
                    foreach (DrawClass dclass in DrawClassList_)
                    {
                        // The removal set is wider than the four IDs that IsItibuHikaePrint
                        // checks: it also drops S01001, S11F22 and S15001. For example, an input
                        // of S01000, S02000 and S15001 yields a list holding only S02000.
                        switch (dclass.ID)
                        {
                            case "SZAIRI":
                            case "S01000":
                            case "S01001":
                            case "S11F21":
                            case "S11F22":
                            case "S15000":
                            case "S15001":
                                break;
                            default:
                                drawClassList.Add(dclass);
                                break;
                        }
                    }
                }
                else
                {
                    return DrawClassList_;
                }
            }
            catch
            {
            }
            // Reached in the filtering branch; it holds the filtered copy.
            return drawClassList;
        }

        /// <summary>
        /// メッセージを表示するかどうか判定
        /// </summary>
        /// <param name="Kakutei_">確定パターンかどうか</param>
        /// <param name="Pattern_">パターン番号</param>
        /// <returns>true:メッセージを表示する false:表示しない</returns>
        private bool ShowMessageHantei(bool Kakutei_, int Pattern_)
        {
            // The result stays false unless a count of one or more is found. The 確定 path and
            // pattern 2 run the same test: for each KSOZK11 row with C1<>0, C1001=0 and C1011=1,
            // S010F12 rows with a non-empty C100 and a C8 equal to that row's C1 are counted,
            // stopping at the first nonzero count. Pattern 1 instead counts KSOZK11 rows with
            // C1<>0 and a non-empty C100 or C1100. Any other pattern, when Kakutei_ is false,
            // returns false.
            bool chk = false;
            object value = null;

            DataRow[] rows = null;
            if (Kakutei_ == true)
            {
                rows = base.DataManager.T.Tables["KSOZK11"].Select("C1<>0 AND C1001=0 AND C1011=1");
                for (int i = 0; i < rows.Length; i++)
                {
                    // C8 is compared as a quoted string built from C1's ToString, so a KSOZK11 row
                    // with C1 = 3 yields the filter C100<>'' AND C8='3'.
                    value = base.DataManager.T.Tables["S010F12"].Compute("COUNT(VIEWIDX)",
                        "C100<>'' AND C8='" + rows[i]["C1"].ToString() + "'");
                    // The DBNull check runs before the int cast of the Compute result.
                    if (!(value is DBNull) && (int)value >= 1)
                    {
                        chk = true;
                        break;
                    }
                }
            }
            else
            {
                switch (Pattern_)
                {
                    case 1:
                        value =
                            base.DataManager.T.Tables["KSOZK11"].Compute("COUNT(VIEWIDX)",
                                "C1<>0 AND (C100<>'' OR C1100<>'')");
                        // Pattern 1 counts KSOZK11 itself, with no lookup into S010F12.
                        chk = !(value is DBNull) && (int)value >= 1;
                        break;
                    case 2:
                        rows = base.DataManager.T.Tables["KSOZK11"].Select("C1<>0 AND C1001=0 AND C1011=1");
                        for (int i = 0; i < rows.Length; i++)
                        {
                            value = base.DataManager.T.Tables["S010F12"].Compute("COUNT(VIEWIDX)",
                                "C100<>'' AND C8='" + rows[i]["C1"].ToString() + "'");
                            if (!(value is DBNull) && (int)value >= 1)
                            {
                                chk = true;
                                break;
                            }
                        }
                        break;
                }
            }
            return chk;
        }

        protected override void BeforeLoadFormSetting()
        {
            // The base setup runs first. The minimum and starting sizes are then both fixed at
            // 800x600, the same minimum the designer sets.
            base.BeforeLoadFormSetting();
            // 基礎寸法設定
            Utility.FormMinimumSizeChange(this, new Size(800, 600));  // 最小ウィンドウサイズ
            Utility.FormSizeChange(this, new Size(800, 600));  // 初期位置は、ここで設定する。
        }

        /// <summary>
        /// Binds all seven list grids, adjusts titles, restores options and only then hands
        /// DataManager to ucInjiSettei1. Six of the seven category strings passed to
        /// SetHandGridView also appear as form_ cases in IsID.
        /// </summary>
        private void PrintHakushiDialog_Load(object sender, EventArgs e)
        {
            // Read once here; only the S08000 retitle below uses it.
            string shinkokukubun = base.DataManager["X_SHINKOKUKUBUN"].S;
            tabPage1.Tab.Text = "基本情報";
            this.SetHandGridView(this.handDataGridView1, "基本情報");
            // Every grid gets the same column treatment: column 3's header is blanked and columns
            // 5 and 0 are hidden. Only visibility changes, so the cell indexes 2, 3 and 8 used
            // elsewhere still address the same cells.
            handDataGridView1.Columns[3].HeaderText = (string.Empty);
            handDataGridView1.Columns[5].Visible = false; // prnfinalは、非表示
            handDataGridView1.Columns[0].Visible = false; // memoは、非表示

            tabPage2.Tab.Text = "税理士情報";
            this.SetHandGridView(this.handDataGridView2, "税理士情報");
            handDataGridView2.Columns[3].HeaderText = (string.Empty);
            handDataGridView2.Columns[5].Visible = false; // prnfinalは、非表示
            handDataGridView2.Columns[0].Visible = false; // memoは、非表示

            tabPage3.Tab.Text = "評価明細書";
            this.SetHandGridView(this.handDataGridView3, "評価明細");
            handDataGridView3.Columns[3].HeaderText = (string.Empty);
            handDataGridView3.Columns[5].Visible = false; // prnfinalは、非表示
            handDataGridView3.Columns[0].Visible = false; // memoは、非表示

            tabPage4.Tab.Text = "相続税申告書";
            this.SetHandGridView(this.handDataGridView4, "相続税申告書");
            handDataGridView4.Columns[3].HeaderText = (string.Empty);
            handDataGridView4.Columns[5].Visible = false; // prnfinalは、非表示
            handDataGridView4.Columns[0].Visible = false; // memoは、非表示

            // S08000の場合、修正の時は表題を変更
            for (int i = 0; i < this.handDataGridView4.Rows.Count; i++)
            {
                // The S08000 title is replaced only when X_SHINKOKUKUBUN is 修正. The loop ends at
                // the first S11F21 row after renaming it, so an S08000 row is retitled only if it
                // sits above that row in the grid.
                if (this.handDataGridView4.Rows[i].Cells[8].Value.ToString() == "S08000" && shinkokukubun == "修正")
                {
                    this.handDataGridView4.Rows[i].Cells[2].Value = "外国税額控除額の計算書";
                }
                if (this.handDataGridView4.Rows[i].Cells[8].Value.ToString() == "S11F21")
                {
                    this.handDataGridView4.Rows[i].Cells[1].Value = "第11表付表1";
                    this.handDataGridView4.Rows[i].Cells[2].Value = "小規模宅地等の課税価格の計算明細";
                    break;
                }
            }
            // 相続税申告書
            AppendTitleCell("S01000", handDataGridView4, "【控用】", 22);
            AppendTitleCell("S11F21", handDataGridView4, "【控用】", 22);
            AppendTitleCell("S15000", handDataGridView4, "【控用】", 22);
            // Applied here with the checkbox state from before LoadSetting restores the options;
            // if restoring the option raises CheckedChanged,
            // checkBoxSin_ExceptZaisan_CheckedChanged applies the state again.
            SetZaisanListRowVisible(!checkBoxSin_ExceptZaisan.Checked);

            tabPage5.Tab.Text = "相続税(カラー)";
            this.SetHandGridView(this.handDataGridView5, "相続税申告書（カラー）");
            handDataGridView5.Columns[3].HeaderText = (string.Empty);
            handDataGridView5.Columns[5].Visible = false; // prnfinalは、非表示
            handDataGridView5.Columns[0].Visible = false; // memoは、非表示
            /* 国税クライアントソフトは台帳が決定のみなので応援関数を利用する為見やすいように、
             * 控用、提出用の判定を修正、修正なし双方とも"【提出用】"
             * の文字列を,右寄せで印刷するように変更 */
            AppendTitleCell("S01000_C", handDataGridView5, "【提出用】", 23);
            AppendTitleCell("S15000_C", handDataGridView5, "【提出用】", 23);
            AppendTitleCell("S11F21_C", handDataGridView5, "【提出用】", 23);
            // 相続税
            tabPage6.Tab.Text = "その他相続税の帳票";
            this.SetHandGridView(this.handDataGridView6, "その他");
            handDataGridView6.Columns[3].HeaderText = (string.Empty);
            handDataGridView6.Columns[5].Visible = false; // prnfinalは、非表示
            handDataGridView6.Columns[0].Visible = false; // memoは、非表示

            tabPage7.Tab.Text = "贈与税";
            this.SetHandGridView(this.handDataGridView7, "贈与税（白紙印刷）");
            handDataGridView7.Columns[3].HeaderText = (string.Empty);
            handDataGridView7.Columns[5].Visible = false; // prnfinalは、非表示
            handDataGridView7.Columns[0].Visible = false; // memoは、非表示

            // Button tooltips and the cell tooltips of all seven grids follow the single
            // IsTooltipShow setting read from ConfigManager.
            this.ultraToolTipManagerBase.Enabled = ConfigManager.GetInstance().Setting.IsTooltipShow;
            this.handDataGridView1.ShowCellToolTips = ConfigManager.GetInstance().Setting.IsTooltipShow;
            this.handDataGridView2.ShowCellToolTips = ConfigManager.GetInstance().Setting.IsTooltipShow;
            this.handDataGridView3.ShowCellToolTips = ConfigManager.GetInstance().Setting.IsTooltipShow;
            this.handDataGridView4.ShowCellToolTips = ConfigManager.GetInstance().Setting.IsTooltipShow;
            this.handDataGridView5.ShowCellToolTips = ConfigManager.GetInstance().Setting.IsTooltipShow;
            this.handDataGridView6.ShowCellToolTips = ConfigManager.GetInstance().Setting.IsTooltipShow;
            this.handDataGridView7.ShowCellToolTips = ConfigManager.GetInstance().Setting.IsTooltipShow;

            // LoadSetting restores the option checkboxes. ucInjiSettei1 needs its D set before its
            // own LoadSetting is called.
            LoadSetting();
            this.ucInjiSettei1.D = base.DataManager;
            this.ucInjiSettei1.LoadSetting();
        }

        /// <summary>
        /// 前回状態の復元
        /// </summary>
        private void LoadSetting()
        {
            // Copies three saved flags from the shared SozokSetting into their checkboxes.
            // checkBoxZouyo_zyuzosha is forced on whatever is stored; the designer also hides it,
            // which keeps the handDataGridView7 reordering in OnBeforePrint always active.
            ConfigSettingSozok sozokSetting = ConfigManager.GetInstance().Setting.SozokSetting;

            // 税理士＞委任者順で並び替えにチェックしているか
            this.checkBoxZeirishi_Iraisha.Checked = sozokSetting.IsPrintZeirishiSortByIraisha;

            // 未分割財産を含まない
            this.checkBoxSin_ExceptZaisan.Checked = sozokSetting.IsPrintSinExceptZaisan;

            // 一部控除計算明細書の控えを含まない
            this.checkBoxSin_ExceptHikae.Checked = sozokSetting.IsPrintSinExceptHikae;
            // 受贈者用＞納税者用順で並び替える
            // ここは、仕様変更により、受贈者用＞納税者順固定で変更できない仕様になっています。
            this.checkBoxZouyo_zyuzosha.Checked = true;
        }

        /// <summary>
        /// 値の保存
        /// </summary>
        private void SaveSetting()
        {
            // Writes the same options back into the shared SozokSetting object from ConfigManager.
            // IsPrintZouyoSortByZyuzosha is always stored as true, matching the forced checkbox.
            ConfigSettingSozok sozokSetting = ConfigManager.GetInstance().Setting.SozokSetting;

            // 税理士＞委任者
            sozokSetting.IsPrintZeirishiSortByIraisha = this.checkBoxZeirishi_Iraisha.Checked;

            // 未分割財産を含まない
            sozokSetting.IsPrintSinExceptZaisan = this.checkBoxSin_ExceptZaisan.Checked;

            // 一部控除計算明細書の控えを含まない
            sozokSetting.IsPrintSinExceptHikae = this.checkBoxSin_ExceptHikae.Checked;

            // 受贈者用
            // ここは、仕様変更により、受贈者用＞納税者順固定で変更できない仕様になっています。
            sozokSetting.IsPrintZouyoSortByZyuzosha = true;
        }

        /// <summary>
        /// Appends appendString_ to the cell 2 title of the first row whose cell 8 ID equals ID_,
        /// padding with full-width spaces so that title, padding and suffix total totalLength_
        /// characters. For example, a 10-character title with 【控用】 (4 characters) and a total of 22
        /// gets 8 full-width spaces. A title of 18 characters or more gets no padding and simply
        /// runs longer. Lengths are counted in characters, not display width, and no match leaves
        /// the grid unchanged.
        /// </summary>
        private void AppendTitleCell(string ID_, HandDataGridView dv_, string appendString_, int totalLength_)
        {
            for (int i = 0; i < dv_.Rows.Count; i++)
            {
                if (dv_.Rows[i].Cells[8].Value.ToString() == ID_)
                {
                    int iBlankLength = totalLength_ - dv_.Rows[i].Cells[2].Value.ToString().Length - appendString_.Length;
                    if (iBlankLength <= 0)
                    {
                        iBlankLength = 0;
                    }
                    DataGridViewCell cell = dv_.Rows[i].Cells[2];
                    // cell.Value is typed as object, so += concatenates the padding and suffix
                    // onto its string form.
                    cell.Value += new string('　', iBlankLength) + appendString_;
                    break;
                }
            }
        }

        /// <summary>
        /// Replaces the title of the first row whose ID matches; like AppendTitleCell, it stops at
        /// the first match.
        /// </summary>
        private void ModifyTitleCell(string ID_, HandDataGridView dv_, string newString_)
        {
            for (int i = 0; i < dv_.Rows.Count; i++)
            {
                if (dv_.Rows[i].Cells[8].Value.ToString() == ID_)
                {
                    dv_.Rows[i].Cells[2].Value = newString_;
                    break;
                }
            }
        }

        /// <summary>
        /// 印刷出力判定メソッド
        /// </summary>
        /// <param name="ID_">フォームID</param>
        /// <param name="form_">フォーム名</param>
        /// <returns>true:出力する false:出力しない</returns>
        protected override bool IsID(string ID_, string form_)
        {
            // kakutei is true only for the exact string 確定; any other X_SHINKOKUKUBUN value,
            // including 修正 or empty, takes the !kakutei branches. Unmatched categories, and
            // unlisted IDs inside matched categories, fall through to true, so a form is hidden
            // only when a case returns false or kakutei rules it out.
            bool kakutei = (this.DataManager["X_SHINKOKUKUBUN"].S == "確定" ? true : false);
            switch (form_)
            {
                case "基本情報":
                    return true;
                case "税理士情報":
                    switch (ID_)
                    {
                        // 申告書送付欄は廃止
                        case "KZTS12":
                        case "KZTS13":
                        case "KZTS14":
                        case "KZTS22":
                        case "KZTS23":
                        case "KZTS24":
                        case "KZTZ12":
                        case "KZTZ13":
                        case "KZTZ14":
                        case "KZTZ22":
                        case "KZTZ23":
                        case "KZTZ24":
                            return false;
                    }
                    break;
                case "評価明細":
                    switch (ID_)
                    {
                        case "HTOTI2":
                        case "HTOTI3":
                        case "HSYAK2":
                        case "HHZ012":
                        case "HHZ020":
                        case "HHZ021":
                        case "HHZ030":
                        case "HHZ040":
                        case "HHZ050":
                        case "HHZ060":
                        case "HHZ070":
                        case "HHZ080":
                        case "HHZ0C1":
                            return false;
                    }
                    break;
                case "相続税申告書":
                    switch (ID_)
                    {
                        case "S01001":
                        case "S010S1":
                        case "S030S1":
                        case "S050F1":
                        case "S11F22":
                        case "S11F2X":
                        case "S15001":
                            return false;

                        // This group and the S0 group below are complementary, so exactly one
                        // member of each pair shows, depending on kakutei. For example, with
                        // X_SHINKOKUKUBUN 修正, S01000 is hidden and S010S0 is shown.
                        case "S01000":
                        case "S03000":
                        case "S08200":
                        case "S08300":
                        case "S08400":
                        case "S15000":
                        case "S08500":
                        case "S010F2":
                            return kakutei;

                        case "S010S0":
                        case "S030S0":
                        case "S082S0":
                        case "S083S0":
                        case "S084S0":
                        case "S11F2S":
                        case "S150S0":
                        case "S085S0":
                            return !kakutei;

                        case "S030S2":
                        case "S030S3":
                        case "S08001":
                        case "S08201":
                        case "S082S1":
                        case "S08401":
                        case "S084S1":
                        case "S08301":
                        case "S083S1":
                            return false;
                    }
                    break;
                case "相続税申告書（カラー）":
                    string stringVal = ID_;
                    //カラー字のみの提出用を表示させるので申告区分が確定の時の、カラー提出用を表示
                    switch (stringVal)
                    {
                        // Only the two colour forms are gated here, shown only when kakutei;
                        // S11F21_C is not listed and falls through to true.
                        case "S01000_C":
                        case "S15000_C":
                            return kakutei;
                    }
                    break;
                case "その他":
                    string st = ID_;
                    switch (st)
                    {
                        case "ISANCL":
                        case "ISANCR":
                        case "CRZ310":
                        case "CRZ991":
                        case "TEZ021":
                        case "TEZ022":
                        case "TEZ028":
                        case "TEZ090":
                        case "TEZ091":
                        case "MUL011":
                        case "MUL012":
                            return false;
                        default:
                            // The その他 category never reaches the final return: listed IDs are
                            // false, TEZ020 follows !kakutei, and every other ID is true.
                            if (ID_ == "TEZ020")
                            {
                                return !kakutei;
                            }
                            else
                            {
                                return true;
                            }
                    }
                case "贈与税":
                    switch (ID_)
                    {
                        // 一旦停止（金額を認識できない）
                        case "KSA010":
                        case "KSA011":
                        case "KSA020":
                        case "KSA030":
                        case "KSA031":
                            return false;
                    }
                    break;
            }
            // Categories and IDs not handled above print by default.
            return true;
        }

        /// <summary>
        /// Returns the data rows that a range-selectable form is split by, sorted by an ordering
        /// column. Through the ref parameters it also reports which column holds each row's key and
        /// the filter prefix paired with that key. Both default to VIEWIDX, and unlisted IDs return
        /// null, which IsRange treats as not ranged. Most cases only choose a filter, table and
        /// sort column for the shared Select at the end; SZAIRI and KSB010 build distinct tables
        /// and return early.
        /// </summary>
        private DataRow[] GetRangeDataRows(string ID_, ref string summaryKeyColumn_, ref string targetKeyColumn_)
        {
            string where = string.Empty;
            string layer = string.Empty;
            string column = string.Empty;
            column = targetKeyColumn_ = summaryKeyColumn_ = "VIEWIDX";
            switch (ID_)
            {
                // For example, KZDIRS returns the KSOZK11 rows whose C44 is 作成する, ordered by C1,
                // and pairs each row's C2 value with the prefix C2=.
                case "KZDIRS":
                    where = "C44='作成する'";
                    layer = "KSOZK11";
                    column = "C1";
                    summaryKeyColumn_ = "C2";
                    targetKeyColumn_ = "C2=";
                    break;
                case "KZTPS1":
                    where = "C45='作成する'";
                    layer = "KSOZK11";
                    column = "C1";
                    summaryKeyColumn_ = "C2";
                    targetKeyColumn_ = "C2=";
                    break;
                case "KZTPS2":
                    where = "C46='作成する'";
                    layer = "KSOZK11";
                    column = "C1";
                    summaryKeyColumn_ = "C2";
                    targetKeyColumn_ = "C2=";
                    break;
                case "KZDIRZ":
                    where = "C32='作成する'";
                    layer = "KZYUZO1";
                    column = "C1";
                    summaryKeyColumn_ = "C2";
                    targetKeyColumn_ = "C2=";
                    break;
                case "KZTPZ1":
                    where = "C33='作成する'";
                    layer = "KZYUZO1";
                    column = "C1";
                    summaryKeyColumn_ = "C2";
                    targetKeyColumn_ = "C2=";
                    break;
                case "KZTPZ2":
                    where = "C34='作成する'";
                    layer = "KZYUZO1";
                    column = "C1";
                    summaryKeyColumn_ = "C2";
                    targetKeyColumn_ = "C2=";
                    break;
                case "HTOTI1":
                    where = "C3=1";
                    layer = "HTOTIK1";
                    column = "C2";
                    summaryKeyColumn_ = "C1";
                    targetKeyColumn_ = "C1=";
                    break;
                case "HSYAK1":
                    where = "C3=2";
                    layer = "HTOTIK1";
                    column = "C2";
                    summaryKeyColumn_ = "C1";
                    targetKeyColumn_ = "C1=";
                    break;
                case "HNOUTI":
                    where = "C3=3";
                    layer = "HTOTIK1";
                    column = "C2";
                    summaryKeyColumn_ = "C1";
                    targetKeyColumn_ = "C1=";
                    break;
                case "HEIGYO":
                    where = "C3=4";
                    layer = "HTOTIK1";
                    column = "C2";
                    summaryKeyColumn_ = "C1";
                    targetKeyColumn_ = "C1=";
                    break;
                case "HTEIKI":
                    where = "C3=6";
                    layer = "HTOTIK1";
                    column = "C2";
                    summaryKeyColumn_ = "C1";
                    targetKeyColumn_ = "C1=";
                    break;
                case "HHZ010":
                    where = "C3=5";
                    layer = "HTOTIK1";
                    column = "C2";
                    summaryKeyColumn_ = "C1";
                    targetKeyColumn_ = "C1=";
                    break;
                case "SZAIRI":
                    DataTable tbl = null;

                    // 集計表で重複を整理
                    // 集計表の帳票が減る為、集計表を印字する時は集計表に存在する人のみが印字されるように変更。
                    tbl = base.DataManager.T.Tables["SZAKYO1"].DefaultView.ToTable(true, new string[] { "C101", "C102", "C111" });

                    summaryKeyColumn_ = "C102"; // VIEWIDXでのクエリでは、相続人が複数いる場合1つの集計表がN個印字されるので、印刷対象は、相続人のキーにする。
                    targetKeyColumn_ = "C102=";

                    // C101<>0 drops rows with a zero C101, and sorting by C101 fixes the order the
                    // range dialog lists them in.
                    DataRow[] rsare = tbl.Select("C101<>0", "C101");
                    DataRow rowDrsare = tbl.NewRow();
                    // CopyTo into a fresh array one slot longer keeps the selected rows and leaves
                    // the last slot free. For example, 3 selected rows give an array of length 4
                    // whose index 3 receives the extra row. NewRow builds that row from tbl's
                    // schema without adding it to tbl.
                    rsare.CopyTo((rsare = new DataRow[rsare.Length + 1]), 0);
                    // The appended entry uses -1 for both C101 and C102 and 未分割財産 as its name,
                    // giving a range item keyed -1 after the real rows.
                    rowDrsare["C101"] = -1;
                    rowDrsare["C102"] = -1;
                    rowDrsare["C111"] = "未分割財産";
                    rsare[rsare.Length - 1] = rowDrsare;
                    // Returns before the DBTableName registration at the end, so no table name is
                    // recorded for SZAIRI by this method.
                    return rsare;
                case "S12000":
                    where = "C39=0"; // 行が歯抜けの中では行数で計算できないので、行数無しで取得
                    column = "C1";
                    layer = "KSOZK11";
                    summaryKeyColumn_ = "C2";
                    targetKeyColumn_ = "C2=";
                    break;
                case "CRZ310_H":
                case "RISIZE":
                    where = "C41=0"; // 行が歯抜けの中では行数で計算できないので、行数無しで取得
                    column = "C1";
                    layer = "KSOZK11";
                    summaryKeyColumn_ = "C2";
                    targetKeyColumn_ = "C2=";
                    break;
                case "CRZ160":
                    where = "C42=0"; // 行が歯抜けの中では行数で計算できないので、行数無しで取得
                    column = "C1";
                    layer = "KSOZK11";
                    summaryKeyColumn_ = "C2";
                    targetKeyColumn_ = "C2=";
                    break;
                case "TEZ020":
                    where = "C43='作成する'"; // 行が歯抜けの中では行数で計算できないので、行数無しで取得
                    column = "C1";
                    layer = "KSOZK11";
                    summaryKeyColumn_ = "C2";
                    targetKeyColumn_ = "C2=";
                    break;
                case "MUL010":
                    where = string.Empty;
                    layer = "MUL0101";
                    column = "C1";
                    summaryKeyColumn_ = "C2";
                    targetKeyColumn_ = "C2=";
                    break;
                // The KSA group leaves the filter empty, so every KSA0101 row is returned, ordered
                // by C1.
                case "KSA010_T":
                case "KSA011_T":
                case "KSA020_T":
                case "KSA030_T":
                case "KSA010_H":
                case "KSA011_H":
                case "KSA020_H":
                case "KSA030_H":
                case "TEA065":
                    layer = "KSA0101";
                    column = "C1";
                    summaryKeyColumn_ = "C2";
                    targetKeyColumn_ = "C2=";
                    break;
                case "KSB010":
                    DataTable tblGaiyou = null;
                    // Distinct rows over C1, C2, C10 and C17 of KSB0101 are all returned, sorted
                    // by C1, before the DBTableName registration, as with SZAIRI.
                    tblGaiyou = base.DataManager.T.Tables["KSB0101"].DefaultView.ToTable(true, new string[] { "C1", "C2", "C10", "C17" });
                    summaryKeyColumn_ = "C2";
                    targetKeyColumn_ = "C3=";

                    DataRow[] rsGaiyou = tblGaiyou.Select(string.Empty, "C1");
                    return rsGaiyou;
                default:
                    return null;
            }

            // DBTableName keeps the first table registered for an ID, and later calls reuse that
            // entry rather than overwrite it; the Select below reads the table through it.
            if (!DBTableName.ContainsKey(ID_))
            {
                DBTableName.Add(ID_, layer);
            }
            // An empty filter string selects every row; the second argument is the sort
            // expression.
            DataRow[] rs = base.DataManager.T.Tables[(string)DBTableName[ID_]].Select(where, column);
            return rs;
        }

        /// <summary>
        /// Makes an ID range-selectable by storing under ID_ a tick array with every row ticked and
        /// one RangeKey per row built from the prefix and that row's key value. For example, KZDIRS
        /// with three matching rows whose C2 values are 1, 2 and 5 stores three trues and keys
        /// (C2=, 1), (C2=, 2) and (C2=, 5). Zero matching rows still store empty arrays and return
        /// true; an unknown ID stores nothing and returns false.
        /// </summary>
        protected override bool IsRange(string ID_)
        {
            string key1 = string.Empty;
            string key2 = string.Empty;
            DataRow[] rs = this.GetRangeDataRows(ID_, ref key1, ref key2);
            if (rs == null)
            {
                return false;
            }

            bool[] boolSelect = new bool[rs.Length];
            RangeKey[] rangeKeys = new RangeKey[rs.Length];

            for (int i = 0; i < rs.Length; i++)
            {
                boolSelect[i] = true;
                // key1 receives the summary column and key2 the prefix, following the ref order of
                // GetRangeDataRows; the key value is cast to int, so that column must hold
                // integers.
                rangeKeys[i] = new RangeKey(key2, (int)rs[i][key1]);
            }

            // Both entries are replaced on every call, so calling IsRange again for an ID resets
            // any ticks chosen earlier in the range dialog.
            RangeSelection[ID_] = boolSelect;
            RangeKeys[ID_] = rangeKeys;

            return true;
        }

        /// <summary>
        /// Opens HandPrintRangeDialog for one ranged form, listing one text line per row from
        /// GetRangeDataRows together with the current ticks from RangeSelection, and stores the
        /// user's ticks back when OK is pressed. Cancelling leaves the previous selection
        /// untouched.
        /// </summary>
        private void RangeButtonClick(string id_, string title_)
        {
            using (HandPrintRangeDialog dialog = new HandPrintRangeDialog())
            {
                // 印刷範囲に必要なデータ作成
                dialog.ID = id_;
                // Both KSA010 variants show a shared title instead of the row's own title_.
                if (id_ == "KSA010_T" || id_ == "KSA010_H")
                {
                    dialog.Title = "贈与税の申告書";
                }
                else
                {
                    dialog.Title = title_;
                }
                bool[] select = new bool[((bool[])RangeSelection[id_]).Length];

                select = ((bool[])RangeSelection[id_]);

                ArrayList stringItems = new ArrayList();

                DataTable table = base.DataManager.T.Tables[(string)DBTableName[id_]];

                dialog.Letter = "印刷対象を選択してください。";

                string key1 = string.Empty;
                string key2 = string.Empty;

                // Rows are fetched with the same query IsRange used, so list lines match the
                // stored tick array index for index as long as the data has not changed in
                // between.
                DataRow[] rs = this.GetRangeDataRows(id_, ref key1, ref key2);

                DataRow r = null; // ... 変数使いまわしにつき、値に注意(ポインタが入っている変数の為)

                for (int i = 0; i < rs.Length; i++)
                {
                    r = rs[i];
                    switch (id_)
                    {
                        // Columns are laid out by Shift_JIS byte width through SetHalfSpace: the
                        // ID is right-aligned in 3 characters and then padded to 5 bytes, and the
                        // name is padded to 50. For example, C1 = 7 gives two spaces, then 7, then
                        // two more spaces, followed by the name.
                        case "KZDIRS":
                        case "KZTPS1":
                        case "KZTPS2":
                            //「識別No」=> ５桁
                            //「保険会社名」=> ５０桁
                            stringItems.Add(
                                SetHalfSpace(r["C1"].ToString().PadLeft(3), 5) +
                                SetHalfSpace(r["C11"].ToString(), 50)
                            );
                            break;
                        // The year is C10 right-aligned to 3 characters plus 年分, which is 7 bytes,
                        // so SetHalfSpace adds one space to reach 8.
                        case "KZDIRZ":
                        case "KZTPZ1":
                        case "KZTPZ2":
                            //「識別No」=> ５桁
                            //「納税者名」=> ３４桁（全角１７字）
                            //「年度」=> ８桁
                            //「修正区分」=> ６桁
                            stringItems.Add(
                                SetHalfSpace(r["C1"].ToString().PadLeft(3), 5) +
                                SetHalfSpace(r["C17"].ToString(), 34) +
                                SetHalfSpace(r["C10"].ToString().PadLeft(3) + "年分", 8) +
                                SetHalfSpace(r["C31"].ToString(), 6)
                            );
                            break;
                        // Evaluation forms pad the item number in C2 to 4 characters, one more
                        // than the 3 used for the person groups.
                        case "HTOTI1":
                        case "HSYAK1":
                        case "HNOUTI":
                        case "HTEIKI":
                            //「項番」=> ５桁
                            //「所有者名」=> ５０桁
                            stringItems.Add(
                                SetHalfSpace(r["C2"].ToString().PadLeft(4), 5) +
                                SetHalfSpace(r["C4"].ToString(), 50)
                            );
                            break;
                        case "HEIGYO":
                        case "HHZ010":
                            //「項番」=> ５桁
                            //「所有者名」=> ５０桁
                            //「持株会の名称」=> ５０桁
                            stringItems.Add(
                                SetHalfSpace(r["C2"].ToString().PadLeft(4), 5) +
                                SetHalfSpace(r["C4"].ToString(), 50) +
                                SetHalfSpace(r["C5"].ToString(), 50)
                            );
                            break;
                        case "HTENTO":
                        case "HZYOZY":
                            //「項番」=> ５桁
                            //「所有者名」=> １７桁（全角８字半）
                            //「家具等の名称」=> １７桁（全角８字半）
                            stringItems.Add(
                                SetHalfSpace(r["C10"].ToString().PadLeft(4), 5) +
                                SetHalfSpace(r["C11"].ToString(), 17) +
                                SetHalfSpace(r["C12"].ToString(), 17)
                            );
                            break;
                        case "HYOKIN":
                            //「項番」=> ５桁
                            //「所有者名」=> １９桁（全角９字半）
                            //「預金等の種類」=> ９桁（全角４字半）
                            //「預入先金融機関等」=> １０桁（全角５字）
                            stringItems.Add(
                                SetHalfSpace(r["C10"].ToString().PadLeft(4), 5) +
                                SetHalfSpace(r["C11"].ToString(), 19) +
                                SetHalfSpace(r["C13"].ToString(), 9) +
                                SetHalfSpace(r["C14"].ToString(), 10)
                            );
                            break;
                        case "HSANRI":
                            //「証券番号」=> １６桁（全角８字）
                            //「証券所有者氏名」=> １６桁（全角８字）
                            //「契約者名」=> １６桁（全角８字）
                            //「被保険者名」=> １６桁（全角８字）
                            stringItems.Add(
                                SetHalfSpace(r["C9"].ToString().PadLeft(4), 5) +
                                SetHalfSpace(r["C10"].ToString().PadLeft(4), 5) +
                                SetHalfSpace(r["C11"].ToString(), 16) +
                                SetHalfSpace(r["C12"].ToString(), 16) +
                                SetHalfSpace(r["C13"].ToString(), 16) +
                                SetHalfSpace(r["C14"].ToString(), 16)
                            );
                            break;
                        // SZAIRI lists the distinct C111 names, ending with the appended 未分割財産
                        // entry.
                        case "SZAIRI":
                            stringItems.Add(
                                //（一部控除の控）ただし相続人で良い。
                                //「税理士氏名」 => ５０桁（全角２５字）
                                SetHalfSpace(r["C111"].ToString(), 50)
                            );
                            break;
                        case "S12000":
                            stringItems.Add(
                                //「税理士氏名」 => ５０桁（全角２５字）
                                SetHalfSpace(r["C11"].ToString(), 50)
                            );
                            break;
                        case "CRZ310_H":
                        case "RISIZE":
                        case "CRZ160":
                        case "TEZ020":
                            stringItems.Add(
                                //「税理士氏名」 => ５０桁（全角２５字）
                                SetHalfSpace(r["C11"].ToString(), 50)
                            );
                            break;
                        case "MUL010":
                            stringItems.Add(
                                //「識別番号」 => ５桁（全角２字半）
                                //「相続人名」 => ５０桁（全角２５字）
                                SetHalfSpace(r["C1"].ToString().PadLeft(3), 5) +
                                SetHalfSpace(r["C5"].ToString(), 50)
                            );
                            break;
                        case "KSA010_T":
                        case "KSA010_H":
                            stringItems.Add(
                                //「識別No」=> ５桁
                                //「納税者名」=> ３４桁（全角１７字）
                                //「年度」=> ８桁
                                SetHalfSpace(r["C1"].ToString().PadLeft(3), 5) +
                                SetHalfSpace(r["C17"].ToString(), 34) +
                                SetHalfSpace(r["C10"].ToString().PadLeft(3) + "年分", 8) +
                                SetHalfSpace(r["C31"].ToString(), 6)
                            );
                            break;
                        case "KSB010":
                            stringItems.Add(
                                //「識別No」=> ５桁
                                //「納税者名」=> ３４桁（全角１７字）
                                //「年度」=> ８桁
                                SetHalfSpace(r["C1"].ToString().PadLeft(3), 5) +
                                SetHalfSpace(r["C17"].ToString(), 34) +
                                SetHalfSpace(r["C10"].ToString().PadLeft(3) + "年分", 8)
                            );
                            break;
                        // IDs without a layout get a fixed placeholder line, so the list stays the
                        // same length as the tick array.
                        default:
                            stringItems.Add("～範囲選択未実装～");
                            break;
                    }
                }


                // The dialog is given the tick array stored under id_, so it starts from the last
                // saved selection.
                dialog.RangeItems = select;
                dialog.StringItems = stringItems;

                stringItems.Clear();

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // On OK, the dialog's RangeItems replace the stored selection for id_.
                    RangeSelection[id_] = dialog.RangeItems;
                    // Choosing rows for KSA010_T applies the same array to the other seven KSA
                    // forms and to TEA065. All of these IDs select the same KSA0101 rows in
                    // GetRangeDataRows, so the indexes line up. Choosing rows for KSA010_H updates
                    // only KSA010_H.
                    if (id_ == "KSA010_T")
                    {
                        RangeSelection["KSA011_T"] = dialog.RangeItems;
                        RangeSelection["KSA020_T"] = dialog.RangeItems;
                        RangeSelection["KSA030_T"] = dialog.RangeItems;
                        RangeSelection["KSA010_H"] = dialog.RangeItems;
                        RangeSelection["KSA011_H"] = dialog.RangeItems;
                        RangeSelection["KSA020_H"] = dialog.RangeItems;
                        RangeSelection["KSA030_H"] = dialog.RangeItems;
                        RangeSelection["TEA065"] = dialog.RangeItems;
                    }
                }
            }
        }

        /// <summary>
        /// 未分割財産の行表示/非表示
        /// </summary>
        /// <param name="on_">表示するかどうか</param>
        private void SetZaisanListRowVisible(bool on_)
        {
            // Enables or disables the tick and range-button cells of the first SZAIRI row in grid
            // 4 and always clears its tick, so both turning the exclusion on and turning it off
            // leave the row unticked. InvalidateRow repaints the row so the new enabled state
            // shows at once.
            for (int i = 0; i < this.handDataGridView4.Rows.Count; i++)
            {
                DataGridViewRow dvRow = this.handDataGridView4.Rows[i];
                if (dvRow.Cells[8].Value.ToString() == "SZAIRI")
                {
                    ((DataGridViewDisableCheckBoxCell)dvRow.Cells[3]).EnabledCell = on_;
                    ((DataGridViewDisableButtonCell)dvRow.Cells[6]).EnabledCell = on_;
                    dvRow.Cells[3].Value = false;
                    this.handDataGridView4.InvalidateRow(i);
                    break;
                }
            }
        }

        /// <summary>
        /// 文字列のバイト数（Shift_JIS）が指定桁数になるまで半角スペースを付加する
        /// </summary>
        /// <param name="text_">文字列</param>
        /// <param name="count_">桁数</param>
        /// <returns>半角スペースを付加した文字列</returns>
        public static string SetHalfSpace(string text_, int count_)
        {
            // Pads with half-width spaces until the Shift_JIS (code page 932) byte count reaches
            // count_; full-width characters count two bytes and half-width ones count one. For
            // example, あい is 4 bytes, so a count_ of 10 adds six spaces. Text already at or over
            // count_ comes back unchanged, since nothing is cut, and any exception leaves the text
            // as it was.
            try
            {
                int byteCount = Encoding.GetEncoding(932).GetByteCount(text_);
                for (int i = byteCount; i < count_; i++)
                {
                    text_ += " ";
                }
            }
            catch
            {
            }
            return text_;
        }

        protected override void SaveInjiSettei()
        {
            // Saves the same pair of settings that buttonClose_Click saves: the dialog's own
            // options and ucInjiSettei1's settings.
            SaveSetting();
            ucInjiSettei1.SaveSetting();
        }

        protected override int OnPrintOut()
        {
            // Hooks OnBeforePrint to the base's onBeforePrint event before running the base print
            // flow, so the documents built there pass through the reordering below.
            this.onBeforePrint += new BeforePrint(OnBeforePrint);
            return base.OnPrintOut();
        }

        /// <summary>
        /// Reorders a document's draw classes just before printing, for two grids only; documents
        /// from other grids are left as built. For handDataGridView2, the order follows KSOZK11
        /// rows with C1&lt;&gt;0 sorted by C1, then KZYUZO1 rows sorted by C1, matching each form's
        /// first DataRows set on C2. The list is replaced wholesale, so draw classes whose IDs are
        /// not named in these switches are dropped.
        /// </summary>
        private void OnBeforePrint(ref HandDocument document_, DataGridView GridView_)
        {
            // 相続人向けは、基本情報の帳票が無いので評価明細書用リストから作成する
            if (GridView_.Name == "handDataGridView2")
            {
                ArrayList drawClassList = new ArrayList();
                DB.KSOZK11Row[] rows = base.DataManager.T.Tables["KSOZK11"].Select("C1<>0", "C1") as DB.KSOZK11Row[];
                DB.KZYUZO1Row[] rows2 = base.DataManager.T.Tables["KZYUZO1"].Select("", "C1") as DB.KZYUZO1Row[];
                // When checked, each person's forms of both groups come out together, in document
                // order, before the next person's; KZDIRS and KZDIRZ are also placed per matching
                // person.
                if (this.checkBoxZeirishi_Iraisha.Checked)
                {
                    // 「相続人順」の処理
                    // 実質は、税理士別順で印刷になっている。
                    // 税理士関係の帳票
                    foreach (DB.KSOZK11Row row in rows)
                    {
                        int Code = row.C2;
                        foreach (SozokuDrawClass dclass in document_.DrawClassList)
                        {
                            switch (dclass.ID)
                            {
                                case "KZDIRS":
                                case "KZTPS1":
                                case "KZTS12":
                                case "KZTS13":
                                case "KZTS14":
                                case "KZTPS2":
                                case "KZTS22":
                                case "KZTS23":
                                case "KZTS24":
                                    // A form is appended once for every row in its first DataRows
                                    // set whose C2 equals the person's code.
                                    foreach (DataRow dr in dclass.DataRows[0])
                                    {
                                        if (Code == (int)dr["C2"])
                                        {
                                            drawClassList.Add(dclass);
                                        }
                                    }
                                    break;
                            }
                        }
                    }

                    // 贈与関係の帳票
                    foreach (DB.KZYUZO1Row row in rows2)
                    {
                        int Code = row.C2;
                        foreach (SozokuDrawClass dclass in document_.DrawClassList)
                        {
                            switch (dclass.ID)
                            {
                                case "KZDIRZ":
                                case "KZTPZ1":
                                case "KZTZ12":
                                case "KZTZ13":
                                case "KZTZ14":
                                case "KZTPZ2":
                                case "KZTZ22":
                                case "KZTZ23":
                                case "KZTZ24":
                                    foreach (DataRow dr in dclass.DataRows[0])
                                    {
                                        if (Code == (int)dr["C2"])
                                        {
                                            drawClassList.Add(dclass);
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
                else
                {
                    // 相続税関係の帳票
                    foreach (SozokuDrawClass dclass in document_.DrawClassList)
                    {
                        // When unchecked, all KZDIRS forms come first regardless of person, then
                        // each person's KZTPS1 group, then each person's KZTPS2 group; the gift
                        // side repeats the pattern with KZDIRZ, KZTPZ1 and KZTPZ2. For example,
                        // with persons A and B: KZDIRS, A's group-1 forms, B's group-1 forms, A's
                        // group-2 forms, B's group-2 forms.
                        if (dclass.ID == "KZDIRS")
                        {
                            drawClassList.Add(dclass);
                        }
                    }

                    foreach (DB.KSOZK11Row row in rows)
                    {
                        int Code = row.C2;
                        foreach (SozokuDrawClass dclass in document_.DrawClassList)
                        {
                            switch (dclass.ID)
                            {
                                case "KZTPS1":
                                case "KZTS12":
                                case "KZTS13":
                                case "KZTS14":
                                    foreach (DataRow dr in dclass.DataRows[0])
                                    {
                                        if (Code == (int)dr["C2"])
                                        {
                                            drawClassList.Add(dclass);
                                        }
                                    }
                                    break;
                            }
                        }
                    }

                    foreach (DB.KSOZK11Row row in rows)
                    {
                        int Code = row.C2;
                        foreach (SozokuDrawClass dclass in document_.DrawClassList)
                        {
                            switch (dclass.ID)
                            {
                                case "KZTPS2":
                                case "KZTS22":
                                case "KZTS23":
                                case "KZTS24":
                                    foreach (DataRow dr in dclass.DataRows[0])
                                    {
                                        if (Code == (int)dr["C2"])
                                        {
                                            drawClassList.Add(dclass);
                                        }
                                    }
                                    break;
                            }
                        }
                    }

                    // 贈与税関係の帳票
                    foreach (SozokuDrawClass dclass in document_.DrawClassList)
                    {
                        if (dclass.ID == "KZDIRZ")
                        {
                            drawClassList.Add(dclass);
                        }
                    }

                    foreach (DB.KZYUZO1Row row in rows2)
                    {
                        int Code = row.C2;
                        foreach (SozokuDrawClass dclass in document_.DrawClassList)
                        {
                            switch (dclass.ID)
                            {
                                case "KZTPZ1":
                                case "KZTZ12":
                                case "KZTZ13":
                                case "KZTZ14":
                                    foreach (DataRow dr in dclass.DataRows[0])
                                    {
                                        if (Code == (int)dr["C2"])
                                        {
                                            drawClassList.Add(dclass);
                                        }
                                    }
                                    break;
                            }
                        }
                    }

                    foreach (DB.KZYUZO1Row row in rows2)
                    {
                        int Code = row.C2;
                        foreach (SozokuDrawClass dclass in document_.DrawClassList)
                        {
                            switch (dclass.ID)
                            {
                                case "KZTPZ2":
                                case "KZTZ22":
                                case "KZTZ23":
                                case "KZTZ24":
                                    foreach (DataRow dr in dclass.DataRows[0])
                                    {
                                        if (Code == (int)dr["C2"])
                                        {
                                            drawClassList.Add(dclass);
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }

                // Clearing and refilling the same list keeps the document_ instance, so the caller
                // sees the new order through it.
                document_.DrawClassList.Clear();
                document_.DrawClassList.AddRange(drawClassList);
            }
            else if (GridView_.Name == "handDataGridView7" && this.checkBoxZouyo_zyuzosha.Checked)
            {
                // The gift-tax grid is reordered by KZYUZO1 rows sorted by C1, matching only the
                // first row of each form's first DataRows set on C2; forms with null DataRows are
                // left out. LoadSetting forces checkBoxZouyo_zyuzosha on, so this branch runs
                // whenever that grid prints.
                ArrayList drawClassList = new ArrayList();
                DataRow[] rows2 = base.DataManager.T.Tables["KZYUZO1"].Select("", "C1");
                foreach (DataRow row in rows2)
                {
                    int Code = (int)row["C2"];
                    foreach (SozokuDrawClass dclass in document_.DrawClassList)
                    {
                        if (dclass.DataRows != null)
                        {
                            // The first row of the first set is read directly, so that set must
                            // hold at least one row.
                            DataRow dr = dclass.DataRows[0][0];
                            if (Code == (int)dr["C2"])
                            {
                                drawClassList.Add(dclass);
                            }
                        }
                    }
                }

                document_.DrawClassList.Clear();
                document_.DrawClassList.AddRange(drawClassList);
            }
        }

        protected override SozokuPrintClass LoadPrintClass(string ID_)
        {
            // Loads the print class for the ID from PrintSozoku with this dialog's DataManager and
            // marks it for 白紙印刷, so every form printed through this dialog uses that mode.
            SozokuPrintClass sc = PrintSozoku.Load(ID_, base.DataManager);
            sc.PrintBy = PrintByFormType.白紙印刷;
            return sc;
        }

        /// <summary>
        /// プリンターの設定によって判定を変える場合コール
        /// </summary>
        /// <param name="_row">行情報</param>
        /// <param name="_cell">セル情報</param>
        /// <param name="_targetflags">印刷対象規定値</param>
        protected override void SozokuPrintHantei(DataGridViewRow _row, DataGridViewCell _cell, ref int _targetflags)
        {
            // ORs an output flag into _targetflags and keeps any bits already set: 4 for the
            // listed colour-only forms of grids 4 and 7, and 1 for everything else. For example, a
            // starting value of 0 ends as 4 for an S15000 row in handDataGridView4 and as 1 for an
            // S02000 row. The ID here is read from the row's last cell, not from cell 8.
            string sValueObj = _row.Cells[_row.Cells.Count - 1].Value.ToString();

            //相続税申告書
            if (_cell.DataGridView.Name == "handDataGridView4")
            {
                switch (sValueObj)
                {
                    case "S01000":
                    case "S11F21":
                    case "S15000":
                        // カラーのみ出力
                        _targetflags |= 4;
                        break;

                    default:
                        // 白紙印刷
                        _targetflags |= 1;
                        break;
                }
            }
            //贈与税
            else if (_cell.DataGridView.Name == "handDataGridView7")
            {
                switch (sValueObj)
                {
                    case "KSA011_H":
                    case "KSA020_H":
                    case "KSA030_H":
                    case "KSA010_H":
                        // カラーのみ出力
                        _targetflags |= 4;
                        break;

                    default:
                        // 白紙印刷
                        _targetflags |= 1;
                        break;
                }
            }
            else
            {
                // 白紙印刷
                _targetflags |= 1;
            }
        }

        protected override bool IsPrintHantei(string ID_)
        {
            bool isPrint = false;
            // A ranged form prints when its stored tick array is empty or holds at least one true:
            // {} prints, {false, true} prints, {false, false} does not. The ID must already have
            // an entry in RangeSelection.
            isPrint = ((bool[])RangeSelection[ID_]).Length == 0;

            if (!isPrint)
            {
                bool[] Select = (bool[])RangeSelection[ID_];
                for (int i = 0; i < Select.Length; i++)
                {
                    if (Select[i] == true)
                    {
                        isPrint = true;
                        break;
                    }
                }
            }
            return isPrint;
        }


        /// <summary>
        /// 選択操作
        /// </summary>
        /// <param name="dm_">データマネージャ</param>
        /// <param name="CellID_">データセルID</param>
        protected override bool onSelectAll(DataManager dm_, string CellID_)
        {
            // Answers, per cell ID, whether the data holds anything for that form, for the base's
            // selection handling. Most cases test a row count or a Select match on one table, some
            // test single DataManager values, and a few always return true. Unknown IDs return
            // false.
            object value = null;
            try
            {
                switch (CellID_)
                {
                    case "KKIHON":
                        // KKIHON needs a KSOZK11 row with C1 of at least 1 and a non-empty C11;
                        // KZYUZO runs the same test on KZYUZO1 using C17.
                        if (dm_.T.Tables["KSOZK11"].Select("C1>=1 AND C11<>''").Length != 0)
                        {
                            return true;
                        }
                        break;
                    case "KZYUZO":
                        if (dm_.T.Tables["KZYUZO1"].Select("C1>=1 AND C17<>''").Length != 0)
                        {
                            return true;
                        }
                        break;
                    // The person-group IDs test the same 作成する columns that GetRangeDataRows
                    // filters on: C44, C45 and C46 in KSOZK11, and C32, C33 and C34 in KZYUZO1.
                    case "KZDIRS":
                        if (dm_.T.Tables["KSOZK11"].Select("C44='作成する'").Length != 0)
                        {
                            return true;
                        }
                        break;
                    case "KZTPS1":
                    case "KZTS12":
                    case "KZTS13":
                    case "KZTS14":
                        if (dm_.T.Tables["KSOZK11"].Select("C45='作成する'").Length != 0)
                        {
                            return true;
                        }
                        break;
                    case "KZTPS2":
                    case "KZTS22":
                    case "KZTS23":
                    case "KZTS24":
                        if (dm_.T.Tables["KSOZK11"].Select("C46='作成する'").Length != 0)
                        {
                            return true;
                        }
                        break;
                    case "KZDIRZ":
                        if (dm_.T.Tables["KZYUZO1"].Select("C32='作成する'").Length != 0)
                        {
                            return true;
                        }
                        break;
                    case "KZTPZ1":
                    case "KZTZ12":
                    case "KZTZ13":
                    case "KZTZ14":
                        if (dm_.T.Tables["KZYUZO1"].Select("C33='作成する'").Length != 0)
                        {
                            return true;
                        }
                        break;
                    case "KZTPZ2":
                    case "KZTZ22":
                    case "KZTZ23":
                    case "KZTZ24":
                        if (dm_.T.Tables["KZYUZO1"].Select("C34='作成する'").Length != 0)
                        {
                            return true;
                        }
                        break;
                    case "HTOTI1":
                    case "HTOTI2":
                    case "HTOTI3":
                        // Most evaluation forms only need their table to have any row; HZYOZY,
                        // HTENTO and HYOKIN need a row with C10 of at least 1, and HSANRI needs C9
                        // or C10 of at least 1.
                        if (dm_.T.Tables["HTOTI11"].Rows.Count > 0)
                        {
                            return true;
                        }
                        break;
                    case "HSYAK1":
                    case "HSYAK2":
                        if (dm_.T.Tables["HSYAK11"].Rows.Count > 0)
                        {
                            return true;
                        }
                        break;
                    case "HNOUTI":
                        if (dm_.T.Tables["HNOUTI1"].Rows.Count > 0)
                        {
                            return true;
                        }
                        break;
                    case "HEIGYO":
                        if (dm_.T.Tables["HEIGYO1"].Rows.Count > 0)
                        {
                            return true;
                        }
                        break;
                    case "HZYOZY":
                        if (dm_.T.Tables["HZYOZY1"].Select("C10>=1").Length != 0)
                        {
                            return true;
                        }
                        break;
                    case "HTENTO":
                        if (dm_.T.Tables["HTENTO1"].Select("C10>=1").Length != 0)
                        {
                            return true;
                        }
                        break;
                    case "HHZ010":
                    case "HHZ012":
                    case "HHZ020":
                    case "HHZ030":
                    case "HHZ040":
                    case "HHZ050":
                    case "HHZ060":
                    case "HHZ070":
                    case "HHZ080":
                        if (dm_.T.Tables["HHZ0KN1"].Rows.Count > 0)
                        {
                            return true;
                        }
                        break;
                    case "HTEIKI":
                        if (dm_.T.Tables["HTEIKI1"].Rows.Count > 0)
                        {
                            return true;
                        }
                        break;
                    case "HYOKIN":
                        if (dm_.T.Tables["HYOKIN1"].Select("C10>=1").Length != 0)
                        {
                            return true;
                        }
                        break;
                    case "HSANRI":
                        if (dm_.T.Tables["HSANRI1"].Select("C9>=1 OR C10>=1").Length != 0)
                        {
                            return true;
                        }
                        break;
                    // These IDs are always reported as having data.
                    case "SZAIRI":
                    case "S01000":
                    case "S01001":
                    case "S010S0":
                    case "S010S1":
                    case "S02000":
                        return true;
                    case "S010F1":
                        if (dm_.T.Tables["KSOZK11"].Select("C1001=0 AND C1011=1").Length != 0)
                        {
                            return true;
                        }
                        break;
                    case "S010F2":
                        // S010F2 requires both the 確定 category and a non-zero S01000_T_1_7_2
                        // value.
                        if (dm_["X_SHINKOKUKUBUN"].S == "確定" && dm_["S01000_T_1_7_2"].C != 0)
                        {
                            return true;
                        }
                        break;
                    case "S03000":
                    case "S030S0":
                    case "S030S1":
                        if (dm_.T.Tables["KSOZK11"].Select("C39=0").Length != 0)
                        {
                            return true;
                        }
                        break;
                    case "S04000":
                        if (dm_.T.Tables["KSOZK11"].Select("C1>=1 AND C36=0").Length != 0)
                        {
                            return true;
                        }
                        break;
                    case "S04020":
                        if (dm_.T.Tables["S040002"].Select("C10>=1").Length != 0)
                        {
                            return true;
                        }
                        break;
                    case "S05000":
                        if (dm_.T.Tables["KSOZK11"].Select("C27=0").Length != 0)
                        {
                            return true;
                        }
                        break;
                    case "S050F0":
                        if (dm_.T.Tables["KSOZK11"].Select("C27=0").Length != 0 && dm_["S05000_T_0_0_2"].B == true)
                        {
                            return true;
                        }
                        break;
                    case "S06000":
                        if (dm_.T.Tables["S060001"].Select("C10>=1").Length != 0 ||
                            dm_.T.Tables["S060002"].Select("C10>=1").Length != 0 ||
                            dm_.T.Tables["S060003"].Select("C10>=1").Length != 0 ||
                            dm_.T.Tables["S060004"].Select("C10>=1").Length != 0 ||
                            dm_.T.Tables["S060005"].Select("C10>=1").Length != 0)
                        {
                            return true;
                        }
                        break;
                    case "S07000":
                        if (dm_["S07000_T_3_1_5"].C != 0 || dm_["S07000_T_103_1_5"].C != 0)
                        {
                            return true;
                        }
                        break;
                    case "S08000":
                        // For 確定, either a KSOZK11 row with C39=0 or an S080001 row with C10 of at
                        // least 1 is enough; otherwise only the S080001 test counts.
                        if (dm_["X_SHINKOKUKUBUN"].S == "確定")
                        {
                            if (dm_.T.Tables["KSOZK11"].Select("C39=0").Length != 0 ||
                                dm_.T.Tables["S080001"].Select("C10>=1").Length != 0)
                            {
                                return true;
                            }
                        }
                        else
                        {
                            if (dm_.T.Tables["S080001"].Select("C10>=1").Length != 0)
                            {
                                return true;
                            }
                        }
                        break;
                    case "S08200":
                    case "S082S0":
                        if (dm_.T.Tables["KSOZK11"].Select("C40=0").Length != 0)
                        {
                            return true;
                        }
                        break;
                    case "S082F1":
                        if (dm_.T.Tables["S082A01"].Select("C57='付表１'").Length != 0)
                        {
                            return true;
                        }
                        break;
                    case "S082F2":
                        if (dm_.T.Tables["S082A01"].Select("C57='付表２'").Length != 0)
                        {
                            return true;
                        }
                        break;
                    case "S082F3":
                        if (dm_.T.Tables["S082A01"].Select("C57='付表３'").Length != 0)
                        {
                            return true;
                        }
                        break;
                    case "S08400":
                    case "S084S0":
                    case "S084F1":
                        if (dm_.T.Tables["KSOZK11"].Select("C47=0").Length != 0)
                        {
                            return true;
                        }
                        break;
                    case "S08300":
                        if (dm_.T.Tables["S083001"].Rows.Count > 0)
                        {
                            return true;
                        }
                        break;
                    case "S083S0":
                        if (dm_.T.Tables["S083S01"].Rows.Count > 0)
                        {
                            return true;
                        }
                        break;
                    case "S09000":
                        // Compute counts VIEWIDX over the matching rows, and the DBNull guard
                        // comes before the int cast.
                        value = dm_.T.Tables["S090001"].Compute("COUNT(VIEWIDX)", "C17<>0");
                        if (!(value is DBNull) && (int)value >= 1)
                        {
                            return true;
                        }
                        break;
                    case "S10000":
                        value = dm_.T.Tables["S100001"].Compute("COUNT(VIEWIDX)", "C19<>0");
                        if (!(value is DBNull) && (int)value >= 1)
                        {
                            return true;
                        }
                        break;
                    case "S11000":
                        return true;
                    case "S11200":
                        if (dm_["S11200_T_1_1_1"].C > 0)
                        {
                            return true;
                        }
                        break;
                    case "S11F10":
                        if (dm_["S11F10_T_1_1_2"].A == SozokDBValue.ATTRIBUTE_GAN || dm_["S11F10_T_1_1_3"].A == SozokDBValue.ATTRIBUTE_GAN || dm_["S11F10_T_3_1_1"].I == 1)
                        {
                            return true;
                        }
                        break;
                    case "S11F21":
                    case "S11F22":
                        // For 確定, an SZAIRI1 row with C201=1 and C219<>0 is enough; otherwise
                        // S11F21_T_2_1_1 must also be 0. S11F2S below needs that value to be 1, so
                        // outside 確定 at most one of the two reports data.
                        if (dm_["X_SHINKOKUKUBUN"].S == "確定")
                        {
                            if (dm_.T.Tables["SZAIRI1"].Select("C201=1 AND C219<>0").Length != 0)
                            {
                                return true;
                            }
                        }
                        else
                        {
                            if (dm_.T.Tables["SZAIRI1"].Select("C201=1 AND C219<>0").Length != 0 &&
                                dm_["S11F21_T_2_1_1"].I == 0)
                            {
                                return true;
                            }
                        }
                        break;
                    case "S11F2S":
                        if (dm_.T.Tables["SZAIRI1"].Select("C201=1 AND C219<>0").Length != 0 &&
                            dm_["S11F21_T_2_1_1"].I == 1)
                        {
                            return true;
                        }
                        break;
                    case "S11F23":
                        if (dm_.T.Tables["SZAIRI1"].Select("C231=1").Length != 0)
                        {
                            return true;
                        }
                        break;
                    case "S11F30":
                        if (dm_["S11F30_T_1_3_1"].C > 0)
                        {
                            return true;
                        }
                        break;
                    case "S11F40":
                        if (dm_["S11F40_T_2_4_3"].C > 0 || dm_["S11F41_T_2_4_3"].C > 0)
                        {
                            return true;
                        }
                        break;
                    case "S12000":
                        if (dm_.T.Tables["KSOZK11"].Select("C39=0").Length != 0)
                        {
                            return true;
                        }
                        break;
                    case "S13000":
                        if (dm_["S13000_T_4_3_1"].C != 0)
                        {
                            return true;
                        }
                        break;
                    case "S14000":
                        if (dm_["S14000_T_2_1_3"].S != string.Empty || dm_["S14000_T_2_1_4"].S != string.Empty ||
                            dm_["S14000_T_1_1_1"].C != 0 || dm_["S14000_T_3_1_1"].C != 0 || dm_["S14000_T_5_1_1"].C != 0)
                        {
                            return true;
                        }
                        break;
                    case "S15000":
                    case "S15001":
                    case "S150S0":
                        // These IDs are always reported as having data.
                        return true;
                    case "CRZ310":
                    case "CRZ991":
                    case "RISIZE":
                        if (dm_.T.Tables["KSOZK11"].Select("C41=0").Length != 0)
                        {
                            return true;
                        }
                        break;
                    case "CRZ160":
                        if (dm_.T.Tables["KSOZK11"].Select("C42=0").Length != 0)
                        {
                            return true;
                        }
                        break;
                    case "TEZ020":
                    case "TEZ021":
                    case "TEZ022":
                    case "TEZ028":
                        if (dm_.T.Tables["KSOZK11"].Select("C43='作成する'").Length != 0)
                        {
                            return true;
                        }
                        break;
                    case "KSA010":
                        if (dm_.T.Tables["KZYUZO1"].Rows.Count > 0)
                        {
                            return true;
                        }
                        break;
                    case "KSA011":
                        if (dm_.T.Tables["KZYUZO1"].Select("C93=1").Length > 0)
                        {
                            return true;
                        }
                        break;
                    case "KSA020":
                        if (dm_.T.Tables["KZYUZO1"].Select("C92=1").Length > 0)
                        {
                            return true;
                        }
                        break;
                    case "KSA030":
                        if (dm_.T.Tables["KZYUZO1"].Select("C31='修正'").Length > 0)
                        {
                            return true;
                        }
                        break;
                    case "TEA065":
                        if (dm_.T.Tables["KZYUZO1"].Select("C91=1").Length > 0)
                        {
                            return true;
                        }
                        break;
                    case "KSB010":
                        if (dm_.T.Tables["KTOKUT1"].Select("C19='作成する'").Length != 0)
                        {
                            return true;
                        }
                        break;
                    case "S08500":
                    case "S085S0":
                    case "S085F1":
                        if (dm_.T.Tables["KSOZK11"].Select("C49=0").Length > 0)
                        {
                            return true;
                        }
                        break;
                    case "MUL010":
                        // An empty filter matches every row, so MUL010 counts as present whenever
                        // MUL0101 has any row.
                        if (dm_.T.Tables["MUL0101"].Select(string.Empty).Length > 0)
                        {
                            return true;
                        }
                        break;
                    default:
                        return false;
                }
            }
            catch
            {
                // On any exception, the failing ID is shown and the method falls through to false.
                MessageBox.Show(CellID_);
            }
            return false;
        }

        private void buttonHelp_Click_1(object sender, EventArgs e)
        {
            // The help button and F1 in PrintHakushiDialog_KeyDown open the same help, keyed by
            // this form's Name.
            SozokHelp.HelpMain(this.Name);
        }

        private void PrintHakushiDialog_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keys.F1 == e.KeyCode)
            {
                SozokHelp.HelpMain(this.Name);
            }
        }

        private void tabPrintList_SelectedTabChanged(object sender, Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventArgs e)
        {
            // All-select is disabled only while the list tab titled 一覧 is selected; every other
            // tab enables it again.
            if (this.tabPrintList.SelectedTab.Text == "一覧")
            {
                this.buttonAllSelect.Enabled = false;
            }
            else
            {
                this.buttonAllSelect.Enabled = true;
            }
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            SaveSetting();
            ucInjiSettei1.SaveSetting();
        }

        private void checkBoxSin_ExceptZaisan_CheckedChanged(object sender, EventArgs e)
        {
            // Re-applies the SZAIRI row state whenever the exclusion checkbox flips: checked
            // disables and clears the row, while unchecked enables it again but leaves it
            // unticked.
            SetZaisanListRowVisible(!checkBoxSin_ExceptZaisan.Checked);
        }

        private void PrintHakushiDialog_Shown(object sender, EventArgs e)
        {
            // The 相続税 tab inside ucInjiSettei1 is selected before _Setting is cleared; from then
            // on, a user switch of tabPrint to index 4 moves focus into that control.
            this.ucInjiSettei1.TabSelect("相続税");
            _Setting = false; // tabPrint_SelectedTabChangedで_Settingフラグでコントロールしてたが_Settingがtrueのとき、フォーカスをグリッドまたは印刷確認設定ページにセットするので明示的にコントロールする
        }
    }
}
