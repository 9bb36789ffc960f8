/*
 * Reads encrypted My Number operation logs kept under a root folder laid out as user, then PC,
 * then tax-type folders holding .mlog XML files, and turns them into DataSets for display. The
 * listing methods walk that tree to find user/PC pairs and, for each tax type, its files with
 * their start and end times. For viewing, GetTargetFiles picks files by a date rule. Then either
 * ReadLogFiles decrypts every entry into one DataSet, or Thread_ReadTargetUserMeisai fills
 * _LogDictionary in numbered order and ReadPageData serves it in 500-entry pages. _TotalDataSu,
 * _MaxPage and the page counters are instance state that each read resets, so a page request
 * reflects the most recent read.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.IO;
using Hand.Fendevio.FendevioCommon2;
using Hand.Fendevio.FendevioCipher;
using System.Xml;
using System.Data;

namespace Hand.Fendevio.FendevioLog
{
    public class FendevioMyNumberLogList
    {
        #region　読込関数

        #region　初期化関数

        /// <summary>
        /// Progress callback: receives the 1-based number of the file about to be read and the
        /// total number of files chosen.
        /// </summary>
        public delegate void EventSetCurrentPage(int CurrentPage_, int MaxPage_);
        /// <summary>
        /// Raised by Thread_ReadTargetUserMeisai before each file; when it is null no progress is
        /// reported.
        /// </summary>
        public EventSetCurrentPage onEventSetCurrentPage;

        /// <summary>
        /// Passed as the fixed third argument to CipherUtility.DecryptDataString, together with the
        /// Keys text read from each log file.
        /// </summary>
        private const string _LogCipherKey = "PLACEHOLDER_LOG_CIPHER_KEY";

        /// <summary>
        /// Root of the log tree; every search builds a DirectoryInfo from it, so it must name a
        /// real folder before any read.
        /// </summary>
        private string _MyNumberFolderPath = string.Empty;
        private int _ZeihoType;
        private string _Ban = string.Empty;
        private bool _UserControl;
        /// <summary>
        /// Number of entries accepted by the latest read; it also gives the next entry its number
        /// and is the key of the last _LogDictionary item.
        /// </summary>
        private int _TotalDataSu;
        /// <summary>
        /// Zero-based index of the first entry on the page last built by ReadPageData.
        /// </summary>
        private int _CurrentStartDataSu;
        /// <summary>
        /// Rises once for each entry ReadPageData writes, so after a page it equals the 1-based
        /// number of that page's last entry.
        /// </summary>
        private int _CurrentEndDataSu;
        /// <summary>
        /// Pages of 500 entries needed for _TotalDataSu; after a read it is never below 1.
        /// </summary>
        private int _MaxPage;

        private bool _Debug;
        

        /// <summary>
        /// Maps entry number (1..N, no gaps) to its list of element-name/value pairs; rebuilt by
        /// each Thread_ReadTargetUserMeisai call and read by ReadPageData.
        /// </summary>
        Dictionary<int,List<FendevioLogDictionaryClass>> _LogDictionary;

        /// <summary>
        /// デバッグ使用するフラグ。リリース時はfalseにすること.false:リリース用,true:デバッグ用
        /// </summary>
        public bool IsDebug
        {
            set { _Debug = value; }
            get { return _Debug; }
        }

        public FendevioMyNumberLogList() : base() { }
        public FendevioMyNumberLogList(string MyNumberFolderPath_, bool UserControl_) : this()
        {
            this.IsMyNumberFolderPath = MyNumberFolderPath_;
            this._UserControl = UserControl_;
        }
        /// <summary>
        /// Leaves the folder path empty, so IsMyNumberFolderPath has to be assigned before any
        /// folder search.
        /// </summary>
        public FendevioMyNumberLogList(bool UserControl_, int ZeihoType_, string Ban_) : this()
        {
            this._UserControl = UserControl_;
            this._ZeihoType = ZeihoType_;
            this._Ban = Ban_;
        }
        public FendevioMyNumberLogList(string MyNumberFolderPath_, bool UserControl_, int ZeihoType_, string Ban_) : this()
        {
            this.IsMyNumberFolderPath = MyNumberFolderPath_;
            this._UserControl = UserControl_;
            this._ZeihoType = ZeihoType_;
            this._Ban = Ban_;
        }
        #endregion

        /// <summary>
        /// MyNumberが保存されているフォルダパス
        /// </summary>
        public string IsMyNumberFolderPath
        {
            get
            {
                return this._MyNumberFolderPath;
            }
            set
            {
                this._MyNumberFolderPath = value;
            }
        }

        public int GetTotalDataSu
        {
            get { return this._TotalDataSu; }
        }
        public int GetCurrentStartDataSu
        {
            // Converts the zero-based start index to the 1-based entry number shown to users; page
            // 2 gives 1001.
            get { return this._CurrentStartDataSu + 1; }
        }
        public int GetCurrentEndDataSu
        {
            get { return this._CurrentEndDataSu; }
        }
        public int GetMaxPage
        {
            get { return this._MaxPage; }
        }

        /// <summary>
        /// ログフォルダを検索し、ログリストを返します。
        /// </summary>
        public List<LogListClass> ALLLogFolderSearch()
        {
            List<LogListClass> o_LOG = new List<LogListClass>();
            try
            {
                // _UserControl is passed through unchanged; any exception is swallowed and the
                // empty list is returned.
                o_LOG = FendevioLogCommon.LogFolderSearch(this._MyNumberFolderPath, this._UserControl);
            }
            catch
            {
            }
            return o_LOG;
        }

        /// <summary>
        /// 対象フォルダパススタート。Return List
        /// </summary>
        public List<LogListClass> ReadPCUSERNameLIST()
        {
            // Set once an entry is added for the current PC folder, which ends the scan of its
            // remaining child folders, so each user/PC pair appears at most once.
            bool blnWhile;
            List<LogListClass> LogListClassList = new List<LogListClass>();

            try
            {
                DirectoryInfo dirLogPath = new DirectoryInfo(this._MyNumberFolderPath);
                foreach (DirectoryInfo Udir in dirLogPath.GetDirectories())
                {
                    // User folders that fail FSManager.FolderCheck are skipped together with
                    // everything beneath them.
                    if (FSManager.FolderCheck(Udir.FullName) == FileSystemError.None)
                    {
                        foreach (DirectoryInfo Pdir in Udir.GetDirectories())
                        {
                            if (FSManager.FolderCheck(Pdir.FullName) == FileSystemError.None)
                            {
                                blnWhile = false;
                                foreach (DirectoryInfo Zdir in Pdir.GetDirectories())
                                {
                                    foreach (string zeiho in FendevioLogCommon.ZeihoFolders)
                                    {
                                        // A child folder counts only when its name exactly matches
                                        // one of the known tax-type folder names.
                                        if (Zdir.Name.CompareTo(zeiho) == 0)
                                        {
                                            // A matching folder with no .mlog files leaves the
                                            // name loop, and the scan moves on to the PC's next
                                            // child folder.
                                            if (Zdir.GetFiles("*.mlog").Length == 0)
                                            {
                                                break;
                                            }
                                            else
                                            {
                                                LogListClass cLOGLIST = new LogListClass(Udir.Name, Pdir.Name);
                                                LogListClassList.Add(cLOGLIST);
                                                blnWhile = true;
                                                break;
                                            }
                                        }
                                    }
                                    if (blnWhile)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // Errors such as a missing root folder are rethrown to the caller.
                throw;
            }

            return LogListClassList;
        }

        /// <summary>
        /// 指定したUser、PCのログリストを表示
        /// </summary>
        public List<LogZeihoListClass> ReadPCUSERNameLISTFILE(string UserName_, string PCName_)
        {
            List<LogZeihoListClass> LogZeihoListClassList = new List<LogZeihoListClass>();
            List<string> LogDateTimeListAll = new List<string>();

            try
            {
                DateTime dtmFilesFolder;

                DateTime[] dtmTemp;

                DirectoryInfo dirLogPath = new DirectoryInfo(this._MyNumberFolderPath);
                // GetDirectories treats the name as a search pattern, which may match more than
                // one folder, so the exact-name check below filters the results.
                DirectoryInfo[] dirUserAll = dirLogPath.GetDirectories(UserName_, SearchOption.TopDirectoryOnly);

                foreach (DirectoryInfo Udir in dirUserAll)
                {
                    if (Udir.Name == UserName_)
                    {
                        DirectoryInfo[] dirPCAll = Udir.GetDirectories(PCName_, SearchOption.TopDirectoryOnly);

                        foreach (DirectoryInfo Pdir in dirPCAll)
                        {
                            if (Pdir.Name == PCName_)
                            {
                                foreach (DirectoryInfo Zdir in Pdir.GetDirectories())
                                {
                                    LogZeihoListClass cLOGZEIHOLIST =
                                        new LogZeihoListClass(
                                            FendevioLogCommon.GetZeihoTypeFolderType(Zdir.Name));
                                    // Type 0 means the folder name is not a known tax type, and
                                    // such folders are left out; a known folder is added even when
                                    // none of its files qualify.
                                    if (cLOGZEIHOLIST._ZeihoType != 0)
                                    {
                                        foreach (FileInfo file in Zdir.GetFiles("*.mlog"))
                                        {
                                            // Strips the extension so only nine-character base
                                            // names are accepted; files with names of other
                                            // lengths are ignored.
                                            string strFolderFileName = file.Name.Replace(file.Extension, "");
                                            if (strFolderFileName.Length == 9)
                                            {
                                                // The first six characters are read as year and
                                                // month and pinned to day 1, so a name starting
                                                // 202404 gives 2024/04/01; names that do not parse
                                                // are skipped.
                                                if (DateTime.TryParse(strFolderFileName.Substring(0, 4) + "/" + strFolderFileName.Substring(4, 2) + "/01", FendevioLogCommon._CultureInfo, System.Globalization.DateTimeStyles.NoCurrentDateDefault, out dtmFilesFolder))
                                                {
                                                    LogFileListClass cLOGUSERLIST = new LogFileListClass();
                                                    // Element 0 of the returned array is used as the
                                                    // file's start time and element 1 as its end time.
                                                    dtmTemp = FendevioLogCommon.ReadXMLLOGSEDateTime(file.FullName, FendevioLogCommon._CultureInfo);

                                                    cLOGUSERLIST._FileName = file.Name;
                                                    cLOGUSERLIST._FilePath = file.FullName;
                                                    cLOGUSERLIST._FileDateTime = dtmFilesFolder;
                                                    cLOGUSERLIST._LastDateTime = file.LastWriteTime;
                                                    cLOGUSERLIST._MakeDateTime = file.CreationTime;
                                                    cLOGUSERLIST._StartDateTime = dtmTemp[0];
                                                    cLOGUSERLIST._EndDateTime = dtmTemp[1];

                                                    cLOGZEIHOLIST._LogUserFileList.Add(cLOGUSERLIST);
                                                }
                                            }
                                        }
                                        LogZeihoListClassList.Add(cLOGZEIHOLIST);
                                    }
                                }
                            }
                        }
                    }
                }

            }
            catch
            {
                throw;
            }

            return LogZeihoListClassList;
        }

        /// <summary>
        /// Collects files across all tax folders whose time span fully contains Sd_..Ed_. Returns
        /// null when none qualify. VIEWIDX starts again from 1.
        /// </summary>
        public DataSet ReadTargetUserMeisai(string UserName_, string PCName_, DateTime Sd_, DateTime Ed_)
        {
            DateTime[] dtTemp;
            List<string> StringList = new List<string>();

            try
            {
                DirectoryInfo dirLOGPath = new DirectoryInfo(this._MyNumberFolderPath);
                DirectoryInfo[] udirs = dirLOGPath.GetDirectories(UserName_, SearchOption.TopDirectoryOnly);
                foreach (DirectoryInfo udir in udirs)
                {
                    if (udir.Name == UserName_)
                    {
                        DirectoryInfo[] pdirs = udir.GetDirectories(PCName_, SearchOption.TopDirectoryOnly);
                        foreach (DirectoryInfo pdir in pdirs)
                        {
                            if (pdir.Name == PCName_)
                            {
                                LogListClass cLOGLIST = new LogListClass(udir.Name, pdir.Name, DateTime.Now);
                                cLOGLIST._Check = true;
                                foreach (DirectoryInfo zdir in pdir.GetDirectories())
                                {
                                    foreach (FileInfo file in zdir.GetFiles("*.mlog"))
                                    {
                                        string strFolderFileName = file.Name.Replace(file.Extension, "");
                                        if (strFolderFileName.Length == 9)
                                        {
                                            dtTemp = FendevioLogCommon.ReadXMLLOGSEDateTime(file.FullName, FendevioLogCommon._CultureInfo);
                                            // The file's span must cover the whole requested
                                            // range, e.g. a 4/1..4/30 file qualifies for
                                            // 4/10..4/20 but not for 3/25..4/20; times are
                                            // compared as read, without truncating to dates.
                                            if (Sd_ >= dtTemp[0] && Ed_ <= dtTemp[1])
                                            {
                                                StringList.Add(file.FullName);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                    }

                }

            }
            catch
            {
                throw;
            }

            if (StringList.Count != 0)
            {
                // ReadLogFiles numbers each entry from this counter, so it is zeroed first.
                this._TotalDataSu = 0;
                return this.ReadLogFiles(StringList);
            }

            return null;
        }

        /// <summary>
        /// 指定した期間内の全ファイルを読込み
        /// </summary>
        /// <returns>ログのDataSet。該当なしの場合はnull</returns>
        public DataSet ReadTargetUserMeisai(string UserName_, string PCName_, int ZeihoType_, DateTime Sd_, DateTime Ed_, int ButtonType_)
        {
            DateTime Start = DateTime.Now;
            DataSet DataSetYearResult;

            // File selection runs outside the try; GetTargetFiles swallows its own errors and
            // returns whatever it found.
            List<string> StringList = GetTargetFiles(UserName_, PCName_, ZeihoType_, Sd_, Ed_, ButtonType_);

            try
            {
                // Zeroed before the empty check, so an empty result still leaves _MaxPage at 1
                // through the finally block.
                this._TotalDataSu = 0;

                if (StringList.Count == 0)
                {
                    return null;
                }

                DataSetYearResult = this.ReadLogFiles(StringList);
            }
            catch
            {
                throw;
            }
            finally
            {
                // Ceiling of total over 500 with a floor of 1: 0 gives 1, 1000 gives 2, 1234 gives
                // 3. It runs on every exit path, including the early null return.
                this._MaxPage = (this._TotalDataSu == 0 ? 1 : (this._TotalDataSu % 500 != 0 ? this._TotalDataSu / 500 + 1 : this._TotalDataSu / 500));
            }

            return DataSetYearResult;
        }

        /// <summary>
        /// Merges the Log entries of every listed file into one &lt;Logs&gt; fragment in memory,
        /// then loads it into a DataSet. Numbering continues from _TotalDataSu, and the result is
        /// null when no entry was written.
        /// </summary>
        private DataSet ReadLogFiles(List<string> LogFilePath_)
        {
            DataSet Result_Dataset = new DataSet();

            string Keys = string.Empty, strXmlReaderlocalname = string.Empty;
            bool bkFlg = false;

            try
            {         
                // XMLに書き込むための設定
                XmlWriterSettings settings = new XmlWriterSettings();
                // A fragment writer without an XML declaration is used because the root and the
                // Log elements are written piece by piece across files.
                settings.OmitXmlDeclaration = true;
                settings.ConformanceLevel = ConformanceLevel.Fragment;
                // Keeps the MemoryStream open after the writer is closed, so it can be rewound and
                // parsed below.
                settings.CloseOutput = false;

                using (MemoryStream ms = new MemoryStream())
                {
                    using (XmlWriter Write_Xw_To_Disk = XmlWriter.Create(ms, settings))
                    {
                        Write_Xw_To_Disk.WriteStartElement("Logs");

                        foreach (string File_Name in LogFilePath_)
                        {
                            bkFlg = false;
                            
                            using (XmlTextReader Read_Xr_From_Disk = new System.Xml.XmlTextReader(File_Name))
                            {
                                // Turns off external resource resolution, so DTDs or entities
                                // referenced by a log file are not fetched.
                                Read_Xr_From_Disk.XmlResolver = null;

                                while (Read_Xr_From_Disk.Read())
                                {
                                    switch (Read_Xr_From_Disk.NodeType)
                                    {
                                        // Nodeタイプがエレメントならここ。この時点ではまだ値は読み込まれていない。
                                        case XmlNodeType.Element:
                                            // Remembers the last start tag, so the text node that
                                            // follows can be tied to it.
                                            strXmlReaderlocalname = Read_Xr_From_Disk.Name;
                                            break;
                                        // Nodeタイプがテキストならここ。このブロックでようやく値が読み込まれる。
                                        // 書き込みが行われる
                                        case XmlNodeType.Text:
                                            // Key値抜き取り
                                            if (strXmlReaderlocalname == "Keys")
                                            {
                                                // The Keys value applies to every later Log entry,
                                                // including those in later files, until another Keys
                                                // element is read.
                                                Keys = Read_Xr_From_Disk.Value;
                                            }
                                            else
                                            {
                                                if (strXmlReaderlocalname == "Log")
                                                {
                                                    // データ書出し。VIEWIDX is 1-based and counts only the entries written.
                                                    this.WriteMeisai_To_Memory(Write_Xw_To_Disk, Read_Xr_From_Disk.Value, Keys, this._TotalDataSu + 1);
                                                }
                                            }
                                            break;

                                        // Nodeタイプがエンドエレメントならここ。
                                        case XmlNodeType.EndElement:
                                            // Reading stops at </Logs>, so anything after the
                                            // root's end tag in a file is ignored.
                                            if (Read_Xr_From_Disk.Name == "Logs")
                                            {
                                                bkFlg = true;
                                            }
                                            break;

                                        // Nodeタイプが属性ならここ。属性は通常の読み込み方法ではスキップされる。
                                        case XmlNodeType.Attribute:
                                            break;
                                    }

                                    if (bkFlg)
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        Write_Xw_To_Disk.WriteEndElement();

                        // 改行書込み
                        Write_Xw_To_Disk.WriteWhitespace(Environment.NewLine);

                        Write_Xw_To_Disk.Flush();
                        Write_Xw_To_Disk.Close();
                    }

                    // Rewinds before parsing, because the writer left the position at the end.
                    ms.Position = 0;

                    Result_Dataset.ReadXml(new StreamReader(ms));
                }
            }
            catch
            {
                throw;
            }

            // _TotalDataSu only advances when an entry is written, so zero here means no usable
            // entry was found in any file.
            if (this._TotalDataSu == 0)
            {
                return null;
            }
    
            return Result_Dataset;
        }

        /// <summary>
        /// Thread スタート
        /// </summary>
        public void Thread_ReadTargetUserMeisai(string UserName_, string PCName_, int ZeihoType_, DateTime Sd_, DateTime Ed_, int ButtonType_)
        {
            // Reads every selected file into _LogDictionary, keeping only entries whose time falls
            // within Sd_..Ed_, for later paging through ReadPageData; nothing is returned.
            string Keys = string.Empty, strXmlReaderlocalname = string.Empty;
            bool bkFlg;
            int CurrentPage = 1;
            DateTime Start = DateTime.Now;

            List<string> StringList = GetTargetFiles(UserName_, PCName_, ZeihoType_, Sd_, Ed_, ButtonType_);

            try
            {
                this._TotalDataSu = 0;

                // Replacing the dictionary discards the previous read, in step with the reset of
                // _TotalDataSu above.
                this._LogDictionary = new Dictionary<int, List<FendevioLogDictionaryClass>>();

                foreach (string File_Name in StringList)
                {
                    bkFlg = false;


                    if (this.onEventSetCurrentPage != null)
                    {
                        // With three files the callback sees (1,3), (2,3) and (3,3), each before
                        // that file is read.
                        this.onEventSetCurrentPage(CurrentPage, StringList.Count);
                    }

                    // The whole file content returned by FendevioLogCommon.FileReadEnd is parsed
                    // from memory.
                    using (MemoryStream ms = new MemoryStream(FendevioLogCommon.FileReadEnd(File_Name)))
                    using (XmlTextReader Read_Xr_From_Disk = new System.Xml.XmlTextReader(ms))
                    {
                        Read_Xr_From_Disk.XmlResolver = null;

                        while (Read_Xr_From_Disk.Read())
                        {
                            switch (Read_Xr_From_Disk.NodeType)
                            {
                                // Nodeタイプがエレメントならここ。この時点ではまだ値は読み込まれていない。
                                case XmlNodeType.Element:
                                    strXmlReaderlocalname = Read_Xr_From_Disk.Name;
                                    break;
                                // Nodeタイプがテキストならここ。このブロックでようやく値が読み込まれる。
                                case XmlNodeType.Text:
                                    // Key値抜き取り
                                    if (strXmlReaderlocalname == "Keys")
                                    {
                                        Keys = Read_Xr_From_Disk.Value;
                                    }
                                    else
                                    {
                                        // Here entries sit in value elements; each one is
                                        // decrypted with the latest Keys before it is split and
                                        // filtered.
                                        if (strXmlReaderlocalname == "value")
                                        {
                                            this.ReadFieldSplit(CipherUtility.DecryptDataString(Read_Xr_From_Disk.Value, Keys, _LogCipherKey), Sd_, Ed_);
                                        }
                                    }
                                    break;

                                // Nodeタイプがエンドエレメントならここ。
                                case XmlNodeType.EndElement:
                                    if (Read_Xr_From_Disk.Name == "Logs")
                                    {
                                        bkFlg = true;
                                    }
                                    break;

                                // Nodeタイプが属性ならここ。属性は通常の読み込み方法ではスキップされる。
                                case XmlNodeType.Attribute:
                                    break;
                            }

                            if (bkFlg)
                            {
                                break;
                            }
                        }
                    }

                    CurrentPage++;
                }

            }
            catch (Exception ex)
            {
                // On any error the remaining files are skipped, entries already added stay in
                // place, and the assembly file name, class name, method name and message are
                // handed to WriteLog.
                DateTime Start_ = Start;
                DateTime End_ = DateTime.Now;
                string[] Value = { System.IO.Path.GetFileName(this.GetType().Assembly.Location), this.GetType().FullName, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message };
                this.WriteLog(Start_, End_, Value);
            }
            finally
            {
                // Same 500-per-page ceiling as the other overload, computed even after an error.
                this._MaxPage = (this._TotalDataSu == 0 ? 1 : (this._TotalDataSu % 500 != 0 ? this._TotalDataSu / 500 + 1 : this._TotalDataSu / 500));
            }

            return;
        }

        /// <summary>
        /// Parses one decrypted tab-separated entry: field 0 is the log type, 1 the date and time,
        /// 2 the tax-type code, 3 goes to BAN, and the rest are details. Entries outside Sd_..Ed_
        /// or with an unparsable date are dropped.
        /// </summary>
        private void ReadFieldSplit(string value_, DateTime Sd_, DateTime Ed_)
        {
            string[] Split_Data = null;

            try
            {
                Split_Data = value_.Split(new char[] { '\t' });

                // Fewer than 4 fields means the entry is ignored; exactly four fields gives an
                // entry with no DETAIL elements.
                if (Split_Data.Length >= 4)
                {
                    for (int i = 4; i < Split_Data.Length; i++)
                    {
                        if (Split_Data[i] != string.Empty)
                        {
                            // Each non-empty detail loses its first and last character, so a
                            // quoted "abc" becomes abc; a one-character field makes Substring
                            // throw, and the catch drops the whole entry.
                            Split_Data[i] = Split_Data[i].Substring(1, Split_Data[i].Length - 2);
                        }
                    }

                    List<FendevioLogDictionaryClass> ListDicClass = new List<FendevioLogDictionaryClass>(); ;
                    DateTime dt;
                    int ZeihoType;

                    if (DateTime.TryParse(Split_Data[1], FendevioLogCommon._CultureInfo, System.Globalization.DateTimeStyles.NoCurrentDateDefault, out dt))
                    {  
                        // Both bounds are inclusive and compare the full date and time.
                        if (dt >= Sd_ && dt <= Ed_)
                        {
                            // Uses the number the entry receives once it is counted below, so
                            // VIEWIDX matches its dictionary key.
                            ListDicClass.Add(new FendevioLogDictionaryClass("VIEWIDX", (this._TotalDataSu + 1).ToString()));
                            ListDicClass.Add(new FendevioLogDictionaryClass("MyNumberLogType", FendevioLogCommon.IsFendevioMyNumberLogTypeHanteiString(Split_Data[0])));
                            ListDicClass.Add(new FendevioLogDictionaryClass("EXEDATE", dt.ToString("yyyy/MM/dd", FendevioLogCommon._CultureInfo)));
                            ListDicClass.Add(new FendevioLogDictionaryClass("EXETIME", dt.ToString("HH:mm:ss", FendevioLogCommon._CultureInfo)));

                            // An unparsable code gives an empty ZEIHOTYPE element rather than
                            // leaving it out.
                            if (int.TryParse(Split_Data[2], out ZeihoType))
                            {
                                ListDicClass.Add(new FendevioLogDictionaryClass("ZEIHOTYPE", FendevioLogCommon.GetZeihoName(ZeihoType)));
                            }
                            else
                            {
                                ListDicClass.Add(new FendevioLogDictionaryClass("ZEIHOTYPE", string.Empty));
                            }

                            ListDicClass.Add(new FendevioLogDictionaryClass("BAN", Split_Data[3]));

                            for (int i = 4; i < Split_Data.Length; i++)
                            {
                                // Field 4 becomes DETAIL1, field 5 DETAIL2, and so on.
                                ListDicClass.Add(new FendevioLogDictionaryClass("DETAIL" + (i - 3).ToString(), Split_Data[i]));
                            }

                            // Incrementing before Add keeps the keys consecutive from 1, which
                            // ReadPageData relies on to stop at the first missing key.
                            this._TotalDataSu++;
                            this._LogDictionary.Add(_TotalDataSu, ListDicClass);

                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Builds the DataSet for one 500-entry page from _LogDictionary, which
        /// Thread_ReadTargetUserMeisai must already have filled; page 2 covers keys 1001..1500. Any
        /// error, including having no dictionary yet, is swallowed and an empty DataSet is
        /// returned.
        /// </summary>
        public DataSet ReadPageData(int Page_)
        {
            this._CurrentStartDataSu = (Page_ - 1) * 500;
            // Starts equal to the start index and rises with each written entry, so page 3 of 1234
            // entries ends at 1234.
            this._CurrentEndDataSu = this._CurrentStartDataSu;

            int _CurrentLastDataSu = Page_ * 500;

            DataSet Result_Dataset = new DataSet();

            try
            {
                List<FendevioLogDictionaryClass> ListDicClass;

                // XMLに書き込むための設定
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.OmitXmlDeclaration = true;
                settings.ConformanceLevel = ConformanceLevel.Fragment;
                settings.CloseOutput = false;

                using (MemoryStream ms = new MemoryStream())
                using (XmlWriter Write_Xw_To_Disk = XmlWriter.Create(ms, settings))
                {
                    Write_Xw_To_Disk.WriteStartElement("Logs");

                    for (int i = this._CurrentStartDataSu; i < _CurrentLastDataSu; i++)
                    {
                        // Keys have no gaps, so the first missing key marks the end of the data.
                        if (!this._LogDictionary.ContainsKey(i + 1))
                        {
                            break;
                        }

                        if (this._LogDictionary.TryGetValue(i + 1, out ListDicClass))
                        {
                            Write_Xw_To_Disk.WriteStartElement("Log");
                            this.WriteMeisai_To_Memory(Write_Xw_To_Disk, ListDicClass);
                            Write_Xw_To_Disk.WriteEndElement();
                            this._CurrentEndDataSu++;
                        }
                    }

                    Write_Xw_To_Disk.WriteEndElement();

                    // 改行書込み
                    Write_Xw_To_Disk.WriteWhitespace(Environment.NewLine);

                    Write_Xw_To_Disk.Flush();
                    Write_Xw_To_Disk.Close();


                    ms.Position = 0;

                    Result_Dataset.ReadXml(new StreamReader(ms));
                }
            }
            catch
            {

            }

            return Result_Dataset;
        }

        #region　書込み

        /// <summary>
        /// Writes each stored pair as a child element named by IsElementName, with IsValue as its
        /// text.
        /// </summary>
        private void WriteMeisai_To_Memory(XmlWriter _xw, List<FendevioLogDictionaryClass> ListDicClass_)
        {
            try
            {
                foreach (FendevioLogDictionaryClass FendevioLogDictionaryClass in ListDicClass_)
                {
                    _xw.WriteElementString(FendevioLogDictionaryClass.IsElementName, FendevioLogDictionaryClass.IsValue);
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Decrypts one comma-separated entry and writes it as a Log element numbered ViewIdx_,
        /// which then becomes the total. An entry that does not decrypt or has fewer than 4 fields
        /// is skipped. EXEDATE and EXETIME are omitted when the date does not parse.
        /// </summary>
        private void WriteMeisai_To_Memory(XmlWriter _xw, string Value_, string Keys_, int ViewIdx_)
        {
            DateTime dtmTemp = DateTime.Now;
            int iT = 0;
            try
            {
                string Temp = CipherUtility.DecryptDataString(Value_, Keys_, _LogCipherKey);
                // This path splits on commas, whereas ReadFieldSplit splits on tabs.
                string[] Split_Data = Temp.Split(new char[] { ',' });

                if (Split_Data.Length >= 4)
                {
                    this._TotalDataSu = ViewIdx_;
                    _xw.WriteStartElement("Log");

                    // VIEWIDX
                    _xw.WriteElementString("VIEWIDX", ViewIdx_.ToString());

                    // ログ種別
                    _xw.WriteElementString("MyNumberLogType", FendevioLogCommon.IsFendevioMyNumberLogTypeHanteiString(Split_Data[0]));

                    // 操作日、操作時間
                    if (DateTime.TryParse(Split_Data[1], FendevioLogCommon._CultureInfo, System.Globalization.DateTimeStyles.NoCurrentDateDefault, out dtmTemp))
                    {
                        _xw.WriteElementString("EXEDATE", dtmTemp.ToString("yyyy/MM/dd"));
                        _xw.WriteElementString("EXETIME", dtmTemp.ToString("HH:mm:ss"));
                    }


                    // ZEIHOTYPE
                    if (int.TryParse(Split_Data[2], out iT))
                    {
                        _xw.WriteElementString("ZEIHOTYPE", FendevioLogCommon.GetZeihoName(iT));
                    }
                    else
                    {
                        _xw.WriteElementString("ZEIHOTYPE", string.Empty);
                    }

                    // 整理番号
                    _xw.WriteElementString("BAN", Split_Data[3]);
                    // Details are numbered from 1, so field 4 is written as DETAIL1.
                    for (int i = 4; i < Split_Data.Length; i++)
                    {
                        _xw.WriteElementString("DETAIL" + (i - 3).ToString(), Split_Data[i]);
                    }

                    _xw.WriteEndElement();
                    // 改行書込み
                    _xw.WriteWhitespace(Environment.NewLine);
                }
            }
            catch
            {

            }
        }

        #endregion

        #region GetFileName

        /// <summary>
        /// Lists the .mlog files in one user/PC/tax-type folder whose date span fits Sd_ and Ed_
        /// under the rule ButtonType_ chooses. Any other ButtonType_ selects nothing, and an error
        /// ends the search, returning the files found so far.
        /// </summary>
        private List<string> GetTargetFiles(string UserName_, string PCName_, int ZeihoType_, DateTime Sd_, DateTime Ed_, int ButtonType_)
        {
            List<string> StringList = new List<string>();

            DateTime[] dtTemp;

            bool bkFlg = false;

            try
            {
                DirectoryInfo dirLOGPath = new DirectoryInfo(this._MyNumberFolderPath);
                DirectoryInfo[] udirs = dirLOGPath.GetDirectories(UserName_, SearchOption.TopDirectoryOnly);
                foreach (DirectoryInfo udir in udirs)
                {
                    if (udir.Name == UserName_)
                    {
                        DirectoryInfo[] pdirs = udir.GetDirectories(PCName_, SearchOption.TopDirectoryOnly);
                        foreach (DirectoryInfo pdir in pdirs)
                        {
                            if (pdir.Name == PCName_)
                            {
                                foreach (DirectoryInfo zdir in pdir.GetDirectories())
                                {
                                    // Only child folders whose names map to ZeihoType_ are
                                    // searched.
                                    if (ZeihoType_ == FendevioLogCommon.GetZeihoTypeFolderType(zdir.Name))
                                    {
                                        foreach (FileInfo file in zdir.GetFiles("*.mlog"))
                                        {
                                            string strFolderFileName = file.Name.Replace(file.Extension, "");
                                            if (strFolderFileName.Length == 9)
                                            {
                                                dtTemp = FendevioLogCommon.ReadXMLLOGSEDateTime(file.FullName, FendevioLogCommon._CultureInfo);

                                                // Drops the time of day by formatting the date and
                                                // parsing it back, so a file ending 2024/04/30 18:00
                                                // compares as 2024/04/30 00:00; if parsing fails,
                                                // TryParse leaves DateTime.MinValue in the slot.
                                                DateTime.TryParse(dtTemp[0].Year.ToString("00") + "/" + dtTemp[0].Month.ToString("00") + "/" + dtTemp[0].Day.ToString("00"), FendevioLogCommon._CultureInfo, System.Globalization.DateTimeStyles.NoCurrentDateDefault, out dtTemp[0]);
                                                DateTime.TryParse(dtTemp[1].Year.ToString("00") + "/" + dtTemp[1].Month.ToString("00") + "/" + dtTemp[1].Day.ToString("00"), FendevioLogCommon._CultureInfo, System.Globalization.DateTimeStyles.NoCurrentDateDefault, out dtTemp[1]);

                                                bkFlg = false;
                                                switch (ButtonType_)
                                                {
                                                    // 指定期間のFileを取得
                                                    case 1:
                                                        // Rule 1: the file's span contains the start date,
                                                        // e.g. Sd_ 4/10 picks a 4/1..4/30 file; Ed_ is not
                                                        // used.
                                                        if (Sd_ >= dtTemp[0] && Sd_ <= dtTemp[1])
                                                        {
                                                            bkFlg = true;
                                                        }
                                                        break;
                                                    // Rule 2: the file's span lies wholly inside
                                                    // Sd_..Ed_, both ends inclusive.
                                                    case 2:
                                                        // 指定期限内のFileを取得
                                                        if (Sd_ <= dtTemp[0]
                                                           && Ed_ >= dtTemp[1])
                                                        {
                                                            bkFlg = true;
                                                        }
                                                        break;
                                                    // Rule 3: the file starts on or after Sd_ or covers
                                                    // Sd_, and it covers Ed_ or ends by Ed_. With Sd_
                                                    // 4/10 and Ed_ 5/10, a 4/1..4/30 file qualifies,
                                                    // while 3/1..3/31 and 6/1..6/30 do not.
                                                    case 3:
                                                        // 指定期限内のFileを取得
                                                        if (
                                                            (dtTemp[0] >= Sd_ || (dtTemp[0] <= Sd_ && dtTemp[1] >= Sd_))
                                                            &&
                                                               (dtTemp[0] <= Ed_ && dtTemp[1] >= Ed_ || dtTemp[1] <= Ed_)
                                                            )
                                                        {
                                                            bkFlg = true;
                                                        }
                                                        break;
                                                }

                                                if (bkFlg)
                                                {
                                                    StringList.Add(file.FullName);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

            }
            catch
            {

            }

            return StringList;
        }

        #endregion

        #region　WriteLog

        private void WriteLog(DateTime sd_, DateTime ed_, string[] value_)
        {
            return;
        }

        #endregion

        #endregion
    }
}
