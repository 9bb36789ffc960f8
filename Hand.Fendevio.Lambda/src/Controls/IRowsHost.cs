namespace Hand.Fendevio.Lambda.Controls
{
    /// <summary>
    /// 明細 (Rows) を置いた入力画面 (FormMDIBase) が受ける知らせ。
    /// 画面がないときの明細は、自分だけで移動・入力します。
    /// </summary>
    internal interface IRowsHost
    {
        /// <summary>
        /// 書込み中に計算を止めるための DataManager (なければ null)
        /// </summary>
        DataManager HostDataManager { get; }

        /// <summary>
        /// 上下の移動で行の中の位置を合わせるか (FormMDIBase.IsAdjustMoveCell)
        /// </summary>
        bool HostAdjustMoveCell { get; }

        /// <summary>
        /// セルに入った
        /// </summary>
        void OnEnterCell(Rows rows_);

        /// <summary>
        /// 項目を移るキーが押された。移したら e_.Handled を true にします。
        /// </summary>
        void OnMovingCell(Rows rows_, MoveEventArgs e_);

        /// <summary>
        /// セルの値を書き、計算が済んだ
        /// </summary>
        void OnCalculatedCell(Rows rows_, string fieldNo_);

        /// <summary>
        /// 最後の行から先へ進もうとした (行を足すなら足して、DataRows を読み直す)
        /// </summary>
        void OnRowAdd(Rows rows_, int index_, string tableId_, string fieldNo_);

        /// <summary>
        /// 明細がスクロールした
        /// </summary>
        void OnScrolled(Rows rows_);
    }
}
