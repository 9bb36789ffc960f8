using System;
using System.Data;
using System.IO;

namespace Hand.Fendevio.Lambda
{
    /// <summary>
    /// 申告書データのファイルへの保存と読込み。ファイルは DataSet の XML (スキーマなし) です。
    /// </summary>
    public class LambdaStorage
    {
        /// <summary>
        /// ファイルの選択の画面の種類の指定
        /// </summary>
        public const string FILTER = "申告書データ (*.xml)|*.xml|すべてのファイル (*.*)|*.*";

        /// <summary>
        /// ファイルの拡張子
        /// </summary>
        public const string EXTENSION = "xml";

        public LambdaStorage()
        {
            this.FilePath = string.Empty;
        }

        /// <summary>
        /// 今のデータのファイル (新規作成でまだ保存していないときは空)
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// データ data_ をファイル path_ に書きます。一時ファイルに書いてから置き換えるので、
        /// 書込みに失敗しても元のファイルは残ります。失敗すると例外を投げます。
        /// </summary>
        public void Save(DataSet data_, string path_)
        {
            string full = Path.GetFullPath(path_);
            string temp = full + ".tmp";
            data_.WriteXml(temp, XmlWriteMode.IgnoreSchema);
            if (File.Exists(full))
            {
                File.Delete(full);
            }
            File.Move(temp, full);
        }

        /// <summary>
        /// ファイル path_ を、empty_ と同じ作りの空のデータに読み込んで返します (empty_ は変えません)。
        /// 作りにない表・列は読み飛ばします。失敗すると例外を投げます。
        /// </summary>
        public DataSet Load(DataSet empty_, string path_)
        {
            DataSet data = empty_.Clone();
            data.EnforceConstraints = false;
            data.ReadXml(path_, XmlReadMode.IgnoreSchema);
            data.EnforceConstraints = true;
            data.AcceptChanges();
            return data;
        }

        /// <summary>
        /// 前の版のファイル path_ を、ファイルのままの作り (表・列は要素から、値は文字) で読んで返します (DataManager.OldT にします)。
        /// </summary>
        public DataSet LoadOld(string path_)
        {
            DataSet data = new DataSet("OldT");
            data.ReadXml(path_, XmlReadMode.InferSchema);
            return data;
        }
    }
}
