using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 取引相場のない株式（出資）の評価明細書 第5表 1株当たりの純資産価額（相続税評価額）の計算明細書 (HHZ050)。
    /// 印字の仕方は PrintHHZ040 と同じです (会社ごとに HHZ0501 の行を1ページに1行、会社名と共に)。
    /// </summary>
    internal class PrintHHZ050 : PrintHHZ040
    {
        public PrintHHZ050(string id_, DataManager dm_)
            : base(id_, dm_, "HHZ050", "HHZ0501")
        {
        }
    }
}
