using System;

namespace Hand.Fendevio.Lambda
{
    /// <summary>
    /// 帳票ごとの計算クラス
    /// </summary>
    public interface ICalculate
    {
        /// <summary>
        /// 計算する帳票のID
        /// </summary>
        string FormName { get; }

        /// <summary>
        /// 計算を実行します。
        /// </summary>
        void Calculate(DataManager D, EventArgs eventArgs_);
    }

    /// <summary>
    /// 項目の属性。値は表の属性列 (A_Cn, byte) と同じです。
    /// </summary>
    public enum FieldAttribute : byte
    {
        /// <summary>通常 (入力可)</summary>
        Normal = 0,
        /// <summary>参照のみ (プログラムが設定)</summary>
        ReadOnly = 1,
        READONLY = ReadOnly,
        /// <summary>入力可</summary>
        ENABLED = 2,
        /// <summary>利用者が確定した値 (再計算で上書きしない)</summary>
        Lock = 3,
        /// <summary>計算式で求めた値</summary>
        Formula = 4,
        /// <summary>選択により無効</summary>
        Disable = 5,
        /// <summary>入力不可 (固定)</summary>
        fixCannotInput = 6,
        /// <summary>参照のみ (固定)</summary>
        fixRead = 7,
    }

    /// <summary>
    /// 表の属性列 (A_Cn) に書く値
    /// </summary>
    public static class AF
    {
        /// <summary>システム (入力不可)</summary>
        public const byte System = 1;
        /// <summary>個人入力</summary>
        public const byte Pers = 2;
        /// <summary>利用者が確定した値</summary>
        public const byte Query = 3;
        /// <summary>計算値 (強調表示)</summary>
        public const byte Pink = 4;
        /// <summary>表示のみ</summary>
        public const byte Show = 5;
    }

    /// <summary>
    /// DataManager 経由の行操作
    /// </summary>
    public enum DBEditType
    {
        行消去,
    }
}
