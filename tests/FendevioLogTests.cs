/*
 * Builds log folders under a fresh temporary root laid out as user, PC, tax-law folder and file.
 * It fills them through Program.WriteLogFile or by appending raw elements with AppendRaw, then
 * checks what FendevioMyNumberLogList lists and reads. Entries come in two encodings:
 * tab-separated with a quoted detail under value elements for the paged read
 * (Thread_ReadTargetUserMeisai, then ReadPageData), and comma-separated under Log elements for the
 * one-call ReadTargetUserMeisai. The constructor flag decides whether folders of every user or
 * only the current one are searched.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using Hand.Fendevio.FendevioCipher;
using Hand.Fendevio.FendevioLog;
using Hand.Fendevio.FendevioLog.Example;
using Xunit;

namespace Sozok29.Tests
{
    /// <summary>
    /// マイナンバー操作ログの読込 (FendevioMyNumberLogList) を、テストが作るログフォルダで確かめます。
    /// </summary>
    public class FendevioLogTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own root, which Dispose
        /// deletes again.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "FendevioLogTests_" + Guid.NewGuid().ToString("N"));
        private static readonly DateTime day = new DateTime(2017, 4, 3);

        public void Dispose()
        {
            if (Directory.Exists(root)) Directory.Delete(root, true);
        }

        private static string Stamp(DateTime t)
        {
            // The library's culture supplies the '/' and ':' separators, so the stamp does not
            // follow the machine's culture.
            return t.ToString("yyyy/MM/dd HH:mm:ss", FendevioLogCommon._CultureInfo);
        }

        /// <summary>ページ読込用の明細: タブ区切り、詳細は引用符で囲む</summary>
        private static string TabEntry(DateTime t, string detail)
        {
            // Fields are type 8, timestamp, tax-law code 4, 版 29 and the detail; the first test
            // reads them back as マイナンバー入力, 相続税 and 29.
            return string.Join("\t", "8", Stamp(t), "4", "29", "\"" + detail + "\"");
        }

        /// <summary>一括読込用の明細: カンマ区切り</summary>
        private static string CommaEntry(DateTime t, string detail)
        {
            // Same fields with type 12 and an unquoted detail.
            return string.Join(",", "12", Stamp(t), "4", "29", detail);
        }

        private string LogPath(string user, string pc, string zeiho, string name)
        {
            return Path.Combine(root, user, pc, zeiho, name);
        }

        /// <summary>
        /// Adds an element straight into the saved XML, bypassing WriteLogFile, so a file can hold
        /// plain text or an entry encrypted with another key.
        /// </summary>
        private static void AppendRaw(string path, string element, string text)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            doc.DocumentElement.AppendChild(doc.CreateElement(element)).InnerText = text;
            doc.Save(path);
        }

        private static List<string> Column(DataSet ds, string column)
        {
            return ds.Tables["Log"].Rows.Cast<DataRow>().Select(r => r[column].ToString()).ToList();
        }

        [Fact]
        public void ListsUserPcAndFilesThenReadsEntriesPageByPage()
        {
            // 1,201 entries one second apart, so entry i is at day + i seconds and has detail
            // 相続人i.
            List<string> entries = Enumerable.Range(0, 1201).Select(i => TabEntry(day.AddSeconds(i), "相続人" + i)).ToList();
            Program.WriteLogFile(LogPath("user1", "PC01", "Sozok", "201704001.mlog"), "k1", day, day.AddSeconds(1200), "value", entries);
            // The Unknown folder gets one entry and user2 gets an empty Sozok folder; neither
            // shows up in the lists below.
            Program.WriteLogFile(LogPath("user1", "PC01", "Unknown", "201704002.mlog"), "k2", day, day, "value", entries.Take(1));
            Directory.CreateDirectory(Path.Combine(root, "user2", "PC02", "Sozok"));

            FendevioMyNumberLogList logList = new FendevioMyNumberLogList(root, true);

            // user2/PC02 has no log file, so only user1/PC01 is listed.
            LogListClass pc = Assert.Single(logList.ReadPCUSERNameLIST());
            Assert.Equal("user1", pc._UserName);
            Assert.Equal("PC01", pc._PCName);

            LogZeihoListClass zeiho = Assert.Single(logList.ReadPCUSERNameLISTFILE("user1", "PC01"));
            // Only the Sozok folder is returned, as type 4; the file in Unknown is not listed.
            Assert.Equal(4, zeiho._ZeihoType);
            LogFileListClass file = Assert.Single(zeiho._LogUserFileList);
            Assert.Equal("201704001.mlog", file._FileName);
            // The file date comes from the name 201704001, giving 2017-04-01; start and end are
            // the times given to WriteLogFile.
            Assert.Equal(new DateTime(2017, 4, 1), file._FileDateTime);
            Assert.Equal(day, file._StartDateTime);
            Assert.Equal(day.AddSeconds(1200), file._EndDateTime);

            List<int[]> progress = new List<int[]>();
            logList.onEventSetCurrentPage = (current, max) => progress.Add(new[] { current, max });
            // The callback fires once with (1, 1); with 1,201 entries and 500 per page there are 3
            // pages.
            logList.Thread_ReadTargetUserMeisai("user1", "PC01", 4, day, day.AddDays(1), 3);
            Assert.Equal(new[] { 1, 1 }, Assert.Single(progress));
            Assert.Equal(1201, logList.GetTotalDataSu);
            Assert.Equal(3, logList.GetMaxPage);

            // Page 3 holds entries 1,001 to 1,201, 201 rows; its first row is entry index 1,000,
            // at 1,000 s = 00:16:40.
            DataSet page = logList.ReadPageData(3);
            Assert.Equal(1001, logList.GetCurrentStartDataSu);
            Assert.Equal(1201, logList.GetCurrentEndDataSu);
            DataRow first = page.Tables["Log"].Rows[0];
            Assert.Equal(201, page.Tables["Log"].Rows.Count);
            Assert.Equal("1001", first["VIEWIDX"]);
            Assert.Equal("マイナンバー入力", first["MyNumberLogType"]);
            Assert.Equal("2017/04/03", first["EXEDATE"]);
            Assert.Equal("00:16:40", first["EXETIME"]);
            Assert.Equal("相続税", first["ZEIHOTYPE"]);
            Assert.Equal("29", first["BAN"]);
            Assert.Equal("相続人1000", first["DETAIL1"]);

            // Reading page 1 afterwards moves the window back to 500 rows ending at 500.
            Assert.Equal(500, logList.ReadPageData(1).Tables["Log"].Rows.Count);
            Assert.Equal(500, logList.GetCurrentEndDataSu);
        }

        [Theory]
        [InlineData(1, "A")]
        [InlineData(2, "B")]
        [InlineData(3, "A,B,C")]
        [InlineData(9, null)]
        public void SelectsFilesByDateMode(int buttonType, string expected)
        {
            // A: 4/1-4/10, B: 4/11-4/20, C: 4/21-4/30 を 4/5-4/25 で選ぶ
            string[] labels = { "A", "B", "C" };
            // Each file starts at 9:00 on day 1, 11 or 21 and ends 9 days 8 hours later at 17:00;
            // it holds one entry at its start.
            for (int i = 0; i < 3; i++)
            {
                DateTime start = new DateTime(2017, 4, 1 + i * 10, 9, 0, 0);
                DateTime end = start.AddDays(9).AddHours(8);
                Program.WriteLogFile(LogPath("user1", "PC01", "Sozok", "20170400" + i + ".mlog"), "k" + i, start, end, "Log", new[] { CommaEntry(start, labels[i]) });
            }

            FendevioMyNumberLogList logList = new FendevioMyNumberLogList(root, true);
            // With the period 4/5 to 4/25, mode 1 returns only A, mode 2 only B (the one file
            // lying wholly inside), mode 3 all three, and mode 9 no data set while the page count
            // stays 1.
            DataSet ds = logList.ReadTargetUserMeisai("user1", "PC01", 4, new DateTime(2017, 4, 5), new DateTime(2017, 4, 25), buttonType);

            if (expected == null)
            {
                Assert.Null(ds);
                Assert.Equal(1, logList.GetMaxPage);
            }
            else
            {
                // Sorted, because the test does not rely on the order of files in the result.
                Assert.Equal(expected, string.Join(",", Column(ds, "DETAIL1").OrderBy(s => s)));
            }
        }

        [Fact]
        public void CommaFormatCountsOnlyEntriesThatDecryptWithFourFields()
        {
            string path = LogPath("user1", "PC01", "Sozok", "201704001.mlog");
            // The file key is k1; the second entry has only three fields.
            Program.WriteLogFile(path, "k1", day, day.AddHours(2), "Log",
                new[] { CommaEntry(day.AddHours(1), "first"), "12," + Stamp(day.AddHours(1)) + ",4" });
            // This plain text and the entry encrypted with k2 are dropped along with the
            // three-field entry; only first and last are counted, numbered 1 and 2.
            AppendRaw(path, "Log", "not a cipher text");
            AppendRaw(path, "Log", CipherUtility.EncryptDataString(CommaEntry(day, "other key"), "k2", Program.LogCipherKey));
            AppendRaw(path, "Log", CipherUtility.EncryptDataString(CommaEntry(day.AddHours(2), "last"), "k1", Program.LogCipherKey));

            FendevioMyNumberLogList logList = new FendevioMyNumberLogList(root, true);
            // Mode 1 with the period day to day, while the file runs from day to day + 2 h.
            DataSet ds = logList.ReadTargetUserMeisai("user1", "PC01", 4, day, day, 1);
            Assert.Equal(new[] { "1", "2" }, Column(ds, "VIEWIDX"));
            Assert.Equal(new[] { "first", "last" }, Column(ds, "DETAIL1"));
            Assert.Equal(2, logList.GetTotalDataSu);

            // 期間を含むファイルの一括読込も、読むたびに 1 から数え直す
            logList.ReadTargetUserMeisai("user1", "PC01", day.AddMinutes(1), day.AddMinutes(2));
            // Both entries come back although they lie at 1 h and 2 h, outside the 1 to 2 minute
            // period, so this overload picks files rather than filtering entries.
            ds = logList.ReadTargetUserMeisai("user1", "PC01", day.AddMinutes(1), day.AddMinutes(2));
            Assert.Equal(new[] { "1", "2" }, Column(ds, "VIEWIDX"));
            // A period ending exactly at the file's start gives null.
            Assert.Null(logList.ReadTargetUserMeisai("user1", "PC01", day.AddDays(-1), day));
        }

        [Fact]
        public void PagedReadDropsBadEntriesAndEntriesOutsideThePeriod()
        {
            FendevioMyNumberLogList logList = new FendevioMyNumberLogList(root, true);
            // Before any read, a page request gives a data set without tables.
            Assert.Empty(logList.ReadPageData(1).Tables);

            string path = LogPath("user1", "PC01", "Sozok", "201704001.mlog");
            // One entry is in the period, one a day later, one has three fields and one has an
            // unquoted detail; only the first is kept, plus the appended last.
            Program.WriteLogFile(path, "k1", day, day.AddDays(1), "value", new[]
            {
                TabEntry(day.AddHours(1), "first"),
                TabEntry(day.AddDays(1), "after the period"),
                "8\t" + Stamp(day.AddHours(2)) + "\t4",
                TabEntry(day.AddHours(3), "x").Replace("\"x\"", "x"),
            });
            AppendRaw(path, "value", "not a cipher text");
            AppendRaw(path, "value", CipherUtility.EncryptDataString(TabEntry(day.AddHours(4), "last"), "k1", Program.LogCipherKey));

            // The period ends at 23:00, so the entry at day + 1 day falls outside.
            logList.Thread_ReadTargetUserMeisai("user1", "PC01", 4, day, day.AddHours(23), 3);
            Assert.Equal(2, logList.GetTotalDataSu);
            Assert.Equal(1, logList.GetMaxPage);
            DataSet page = logList.ReadPageData(1);
            Assert.Equal(new[] { "1", "2" }, Column(page, "VIEWIDX"));
            Assert.Equal(new[] { "first", "last" }, Column(page, "DETAIL1"));

            // Page 2 is past the single page: no Log table, yet the counters move to 501 and 500.
            Assert.False(logList.ReadPageData(2).Tables.Contains("Log"));
            Assert.Equal(501, logList.GetCurrentStartDataSu);
            Assert.Equal(500, logList.GetCurrentEndDataSu);
        }

        [Fact]
        public void FolderWithoutLogsGivesNothing()
        {
            // A tax-law folder without files counts as no log.
            Directory.CreateDirectory(Path.Combine(root, "user1", "PC01", "Sozok"));
            FendevioMyNumberLogList logList = new FendevioMyNumberLogList(root, true);

            Assert.Empty(logList.ReadPCUSERNameLIST());
            Assert.Empty(logList.ALLLogFolderSearch());
            Assert.Empty(Assert.Single(logList.ReadPCUSERNameLISTFILE("user1", "PC01"))._LogUserFileList);
            // No entries give null and a page count of 1.
            Assert.Null(logList.ReadTargetUserMeisai("user1", "PC01", 4, day, day, 3));
            Assert.Equal(1, logList.GetMaxPage);

            // A root that does not exist gives an empty list.
            Assert.Empty(new FendevioMyNumberLogList(Path.Combine(root, "missing"), true).ALLLogFolderSearch());
        }

        [Fact]
        public void AllLogFoldersCoverOtherUsersOnlyUnderUserControl()
        {
            Program.WriteLogFile(LogPath("someone", "PC02", "Unknown", "201704001.mlog"), "k", day, day, "value", new string[0]);
            // someone/PC02 has only an Unknown folder and is still found by ALLLogFolderSearch.
            Program.WriteLogFile(LogPath(Environment.UserName, "PC01", "Sozok", "201704001.mlog"), "k", day, day, "value", new string[0]);

            Assert.Equal(new[] { "someone/PC02", Environment.UserName + "/PC01" }.OrderBy(s => s),
                new FendevioMyNumberLogList(root, true).ALLLogFolderSearch().Select(l => l._UserName + "/" + l._PCName).OrderBy(s => s));
            // With false, only folders of Environment.UserName are searched.
            Assert.Equal(Environment.UserName, Assert.Single(new FendevioMyNumberLogList(root, false).ALLLogFolderSearch())._UserName);
        }
    }
}
