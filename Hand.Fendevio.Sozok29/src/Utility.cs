/*
 * Gives code inside this namespace a local Utility class whose static methods pass their arguments
 * unchanged to Hand.Fendevio.Lambda.Utility and return its result. A bare "Utility.X" written here
 * binds to this class, so a Lambda helper is reachable that way only if it has a forwarder below.
 * None of the forwarders adds checks, conversions or state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using LambdaUtility = Hand.Fendevio.Lambda.Utility;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// Hand.Fendevio.Lambda.Utility の窓口。
    /// 名前空間 Hand.Fendevio.Utility があるため、この名前空間の中の "Utility.X" は Lambda の Utility ではなく
    /// このクラスを指します。この名前空間から Utility.X と呼ぶものは、ここに Lambda.Utility への転送を置きます。
    /// </summary>
    public static class Utility
    {
        #region 端数処理

        /// <summary>桁 n_ 未満を切り捨てます (Lambda.Utility.RoundDown)。</summary>
        public static decimal RoundDown(decimal value_, int n_)
        {
            // The digit count n_ is passed through unchanged, so its meaning and range are the
            // ones Lambda.Utility applies.
            return LambdaUtility.RoundDown(value_, n_);
        }

        /// <summary>桁 n_ 未満を切り上げます (Lambda.Utility.RoundUp)。</summary>
        public static decimal RoundUp(decimal value_, int n_)
        {
            return LambdaUtility.RoundUp(value_, n_);
        }

        /// <summary>桁 n_ 未満を四捨五入します (Lambda.Utility.Round)。</summary>
        public static decimal Round(decimal value_, int n_)
        {
            return LambdaUtility.Round(value_, n_);
        }

        #endregion

        #region 数値

        /// <summary>負の値を 0 にします。</summary>
        public static decimal NegativeToZero(decimal value_)
        {
            // Separate decimal and int overloads let each call stay in its own type, with no
            // widening of int values to decimal.
            return LambdaUtility.NegativeToZero(value_);
        }

        /// <summary>負の値を 0 にします。</summary>
        public static int NegativeToZero(int value_)
        {
            return LambdaUtility.NegativeToZero(value_);
        }

        /// <summary>小さい方を返します。</summary>
        public static decimal Smallest(decimal value1_, decimal value2_)
        {
            return LambdaUtility.Smallest(value1_, value2_);
        }

        /// <summary>割り算。割る数が 0 のときは 0。</summary>
        public static decimal CalcDivision(decimal value_, decimal divisor_)
        {
            // Any behaviour for a zero divisor belongs to Lambda.Utility; nothing is checked here.
            return LambdaUtility.CalcDivision(value_, divisor_);
        }

        /// <summary>整数部。</summary>
        public static decimal Integer(decimal value_)
        {
            return LambdaUtility.Integer(value_);
        }

        #endregion

        #region 文字

        /// <summary>元号の番号 (明治 1 … 令和 5、それ以外 0)。</summary>
        public static int GengoNo(string gengo_)
        {
            // The era string goes to Lambda as it is, with no trimming or case change.
            return LambdaUtility.GengoNo(gengo_);
        }

        /// <summary>長い文字の真ん中を "…" にして縮めます。</summary>
        public static string GetEllipsisString(string value_, int maxLength_)
        {
            return LambdaUtility.GetEllipsisString(value_, maxLength_);
        }

        #endregion

        #region 個人番号・データの移行

        /// <summary>和暦の日付を西暦の日付にします (Lambda.Utility.WarekiCloudCheck)。</summary>
        public static bool WarekiCloudCheck(string era_, int year_, int month_, int day_, out DateTime date_)
        {
            // date_ is passed straight through as out, so it holds whatever Lambda assigns,
            // including when the result is false.
            return LambdaUtility.WarekiCloudCheck(era_, year_, month_, day_, out date_);
        }

        /// <summary>前の版の作りのデータを今の作りに移します (Lambda.Utility.MoveToNewDB)。</summary>
        public static bool MoveToNewDB(Lambda.DataManager D, Lambda.IDialogProgress dialog_, bool isClearOldT_)
        {
            // The data manager and the progress dialog are handed on as they are, and isClearOldT_
            // decides on the Lambda side whether the old tables are cleared.
            return LambdaUtility.MoveToNewDB(D, dialog_, isClearOldT_);
        }

        #endregion

        #region 画面の大きさ

        /// <summary>画面の最小の大きさ (96 dpi での大きさ) を設定します。</summary>
        public static void FormMinimumSizeChange(Form form_, Size size_)
        {
            // Both size helpers pass the form and the 96-dpi size on unchanged; any scaling to the
            // screen's dpi happens in Lambda.Utility.
            LambdaUtility.FormMinimumSizeChange(form_, size_);
        }

        /// <summary>画面の大きさ (96 dpi での大きさ) を設定します。</summary>
        public static void FormSizeChange(Form form_, Size size_)
        {
            LambdaUtility.FormSizeChange(form_, size_);
        }

        #endregion
    }
}
