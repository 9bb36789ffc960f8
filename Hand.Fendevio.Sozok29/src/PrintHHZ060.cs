using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 取引相場のない株式（出資）の評価明細書 第6表 特定の評価会社の株式及び株式に関する権利の価額の計算明細書 (HHZ060)。
    /// 印字の仕方は PrintHHZ040 と同じです (会社ごとに HHZ0601 の行を1ページに1行、会社名と共に)。
    /// </summary>
    internal class PrintHHZ060 : PrintHHZ040
    {
        public PrintHHZ060(string id_, DataManager dm_)
            : base(id_, dm_, "HHZ060", "HHZ0601")
        {
        }
    }
}
