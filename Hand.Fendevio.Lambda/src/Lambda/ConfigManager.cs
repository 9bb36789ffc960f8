/*
 * Keeps the user's settings as a ConfigSetting object that is read from and written to Setting.xml
 * with XmlSerializer. ConfigManager is created lazily by GetInstance, and its constructor loads
 * the file. A missing or unreadable file falls back to default settings. Changing ConfigFolder
 * drops the cached instance, so the next GetInstance reads the settings from the new folder. Save
 * writes to a temporary file first and then replaces Setting.xml. Setting Ban writes the file only
 * when the value changes.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Hand.Fendevio.FendevioCommon2;

namespace Hand.Fendevio.Lambda
{
    /// <summary>
    /// 利用者の設定。設定ファイル (ConfigFolder の Setting.xml) に XML で保存します。
    /// </summary>
    public class ConfigSetting
    {
        /// <summary>
        /// These defaults apply to a new ConfigSetting. Members that the XML file does not contain
        /// keep these values after deserialization.
        /// </summary>
        public ConfigSetting()
        {
            this.Ban = string.Empty;
            this.ListVersion = string.Empty;
            this.IsStartPageShow = true;
            this.IsTyouhyouTreeUse = true;
            this.IsTooltipShow = true;
            this.SelectDirectory = string.Empty;
            this.PdfViewer = string.Empty;
            // {0} is replaced by the manual's path and {1} by the page number. For example, page 5
            // of "manual.pdf" gives /A "page=5" "manual.pdf".
            this.PdfViewerArguments = "/A \"page={1}\" \"{0}\"";
            this.MyNumberCloudAddress = string.Empty;
            this.SozokSetting = new ConfigSettingSozok();
        }

        /// <summary>設定を書いた版 ("29" など)</summary>
        public string Ban { get; set; }

        /// <summary>一覧を更新したプログラムの版</summary>
        public string ListVersion { get; set; }

        /// <summary>起動したときにスタートページを出す</summary>
        public bool IsStartPageShow { get; set; }

        /// <summary>帳票のツリーを使う</summary>
        public bool IsTyouhyouTreeUse { get; set; }

        /// <summary>ツールチップを出す</summary>
        public bool IsTooltipShow { get; set; }

        /// <summary>最後にファイルを開いた・保存したフォルダ</summary>
        public string SelectDirectory { get; set; }

        /// <summary>マニュアル (PDF) を開くプログラム (空ならシステムの既定)</summary>
        public string PdfViewer { get; set; }

        /// <summary>PdfViewer に渡す引数 ({0} はマニュアルのファイル、{1} はページ)</summary>
        public string PdfViewerArguments { get; set; }

        /// <summary>個人番号のクラウドの窓口のアドレス (例 "https://…/api/")。空ならクラウドを使いません。</summary>
        public string MyNumberCloudAddress { get; set; }

        /// <summary>相続税の設定</summary>
        public ConfigSettingSozok SozokSetting { get; set; }

        /// <summary>
        /// 前の版の設定を、この版で使えるように直します (一覧はこの版のもので更新し直す)。
        /// </summary>
        public void OldConfigFix()
        {
            // Clearing ListVersion means no program version is recorded as having updated the
            // lists, so the lists are seen as due to be updated by this version.
            this.ListVersion = string.Empty;
            if (this.SozokSetting == null)
            {
                this.SozokSetting = new ConfigSettingSozok();
            }
            // A remembered folder that no longer exists is reset to empty. A null or empty value
            // is left as it is.
            if (this.SelectDirectory != null && this.SelectDirectory.Length > 0 && !Directory.Exists(this.SelectDirectory))
            {
                this.SelectDirectory = string.Empty;
            }
        }
    }

    /// <summary>
    /// 利用者の設定の管理 (プログラムに1つ)。
    /// </summary>
    public class ConfigManager
    {
        #region 静的

        private const string FILE_NAME = "Setting.xml";

        /// <summary>
        /// Cached instance shared by all GetInstance calls until ConfigFolder is set.
        /// </summary>
        private static ConfigManager _Instance;
        private static string _ConfigFolder;

        /// <summary>
        /// 設定ファイルのフォルダ。既定は利用者のアプリケーションデータの Hand\Fendevio。
        /// 変えると、次の GetInstance でそのフォルダの設定を読み直します (テストは一時フォルダを指します)。
        /// </summary>
        public static string ConfigFolder
        {
            get
            {
                if (string.IsNullOrEmpty(_ConfigFolder))
                {
                    // An empty or null override falls back to the per-user ApplicationData folder
                    // plus "Hand\Fendevio".
                    return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Hand"), "Fendevio");
                }
                return _ConfigFolder;
            }
            set
            {
                _ConfigFolder = value;
                // Dropping the instance makes the next GetInstance build a new manager, whose
                // constructor loads Setting.xml from the new folder.
                _Instance = null;
            }
        }

        /// <summary>
        /// 設定の管理 (最初に呼ばれたときに設定ファイルを読みます)
        /// </summary>
        public static ConfigManager GetInstance()
        {
            if (_Instance == null)
            {
                _Instance = new ConfigManager();
            }
            return _Instance;
        }

        #endregion

        private ConfigSetting _Setting;
        private string _Ban = string.Empty;

        private ConfigManager()
        {
            // Load returns null for both a missing file and one that fails to parse, and either
            // case starts from a fresh default ConfigSetting.
            this._Setting = Load(this.FilePath) ?? new ConfigSetting();
        }

        #region プロパティ

        /// <summary>
        /// 設定
        /// </summary>
        public ConfigSetting Setting
        {
            get { return this._Setting; }
        }

        /// <summary>
        /// 設定ファイル
        /// </summary>
        public string FilePath
        {
            get { return Path.Combine(ConfigFolder, FILE_NAME); }
        }

        /// <summary>
        /// 製品の種類
        /// </summary>
        public ProductType ProductType { get; set; }

        /// <summary>
        /// 製品の版。設定するとその版の設定として (Setting.Ban) 保存します。
        /// </summary>
        public string Ban
        {
            get { return this._Ban; }
            set
            {
                this._Ban = value ?? string.Empty;
                // Saving only when the value differs means assigning the same version again does
                // not rewrite the file. A null value is stored as an empty string.
                if (this._Setting.Ban != this._Ban)
                {
                    this._Setting.Ban = this._Ban;
                    this.Save();
                }
            }
        }

        #endregion

        #region 読み書き

        /// <summary>
        /// 設定を設定ファイルに書きます。
        /// </summary>
        /// <returns>書けたとき true</returns>
        public bool Save()
        {
            try
            {
                // CreateDirectory does nothing if the folder already exists, so the first save
                // also creates the folder.
                Directory.CreateDirectory(ConfigFolder);
                XmlSerializer serializer = new XmlSerializer(typeof(ConfigSetting));
                // Serializing to "Setting.xml.tmp" first means a failure during serialization
                // leaves the existing Setting.xml in place.
                string temp = this.FilePath + ".tmp";
                // The false argument writes UTF-8 without a byte order mark and overwrites any
                // leftover temp file.
                using (StreamWriter writer = new StreamWriter(temp, false, new System.Text.UTF8Encoding(false)))
                {
                    serializer.Serialize(writer, this._Setting);
                }
                if (File.Exists(this.FilePath))
                {
                    // File.Move does not overwrite an existing target, so the old file is deleted
                    // before the temp file is renamed into place.
                    File.Delete(this.FilePath);
                }
                File.Move(temp, this.FilePath);
                return true;
            }
            catch
            {
                // Any I/O, permission or serialization error is reported only as false; the
                // settings in memory stay unchanged.
                return false;
            }
        }

        private static ConfigSetting Load(string path_)
        {
            try
            {
                if (!File.Exists(path_))
                {
                    return null;
                }
                XmlSerializer serializer = new XmlSerializer(typeof(ConfigSetting));
                using (StreamReader reader = new StreamReader(path_))
                {
                    ConfigSetting setting = (ConfigSetting)serializer.Deserialize(reader);
                    // A file without a SozokSetting element deserializes with null here, so an
                    // empty ConfigSettingSozok is supplied.
                    if (setting.SozokSetting == null)
                    {
                        setting.SozokSetting = new ConfigSettingSozok();
                    }
                    return setting;
                }
            }
            catch
            {
                // 壊れた設定ファイルは既定の設定にします
                return null;
            }
        }

        #endregion
    }
}
