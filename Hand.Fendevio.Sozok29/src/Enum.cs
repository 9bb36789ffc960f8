namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// Conversion versus correction mode. The numbers are set explicitly, so 変換 (0) is also the
    /// value of any unassigned field of this type.
    /// </summary>
    public enum ConvertType
    {
        変換=0,
        修正=1
    }
    /// <summary>
    /// 財産一覧タイトル用区分
    /// </summary>
    public enum ZaisanListType : int
    {
        /// <summary>
        /// 土    地
        /// </summary>
        T01土地 = 1,
        /// <summary>
        /// 家    屋
        /// </summary>
        T02家屋 = 2,
        /// <summary>
        /// 事業用財産
        /// </summary>
        T03事業用財産 = 3,
        /// <summary>
        /// 有価証券
        /// </summary>
        T04有価証券 = 4,
        /// <summary>
        /// 現金・預貯金等
        /// </summary>
        T05現金預金等 = 5,
        /// <summary>
        /// 家庭用財産
        /// </summary>
        T06家庭用財産 = 6,
        /// <summary>
        /// その他の財産
        /// </summary>
        T07その他の財産 = 7,
        /// <summary>
        /// 代償財産
        /// </summary>
        T08代償財産 = 8,
    }
}
