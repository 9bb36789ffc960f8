/*
 * Builds a sample log folder under a root (args[0] or a temp folder), writes one log file of three
 * entries, then reads it back through FendevioMyNumberLogList. WriteLogFile writes a Logs root
 * with start and end attributes, the file's Keys value, and one encrypted element per entry; the
 * reader decrypts with the same LogCipherKey. Main lists each user/PC pair and each tax-law
 * folder's files, loads that folder's entries for the start day, and prints page 1 with its
 * counters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml;
using Hand.Fendevio.FendevioCipher;

namespace Hand.Fendevio.FendevioLog.Example
{
    /// <summary>
    /// FendevioLog の使用例。
    /// ログフォルダ (ルート\ユーザー名\PC名\税法フォルダ\yyyyMM???.mlog) を作り、
    /// FendevioMyNumberLogList でユーザー・PC、ログファイル、明細の1ページ目を一覧します。
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// 読込側 (FendevioMyNumberLogList) と同じ共通鍵
        /// </summary>
        public const string LogCipherKey = "PLACEHOLDER_LOG_CIPHER_KEY";

        /// <summary>
        /// ログファイルを書きます。明細は平文で渡し、1件ずつ暗号化して elementName_ の要素に書きます。
        /// "value" はタブ区切りの明細 (ページ読込)、"Log" はカンマ区切りの明細 (一括読込) です。
        /// </summary>
        public static void WriteLogFile(string path_, string keys_, DateTime start_, DateTime end_, string elementName_, IEnumerable<string> entries_)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path_));
            using (XmlWriter xw = XmlWriter.Create(path_, new XmlWriterSettings { Indent = true }))
            {
                xw.WriteStartElement("Logs");
                // Uses the same date pattern and culture as the entry timestamps.
                xw.WriteAttributeString("StartDateTime", start_.ToString("yyyy/MM/dd HH:mm:ss", FendevioLogCommon._CultureInfo));
                xw.WriteAttributeString("EndDateTime", end_.ToString("yyyy/MM/dd HH:mm:ss", FendevioLogCommon._CultureInfo));
                xw.WriteElementString("Keys", keys_);
                foreach (string entry in entries_)
                {
                    // Each entry is encrypted on its own with keys_, the value also stored in
                    // Keys, plus the shared key.
                    xw.WriteElementString(elementName_, CipherUtility.EncryptDataString(entry, keys_, LogCipherKey));
                }
                xw.WriteEndElement();
            }
        }

        public static void Main(string[] args)
        {
            string root = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "FendevioLogExample");
            DateTime start = new DateTime(2017, 4, 3, 9, 0, 0);

            // 相続税フォルダに 3 件: 種別, 日時, 税法, 版, "詳細"...
            List<string> entries = new List<string>();
            for (int i = 0; i < 3; i++)
            {
                // Tab-joined because the "value" element is the tab-separated, page-read form;
                // minutes step by i, giving 09:00, 09:01 and 09:02, so EndDateTime (start plus 2
                // minutes) equals the last entry.
                entries.Add(string.Join("\t", ((int)FendevioMyNumberLogType.マイナンバー入力).ToString(),
                    start.AddMinutes(i).ToString("yyyy/MM/dd HH:mm:ss", FendevioLogCommon._CultureInfo),
                    FendevioLogCommon.GetZeihoTypeFolderType("Sozok").ToString(), "29", "\"相続人" + (i + 1) + "\"", "\"KSOZK1\""));
            }
            // A fresh GUID in "N" form (32 hex digits) becomes this file's keys.
            WriteLogFile(Path.Combine(root, "user1", "PC01", "Sozok", "201704001.mlog"), Guid.NewGuid().ToString("N"), start, start.AddMinutes(2), "value", entries);

            FendevioMyNumberLogList logList = new FendevioMyNumberLogList(root, true);
            foreach (LogListClass pc in logList.ReadPCUSERNameLIST())
            {
                Console.WriteLine("User {0} / PC {1}", pc._UserName, pc._PCName);
                foreach (LogZeihoListClass zeiho in logList.ReadPCUSERNameLISTFILE(pc._UserName, pc._PCName))
                {
                    foreach (LogFileListClass file in zeiho._LogUserFileList)
                    {
                        Console.WriteLine("  {0} {1}  {2:yyyy/MM/dd HH:mm:ss} - {3:yyyy/MM/dd HH:mm:ss}", FendevioLogCommon.GetZeihoName(zeiho._ZeihoType), file._FileName, file._StartDateTime, file._EndDateTime);
                    }

                    // The range from start.Date to the next day's midnight covers all three
                    // entries.
                    logList.Thread_ReadTargetUserMeisai(pc._UserName, pc._PCName, zeiho._ZeihoType, start.Date, start.Date.AddDays(1), 3);
                    DataSet page = logList.ReadPageData(1);
                    Console.WriteLine("  entries {0}-{1} of {2}, page 1 of {3}", logList.GetCurrentStartDataSu, logList.GetCurrentEndDataSu, logList.GetTotalDataSu, logList.GetMaxPage);
                    // Guards against a page that has no Log table.
                    if (page.Tables.Contains("Log"))
                    {
                        foreach (DataRow row in page.Tables["Log"].Rows)
                        {
                            Console.WriteLine("   " + string.Join(" | ", row.ItemArray));
                        }
                    }
                }
            }
        }
    }
}
