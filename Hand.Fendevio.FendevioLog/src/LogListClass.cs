/*
 * Plain data holders for the log screens. LogListClass names one user and PC folder pair, and
 * LogZeihoListClass groups LogFileListClass entries under one tax-law type number.
 * FendevioLogDictionaryClass holds one element-name and value pair from a log entry. Apart from
 * the dictionary pair, they expose public fields with no validation, which callers fill and read
 * directly.
 */
using System;
using System.Collections.Generic;

namespace Hand.Fendevio.FendevioLog
{
    /// <summary>
    /// ログのあるユーザー・PC
    /// </summary>
    public class LogListClass
    {
        public string _UserName;
        public string _PCName;
        /// <summary>
        /// Stays DateTime.MinValue when the two-argument constructor is used, as LogFolderSearch
        /// does.
        /// </summary>
        public DateTime _DateTime;
        /// <summary>
        /// 一覧で選択されているか
        /// </summary>
        public bool _Check;

        public LogListClass(string UserName_, string PCName_)
        {
            this._UserName = UserName_;
            this._PCName = PCName_;
        }
        /// <summary>
        /// Chains to the two-argument constructor, so the names are set in one place before the
        /// timestamp is stored.
        /// </summary>
        public LogListClass(string UserName_, string PCName_, DateTime DateTime_) : this(UserName_, PCName_)
        {
            this._DateTime = DateTime_;
        }
    }

    /// <summary>
    /// 税法フォルダごとのログファイル一覧
    /// </summary>
    public class LogZeihoListClass
    {
        /// <summary>
        /// 1-based type number, in the form returned by GetZeihoTypeFolderType, where 0 means an
        /// unrecognised folder name.
        /// </summary>
        public int _ZeihoType;
        /// <summary>
        /// Created at construction, so callers can add files at once without a null check.
        /// </summary>
        public List<LogFileListClass> _LogUserFileList = new List<LogFileListClass>();

        public LogZeihoListClass(int ZeihoType_)
        {
            this._ZeihoType = ZeihoType_;
        }
    }

    /// <summary>
    /// ログファイル
    /// </summary>
    public class LogFileListClass
    {
        public string _FileName;
        public string _FilePath;
        /// <summary>
        /// ファイル名の年月 (1日)
        /// </summary>
        public DateTime _FileDateTime;
        public DateTime _LastDateTime;
        public DateTime _MakeDateTime;
        /// <summary>
        /// 最初の明細の日時
        /// </summary>
        public DateTime _StartDateTime;
        /// <summary>
        /// 最後の明細の日時
        /// </summary>
        public DateTime _EndDateTime;
    }

    /// <summary>
    /// ログ明細の1項目 (要素名と値)
    /// </summary>
    public class FendevioLogDictionaryClass
    {
        private string _ElementName;
        private string _Value;

        public FendevioLogDictionaryClass(string ElementName_, string Value_)
        {
            this._ElementName = ElementName_;
            this._Value = Value_;
        }

        public string IsElementName
        {
            get { return this._ElementName; }
        }
        public string IsValue
        {
            get { return this._Value; }
        }
    }
}
