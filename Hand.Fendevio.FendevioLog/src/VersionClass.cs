using System;
using System.Reflection;

namespace Hand.Fendevio.FendevioLog
{
    public class VersionClass
    {
        /// <summary>
        /// アセンブリの"MajorVersion"."MinorVersion"."BuildNumber"."Revision"を返す
        /// </summary>
        public static string GetVersion()
        {
            // GetExecutingAssembly returns this library rather than the calling application, so
            // the result is this DLL's version.
            try
            {
                //自分自身のアセンブリを取得
                Assembly myAssembly = Assembly.GetExecutingAssembly();
                //バージョンの取得
                Version ver = myAssembly.GetName().Version;
                return ver.ToString();
            }
            catch (System.Exception)
            {
                return "";
            }
        }
    }
}
