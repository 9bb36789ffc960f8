using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 相続税のデータの決まった値
    /// </summary>
    public static class SozokDBValue
    {
        /// <summary>
        /// 計算に含める項目の属性 (CalculateS11F10 は、適用する選択の項目を Normal、しない項目を ReadOnly にします)
        /// </summary>
        public const FieldAttribute ATTRIBUTE_GAN = FieldAttribute.Normal;
    }
}
