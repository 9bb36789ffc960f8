/*
 * Lists print modes: blank-paper printing, preview, or other.
 */
namespace Hand.Fendevio.Sozok29.Print
{
    /// <summary>
    /// 印刷区分
    /// </summary>
    public enum PrintByFormType
    {
        /// <summary>
        /// Implicit values 0, 1, 2 follow declaration order.
        /// </summary>
        白紙印刷,
        印刷プレビュー,
        その他
    }
}
