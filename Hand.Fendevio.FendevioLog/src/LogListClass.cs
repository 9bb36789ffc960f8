using System;
using System.Collections.Generic;

namespace Hand.Fendevio.FendevioLog
{
    /// <summary>
    /// ログのあるユーザー・PC
    /// </summary>
    public class LogListClass
    {
        public string camelUserName;
        public string camelPCName;
        public DateTime camelDateTime;
        /// <summary>
        /// 一覧で選択されているか
        /// </summary>
        public bool camelCheck;

        public LogListClass(string UserName_, string PCName_)
        {
            this.camelUserName = UserName_;
            this.camelPCName = PCName_;
        }
        public LogListClass(string UserName_, string PCName_, DateTime DateTime_) : this(UserName_, PCName_)
        {
            this.camelDateTime = DateTime_;
        }
    }

    /// <summary>
    /// 税法フォルダごとのログファイル一覧
    /// </summary>
    public class LogZeihoListClass
    {
        public int camelZeihoType;
        public List<LogFileListClass> camelLogUserFileList = new List<LogFileListClass>();

        public LogZeihoListClass(int ZeihoType_)
        {
            this.camelZeihoType = ZeihoType_;
        }
    }

    /// <summary>
    /// ログファイル
    /// </summary>
    public class LogFileListClass
    {
        public string camelFileName;
        public string camelFilePath;
        /// <summary>
        /// ファイル名の年月 (1日)
        /// </summary>
        public DateTime camelFileDateTime;
        public DateTime camelLastDateTime;
        public DateTime camelMakeDateTime;
        /// <summary>
        /// 最初の明細の日時
        /// </summary>
        public DateTime camelStartDateTime;
        /// <summary>
        /// 最後の明細の日時
        /// </summary>
        public DateTime camelEndDateTime;
    }

    /// <summary>
    /// ログ明細の1項目 (要素名と値)
    /// </summary>
    public class FendevioLogDictionaryClass
    {
        private string camelElementName;
        private string camelValue;

        public FendevioLogDictionaryClass(string ElementName_, string Value_)
        {
            this.camelElementName = ElementName_;
            this.camelValue = Value_;
        }

        public string IsElementName
        {
            get { return this.camelElementName; }
        }
        public string IsValue
        {
            get { return this.camelValue; }
        }
    }
}
