using Hand.Fendevio.Lambda;
using System.Windows.Forms;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 相続人等の入力画面 (確定申告): 相続人の一覧で選んだ相続人 (KSOZK11 の C2 が相続人の番号) の1行。
    /// </summary>
    public class Table_KSOZK1 : FormMDIBaseSozokBase
    {
        private readonly Label _NameLabel;

        public Table_KSOZK1(DataManager D, int C2_)
            : this(D, "KSOZK1", C2_)
        {
        }

        /// <summary>
        /// 相続人の1行を画面 id_ として表示します (修正申告の KSOZK2 も同じ表 KSOZK11)。
        /// </summary>
        protected Table_KSOZK1(DataManager D, string id_, int C2_)
            : base(D, id_, "KSOZK11", "C2", C2_)
        {
            this._NameLabel = this.AddPlainCaption(string.Empty);
            this.AddPlainRecord("KSOZK11", "C2={0}");
        }

        /// <summary>
        /// 相続人の氏名 (画面の上に表示します)
        /// </summary>
        public string IsName
        {
            get { return this._NameLabel.Text; }
            set { this._NameLabel.Text = value ?? string.Empty; }
        }
    }
}
