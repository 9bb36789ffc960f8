/*
 * Lists the kinds of My Number operations that can be logged, each with a fixed code from 0 (None)
 * to 29.
 */
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;
using Hand.Fendevio.FendevioCommon2;
using Hand.Fendevio.FendevioCipher;

namespace Hand.Fendevio.FendevioLog
{
    public enum FendevioMyNumberLogType
    {         
        /// <summary>
        /// Values are set explicitly, so reordering or inserting members does not change existing
        /// codes; a new kind needs an unused number.
        /// </summary>
        None = 0,
        マイナンバーデータの保存先フォルダ変更 = 1,
        ログの保存先フォルダ変更 = 2,
        マイナンバーデータ新規作成 = 3,
        パスワード設定 = 4,
        パスワード入力 = 5,
        パスワード変更 = 6,
        マイナンバー入力画面参照 = 7,
        マイナンバー入力 = 8,
        マイナンバー変更 = 9,
        マイナンバーCSV取込 = 10,
        マイナンバー削除_各人別に削除 = 11,
        印刷 = 12,
        マイナンバー再紐付 = 13,
        マイナンバーデータ確認 = 14,
        削除予定日変更 = 15,
        マイナンバーファイル関連づけ解除 = 16,
        バックアップ = 17,
        リストア = 18,
        印刷プレビュー = 19,
        マイナンバー削除_ファイル毎削除 = 20,
        マイナンバーデータの紐付解除 = 21,
        マイナンバーデータ保存 = 22,
        削除予定日備考変更 = 23,
        マイナンバーデータの再登録 = 24,

        パスワード入力_会員サイト = 25,

        マイナンバーの保存先選択_ローカル選択 = 26,
        マイナンバーの保存先選択_クラウド選択 = 27,
        クラウドへの保存先変更 = 28,
        ローカルへの保存先変更 = 29,
    }
}
