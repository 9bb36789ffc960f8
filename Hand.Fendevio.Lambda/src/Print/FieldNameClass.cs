/*
 * Splits a report field name into a tag and up to three parts. It tries four forms in a fixed
 * order: an "X_" prefix, then a "_T_" marker, then a "_D_" marker, and finally a plain split at
 * the first underscore. The constructor does all the parsing once, and the properties only expose
 * its results. DataIndex turns part one into a zero-based row index, but only for names recognised
 * as data-row fields.
 */
using System;

namespace Hand.Fendevio.Lambda.Print
{
    /// <summary>
    /// 帳票の項目名。項目名の書き方は次のとおりです。
    /// <list type="bullet">
    /// <item>"タグ_D_n_列": データ行の列。n (要素１) は DataRows の何番目 (1 から) か、列 (Column) は "C311" など
    /// (要素２ は列名の英字 "C"、要素３ は数字 "311")。</item>
    /// <item>"タグ_T_a_b_c": DataManager の項目 (要素１～３ = a, b, c)。</item>
    /// <item>"X_名前": DataManager の表 X の項目 (要素１ = 名前)。</item>
    /// <item>"PRINT_名前" などそれ以外: 値を持たない項目 (要素１ = タグの後ろ)。</item>
    /// </list>
    /// </summary>
    public class FieldNameClass
    {
        #region フィールド

        private readonly string _Name;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// 項目名を分解します。
        /// </summary>
        /// <param name="name_">項目名</param>
        /// <param name="kind_">項目の種類 (レイアウトの属性)</param>
        public FieldNameClass(string name_, DataKind kind_)
        {
            this._Name = name_ ?? string.Empty;
            this._データ種類 = kind_;
            this.タグ名 = string.Empty;
            this.要素１ = string.Empty;
            this.要素２ = string.Empty;
            this.要素３ = string.Empty;
            this.Column = string.Empty;

            // "X_" is checked first, so "X_A_T_B" becomes an X item with part one "A_T_B".
            if (this._Name.StartsWith("X_", StringComparison.Ordinal))
            {
                this.IsItem = true;
                this.タグ名 = "X";
                this.要素１ = this._Name.Substring(2);
                return;
            }

            int t = this._Name.IndexOf("_T_", StringComparison.Ordinal);
            int d = this._Name.IndexOf("_D_", StringComparison.Ordinal);
            // t > 0 needs at least one tag character before "_T_", and when both markers appear
            // the earlier one wins: "S01000_T_1_2_3" gives tag "S01000" and parts "1", "2", "3".
            if (t > 0 && (d < 0 || t < d))
            {
                this.IsItem = true;
                this.タグ名 = this._Name.Substring(0, t);
                string[] parts = this._Name.Substring(t + 3).Split('_');
                this.要素１ = parts.Length > 0 ? parts[0] : string.Empty;
                this.要素２ = parts.Length > 1 ? parts[1] : string.Empty;
                // Part three takes the last piece, so "a_b_c_d" after the marker yields "a", "b",
                // "d".
                this.要素３ = parts.Length > 2 ? parts[parts.Length - 1] : string.Empty;
                return;
            }
            if (d > 0)
            {
                this.タグ名 = this._Name.Substring(0, d);
                string rest = this._Name.Substring(d + 3);
                int u = rest.IndexOf('_');
                this.要素１ = u < 0 ? rest : rest.Substring(0, u);
                int n;
                // A data field needs a column after the row number and a row number that parses as
                // a positive integer. "KSOZK1_D_2_C311" qualifies, while "K_D_0_C311" and "K_D_3"
                // do not.
                this.IsData = u > 0 && int.TryParse(this.要素１, out n) && n > 0;
                if (u > 0)
                {
                    this.Column = rest.Substring(u + 1);
                    int digit = 0;
                    // The column splits at its first digit, so "C311" gives "C" and "311". A
                    // column with no digits leaves part three empty.
                    while (digit < this.Column.Length && !char.IsDigit(this.Column[digit]))
                    {
                        digit++;
                    }
                    this.要素２ = this.Column.Substring(0, digit);
                    this.要素３ = this.Column.Substring(digit);
                }
                return;
            }

            // With no marker, "PRINT_NAME" gives tag "PRINT" and part one "NAME". A name without
            // any underscore becomes the tag alone.
            int p = this._Name.IndexOf('_');
            this.タグ名 = p < 0 ? this._Name : this._Name.Substring(0, p);
            this.要素１ = p < 0 ? string.Empty : this._Name.Substring(p + 1);
        }

        #endregion

        #region プロパティ

        /// <summary>項目名の先頭 ("S01000"、"KSOZK1"、"X"、"PRINT" など)</summary>
        public string タグ名 { get; private set; }

        /// <summary>データ行の項目では DataRows の番号 (1 から)、項目では a</summary>
        public string 要素１ { get; private set; }

        /// <summary>データ行の項目では列名の英字、項目では b</summary>
        public string 要素２ { get; private set; }

        /// <summary>データ行の項目では列名の数字、項目では最後の部分</summary>
        public string 要素３ { get; private set; }

        /// <summary>データ行の列名 ("C311" など)。データ行の項目でなければ空</summary>
        public string Column { get; private set; }

        /// <summary>項目の種類</summary>
        public DataKind _データ種類 { get; private set; }

        /// <summary>DataRows の行の列の値を持つ項目か</summary>
        public bool IsData { get; private set; }

        /// <summary>DataManager の項目 (タグ_T_…、X_…) か</summary>
        public bool IsItem { get; private set; }

        /// <summary>DataRows の何番目か (0 から)。データ行の項目でなければ -1</summary>
        public int DataIndex
        {
            // int.Parse cannot fail here because IsData already required a positive integer; part
            // one "2" gives index 1.
            get { return this.IsData ? int.Parse(this.要素１) - 1 : -1; }
        }

        #endregion

        /// <summary>
        /// 項目名
        /// </summary>
        public override string ToString()
        {
            return this._Name;
        }
    }
}
