using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 第5表の付表 (S050F0)。データは第5表と同じ (配偶者と S05000_T_…) です。
    /// </summary>
    internal class PrintS050F0 : PrintS05000
    {
        public PrintS050F0(string id_, DataManager dm_)
            : base(id_, dm_)
        {
        }
    }
}
