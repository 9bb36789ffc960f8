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

        private readonly CellCollection<FixedCell> _HeaderFixedCells;
        private readonly CellCollection<Cell> _MeisaiCells;
        private readonly CellCollection<FixedCell> _MeisaiFixedCells;
        private Color _AlternatingRowColor = SystemColors.Window;
        private int _ColumnCursorHeight;
        private int _DesignRowCount = 3;
        private int _FooterWidth;
        private int _HeaderWidth;
        private MeisaiType _GridType = MeisaiType.Nomal;
        private int _RowCursorWidth;
        private bool _ShowColumnCursor;
        private bool _ShowRowCursor;
        private bool _ReadOnly;

        #endregion

        #region コンストラクタ

        public RowList()
        {
            this.SetStyle(ControlStyles.Selectable, false);
            this.TabStop = false;
            this._HeaderFixedCells = new CellCollection<FixedCell>(this.OnHeaderCellsChanged);
            this._MeisaiCells = new CellCollection<Cell>(this.OnMeisaiCellsChanged);
            this._MeisaiFixedCells = new CellCollection<FixedCell>(this.OnMeisaiCellsChanged);

            this.header = new Row(this, null, this._HeaderFixedCells);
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
            this.meisai = new Rows(this, this._MeisaiCells, this._MeisaiFixedCells);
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
            get { return this._AlternatingRowColor; }
            set
            {
                this._AlternatingRowColor = value;
                this.meisai.Invalidate();
            }
        }

        /// <summary>
        /// 見出しの下の、選んでいる列を示す帯の高さ
        /// </summary>
        [DefaultValue(0)]
        public int ColumnCursorHeight
        {
            get { return this._ColumnCursorHeight; }
            set
            {
                this._ColumnCursorHeight = value;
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
            get { return this._DesignRowCount; }
            set
            {
                this._DesignRowCount = value;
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
            get { return this._FooterWidth; }
            set { this._FooterWidth = value; }
        }

        /// <summary>
        /// 一覧の形
        /// </summary>
        [DefaultValue(MeisaiType.Nomal)]
        public MeisaiType GridType
        {
            get { return this._GridType; }
            set { this._GridType = value; }
        }

        /// <summary>
        /// 見出しの固定の文字
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CellCollection<FixedCell> HeaderFixedCells
        {
            get { return this._HeaderFixedCells; }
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
            get { return this._HeaderWidth; }
            set { this._HeaderWidth = value; }
        }

        /// <summary>
        /// 明細の1行の入力セル (並びが Enter で進む順)
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CellCollection<Cell> MeisaiCells
        {
            get { return this._MeisaiCells; }
        }

        /// <summary>
        /// 明細の1行の固定の文字
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CellCollection<FixedCell> MeisaiFixedCells
        {
            get { return this._MeisaiFixedCells; }
        }

        /// <summary>
        /// 行の左に空ける行カーソルの幅
        /// </summary>
        [DefaultValue(0)]
        public int RowCursorWidth
        {
            get { return this._RowCursorWidth; }
            set
            {
                this._RowCursorWidth = Math.Max(0, value);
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
            get { return this._ShowColumnCursor; }
            set
            {
                this._ShowColumnCursor = value;
                this.header.Invalidate();
            }
        }

        /// <summary>
        /// 選んでいる行に印を付けるか
        /// </summary>
        [DefaultValue(false)]
        public bool ShowRowCursor
        {
            get { return this._ShowRowCursor; }
            set
            {
                this._ShowRowCursor = value;
                this.meisai.Invalidate();
            }
        }

        /// <summary>
        /// 入力させないか
        /// </summary>
        [DefaultValue(false)]
        public bool ReadOnly
        {
            get { return this._ReadOnly; }
            set
            {
                if (this._ReadOnly == value)
                {
                    return;
                }
                this._ReadOnly = value;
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
