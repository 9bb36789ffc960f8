/*
 * Adds a plain integer IsNo to the screen base; it is stored without checks and is 0 until set,
 * and the constructors pass their arguments straight to FormMDIBaseSozokBase.
 */
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 番号 IsNo で行を選ぶ画面の基底 (勤務先の登録 S010F1 では勤務先の番号 C8。印刷の行の選択に使う)。
    /// </summary>
    public class FormMDIBaseSozok6 : FormMDIBaseSozokBase
    {
        private int _IsNo;

        public FormMDIBaseSozok6()
        {
        }

        protected FormMDIBaseSozok6(DataManager D_, string id_, string tableName_, string fieldName_, int key_)
            : base(D_, id_, tableName_, fieldName_, key_)
        {
        }

        /// <summary>
        /// 選んでいる番号
        /// </summary>
        public int IsNo
        {
            get { return this._IsNo; }
            set { this._IsNo = value; }
        }
    }
}
