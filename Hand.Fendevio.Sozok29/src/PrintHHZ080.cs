using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 取引相場のない株式（出資）の評価明細書 第8表 株式等保有特定会社の株式の価額の計算明細書（続） (HHZ080)。
    /// 印字の仕方は PrintHHZ040 と同じです (会社ごとに HHZ0801 の行を1ページに1行、会社名と共に)。
    /// </summary>
    internal class PrintHHZ080 : PrintHHZ040
    {
        public PrintHHZ080(string id_, DataManager dm_)
            : base(id_, dm_, "HHZ080", "HHZ0801")
        {
        }
    }
}
