/*
 * Lists gift tax recipients, the KZYUZO1 rows with nonzero C1 ordered by C1, in a selection
 * dialog. On OK the chosen row's C1 and C2 are stored and exposed to the caller through IsC1 and
 * IsC2. If the gift tax screen currently shows a different recipient, Hantei_FormClose is raised
 * for group 43 so the earlier recipient's screens close.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Sozok29;

namespace CommonSozoku
{
    /// <summary>
    /// 贈与税の受贈者 (表 KZYUZO1 の C1&lt;&gt;0 の行) の選択ダイアログ。
    /// 受贈者を選んで OK で、その人の贈与税の画面 (Table_Z00000) を開かせます (FormMain.Form_ZouyoSubForm)。
    /// </summary>
    public class FormZSozokSelect : FormSelectBase
    {
        #region 定数

        /// <summary>非課税資産等贈与の画面のグループ (FormMain.Hantei_FormClose)</summary>
        private const int GROUP_KSB010 = 43;

        /// <summary>贈与税の画面が表示している受贈者のコード (Table_Z00000 が書きます)</summary>
        private const string KEY_ZOUYO_C2 = "KSA010_T_1_1_1";

        #endregion

        #region イベント

        /// <summary>
        /// 画面のグループを閉じさせます。贈与税の画面が表示している受贈者と別の人を選んだとき、
        /// 前の受贈者の非課税資産等贈与の画面 (グループ 43) を閉じさせます。
        /// </summary>
        public event Event_HanteiFormClose Hantei_FormClose;

        #endregion

        #region フィールド

        /// <summary>
        /// Set only in ExecOK; both stay 0 until a row is confirmed.
        /// </summary>
        private int _C1;
        private int _C2;

        #endregion

        #region コンストラクタ

        public FormZSozokSelect()
        {
        }

        /// <summary>
        /// 受贈者の選択ダイアログを作ります。
        /// </summary>
        /// <param name="D_">申告書データ</param>
        /// <param name="index_">最初に選ぶ行の位置</param>
        public FormZSozokSelect(DataManager D_, int index_)
            : base(D_, "Z00000", index_)
        {
            this.Text = "受贈者の選択 (贈与税)";
            this.AddColumn("番号", 50, true);
            this.AddColumn("受贈者の氏名", 220, false);
            this.AddColumn("年分", 60, true);
            this.AddColumn("修正区分", 80, false);
            this.SetButtons(false, false, false, false, true);
        }

        #endregion

        #region プロパティ

        /// <summary>選んだ受贈者の番号 (C1)</summary>
        public int IsC1
        {
            get { return this._C1; }
        }

        /// <summary>選んだ受贈者のコード (C2)</summary>
        public int IsC2
        {
            get { return this._C2; }
        }

        #endregion

        #region 一覧

        protected override DataRow[] GetRows()
        {
            return this.D.T.Tables["KZYUZO1"].Select("C1<>0", "C1");
        }

        protected override string[] GetTexts(DataRow row_)
        {
            // A C10 year of 0 displays as blank; otherwise the suffix is added, e.g. 28 becomes
            // 28年分.
            int nen = ToInt(row_["C10"]);
            return new string[] { ToText(row_["C1"]), ToText(row_["C17"]), nen == 0 ? string.Empty : nen.ToString() + "年分", ToText(row_["C31"]) };
        }

        protected override bool ExecOK(DataRow row_)
        {
            if (row_ == null)
            {
                return false;
            }
            this._C1 = ToInt(row_["C1"]);
            this._C2 = ToInt(row_["C2"]);

            // Stays 0 when the item cannot be read; 0 means no recipient is shown, so no close is
            // requested.
            int shown = 0;
            try
            {
                shown = this.D[KEY_ZOUYO_C2].I;
            }
            catch
            {
            }
            // Requests a close only when a different recipient is shown; choosing the same one
            // again (shown equal to C2) keeps its screens open.
            if (shown != 0 && shown != this._C2 && this.Hantei_FormClose != null)
            {
                this.Hantei_FormClose(GROUP_KSB010);
            }
            return true;
        }

        #endregion
    }
}
