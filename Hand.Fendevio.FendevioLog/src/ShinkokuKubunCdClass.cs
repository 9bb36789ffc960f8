namespace Hand.Fendevio.FendevioLog
{
    /// <summary>
    /// 0 marks a new submission and 1 a correction.
    /// </summary>
    public enum DenshiTeisyutuKubun
    {
        新規分 = 0,
        訂正分 = 1,
    }

    /// <summary>
    /// 申告区分コード
    /// </summary>
    public enum ShinkokuKubunCD
    {
        確定 = 1, //確定
        中間 = 2, //中間
        修正 = 3, //修正
        修正中間 = 4, //修正中間
        清算事業年度予納 = 5, //清算事業年度予納
        修正清算事業年度予納 = 6,  //修正清算事業年度予納
        残余財産分配予納 = 7, //残余財産分配予納
        清算確定 = 8, //清算事業終了事業年度
        修正残余財産分配予納 = 9, //修正残余財産分配予納
        修正清算確定 = 10, //修正清算事業終了事業年度
        /// <summary>
        /// Codes 11 to 20 are unused. Consolidated and later codes start at 21.
        /// </summary>
        連結確定 = 21, //連結確定
        連結中間 = 22, //連結中間
        修正連結確定 = 23, //修正連結確定
        修正連結中間 = 24,//修正連結中間
        更正 = 25, //更正
        決定 = 26, //決定
        予定 = 27, //予定申告
    }
}
