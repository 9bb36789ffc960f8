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
    /// 見出し・明細の行の中の固定の文字 (入力しないセル)。
    /// 文字との変換は FixedCellConverter (リソースの値) を参照してください。
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(FixedCellConverter))]
    public class FixedCell
    {
        #region フィールド

        private Rectangle _Bounds = new Rectangle(0, 0, 80, 20);
        private string _Text = string.Empty;
        private HorizontalAlignment _Alignment = HorizontalAlignment.Center;

        #endregion

        public FixedCell()
        {
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="text_">表示する文字</param>
        /// <param name="bounds_">行 (見出し) の中の位置と大きさ</param>
        public FixedCell(string text_, Rectangle bounds_)
        {
            this.Text = text_;
            this._Bounds = bounds_;
        }

        #region プロパティ

        /// <summary>
        /// 行 (見出し) の中の位置と大きさ
        /// </summary>
        public Rectangle Bounds
        {
            get { return this._Bounds; }
            set { this._Bounds = value; }
        }

        /// <summary>
        /// 表示する文字 (改行可)
        /// </summary>
        public string Text
        {
            get { return this._Text; }
            set { this._Text = value ?? string.Empty; }
        }

        /// <summary>
        /// 文字の寄せ (既定は中央)
        /// </summary>
        public HorizontalAlignment Alignment
        {
            get { return this._Alignment; }
            set { this._Alignment = value; }
        }

        #endregion

        public override string ToString()
        {
            return FixedCellConverter.ToText(this);
        }
    }

    /// <summary>
    /// FixedCell と文字の変換 (リソースファイルにはこの文字で書きます)。
    /// 書式: "X,Y,幅,高さ[;align=Left|Center|Right][;text=文字]"
    /// text= は最後に置き、残り全部 (";" を含んでよい) が文字です。"\n" は改行になります。
    /// 例: "0,0,120,40;text=金融機関名\n(支店名)"
    /// </summary>
    public class FixedCellConverter : TypeConverter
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
            string text = value as string;
            if (text == null)
            {
                return base.ConvertFrom(context, culture, value);
            }
            return Parse(text);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            FixedCell cell = value as FixedCell;
            if (destinationType == typeof(string) && cell != null)
            {
                return ToText(cell);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// 文字から FixedCell を作ります。
        /// </summary>
        public static FixedCell Parse(string text_)
        {
            List<string> parts = CellTextFormat.Split(text_);
            if (parts.Count < 1)
            {
                throw new FormatException("FixedCell: \"X,Y,幅,高さ\" がありません: " + text_);
            }
            FixedCell cell = new FixedCell();
            cell.Bounds = CellTextFormat.ParseBounds(parts[0]);
            for (int i = 1; i < parts.Count; i++)
            {
                string key;
                string val;
                if (!CellTextFormat.TrySplitOption(parts[i], out key, out val))
                {
                    throw new FormatException("FixedCell: \"名前=値\" ではありません: " + parts[i]);
                }
                switch (key)
                {
                    case "align":
                        cell.Alignment = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), val.Trim(), true);
                        break;
                    case "text":
                        cell.Text = CellTextFormat.Unescape(val);
                        break;
                    default:
                        throw new FormatException("FixedCell: 知らない指定 " + key);
                }
            }
            return cell;
        }

        /// <summary>
        /// FixedCell を文字にします。
        /// </summary>
        public static string ToText(FixedCell cell_)
        {
            StringBuilder sb = new StringBuilder(CellTextFormat.BoundsText(cell_.Bounds));
            if (cell_.Alignment != HorizontalAlignment.Center)
            {
                sb.Append(";align=").Append(cell_.Alignment.ToString());
            }
            if (cell_.Text.Length > 0)
            {
                sb.Append(";text=").Append(CellTextFormat.Escape(cell_.Text));
            }
            return sb.ToString();
        }
    }
}
