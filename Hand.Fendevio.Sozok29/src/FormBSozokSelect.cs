/*
 * Fills the shared FormSelectBase list, opened for form ID KSB010, with the KZYUZO1 recipients
 * that have at least one KTOKUT1 row marked 作成する. Each entry shows the recipient's number, name,
 * year and that count. When OK accepts a row, its C1 and C2 are stored so the caller can read them
 * through IsC1 and IsC2.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Sozok29;

namespace CommonSozoku
{
    /// <summary>
    /// 非課税資産等贈与 (KSB010) の受贈者の選択ダイアログ。
    /// 受贈者 (表 KZYUZO1 の C1&lt;&gt;0 の行) のうち、「作成する」特定贈与 (表 KTOKUT1 の C3=受贈者コード AND C19='作成する') のある人を並べ、
    /// 選んで OK で、その人の画面 (Table_KSB010) を開かせます (FormMain.Form_BZouyoSubForm)。
    /// </summary>
    public class FormBSozokSelect : FormSelectBase
    {
        #region フィールド

        /// <summary>
        /// Both stay 0 until ExecOK accepts a row.
        /// </summary>
        private int _C1;
        private int _C2;

        #endregion

        #region コンストラクタ

        public FormBSozokSelect()
        {
        }

        /// <summary>
        /// 非課税資産等贈与の受贈者の選択ダイアログを作ります。
        /// </summary>
        /// <param name="D_">申告書データ</param>
        /// <param name="index_">最初に選ぶ行の位置</param>
        public FormBSozokSelect(DataManager D_, int index_)
            : base(D_, "KSB010", index_)
        {
            this.Text = "受贈者の選択 (非課税資産等贈与)";
            this.AddColumn("番号", 50, true);
            this.AddColumn("受贈者の氏名", 220, false);
            this.AddColumn("年分", 60, true);
            this.AddColumn("作成する区分", 90, true);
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
            List<DataRow> rows = new List<DataRow>();
            foreach (DataRow row in this.D.T.Tables["KZYUZO1"].Select("C1<>0", "C1"))
            {
                // Recipients with no matching KTOKUT1 row are left out; CountTokutei runs one
                // Select here and again for each shown row in GetTexts.
                if (this.CountTokutei(row) != 0)
                {
                    rows.Add(row);
                }
            }
            return rows.ToArray();
        }

        protected override string[] GetTexts(DataRow row_)
        {
            // C10 is read as a number; a value of 0 shows an empty year cell, while 5 shows "5年分".
            int nen = ToInt(row_["C10"]);
            return new string[] { ToText(row_["C1"]), ToText(row_["C17"]), nen == 0 ? string.Empty : nen.ToString() + "年分", this.CountTokutei(row_).ToString() };
        }

        protected override bool ExecOK(DataRow row_)
        {
            if (row_ == null)
            {
                return false;
            }
            // C1 and C2 are copied only for a non-null row; a null row returns false and leaves
            // the previous values.
            this._C1 = ToInt(row_["C1"]);
            this._C2 = ToInt(row_["C2"]);
            return true;
        }

        /// <summary>
        /// 受贈者の「作成する」特定贈与 (KTOKUT1) の数
        /// </summary>
        private int CountTokutei(DataRow row_)
        {
            // C2 is converted to int before it goes into the filter, giving an expression such as
            // C3=12 AND C19='作成する'.
            return this.D.T.Tables["KTOKUT1"].Select("C3=" + ToInt(row_["C2"]).ToString() + " AND C19='作成する'").Length;
        }

        #endregion
    }
}
