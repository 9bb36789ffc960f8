using System.Windows.Forms;

namespace Hand.Fendevio.SchemaCheck
{
    /// <summary>
    /// 電子申告のスキーマチェック (メーカーの別の部品) の置き場所。
    /// このプログラムはスキーマチェックを行わないので、メイン画面が持つための型だけです。
    /// </summary>
    public class SchemaClass
    {
    }

    /// <summary>
    /// 電子申告のスキーマの一括チェックの置き場所 (チェックは行いません)。
    /// </summary>
    public class SchemaIkkatsuCheck
    {
    }

    /// <summary>
    /// スキーマチェックの結果の一覧を出す欄。メイン画面の横のペイン (UtilityDockMan.SCHEMACHECK_KEY) に置きます。
    /// チェックを行わないので、一覧はいつも空です。
    /// </summary>
    public class UCSchemaError : UserControl
    {
        public UCSchemaError()
        {
            this.Name = "UCSchemaError";
        }
    }
}
