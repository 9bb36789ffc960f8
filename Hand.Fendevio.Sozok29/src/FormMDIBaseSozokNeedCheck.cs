using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 保存の前に確かめる入力 (まだ書き戻していない作業用の表など) を持つ画面の基底。
    /// メイン画面は保存の前に IsNeedCheck を呼び、true なら保存せずに ReDraw します。
    /// </summary>
    public class FormMDIBaseSozokNeedCheck : FormMDIBaseSozok5
    {
        public FormMDIBaseSozokNeedCheck()
        {
        }

        protected FormMDIBaseSozokNeedCheck(DataManager D_, string id_, string tableName_, string fieldName_, int key_)
            : base(D_, id_, tableName_, fieldName_, key_)
        {
        }

        /// <summary>
        /// まだ確かめの要る入力が残っているか (残っていれば保存しない)。基底は入力を確定して false です。
        /// </summary>
        public virtual bool IsNeedCheck()
        {
            this.LeaveCell();
            return false;
        }
    }
}
