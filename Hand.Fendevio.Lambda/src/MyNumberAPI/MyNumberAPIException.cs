/*
 * An exception for a failed exchange with the cloud that keeps the HTTP status code. The short
 * constructor uses status 0 and no inner exception, for failures where no response came back.
 */
using System;

namespace MyNumberAPI
{
    /// <summary>
    /// 個人番号のクラウドとの受渡しができなかったときの例外
    /// (窓口のアドレスの設定がない・つながらない・クラウドが失敗を返した・応答が読めない)。
    /// </summary>
    [Serializable]
    public class MyNumberAPIException : Exception
    {
        /// <summary>
        /// クラウドが返した HTTP の状態コード (応答がなかったときは 0)
        /// </summary>
        public int StatusCode { get; private set; }

        public MyNumberAPIException(string message_)
            : this(message_, 0, null)
        {
        }

        /// <summary>
        /// StatusCode has a private setter, so it is fixed when the exception is built.
        /// </summary>
        public MyNumberAPIException(string message_, int statusCode_, Exception inner_)
            : base(message_, inner_)
        {
            this.StatusCode = statusCode_;
        }
    }
}
