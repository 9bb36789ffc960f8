namespace Hand.Fendevio.Lambda
{
    /// <summary>
    /// 明細の行の操作 (行メニュー) ができるかどうか。FormMDIBase.ChangeRowEditState で求めます。
    /// </summary>
    public struct RowEditState
    {
        /// <summary>
        /// 選んでいる行の上に行を挿入できる
        /// </summary>
        public bool IsTop;

        /// <summary>
        /// 選んでいる行を複写できる
        /// </summary>
        public bool IsCopy;

        /// <summary>
        /// 複写した行を選んでいる行に貼り付けられる
        /// </summary>
        public bool IsPaste;

        /// <summary>
        /// 選んでいる行を削除できる
        /// </summary>
        public bool IsDelete;
    }
}
