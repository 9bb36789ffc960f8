/*
 * Defines one editable cell of a detail row and its text form, which round-trips through resource
 * files. Cell holds the field number, position, edit kind and optional editor name, caption,
 * choice list and alignment. Its setters turn null strings and arrays into empty ones, so ToText
 * can test lengths with no null checks. The TypeConverter attribute routes designer and resource
 * conversions through CellConverter.Parse and ToText, and Cell.ToString uses the same text.
 * CellTextFormat holds the splitting, bounds and escape rules that both directions share,
 * including the rule that lets the caption contain semicolons.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace Hand.Fendevio.Lambda.Controls
{
    /// <summary>
    /// 入力セルの編集の種類
    /// </summary>
    public enum CellType
    {
        /// <summary>文字・数値 (laTextBox)</summary>
        Text,
        /// <summary>選択 (laComboBox)</summary>
        Combo,
        /// <summary>チェック (laCheckBox。値は 1/0)</summary>
        Check,
    }

    /// <summary>
    /// 明細の1行の中の入力セルの定義。項目番号 (FieldNo "S010F2_D_1_C201" など) の列を、
    /// 行の中の位置 (Bounds) に、編集の種類 (Type) で表示・入力します。
    /// 文字との変換は CellConverter (リソースの値) を参照してください。
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(CellConverter))]
    public class Cell
    {
        #region フィールド

        private string _FieldNo = string.Empty;
        /// <summary>
        /// An 80x20 box at the row origin, kept until Bounds is set.
        /// </summary>
        private Rectangle _Bounds = new Rectangle(0, 0, 80, 20);
        private CellType _Type = CellType.Text;
        private string _EditorName = string.Empty;
        private string _Text = string.Empty;
        private string[] _Items = new string[0];
        /// <summary>
        /// Nullable, so "not specified", which ToText omits, is distinct from an explicit Left.
        /// </summary>
        private HorizontalAlignment? _Alignment;

        #endregion

        #region コンストラクタ

        public Cell()
        {
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="fieldNo_">項目番号</param>
        /// <param name="bounds_">行の中の位置と大きさ</param>
        /// <param name="type_">編集の種類</param>
        public Cell(string fieldNo_, Rectangle bounds_, CellType type_)
        {
            // Goes through the property so that a null field number is stored as empty. Bounds and
            // Type are value types and are assigned directly.
            this.FieldNo = fieldNo_;
            this._Bounds = bounds_;
            this._Type = type_;
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 項目番号 ("&lt;帳票ID&gt;_D_&lt;n&gt;_&lt;列&gt;")
        /// </summary>
        public string FieldNo
        {
            get { return this._FieldNo; }
            set { this._FieldNo = value ?? string.Empty; }
        }

        /// <summary>
        /// 編集する列名 (項目番号の最後の部分、"C201" など)
        /// </summary>
        public string Column
        {
            // Derived from _FieldNo on every read. For example, "S010F2_D_1_C201" gives "C201",
            // and a number without "_D_" falls back to the text after its last underscore.
            get { return FieldBinding.ColumnOf(this._FieldNo); }
        }

        /// <summary>
        /// 行の中の位置と大きさ
        /// </summary>
        public Rectangle Bounds
        {
            get { return this._Bounds; }
            set { this._Bounds = value; }
        }

        /// <summary>
        /// 編集の種類
        /// </summary>
        public CellType Type
        {
            get { return this._Type; }
            set { this._Type = value; }
        }

        /// <summary>
        /// 編集に使う画面上のコントロールの名前 (空なら一覧が用意する)
        /// </summary>
        public string EditorName
        {
            get { return this._EditorName; }
            set { this._EditorName = value ?? string.Empty; }
        }

        /// <summary>
        /// チェックの横に表示する文字
        /// </summary>
        public string Text
        {
            get { return this._Text; }
            set { this._Text = value ?? string.Empty; }
        }

        /// <summary>
        /// 選択肢。"値=表示" または "表示" (値と表示が同じ)。
        /// </summary>
        public string[] Items
        {
            get { return this._Items; }
            set { this._Items = value ?? new string[0]; }
        }

        /// <summary>
        /// 文字の寄せ。null なら数値は右、文字は左。
        /// </summary>
        public HorizontalAlignment? Alignment
        {
            get { return this._Alignment; }
            set { this._Alignment = value; }
        }

        #endregion

        #region 選択肢

        /// <summary>
        /// 選択肢 i の値
        /// </summary>
        public string ItemValue(int index_)
        {
            // Each choice is split at its first '=' only, so "1=A=B" has the value "1" and the
            // display "A=B". With no '=', value and display are the same string. An index outside
            // Items throws.
            string item = this._Items[index_];
            int eq = item.IndexOf('=');
            return eq < 0 ? item : item.Substring(0, eq);
        }

        /// <summary>
        /// 選択肢 i の表示
        /// </summary>
        public string ItemText(int index_)
        {
            string item = this._Items[index_];
            int eq = item.IndexOf('=');
            // Takes everything after the first '=', so "1=" gives an empty display text.
            return eq < 0 ? item : item.Substring(eq + 1);
        }

        /// <summary>
        /// 値の選択肢の位置 (なければ -1)
        /// </summary>
        public int IndexOfValue(string value_)
        {
            for (int i = 0; i < this._Items.Length; i++)
            {
                // Compares value parts with ordinal string equality and returns the first match,
                // so a repeated value always resolves to its earliest position.
                if (this.ItemValue(i) == value_)
                {
                    return i;
                }
            }
            return -1;
        }

        #endregion

        public override string ToString()
        {
            // Gives the same text that Parse accepts, so the designer and debugger show the
            // resource form.
            return CellConverter.ToText(this);
        }
    }

    /// <summary>
    /// Cell と文字の変換 (リソースファイルにはこの文字で書きます)。
    /// 書式: "項目番号;X,Y,幅,高さ[;種類][;editor=名前][;align=Left|Center|Right][;items=a|b|c][;text=文字]"
    /// 種類は Text (既定)・Combo・Check。items の各要素は "値=表示" か "表示"。
    /// text= は最後に置き、残り全部 (";" を含んでよい) が文字です。"\n" は改行になります。
    /// 例: "S010F2_D_1_C251;300,40,80,20;Combo;editor=laComboBox1;items=通知|別段|貯蓄|その他"
    /// </summary>
    public class CellConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Input that is not a string goes to the base converter, which rejects it.
            string text = value as string;
            if (text == null)
            {
                return base.ConvertFrom(context, culture, value);
            }
            return Parse(text);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            Cell cell = value as Cell;
            // Only Cell to string is handled here. Any other destination type goes to the base
            // implementation.
            if (destinationType == typeof(string) && cell != null)
            {
                return ToText(cell);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// 文字から Cell を作ります。
        /// </summary>
        public static Cell Parse(string text_)
        {
            // parts[0] is the field number and parts[1] the bounds. Every later part is either a
            // bare type name or a key=value option.
            List<string> parts = CellTextFormat.Split(text_);
            if (parts.Count < 2)
            {
                throw new FormatException("Cell: \"項目番号;X,Y,幅,高さ\" の形ではありません: " + text_);
            }
            Cell cell = new Cell();
            cell.FieldNo = parts[0].Trim();
            // Throws FormatException unless the part holds exactly four integers.
            cell.Bounds = CellTextFormat.ParseBounds(parts[1]);
            for (int i = 2; i < parts.Count; i++)
            {
                string key;
                string val;
                // A part without '=' is taken as the edit kind and parsed case-insensitively, so
                // "combo" works. An unknown name throws from Enum.Parse, and a later bare part
                // overrides an earlier one.
                if (!CellTextFormat.TrySplitOption(parts[i], out key, out val))
                {
                    cell.Type = (CellType)Enum.Parse(typeof(CellType), parts[i].Trim(), true);
                    continue;
                }
                // TrySplitOption has already trimmed and lower-cased the key, so "Editor=" matches
                // too. An unknown key stops the whole parse with a FormatException.
                switch (key)
                {
                    case "editor":
                        cell.EditorName = val.Trim();
                        break;
                    case "align":
                        cell.Alignment = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), val.Trim(), true);
                        break;
                    case "items":
                        // An empty items= gives no choices rather than one empty choice. Items are
                        // not trimmed, so spaces around '|' stay part of the values.
                        cell.Items = val.Length == 0 ? new string[0] : val.Split('|');
                        break;
                    case "text":
                        // Only the caption is unescaped. Other option values are taken as written
                        // and end at the next ';'.
                        cell.Text = CellTextFormat.Unescape(val);
                        break;
                    default:
                        throw new FormatException("Cell: 知らない指定 " + key);
                }
            }
            return cell;
        }

        /// <summary>
        /// Cell を文字にします。
        /// </summary>
        public static string ToText(Cell cell_)
        {
            StringBuilder sb = new StringBuilder();
            // Type is written only when it is not Text, and each option only when set, so a
            // default cell becomes just "field;x,y,w,h". The caption is appended last because
            // Split treats everything after text= as one part.
            sb.Append(cell_.FieldNo).Append(';').Append(CellTextFormat.BoundsText(cell_.Bounds));
            if (cell_.Type != CellType.Text)
            {
                sb.Append(';').Append(cell_.Type.ToString());
            }
            if (cell_.EditorName.Length > 0)
            {
                sb.Append(";editor=").Append(cell_.EditorName);
            }
            if (cell_.Alignment.HasValue)
            {
                sb.Append(";align=").Append(cell_.Alignment.Value.ToString());
            }
            if (cell_.Items.Length > 0)
            {
                // Joined with the same '|' that Parse splits on.
                sb.Append(";items=").Append(string.Join("|", cell_.Items));
            }
            if (cell_.Text.Length > 0)
            {
                // Escaped so the caption stays on one line: a line break becomes the two
                // characters \n and a backslash becomes \\. Unescape reverses this in Parse.
                sb.Append(";text=").Append(CellTextFormat.Escape(cell_.Text));
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// Cell・FixedCell の文字の書式の共通部分
    /// </summary>
    internal static class CellTextFormat
    {
        /// <summary>
        /// ";" で分けます。"text=" から後ろは分けずに1つにします。
        /// </summary>
        public static List<string> Split(string text_)
        {
            List<string> parts = new List<string>();
            int start = 0;
            // The loop runs while start is at most the length, so after a trailing ';' one more
            // pass sees the empty rest. Each pass checks for text= before looking for the next
            // ';'.
            while (start <= text_.Length)
            {
                string rest = text_.Substring(start);
                // Leading spaces are ignored here, so " text=a;b" becomes the single part
                // "text=a;b", and nothing after it is split.
                if (rest.TrimStart().StartsWith("text=", StringComparison.Ordinal))
                {
                    parts.Add(rest.TrimStart());
                    break;
                }
                int semi = text_.IndexOf(';', start);
                if (semi < 0)
                {
                    // A blank final segment is dropped, so "F;1,2,3,4;" gives two parts. Blank
                    // segments between two semicolons are kept.
                    if (rest.Trim().Length > 0)
                    {
                        parts.Add(rest);
                    }
                    break;
                }
                // Segments are not trimmed here. Parse trims the fields it reads where needed.
                parts.Add(text_.Substring(start, semi - start));
                start = semi + 1;
            }
            return parts;
        }

        /// <summary>
        /// "key=value" を分けます。"=" がなければ false。
        /// </summary>
        public static bool TrySplitOption(string part_, out string key_, out string value_)
        {
            int eq = part_.IndexOf('=');
            if (eq < 0)
            {
                key_ = null;
                value_ = null;
                return false;
            }
            // The key is trimmed and lower-cased, while the value keeps its spaces. For example, "
            // Align = Right" gives "align" and " Right".
            key_ = part_.Substring(0, eq).Trim().ToLowerInvariant();
            value_ = part_.Substring(eq + 1);
            return true;
        }

        /// <summary>
        /// "X,Y,幅,高さ" を読みます。
        /// </summary>
        public static Rectangle ParseBounds(string text_)
        {
            // Exactly four comma-separated integers are read in invariant culture. int.Parse
            // throws FormatException on anything else, and leading minus signs are accepted.
            string[] n = text_.Split(',');
            if (n.Length != 4)
            {
                throw new FormatException("位置は \"X,Y,幅,高さ\" で書きます: " + text_);
            }
            return new Rectangle(
                int.Parse(n[0].Trim(), CultureInfo.InvariantCulture), int.Parse(n[1].Trim(), CultureInfo.InvariantCulture),
                int.Parse(n[2].Trim(), CultureInfo.InvariantCulture), int.Parse(n[3].Trim(), CultureInfo.InvariantCulture));
        }

        public static string BoundsText(Rectangle r_)
        {
            // Invariant culture keeps the output in exactly the form that ParseBounds reads.
            return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", r_.X, r_.Y, r_.Width, r_.Height);
        }

        public static string Escape(string text_)
        {
            // Backslashes are doubled first, so the \n added next stays distinct from a literal
            // backslash followed by n. CRLF is replaced before LF so it becomes a single \n and
            // reads back as LF alone; a lone CR is kept as is.
            return text_.Replace("\\", "\\\\").Replace("\r\n", "\\n").Replace("\n", "\\n");
        }

        public static string Unescape(string text_)
        {
            StringBuilder sb = new StringBuilder(text_.Length);
            for (int i = 0; i < text_.Length; i++)
            {
                // Only \n and \\ are escapes. Any other backslash, including one at the very end,
                // is copied unchanged. For example, a\\nb reads back as a, backslash, n, b,
                // because the pair is consumed before the n is seen.
                if (text_[i] == '\\' && i + 1 < text_.Length)
                {
                    char next = text_[i + 1];
                    if (next == 'n')
                    {
                        sb.Append('\n');
                        i++;
                        continue;
                    }
                    if (next == '\\')
                    {
                        sb.Append('\\');
                        i++;
                        continue;
                    }
                }
                sb.Append(text_[i]);
            }
            return sb.ToString();
        }
    }
}
