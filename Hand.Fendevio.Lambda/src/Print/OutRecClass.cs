/*
 * Holds the print settings of one layout field on one of its repeated lines. JyokenClass carries
 * the field's condition text and its no-entity flag. PositionClass carries the alignment.
 * OutRecClass combines them with the text, the placement and the font, all taken from the
 * LayoutField in its constructor. The settable members (Text, IsPrint, IsMinus, Value, Range,
 * Font, Stretch) start from the layout, and callers can change them before the item is drawn.
 */
using System.Drawing;

namespace Hand.Fendevio.Lambda.Print
{
    /// <summary>
    /// 項目の印字条件 (レイアウトの属性 j・e)
    /// </summary>
    public class JyokenClass
    {
        /// <summary>印刷クラスが判定に使う文字 ("HANTEI"、"PATTERN1"、"個人番号" など)。なければ空</summary>
        public string 個別判定要素 = string.Empty;

        /// <summary>自分の値を持たない項目 (電話番号の括弧など、他の項目に付く印字)</summary>
        public bool 実体なし;
    }

    /// <summary>
    /// 項目の文字の位置
    /// </summary>
    public class PositionClass
    {
        /// <summary>横の揃え (Near 左、Center 中央、Far 右)</summary>
        public StringAlignment Alignment = StringAlignment.Near;

        /// <summary>縦の揃え</summary>
        public StringAlignment LineAlignment = StringAlignment.Center;
    }

    /// <summary>
    /// 印刷する1項目の情報。レイアウトの項目から作り、データと印刷クラスのコールバックで印字する文字と有無を決めます。
    /// </summary>
    public class OutRecClass
    {
        #region コンストラクタ

        /// <summary>
        /// レイアウトの項目の line_ 行目 (0 から) の印字情報を作ります。
        /// </summary>
        public OutRecClass(LayoutField field_, int line_, float defaultFontSize_)
        {
            // Keeps the source field so drawing code can read layout attributes that are not
            // copied into this object.
            this.Field = field_;
            this.FieldName = new FieldNameClass(field_.Name, field_.Kind);
            // Text always has one element, which is the fixed text or an empty string. Fields
            // without fixed text therefore print nothing until Text is replaced.
            this.Text = new string[] { field_.FixedText ?? string.Empty };
            this.IsPrint = true;
            this.Jyoken = new JyokenClass { 個別判定要素 = field_.Jyoken ?? string.Empty, 実体なし = field_.NoEntity };
            this.Code = field_.Code;
            this.LineNo = line_;
            // LineCount is the field's Repeat value, not the number of data rows.
            this.LineCount = field_.Repeat;
            this.Range = new RectangleF(field_.Range.X + field_.Pitch.Width * line_, field_.Range.Y + field_.Pitch.Height * line_, field_.Range.Width, field_.Range.Height);
            // A FontSize of zero or less falls back to defaultFontSize_, so a field without a size
            // still gets a usable font. Sizes are in points.
            this.Font = new Font(field_.FontName, field_.FontSize > 0 ? field_.FontSize : defaultFontSize_, field_.Bold ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Point);
            this.Position = new PositionClass { Alignment = field_.Alignment };
            this.Stretch = 1f;
        }

        #endregion

        #region 印字する内容

        /// <summary>項目名</summary>
        public FieldNameClass FieldName { get; private set; }

        /// <summary>印字する文字 ([0] を印字)</summary>
        public string[] Text { get; set; }

        /// <summary>印字するか</summary>
        public bool IsPrint { get; set; }

        /// <summary>値が負の数か</summary>
        public bool IsMinus { get; set; }

        /// <summary>印字条件</summary>
        public JyokenClass Jyoken { get; private set; }

        /// <summary>描き方の区分</summary>
        public DrawCode Code { get; set; }

        #endregion

        #region 位置と文字

        /// <summary>印字する範囲 (mm)。高さ 0 は1行分</summary>
        public RectangleF Range { get; set; }

        /// <summary>範囲の大きさ (mm)</summary>
        public SizeF Size
        {
            get { return this.Range.Size; }
            // Replaces only the size and keeps the current Location, because RectangleF is a value
            // type and cannot be changed in place.
            set { this.Range = new RectangleF(this.Range.Location, value); }
        }

        /// <summary>フォント</summary>
        public Font Font { get; set; }

        /// <summary>文字の揃え</summary>
        public PositionClass Position { get; private set; }

        /// <summary>文字の横の倍率 (1 が等倍)</summary>
        public float Stretch { get; set; }

        #endregion

        #region 描画クラスが使う情報

        /// <summary>レイアウトの項目</summary>
        public LayoutField Field { get; private set; }

        /// <summary>ページの中で何行目か (0 から)</summary>
        public int LineNo { get; private set; }

        /// <summary>この項目が1ページに何行あるか</summary>
        public int LineCount { get; private set; }

        /// <summary>値 (数値の列・項目では数値)。値を持たない項目では null</summary>
        public object Value { get; set; }

        /// <summary>データ行の項目で、行がない (レコード番号が DataRows の外)</summary>
        public bool IsNoData { get; set; }

        /// <summary>値が数値の 0 か</summary>
        public bool IsZero
        {
            get
            {
                // Strings, bools and DBNull are excluded before conversion. Without this, the text
                // "0" and false would both convert to 0 and count as a numeric zero.
                if (this.Value == null || this.Value is string || this.Value is bool || this.Value is System.DBNull)
                {
                    return false;
                }
                try
                {
                    // Any numeric type counts, so 0, 0.0 and 0m are all zero. A value that Convert
                    // cannot turn into a decimal throws, and the catch below reports false.
                    return System.Convert.ToDecimal(this.Value) == 0;
                }
                catch
                {
                    return false;
                }
            }
        }

        #endregion
    }
}
