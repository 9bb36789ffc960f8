namespace Hand.Fendevio.Lambda.Controls
{
    /// <summary>
    /// 明細一覧 (RowList) の形
    /// </summary>
    public enum MeisaiType
    {
        /// <summary>通常 (行を縦に並べる)</summary>
        Nomal,
    }
}
