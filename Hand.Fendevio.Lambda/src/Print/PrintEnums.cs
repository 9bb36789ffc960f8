namespace Hand.Fendevio.Lambda.Print
{
    /// <summary>
    /// 帳票の項目の種類 (レイアウトの項目の属性 k。書かなければ、繰り返さない項目は _固定値、繰り返す項目は _明細)
    /// </summary>
    public enum DataKind
    {
        /// <summary>ページに1つだけ置く項目 (見出し・合計・文言など)</summary>
        _固定値,
        /// <summary>明細行として1ページに何行も置く項目</summary>
        _明細,
        /// <summary>1文字ずつ枠 (桁) に入れて印字する項目</summary>
        固定桁数アイテム,
        /// <summary>申告書全体で1つの項目 (被相続人・合計欄など)</summary>
        被相続人データ,
    }

    /// <summary>
    /// 項目の描き方の区分 (レイアウトの項目の属性 c)
    /// </summary>
    public enum DrawCode
    {
        /// <summary>値をそのまま印字</summary>
        Normal,
        /// <summary>個人番号: 値は番号の ID で、onGetMynumber で番号にしてから印字</summary>
        MyNumber,
        /// <summary>個人番号のマスク (番号の有無によらず印字する)</summary>
        Mask,
        /// <summary>補正しない項目 (個人番号欄の見出しなど、番号の有無によらず印字する)</summary>
        ExHosei,
    }

    /// <summary>
    /// 印刷対象 (DrawClass.TargetFlags・Target のビット)。1 回の印刷で 1 ビットずつ 1 枚に印字します。
    /// </summary>
    public enum Targets
    {
        /// <summary>白紙に様式 (見出し・枠) とデータを印字。カラーの様式はカラーで</summary>
        白紙 = 1,
        /// <summary>白紙に様式とデータを白黒で印字</summary>
        白黒 = 2,
        /// <summary>印刷済みの用紙にデータだけを印字</summary>
        印字のみ = 4,
    }

    /// <summary>
    /// 印刷の形態 (HandDocument・PrinterManager)
    /// </summary>
    public enum PrintMode
    {
        /// <summary>印刷プレビュー</summary>
        Preview,
        /// <summary>印刷</summary>
        Print,
        /// <summary>遺産分割協議書 (横向き)</summary>
        Isanbu,
        /// <summary>縦向きの用紙</summary>
        Portrait,
        /// <summary>横向きの用紙</summary>
        Landscape,
    }
}
