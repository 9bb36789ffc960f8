/*
 * Exception for when the shared base cannot continue; its message is shown to the user.
 */
using System;

namespace Hand.Fendevio.Lambda
{
    /// <summary>
    /// 共通基盤の処理が続けられないときの例外 (データの移行の失敗など)。メッセージは利用者に見せます。
    /// </summary>
    [Serializable]
    public class LambdaException : Exception
    {
        public LambdaException(string message_)
            : base(message_)
        {
        }

        public LambdaException(string message_, Exception inner_)
            : base(message_, inner_)
        {
        }

        /// <summary>
        /// メッセージの詳細に出す文字: この例外と内側の例外の型・メッセージとスタックトレース
        /// </summary>
        public string GetExceptionDetailString()
        {
            // ToString includes the type, message, stack trace and any inner exception, so the
            // details need no extra formatting here.
            return this.ToString();
        }
    }
}
