using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 相続人等の入力画面 (修正申告・更正の請求): 確定申告の画面 (Table_KSOZK1) と同じく KSOZK11 の1行です。
    /// </summary>
    public class Table_KSOZK2 : Table_KSOZK1
    {
        public Table_KSOZK2(DataManager D, int C2_)
            : base(D, "KSOZK2", C2_)
        {
        }
    }
}
