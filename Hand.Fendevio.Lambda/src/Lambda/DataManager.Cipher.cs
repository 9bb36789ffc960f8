/*
 * Adds to DataManager a lazily created companion CipherDataManager for the data that is stored
 * encrypted. When none has been assigned, reading CipherD creates one holding an empty
 * CipherDataSet. CipherDataManager itself adds only a password string, which is never null.
 */
using System.Data;

namespace Hand.Fendevio.Lambda
{
    public partial class DataManager
    {
        #region 暗号化データ

        /// <summary>
        /// Null until CipherD is first read or is assigned from outside.
        /// </summary>
        private CipherDataManager _CipherD;

        /// <summary>
        /// 暗号化して保存するデータ (個人番号の表 NUMBER1 と X_Cloud などの項目) の DataManager。
        /// 読み込まれていなければ空のデータを持ちます。
        /// </summary>
        public CipherDataManager CipherD
        {
            get
            {
                // Assigning null through the setter is allowed; the next read then creates a fresh
                // empty CipherDataSet again.
                if (this._CipherD == null)
                {
                    this._CipherD = new CipherDataManager();
                    this._CipherD.DataSet = new CipherDataSet();
                }
                return this._CipherD;
            }
            set { this._CipherD = value; }
        }

        #endregion
    }

    /// <summary>
    /// 暗号化データの DataManager。復号に使ったパスワードを持ちます (未入力は空文字)。
    /// </summary>
    public class CipherDataManager : DataManager
    {
        private string _Password = string.Empty;

        /// <summary>
        /// 入力されたパスワード。未入力なら空文字。
        /// </summary>
        public string GetPassword()
        {
            return this._Password;
        }

        /// <summary>
        /// パスワードを設定します。
        /// </summary>
        public void SetPassword(string password_)
        {
            // null is stored as an empty string, so GetPassword never returns null.
            this._Password = password_ ?? string.Empty;
        }
    }
}
