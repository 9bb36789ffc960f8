/*
 * Assigns each data action an explicit integer, so every member keeps its numeric value even if
 * members are reordered or new ones are inserted.
 */
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;
using Hand.Fendevio.FendevioCommon2;
using Hand.Fendevio.FendevioCipher;

namespace Hand.Fendevio.FendevioLog
{
    /// <summary>
    /// Data actions, numbered 1 to 8. 0 means no action.
    /// </summary>
    public enum FendevioActionType
    {
        None = 0,
        データ繰越 = 1,
        前年度データの読込 = 2,
        訂正データの作成 = 3,
        別名で保存する = 4,
        データ変換 = 5,
        修正申告データ作成 = 6,
        翌年度準備処理_準備データ作成 = 7,
        準備入力データ読込 = 8
    }
}
