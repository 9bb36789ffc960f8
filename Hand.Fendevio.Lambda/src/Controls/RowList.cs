using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Hand.Fendevio.Lambda.Controls
{
    /// <summary>
    /// 明細の一覧。見出し (header)、スクロールする明細 (scrollArea の中の meisai)、フッター (footer) からなり、
    /// DataRows の行を MeisaiCells・MeisaiFixedCells の並びで1行ずつ表示・入力させます。
    /// 線の色は BackColor です。
    /// </summary>
    public class RowList : Control
    {
        #region 部品

        /// <summary>
        /// 見出し (HeaderFixedCells を描く)
        /// </summary>
        public readonly Row header;

        /// <summary>
        /// フッター
        /// </summary>
        public readonly Row footer;

        /// <summary>
        /// 明細をスクロールさせる領域
        /// </summary>
        public readonly Panel scrollArea;

        /// <summary>
        /// 明細
        /// </summary>
        public readonly Rows meisai;

        #endregion

        #region フィールド

        private readonly CellCollection<FixedCell> camelHeaderFixedCells;
        private readonly CellCollection<Cell> camelMeisaiCells;
        private readonly CellCollection<FixedCell> camelMeisaiFixedCells;
        private Color camelAlternatingRowColor = SystemColors.Window;
        private int camelColumnCursorHeight;
        private int camelDesignRowCount = 3;
        private int camelFooterWidth;
        private int camelHeaderWidth;
        private MeisaiType camelGridType = MeisaiType.Nomal;
        private int camelRowCursorWidth;
        private bool camelShowColumnCursor;
        private bool camelShowRowCursor;
        private bool camelReadOnly;

        #endregion

        #region コンストラクタ

        public RowList()
        {
            this.SetStyle(ControlStyles.Selectable, false);
            this.TabStop = false;
            this.camelHeaderFixedCells = new CellCollection<FixedCell>(this.OnHeaderCellsChanged);
            this.camelMeisaiCells = new CellCollection<Cell>(this.OnMeisaiCellsChanged);
            this.camelMeisaiFixedCells = new CellCollection<FixedCell>(this.OnMeisaiCellsChanged);

            this.header = new Row(this, null, this.camelHeaderFixedCells);
            this.header.Name = "header";
            this.header.Dock = DockStyle.Top;
            this.header.Height = 20;
            this.footer = new Row(this, null, null);
            this.footer.Name = "footer";
            this.footer.Dock = DockStyle.Bottom;
            this.footer.Height = 0;
            // 一覧の BackColor は線の色。見出し・フッターの地は部品の色
            this.header.BackColor = SystemColors.Control;
            this.footer.BackColor = SystemColors.Control;
            this.scrollArea = new Panel();
            this.scrollArea.Name = "scrollArea";
            this.scrollArea.Dock = DockStyle.Fill;
            this.scrollArea.AutoScroll = true;
            this.scrollArea.BackColor = SystemColors.Window;
            this.meisai = new Rows(this, this.camelMeisaiCells, this.camelMeisaiFixedCells);
            this.meisai.Name = "meisai";
            this.meisai.Location = new Point(0, 0);
            this.scrollArea.Controls.Add(this.meisai);

            // 後に加えた部品から先にドッキングする: 見出し・フッターを取ってから残りを明細に
            this.Controls.Add(this.scrollArea);
            this.Controls.Add(this.footer);
            this.Controls.Add(this.header);

            this.scrollArea.Scroll += this.ScrollArea_Scroll;
            this.scrollArea.Resize += this.ScrollArea_Resize;
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 奇数行の入力セルの背景色
        /// </summary>
        public Color AlternatingRowColor
        {
            get { return this.camelAlternatingRowColor; }
            set
            {
                this.camelAlternatingRowColor = value;
                this.meisai.Invalidate();
            }
        }

        /// <summary>
        /// 見出しの下の、選んでいる列を示す帯の高さ
        /// </summary>
        [DefaultValue(0)]
        public int ColumnCursorHeight
        {
            get { return this.camelColumnCursorHeight; }
            set
            {
                this.camelColumnCursorHeight = value;
                this.header.Invalidate();
            }
        }

        /// <summary>
        /// 選んでいる行の番号
        /// </summary>
        [DefaultValue(0)]
        public int CurrentRowNum
        {
            get { return this.meisai.CurrentRowIndex; }
            set { this.meisai.CurrentRowIndex = value; }
        }

        /// <summary>
        /// 表示・入力する行
        /// </summary>
        [Browsable(false)]
        [DefaultValue(null)]
        public DataRow[] DataRows
        {
            get { return this.meisai.DataRows; }
            set { this.meisai.DataRows = value; }
        }

        /// <summary>
        /// デザイン時に描く行の数
        /// </summary>
        [DefaultValue(3)]
        public int DesignRowCount
        {
            get { return this.camelDesignRowCount; }
            set
            {
                this.camelDesignRowCount = value;
                this.meisai.UpdateSize();
            }
        }

        /// <summary>
        /// フッターの高さ
        /// </summary>
        public int FooterHeight
        {
            get { return this.footer.Height; }
            set { this.footer.Height = value; }
        }

        /// <summary>
        /// フッターの幅
        /// </summary>
        [DefaultValue(0)]
        public int FooterWidth
        {
            get { return this.camelFooterWidth; }
            set { this.camelFooterWidth = value; }
        }

        /// <summary>
        /// 一覧の形
        /// </summary>
        [DefaultValue(MeisaiType.Nomal)]
        public MeisaiType GridType
        {
            get { return this.camelGridType; }
            set { this.camelGridType = value; }
        }

        /// <summary>
        /// 見出しの固定の文字
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CellCollection<FixedCell> HeaderFixedCells
        {
            get { return this.camelHeaderFixedCells; }
        }

        /// <summary>
        /// 見出しの高さ
        /// </summary>
        public int HeaderHeight
        {
            get { return this.header.Height; }
            set { this.header.Height = Math.Max(0, value); }
        }

        /// <summary>
        /// 見出しの幅
        /// </summary>
        [DefaultValue(0)]
        public int HeaderWidth
        {
            get { return this.camelHeaderWidth; }
            set { this.camelHeaderWidth = value; }
        }

        /// <summary>
        /// 明細の1行の入力セル (並びが Enter で進む順)
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CellCollection<Cell> MeisaiCells
        {
            get { return this.camelMeisaiCells; }
        }

        /// <summary>
        /// 明細の1行の固定の文字
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CellCollection<FixedCell> MeisaiFixedCells
        {
            get { return this.camelMeisaiFixedCells; }
        }

        /// <summary>
        /// 行の左に空ける行カーソルの幅
        /// </summary>
        [DefaultValue(0)]
        public int RowCursorWidth
        {
            get { return this.camelRowCursorWidth; }
            set
            {
                this.camelRowCursorWidth = Math.Max(0, value);
                this.meisai.UpdateSize();
                this.Invalidate(true);
            }
        }

        /// <summary>
        /// 見出しの下に選んでいる列を示すか
        /// </summary>
        [DefaultValue(false)]
        public bool ShowColumnCursor
        {
            get { return this.camelShowColumnCursor; }
            set
            {
                this.camelShowColumnCursor = value;
                this.header.Invalidate();
            }
        }

        /// <summary>
        /// 選んでいる行に印を付けるか
        /// </summary>
        [DefaultValue(false)]
        public bool ShowRowCursor
        {
            get { return this.camelShowRowCursor; }
            set
            {
                this.camelShowRowCursor = value;
                this.meisai.Invalidate();
            }
        }

        /// <summary>
        /// 入力させないか
        /// </summary>
        [DefaultValue(false)]
        public bool ReadOnly
        {
            get { return this.camelReadOnly; }
            set
            {
                if (this.camelReadOnly == value)
                {
                    return;
                }
                this.camelReadOnly = value;
                this.meisai.ReloadEditor();
                this.meisai.Invalidate();
            }
        }

        #endregion

        #region 描画

        /// <summary>
        /// 行の値を読み直して描き直します。
        /// </summary>
        public override void Refresh()
        {
            this.meisai.UpdateSize();
            this.meisai.ReloadEditor();
            base.Refresh();
        }

        private void OnHeaderCellsChanged()
        {
            this.header.Invalidate();
        }

        private void OnMeisaiCellsChanged()
        {
            this.meisai.OnCellsChanged();
        }

        private void ScrollArea_Scroll(object sender, ScrollEventArgs e)
        {
            this.header.Invalidate();
            this.footer.Invalidate();
        }

        private void ScrollArea_Resize(object sender, EventArgs e)
        {
            this.meisai.UpdateSize();
        }

        #endregion
    }
}
