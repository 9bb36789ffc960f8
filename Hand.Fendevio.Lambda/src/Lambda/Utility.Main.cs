/*
 * Detects a second running copy of the program through a system-wide named Mutex built from a key.
 * The first caller keeps the Mutex in a static field until the process exits.
 */
using System;
using System.Threading;

namespace Hand.Fendevio.Lambda
{
    public static partial class Utility
    {
        #region 二重起動

        /// <summary>
        /// This reference keeps the owned Mutex from being collected, so the name stays taken for
        /// the life of the process.
        /// </summary>
        private static Mutex _DuplexMutex;

        /// <summary>
        /// 同じキーのプログラムがもう動いているかを、名前付きの Mutex で確かめます。
        /// 動いていなければ Mutex を取って (プログラムの終わりまで持ち) false を返します。
        /// </summary>
        /// <param name="key_">プログラムを表すキー (製品名など)</param>
        /// <returns>もう動いているとき true</returns>
        public static bool IsDuplexExecution(string key_)
        {
            // A backslash in a Mutex name would be read as a namespace prefix, so slashes become
            // underscores. For example, key A\B becomes Hand.Fendevio.A_B.
            string name = "Hand.Fendevio." + (key_ ?? string.Empty).Replace('\\', '_').Replace('/', '_');
            try
            {
                bool createdNew;
                // The Mutex is created already owned. createdNew is false when another process
                // holds the name.
                Mutex mutex = new Mutex(true, name, out createdNew);
                if (!createdNew)
                {
                    // Only this handle to the other process's Mutex is released. Ownership stays
                    // with that process.
                    mutex.Dispose();
                    return true;
                }
                _DuplexMutex = mutex;
                return false;
            }
            catch
            {
                // Mutex が使えない環境では二重起動を確かめない
                return false;
            }
        }

        #endregion
    }
}
