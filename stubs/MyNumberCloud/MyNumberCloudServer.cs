/*
 * Answers loopback HTTP on one background thread, one request at a time. Answer returns 404 for an
 * unknown path and 405 for a method other than POST. Otherwise it reads the posted XML into a
 * table of string columns and runs Create or Fetch under a lock on the shared store, writing the
 * store to the data file after every create. Any exception in Answer gives 400. The loop ends when
 * GetContext throws, as it does once Dispose closes the listener.
 */
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Threading;

namespace MyNumberCloud
{
    /// <summary>
    /// 個人番号のクラウド (会員サイトの向こうのサーバー、手に入らない) の代わり (stand-in)。
    /// ループバック (127.0.0.1) の HTTP で、プログラムのクラウドの窓口 (MyNumberAPI.MyNumberClient) が使う2つを受けます。
    /// <list type="bullet">
    /// <item>POST mynumber/create: 送られた表 mynumber の人を会員 (ヘッダー X-Customer-Id) ごとに保管します。
    /// mynumber_id_cloud が保管済みの ID ならその人を (空でない列だけ) 書き替え、そうでなければ新しいクラウドの ID を振ります。
    /// 返すのは mynumber_id と mynumber_id_cloud。</item>
    /// <item>POST mynumber/fetch: 送られた mynumber_id_cloud のうち保管している人の mynumber_id_cloud, mynumber, deletedate, name を返します。</item>
    /// </list>
    /// データのファイルを指定すれば、保管する度にそこへ書き、始めるときにそこから読みます。
    /// </summary>
    public class MyNumberCloudServer : IDisposable
    {
        private static readonly string[] _Columns = new string[] { "customer_id", "mynumber_id_cloud", "mynumber_id", "name", "name_kn", "address", "birth", "mynumber", "deletedate" };

        private readonly HttpListener _Listener = new HttpListener();
        private readonly DataTable _Store = MakeTable("mynumber", _Columns);
        private readonly string _DataFile;

        /// <param name="port_">ループバックのポート</param>
        /// <param name="dataFile_">保管のファイル (null ならメモリーだけ)</param>
        public MyNumberCloudServer(int port_, string dataFile_)
        {
            this._DataFile = dataFile_;
            if (dataFile_ != null && File.Exists(dataFile_))
            {
                this._Store.DataSet.ReadXml(dataFile_, XmlReadMode.IgnoreSchema);
            }
            this.Address = "http://127.0.0.1:" + port_ + "/";
            this._Listener.Prefixes.Add(this.Address);
        }

        /// <summary>
        /// 窓口のアドレス (設定 MyNumberCloudAddress に入れるもの)
        /// </summary>
        public string Address { get; private set; }

        /// <summary>
        /// 受け始めます (別のスレッドで答えます)。
        /// </summary>
        public void Start()
        {
            this._Listener.Start();
            Thread thread = new Thread(this.Listen);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Dispose()
        {
            this._Listener.Close();
        }

        private void Listen()
        {
            while (this._Listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = this._Listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    this.Answer(context);
                }
                catch (Exception)
                {
                    context.Response.StatusCode = 400;
                }
                context.Response.Close();
            }
        }

        private void Answer(HttpListenerContext context_)
        {
            string path = context_.Request.Url.AbsolutePath.TrimEnd('/');
            bool isCreate = path.EndsWith("/mynumber/create", StringComparison.Ordinal);
            if (!isCreate && !path.EndsWith("/mynumber/fetch", StringComparison.Ordinal))
            {
                context_.Response.StatusCode = 404;
                return;
            }
            if (context_.Request.HttpMethod != "POST")
            {
                context_.Response.StatusCode = 405;
                return;
            }

            DataTable request = MakeTable("mynumber", _Columns);
            request.DataSet.ReadXml(context_.Request.InputStream, XmlReadMode.IgnoreSchema);
            string customer = context_.Request.Headers["X-Customer-Id"] ?? string.Empty;
            DataTable response;
            lock (this._Store)
            {
                response = isCreate ? this.Create(request, customer) : this.Fetch(request, customer);
                if (isCreate && this._DataFile != null)
                {
                    this._Store.DataSet.WriteXml(this._DataFile, XmlWriteMode.IgnoreSchema);
                }
            }
            context_.Response.ContentType = "application/xml; charset=utf-8";
            response.DataSet.WriteXml(context_.Response.OutputStream, XmlWriteMode.IgnoreSchema);
        }

        private DataTable Create(DataTable request_, string customer_)
        {
            DataTable response = MakeTable("mynumber", "mynumber_id", "mynumber_id_cloud");
            foreach (DataRow row in request_.Rows)
            {
                DataRow stored = this.Find(customer_, row["mynumber_id_cloud"].ToString());
                if (stored == null)
                {
                    stored = this._Store.NewRow();
                    stored["customer_id"] = customer_;
                    stored["mynumber_id_cloud"] = Guid.NewGuid().ToString("D");
                    this._Store.Rows.Add(stored);
                }
                foreach (string column in _Columns)
                {
                    if (column != "customer_id" && column != "mynumber_id_cloud" && row[column].ToString() != string.Empty)
                    {
                        stored[column] = row[column];
                    }
                }
                response.Rows.Add(row["mynumber_id"], stored["mynumber_id_cloud"]);
            }
            return response;
        }

        private DataTable Fetch(DataTable request_, string customer_)
        {
            DataTable response = MakeTable("mynumber", "mynumber_id_cloud", "mynumber", "deletedate", "name");
            foreach (DataRow row in request_.Rows)
            {
                DataRow stored = this.Find(customer_, row["mynumber_id_cloud"].ToString());
                if (stored != null)
                {
                    response.Rows.Add(stored["mynumber_id_cloud"], stored["mynumber"], stored["deletedate"], stored["name"]);
                }
            }
            return response;
        }

        private DataRow Find(string customer_, string cloudId_)
        {
            foreach (DataRow row in this._Store.Rows)
            {
                if (cloudId_ != string.Empty && row["customer_id"].ToString() == customer_ && row["mynumber_id_cloud"].ToString() == cloudId_)
                {
                    return row;
                }
            }
            return null;
        }

        /// <summary>
        /// DataSet "mynumberT" の中の文字の列だけの表 (列 mynumber は表と同じ名前なので作りを決めて読みます)
        /// </summary>
        private static DataTable MakeTable(string name_, params string[] columns_)
        {
            DataSet data = new DataSet("mynumberT");
            DataTable table = data.Tables.Add(name_);
            foreach (string column in columns_)
            {
                table.Columns.Add(column, typeof(string)).DefaultValue = string.Empty;
            }
            return table;
        }
    }
}
