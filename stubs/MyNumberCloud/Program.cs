/*
 * Runs the server on the port argument or 8765 until Enter.
 */
using System;

namespace MyNumberCloud
{
    /// <summary>
    /// 個人番号のクラウドの代わり (stand-in) を始めます: MyNumberCloud.exe [ポート (既定 8765)] [保管のファイル]。Enter で終わります。
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args_)
        {
            int port = args_.Length > 0 ? int.Parse(args_[0]) : 8765;
            using (MyNumberCloudServer server = new MyNumberCloudServer(port, args_.Length > 1 ? args_[1] : null))
            {
                server.Start();
                Console.WriteLine("MyNumberCloudAddress: " + server.Address);
                Console.ReadLine();
            }
        }
    }
}
