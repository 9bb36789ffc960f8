using System;

namespace Hand.Fendevio.Lambda
{
    /// <summary>
    /// 製品の種類
    /// </summary>
    public enum ProductType
    {
        /// <summary>未設定</summary>
        None = 0,
        /// <summary>相続税</summary>
        Sozok = 1,
    }

    /// <summary>
    /// データの状態 (項目 X_STATUS に名前で入れます)
    /// </summary>
    public enum DataStatusType
    {
        /// <summary>本来のデータ</summary>
        Honrai = 0,
    }

    /// <summary>
    /// メイン画面のメニューの状態 (マイナンバーの処理の呼ばれ方)
    /// </summary>
    public enum menuType
    {
        /// <summary>通常 (帳票から)</summary>
        Normal = 0,
        /// <summary>一覧から</summary>
        Ichiran = 1,
        /// <summary>クラウドの画面から</summary>
        ChromaDisplay = 2,
    }

    /// <summary>
    /// マイナンバーのクラウドとの受渡しの向き
    /// </summary>
    public enum modeType
    {
        /// <summary>登録・更新</summary>
        Upload = 0,
        /// <summary>取得</summary>
        Download = 1,
    }

    /// <summary>
    /// プログラム全体の設定
    /// </summary>
    public static class LambdaMainProperty
    {
        /// <summary>
        /// 動いている製品の種類
        /// </summary>
        public static ProductType ProductType { get; set; }
    }

    /// <summary>
    /// 計算の管理 (メイン画面の InstanceOfCalcManager)。再計算ボタンで、待っている計算を実行させます。
    /// </summary>
    public interface ICalcManager
    {
        /// <summary>
        /// 再計算を待っている計算を実行し、待ちを空にします。
        /// </summary>
        /// <returns>計算したとき true (待ちがなければ false)</returns>
        bool RecalculationExecute();
    }

    /// <summary>
    /// 長い処理の進み具合の表示
    /// </summary>
    public interface IDialogProgress
    {
        /// <summary>見出し</summary>
        string Caption { get; set; }

        /// <summary>今の値</summary>
        int Value { get; set; }

        /// <summary>最大値</summary>
        int Maximum { get; set; }

        /// <summary>利用者が取り消したか</summary>
        bool IsCancel { get; }
    }
}
