using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Net;
using System.Xml;
using Hand.Fendevio.Lambda;

namespace MyNumberAPI
{
    /// <summary>
    /// 個人番号のクラウドの窓口 (HTTP(S))。窓口のアドレスは設定 (ConfigSetting.MyNumberCloudAddress) です。
    /// 送るのも受け取るのも、表 mynumber を持つ DataSet "mynumberT" の XML (UTF-8) で、会員の ID はヘッダー X-Customer-Id に入れます。
    /// <list type="bullet">
    /// <item>登録・更新: POST {アドレス}mynumber/create。送る列は LinkData の mynumber の全て
    /// (name, name_kn, address, birth, mynumber_id, mynumber_id_cloud, customer_id, mynumber, deletedate)。
    /// 返る列は mynumber_id (この PC の ID) と mynumber_id_cloud (クラウドが振った ID)。</item>
    /// <item>取得: POST {アドレス}mynumber/fetch。送る列は mynumber_id_cloud。
    /// 返る列は mynumber_id_cloud, mynumber, deletedate, name (クラウドにある分だけ)。</item>
    /// </list>
    /// アドレスの設定がない・つながらない・2xx 以外の応答・読めない応答は MyNumberAPIException です。
    /// </summary>
    public class MyNumberClient
    {
        #region 定数

        /// <summary>登録・更新の窓口</summary>
        public const string PATH_CREATE = "mynumber/create";

        /// <summary>取得の窓口</summary>
        public const string PATH_FETCH = "mynumber/fetch";

        /// <summary>会員の ID を入れるヘッダー</summary>
        public const string HEADER_CUSTOMER_ID = "X-Customer-Id";

        /// <summary>応答を待つ時間 (ミリ秒)</summary>
        private const int TIMEOUT = 30000;

        /// <summary>受け渡す DataSet と表の名前</summary>
        private const string DATASET_NAME = "mynumberT";
        private const string TABLE_NAME = "mynumber";

        /// <summary>応答で読む列</summary>
        private static readonly string[] _ResponseColumns = new string[] { "mynumber_id", "mynumber_id_cloud", "mynumber", "deletedate", "name" };

        #endregion

        #region フィールド

        private readonly Uri _BaseAddress;

        #endregion

        #region 作成

        /// <summary>
        /// 窓口のアドレス baseAddress_ (http・https の絶対アドレス) のクラウドにつなぎます。
        /// 空・アドレスでないときは、設定のない窓口 (IsConfigured が false) です。
        /// </summary>
        public MyNumberClient(string baseAddress_)
        {
            string address = (baseAddress_ ?? string.Empty).Trim();
            if (address.Length == 0)
            {
                return;
            }
            if (!address.EndsWith("/", StringComparison.Ordinal))
            {
                address += "/";
            }
            Uri uri;
            if (Uri.TryCreate(address, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                this._BaseAddress = uri;
            }
        }

        /// <summary>
        /// 利用者の設定 (ConfigManager の MyNumberCloudAddress) の窓口
        /// </summary>
        public static MyNumberClient FromSetting()
        {
            return new MyNumberClient(ConfigManager.GetInstance().Setting.MyNumberCloudAddress);
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 窓口のアドレスがあるか
        /// </summary>
        public bool IsConfigured
        {
            get { return this._BaseAddress != null; }
        }

        #endregion

        #region DataManager との受渡し

        /// <summary>
        /// 受渡しの向き mode_ で Upload か Download をします。
        /// </summary>
        public void Exchange(DataManager D, modeType mode_)
        {
            if (mode_ == modeType.Upload)
            {
                this.Upload(D);
            }
            else
            {
                this.Download(D);
            }
        }

        /// <summary>
        /// D.LinkD.mynumberT の表 mynumber (SozokMyNumberCls.MakeXmlData の登録のデータ) をクラウドに登録し、
        /// クラウドが振った ID を D.myHash に入れます (キーはこの PC の ID、値の [0] がクラウドの ID。SetReturnCloudId が使います)。
        /// 送る行がなければ何もしません。
        /// </summary>
        public void Upload(DataManager D)
        {
            DataTable request = RequestTable(D);
            if (request == null)
            {
                return;
            }
            foreach (KeyValuePair<string, string[]> pair in this.Create(request, D.LinkD.CustomerID))
            {
                D.myHash[pair.Key] = pair.Value;
            }
        }

        /// <summary>
        /// D.LinkD.mynumberT の表 mynumber (取りに行くクラウドの ID) の個人番号をクラウドから取り、
        /// D.myHash に入れます (キーはクラウドの ID、値は {個人番号, 廃棄予定日, 氏名})。
        /// D.ListNotExistMynumber からは、クラウドが返した ID を除きます (残るのはクラウドになかった人)。
        /// 送る行がなければ何もしません。
        /// </summary>
        public void Download(DataManager D)
        {
            DataTable request = RequestTable(D);
            if (request == null)
            {
                return;
            }
            foreach (KeyValuePair<string, string[]> pair in this.Fetch(request, D.LinkD.CustomerID))
            {
                D.myHash[pair.Key] = pair.Value;
            }
            D.ListNotExistMynumber.RemoveAll(delegate (string[] item_)
            {
                string[] value;
                return item_.Length > 2 && D.myHash.TryGetValue(item_[2], out value) && value[0].Length > 0;
            });
        }

        private static DataTable RequestTable(DataManager D)
        {
            if (D.LinkD.mynumberT == null || D.LinkD.mynumberT.mynumber.Rows.Count == 0)
            {
                return null;
            }
            return D.LinkD.mynumberT.mynumber;
        }

        #endregion

        #region クラウドとの受渡し

        /// <summary>
        /// 表 mynumber_ の人をクラウドに登録・更新します。
        /// </summary>
        /// <param name="mynumber_">登録する人 (LinkData の mynumber の列)</param>
        /// <param name="customerId_">会員の ID</param>
        /// <returns>この PC の ID → {クラウドの ID}</returns>
        public Dictionary<string, string[]> Create(DataTable mynumber_, string customerId_)
        {
            Dictionary<string, string[]> result = new Dictionary<string, string[]>();
            foreach (DataRow row in this.Post(PATH_CREATE, mynumber_, customerId_))
            {
                string localId = Text(row, "mynumber_id");
                string cloudId = Text(row, "mynumber_id_cloud");
                if (localId.Length > 0 && cloudId.Length > 0)
                {
                    result[localId] = new string[] { cloudId };
                }
            }
            return result;
        }

        /// <summary>
        /// 表 mynumber_ のクラウドの ID の個人番号をクラウドから取ります。
        /// </summary>
        /// <param name="mynumber_">取りに行く人 (列 mynumber_id_cloud)</param>
        /// <param name="customerId_">会員の ID</param>
        /// <returns>クラウドの ID → {個人番号, 廃棄予定日 (yyyy/MM/dd、なければ空), 氏名}</returns>
        public Dictionary<string, string[]> Fetch(DataTable mynumber_, string customerId_)
        {
            Dictionary<string, string[]> result = new Dictionary<string, string[]>();
            foreach (DataRow row in this.Post(PATH_FETCH, mynumber_, customerId_))
            {
                string cloudId = Text(row, "mynumber_id_cloud");
                if (cloudId.Length > 0)
                {
                    result[cloudId] = new string[] { Text(row, "mynumber"), DateText(Text(row, "deletedate")), Text(row, "name") };
                }
            }
            return result;
        }

        /// <summary>
        /// 窓口 path_ に表 mynumber_ を送り、返った表 mynumber の行を返します。
        /// </summary>
        private DataRow[] Post(string path_, DataTable mynumber_, string customerId_)
        {
            if (!this.IsConfigured)
            {
                throw new MyNumberAPIException("個人番号のクラウドの窓口のアドレスが設定されていません。");
            }

            byte[] body = ToXml(mynumber_);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(this._BaseAddress, path_));
            request.Method = "POST";
            request.ContentType = "application/xml; charset=utf-8";
            request.Accept = "application/xml";
            request.Timeout = TIMEOUT;
            request.ReadWriteTimeout = TIMEOUT;
            request.Headers[HEADER_CUSTOMER_ID] = customerId_ ?? string.Empty;
            request.ContentLength = body.Length;

            try
            {
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (Stream stream = response.GetResponseStream())
                {
                    return FromXml(stream);
                }
            }
            catch (WebException ex)
            {
                HttpWebResponse response = ex.Response as HttpWebResponse;
                int status = response == null ? 0 : (int)response.StatusCode;
                if (response != null)
                {
                    response.Close();
                }
                throw new MyNumberAPIException(status == 0 ? "個人番号のクラウドにつながりません。" + ex.Message : "個人番号のクラウドが失敗を返しました (" + status + ")。", status, ex);
            }
            catch (XmlException ex)
            {
                throw new MyNumberAPIException("個人番号のクラウドの応答が読めません。" + ex.Message, 200, ex);
            }
        }

        #endregion

        #region XML

        private static byte[] ToXml(DataTable mynumber_)
        {
            DataSet data = new DataSet(DATASET_NAME);
            DataTable table = mynumber_.Copy();
            table.TableName = TABLE_NAME;
            data.Tables.Add(table);
            using (MemoryStream stream = new MemoryStream())
            {
                data.WriteXml(stream, XmlWriteMode.IgnoreSchema);
                return stream.ToArray();
            }
        }

        private static DataRow[] FromXml(Stream stream_)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            // 列 mynumber は表 mynumber と同じ名前なので、作りを推し量らず、決めた列で読みます (他の列は読み飛ばします)
            DataSet data = new DataSet(DATASET_NAME);
            DataTable table = data.Tables.Add(TABLE_NAME);
            foreach (string name in _ResponseColumns)
            {
                table.Columns.Add(name, typeof(string)).DefaultValue = string.Empty;
            }
            using (XmlReader reader = XmlReader.Create(stream_, settings))
            {
                data.ReadXml(reader, XmlReadMode.IgnoreSchema);
            }
            return table.Select();
        }

        private static string Text(DataRow row_, string column_)
        {
            return row_.Table.Columns.Contains(column_) ? row_[column_].ToString().Trim() : string.Empty;
        }

        /// <summary>
        /// 日付の文字 (XML の日付など) を yyyy/MM/dd にします。日付でなければそのまま返します。
        /// </summary>
        private static string DateText(string value_)
        {
            // 時差つきの日付 (2018-03-31T00:00:00+09:00) も、その時差の日付にします
            DateTimeOffset date;
            if (value_.Length > 0 && DateTimeOffset.TryParse(value_, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out date))
            {
                return date.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);
            }
            return value_;
        }

        #endregion
    }
}
