/*
 * Helpers for reading the log folder tree. They map tax-law folder names to 1-based type numbers
 * and display names, turn numeric log-type codes into enum member names, and read a log file's
 * start and end timestamps from its root element. ReadXMLLOGSEDateTime takes the whole file from
 * FileReadEnd as a byte array, so the file is already closed when XML parsing begins.
 * LogFolderSearch walks root, user and PC directories and yields one LogListClass per PC folder
 * that holds at least one .mlog file at any depth. The static constructor prepares _CultureInfo
 * once, before any member is used.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using Hand.Fendevio.FendevioCommon2;

namespace Hand.Fendevio.FendevioLog
{
    /// <summary>
    /// ログ読込の共通関数。
    /// ログは ルート\ユーザー名\PC名\税法フォルダ\yyyyMM???.mlog に保存され、
    /// ルート要素 Logs の属性 StartDateTime / EndDateTime に最初と最後の明細の日時を持ちます。
    /// </summary>
    public static class FendevioLogCommon
    {
        /// <summary>
        /// 日付の解析・書式に使うカルチャ (日本語、西暦)
        /// </summary>
        public static readonly CultureInfo _CultureInfo;

        /// <summary>
        /// 税法フォルダ名。税法の種類は 1 から順の番号です。
        /// </summary>
        public static readonly string[] ZeihoFolders = { "Houjin", "Shotoku", "Shohi", "Sozok" };

        /// <summary>
        /// 税法の表示名 (ZeihoFolders と同じ順)
        /// </summary>
        private static readonly string[] _ZeihoNames = { "法人税", "所得税", "消費税", "相続税" };

        static FendevioLogCommon()
        {
            // Passing false for useUserOverride ignores the machine's regional overrides, so dates
            // parse the same everywhere. The calendar is then set explicitly to Gregorian, so
            // years are read and written as Western years.
            _CultureInfo = new CultureInfo("ja-JP", false);
            _CultureInfo.DateTimeFormat.Calendar = new GregorianCalendar();
        }

        /// <summary>
        /// 税法フォルダ名から税法の種類を返します。該当なしは 0。
        /// </summary>
        public static int GetZeihoTypeFolderType(string folderName_)
        {
            // Array.IndexOf compares strings case-sensitively and returns -1 for an unknown name,
            // so adding 1 gives 0 for unknown names and 1 to 4 otherwise. For example, "Shohi"
            // gives 3.
            return Array.IndexOf(ZeihoFolders, folderName_) + 1;
        }

        /// <summary>
        /// 税法の種類の表示名を返します。該当なしは空文字。
        /// </summary>
        public static string GetZeihoName(int zeihoType_)
        {
            // Types are 1-based, so type 2 reads _ZeihoNames[1] (所得税). Zero, negative numbers and
            // anything above the array length give an empty string.
            return (zeihoType_ >= 1 && zeihoType_ <= _ZeihoNames.Length) ? _ZeihoNames[zeihoType_ - 1] : string.Empty;
        }

        /// <summary>
        /// ログ種別コードの表示名を返します。該当なしは空文字。
        /// </summary>
        public static string IsFendevioMyNumberLogTypeHanteiString(string code_)
        {
            int iT;
            // Both checks are needed. TryParse rejects text that is not a number, and IsDefined
            // rejects numbers with no matching enum member, so "abc" and an undefined number both
            // end in the empty string.
            if (int.TryParse(code_, out iT) && Enum.IsDefined(typeof(FendevioMyNumberLogType), iT))
            {
                return ((FendevioMyNumberLogType)iT).ToString();
            }
            return string.Empty;
        }

        /// <summary>
        /// ログファイルの最初と最後の明細の日時を返します。[0]:開始、[1]:終了。読めない日時は DateTime.MinValue。
        /// </summary>
        public static DateTime[] ReadXMLLOGSEDateTime(string path_, CultureInfo cultureInfo_)
        {
            DateTime[] result = new DateTime[2];

            // The bytes are copied fully into memory first, so the shared file handle is released
            // before parsing. MoveToContent then lands on the root element, so GetAttribute reads
            // that element's attributes.
            using (MemoryStream ms = new MemoryStream(FileReadEnd(path_)))
            using (XmlTextReader xr = new XmlTextReader(ms))
            {
                // With a null resolver, the reader does not fetch external resources, such as a
                // DTD, that the document refers to.
                xr.XmlResolver = null;
                xr.MoveToContent();
                // A missing attribute gives null, which TryParse rejects just like unparseable
                // text. In both cases the slot becomes DateTime.MinValue and no exception is
                // raised.
                DateTime.TryParse(xr.GetAttribute("StartDateTime"), cultureInfo_, DateTimeStyles.None, out result[0]);
                DateTime.TryParse(xr.GetAttribute("EndDateTime"), cultureInfo_, DateTimeStyles.None, out result[1]);
            }

            return result;
        }

        /// <summary>
        /// ファイル全体を読み込みます。書込み中のファイルも読めるように共有で開きます。
        /// </summary>
        public static byte[] FileReadEnd(string path_)
        {
            // ReadWrite and Delete sharing let the open succeed while another process still has
            // the file open for writing or deleting. FileMode.Open throws if the path does not
            // exist.
            using (FileStream fs = new FileStream(path_, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            using (MemoryStream ms = new MemoryStream())
            {
                fs.CopyTo(ms);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// ログのあるユーザー・PCのフォルダを検索します。
        /// ユーザー管理なし (userControl_ が false) の場合は、Windows にログオンしているユーザーのフォルダだけを見ます。
        /// </summary>
        public static List<LogListClass> LogFolderSearch(string rootPath_, bool userControl_)
        {
            List<LogListClass> o_LOG = new List<LogListClass>();

            foreach (DirectoryInfo Udir in new DirectoryInfo(rootPath_).GetDirectories())
            {
                // The name test runs first: with userControl_ true every user folder passes it,
                // otherwise only the one named like the current logon user does. FolderCheck must
                // then report no error before the folder is entered.
                if ((userControl_ || Udir.Name == Environment.UserName) && FSManager.FolderCheck(Udir.FullName) == FileSystemError.None)
                {
                    foreach (DirectoryInfo Pdir in Udir.GetDirectories())
                    {
                        // AllDirectories searches every subfolder of the PC folder. A PC folder is
                        // listed only when at least one .mlog file exists somewhere below it.
                        if (FSManager.FolderCheck(Pdir.FullName) == FileSystemError.None && Pdir.GetFiles("*.mlog", SearchOption.AllDirectories).Length != 0)
                        {
                            // Only the user and PC names are stored here, so _DateTime keeps its
                            // default value.
                            o_LOG.Add(new LogListClass(Udir.Name, Pdir.Name));
                        }
                    }
                }
            }

            return o_LOG;
        }
    }
}
