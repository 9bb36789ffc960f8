/*
 * Draws one report layout for the current page onto a Graphics. Each layout field becomes an
 * OutRecClass, and its text comes from DataRows, from the DataSet tables, or from the layout
 * itself. Callbacks and overridable hooks then decide whether the field prints, and boxes and text
 * are drawn in millimetre coordinates converted to device units. A caller sets DataRows and
 * MaxPageNo, calls Draw for each page, and moves on with OnMorePage. CurPageNo is the shared state
 * that drives both the default record numbers and the footer text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;

namespace Hand.Fendevio.Lambda.Print
{
    /// <summary>
    /// 印刷できる対象 (Targets のビット)
    /// </summary>
    public class TargetClass
    {
        /// <summary>印刷できる対象のビット</summary>
        public int Target { get; set; }
    }

    /// <summary>
    /// 描画クラス: 1つの帳票レイアウト (ID) を、DataRows のデータでページごとに描きます。
    /// レイアウトの項目ごとに OutRecClass を作り、次の順で印字する文字と有無を決めて、項目の範囲に描きます。
    /// <list type="number">
    /// <item>レコード番号: onDataRowNo があればその値、なければ (CurPageNo - 1) × その項目の1ページの行数 (rep) + 行
    /// (ページに1つの項目はページごとに1レコード、明細行は組ごとの行数で進む)。</item>
    /// <item>OnDataManager: データ行の項目は DataRows[要素１ - 1][レコード番号] の列、項目 (_T_・X_) は DataManager の値を文字にします
    /// (数値は桁区切り・右揃え)。行がなければ印字しません。</item>
    /// <item>0 を印字しない項目 (z) で値が 0 なら、onJyokenZero が true を返したときだけ印字します。</item>
    /// <item>onJudgeJyoken (すべての項目)、OnEditData。</item>
    /// <item>個人番号の項目 (DrawCode.MyNumber) は onGetMynumber で番号にして onMyNumberPrintIsPrintSetting に渡します。</item>
    /// </list>
    /// コールバックの例外はその項目だけを印字しないことにします。
    /// </summary>
    public class DrawClass
    {
        #region デリゲート

        /// <summary>項目の印字の判定 (IsPrint・Text を変える)</summary>
        public delegate void judgeJyoken(ref OutRecClass outrec_, DataManager dm_, int recno_);

        /// <summary>値が 0 の項目を印字するか (true で印字)</summary>
        public delegate bool JyokenZero(FieldNameClass fieldname_, DataManager dm_, int recno_);

        /// <summary>項目のレコード番号 (outrec_.LineNo は行、outrec_.LineCount は項目の1ページの行数)</summary>
        public delegate int DataRowNo(OutRecClass outrec_);

        /// <summary>個人番号の ID から番号を引く</summary>
        public delegate string InvokeGetMynumber(DataManager dm_, string id_);

        #endregion

        #region コールバック

        /// <summary>項目の印字の判定</summary>
        public judgeJyoken onJudgeJyoken;

        /// <summary>0 の項目の判定</summary>
        public JyokenZero onJyokenZero;

        /// <summary>レコード番号</summary>
        public DataRowNo onDataRowNo;

        /// <summary>個人番号の取得</summary>
        public InvokeGetMynumber onGetMynumber;

        #endregion

        #region フィールド

        private readonly string _ID;
        private readonly DataManager _DataManager;
        private readonly DataSet _DataSet;
        private readonly Layout _Layout;
        private readonly TargetClass _Target;
        /// <summary>
        /// Refilled by each Draw: it is cleared first, then gets every data field whose MakeOutRec
        /// returned true. Form fields and the header and footer are never added.
        /// </summary>
        private readonly List<OutRecClass> _DrawnFields = new List<OutRecClass>();
        /// <summary>
        /// This is 1-based and changes only through OnMorePage and ResetPage.
        /// </summary>
        private int _CurPageNo = 1;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// 帳票 id_ の描画クラスを作ります。
        /// </summary>
        /// <param name="id_">帳票 ID (レイアウトの ID)</param>
        /// <param name="printdll_">レイアウトセットの名前</param>
        /// <param name="dm_">データ</param>
        public DrawClass(string id_, string printdll_, DataManager dm_)
            : this(id_, printdll_, dm_, dm_ != null ? dm_.T : null)
        {
        }

        /// <summary>
        /// DataSet のデータを印刷する描画クラスを作ります (DataManager なし)。
        /// </summary>
        public DrawClass(string id_, string printdll_, DataSet ds_)
            : this(id_, printdll_, null, ds_)
        {
        }

        /// <summary>
        /// Both public constructors end here. The DataManager overload passes dm_.T as the DataSet,
        /// so GetItemValue reads item values from that set, and null dm_ gives a null DataSet.
        /// </summary>
        private DrawClass(string id_, string printdll_, DataManager dm_, DataSet ds_)
        {
            this._ID = id_;
            this._DataManager = dm_;
            this._DataSet = ds_;
            this.PrintDll = printdll_;
            this._Layout = LayoutSet.Load(printdll_)[id_];
            // When the lookup yields no layout, the constructor logs it and uses new Layout(id_)
            // instead, so the rest of the class never sees a null layout.
            if (this._Layout == null)
            {
                Trace.WriteLine("帳票レイアウト " + id_ + " が " + printdll_ + " にありません。");
                this._Layout = new Layout(id_);
            }
            // Target copies the layout's bits, while TargetFlags starts with only the 白紙 bit set.
            this._Target = new TargetClass { Target = this._Layout.Target };
            this.MaxPageNo = 1;
            this.TargetFlags = (int)Targets.白紙;
            this.DocumentName = this._Layout.Name;
            this.PrintAction = PrintAction.PrintToPreview;
        }

        #endregion

        #region プロパティ

        /// <summary>帳票 ID</summary>
        public string ID
        {
            get { return this._ID; }
        }

        /// <summary>レイアウトセットの名前</summary>
        public string PrintDll { get; private set; }

        /// <summary>レイアウト</summary>
        public Layout Layout
        {
            get { return this._Layout; }
        }

        /// <summary>データ</summary>
        public DataManager DataManager
        {
            get { return this._DataManager; }
        }

        /// <summary>データ (DataSet)</summary>
        public DataSet DataSet
        {
            get { return this._DataSet; }
        }

        /// <summary>印刷するデータ行 (DataRows[要素１ - 1] がデータ行の項目の行)</summary>
        public DataRow[][] DataRows { get; set; }

        /// <summary>ページ数 (既定 1)</summary>
        public int MaxPageNo { get; set; }

        /// <summary>描いているページ (1 から)</summary>
        public int CurPageNo
        {
            get { return this._CurPageNo; }
        }

        /// <summary>印刷する対象 (Targets のビット、既定は白紙)</summary>
        public int TargetFlags { get; set; }

        /// <summary>印刷できる対象</summary>
        public TargetClass Target
        {
            get { return this._Target; }
        }

        /// <summary>カラーで描く</summary>
        public bool IsColor { get; set; }

        /// <summary>カラーの様式か</summary>
        public bool IsColorForm
        {
            get { return this._Layout.IsColor; }
        }

        /// <summary>最後に描いたページに個人番号を印字したか</summary>
        public bool IsMyNumberWrite { get; set; }

        /// <summary>同じページの何部目か (0 から)</summary>
        public int RepeatCount { get; set; }

        /// <summary>テスト印字 (見本の文字で印字する)</summary>
        public bool IsTest { get; set; }

        /// <summary>帳票名</summary>
        public string DocumentName { get; set; }

        /// <summary>ログに残す帳票名</summary>
        public string DocumentNameForLog
        {
            get { return this.DocumentName; }
        }

        /// <summary>プレビューか印刷か</summary>
        public PrintAction PrintAction { get; set; }

        /// <summary>最後に描いたページで印字した項目 (様式の項目を除く)</summary>
        public IList<OutRecClass> DrawnFields
        {
            get { return this._DrawnFields; }
        }

        #endregion

        #region ページ

        /// <summary>
        /// ページ数を設定します。
        /// </summary>
        public virtual void SetMaxPageNo(int maxPageNo_)
        {
            this.MaxPageNo = maxPageNo_;
        }

        /// <summary>
        /// 次のページへ進みます。次のページがなければ false。
        /// </summary>
        public bool OnMorePage()
        {
            // Example with MaxPageNo 3: calls move the page 1→2 and 2→3 and return true; at page 3
            // it returns false and the page stays 3.
            if (this._CurPageNo < this.MaxPageNo)
            {
                this._CurPageNo++;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 1ページ目に戻ります。
        /// </summary>
        public void ResetPage()
        {
            this._CurPageNo = 1;
        }

        #endregion

        #region 描画

        /// <summary>
        /// 今のページを描きます。レイアウトの長さは mm で、原点 (Origin) を足して描きます。
        /// 文字は mm の座標変換で描くと崩れる環境 (Mono の libgdiplus) があるため、自分で長さを直して描きます:
        /// プレビュー (PrintAction.PrintToPreview) は装置の画素、プリンターはポイント (1/72 インチ) に。
        /// </summary>
        /// <param name="g_">描く先</param>
        /// <param name="target_">印刷対象 (Targets の1ビット)</param>
        public void Draw(Graphics g_, int target_)
        {
            this._DrawnFields.Clear();
            // Only the exact value 印字のみ turns off form drawing; in that case boxes and form text
            // are skipped and only data fields are drawn.
            bool drawForm = target_ != (int)Targets.印字のみ;
            Color formColor = this.IsColor ? Color.FromArgb(190, 60, 60) : Color.Black;

            // The graphics state is saved because PageUnit is changed below; the finally block
            // restores it so the caller's settings are not left altered.
            System.Drawing.Drawing2D.GraphicsState state = g_.Save();
            try
            {
                PageScale scale;
                if (this.PrintAction == PrintAction.PrintToPreview)
                {
                    g_.PageUnit = GraphicsUnit.Pixel;
                    // Preview works in device pixels per millimetre, for example 96 dpi / 25.4 ≈
                    // 3.78 pixels per mm.
                    scale = new PageScale(g_.DpiX / 25.4f, g_.DpiY / 25.4f, this.Origin);
                }
                else
                {
                    g_.PageUnit = GraphicsUnit.Point;
                    // Printing works in points per millimetre: 72 / 25.4 ≈ 2.835, so a 10 mm width
                    // becomes about 28.35 pt.
                    scale = new PageScale(72f / 25.4f, 72f / 25.4f, this.Origin);
                    // Mono のプリンターは文字の大きさを 96 dpi の画素として描くので、ポイントに合わせて縮めます
                    scale.FontScale = IsMono ? 72f / 96f : 1f;
                }

                // The outer loop count is the largest Repeat among the fields, and at least 1.
                int lines = 1;
                foreach (LayoutField field in this._Layout.Fields)
                {
                    lines = Math.Max(lines, field.Repeat);
                }
                // Drawing goes line by line across all fields. Example: fields with Repeat 1 and 5
                // give 5 passes, and the first field is drawn only in pass 0.
                for (int line = 0; line < lines; line++)
                {
                    foreach (LayoutField field in this._Layout.Fields)
                    {
                        if (line >= field.Repeat)
                        {
                            continue;
                        }
                        OutRecClass outrec = new OutRecClass(field, line, this._Layout.FontSize);
                        // Any field with Box gets a frame, but only form fields use the form
                        // color; data field frames are black.
                        if (drawForm && field.Box)
                        {
                            DrawBox(g_, scale, outrec.Range, field.IsForm ? formColor : Color.Black);
                        }
                        // Form fields print their layout text as is and never go through
                        // MakeOutRec or into DrawnFields.
                        if (field.IsForm)
                        {
                            if (drawForm)
                            {
                                DrawText(g_, scale, outrec, formColor);
                            }
                            continue;
                        }
                        if (this.MakeOutRec(ref outrec))
                        {
                            DrawText(g_, scale, outrec, Color.Black);
                            this._DrawnFields.Add(outrec);
                        }
                    }
                }

                // The header and footer are drawn after every field, so they end up on top.
                this.DrawHeaderFooter(g_, scale, this._Layout.HeaderRange, "HEADER", true);
                this.DrawHeaderFooter(g_, scale, this._Layout.FooterRange, "FOOTER", false);
            }
            finally
            {
                g_.Restore(state);
            }
        }

        /// <summary>
        /// 原点 (mm、描く位置に足す)。プリンターの印刷できない余白の分をずらすのに使います。
        /// </summary>
        public PointF Origin { get; set; }

        /// <summary>
        /// mm から描く単位への変換
        /// </summary>
        private struct PageScale
        {
            /// <summary>
            /// These are device units per millimetre on each axis.
            /// </summary>
            private readonly float _X;
            private readonly float _Y;
            private readonly PointF _Origin;

            public PageScale(float x_, float y_, PointF origin_)
            {
                this._X = x_;
                this._Y = y_;
                this._Origin = origin_;
                this.FontScale = 1f;
            }

            /// <summary>文字の大きさの倍率</summary>
            public float FontScale;

            public RectangleF ToDevice(RectangleF mm_)
            {
                // The origin is added in millimetres before scaling. Example: Origin (5, 3), field
                // X 10 mm at 96 dpi gives (10 + 5) × 3.78 ≈ 56.7 px.
                return new RectangleF((mm_.X + this._Origin.X) * this._X, (mm_.Y + this._Origin.Y) * this._Y, mm_.Width * this._X, mm_.Height * this._Y);
            }

            /// <summary>
            /// Converts a length only, without the origin; it is used for pen widths and padding.
            /// </summary>
            public float Width(float mm_)
            {
                return mm_ * this._X;
            }
        }

        /// <summary>
        /// 項目の印字する文字と有無を決めます。印字するとき true。
        /// </summary>
        private bool MakeOutRec(ref OutRecClass outrec_)
        {
            try
            {
                int recno = this.onDataRowNo != null
                    ? this.onDataRowNo(outrec_)
                    : (this._CurPageNo - 1) * outrec_.LineCount + outrec_.LineNo;

                this.OnDataManager(ref outrec_, recno);
                // A missing row ends the field here, before any callback runs.
                if (outrec_.IsNoData)
                {
                    return false;
                }

                if (outrec_.Field.ZeroSuppress && outrec_.IsZero)
                {
                    bool print = false;
                    if (this.onJyokenZero != null)
                    {
                        // Every handler in the invocation list is called and the results are ORed,
                        // so one true is enough. With no handler, a zero value is not printed.
                        // This step can only turn printing off, never on.
                        foreach (JyokenZero zero in this.onJyokenZero.GetInvocationList())
                        {
                            print |= zero(outrec_.FieldName, this._DataManager, recno);
                        }
                    }
                    outrec_.IsPrint = outrec_.IsPrint && print;
                }

                if (this.onJudgeJyoken != null)
                {
                    // A single call runs every attached handler in turn, and each sees the changes
                    // made by the previous ones through the ref parameter.
                    this.onJudgeJyoken(ref outrec_, this._DataManager, recno);
                }
                this.OnEditData(ref outrec_);

                if (outrec_.IsPrint && outrec_.Code == DrawCode.MyNumber)
                {
                    // The current text is taken as the ID. Without onGetMynumber, that text itself
                    // is used as the number.
                    string number = this.onGetMynumber != null ? this.onGetMynumber(this._DataManager, outrec_.Text[0]) : outrec_.Text[0];
                    this.onMyNumberPrintIsPrintSetting(ref outrec_, number ?? string.Empty, recno);
                    // The flag is set only when the printed text equals the looked-up non-empty
                    // number, so an override that changes the text does not set it. Draw never
                    // clears it, so it stays true on later pages until a caller resets it.
                    if (outrec_.IsPrint && !string.IsNullOrEmpty(number) && outrec_.Text[0] == number)
                    {
                        this.IsMyNumberWrite = true;
                    }
                }
                return outrec_.IsPrint;
            }
            catch (Exception ex)
            {
                // Any exception from the data lookup or a callback only drops this field; it is
                // logged with the report ID and the field name.
                Trace.WriteLine(this._ID + " " + outrec_.FieldName + ": " + ex.Message);
                return false;
            }
        }

        private void DrawHeaderFooter(Graphics g_, PageScale scale_, RectangleF range_, string name_, bool isHeader_)
        {
            // An empty range means that part is not drawn at all.
            if (range_.IsEmpty)
            {
                return;
            }
            // A temporary fixed-value field is built so the header and footer go through the same
            // DrawText path as layout fields.
            LayoutField field = new LayoutField { Name = name_, Range = range_, FontName = this._Layout.FontName, Repeat = 1, Kind = DataKind._固定値 };
            OutRecClass outrec = new OutRecClass(field, 0, this._Layout.FontSize);
            // Footer example: page 2 of 5 prints "2 / 5".
            outrec.Text[0] = isHeader_ ? this.DocumentName : string.Format("{0} / {1}", this._CurPageNo, this.MaxPageNo);
            if (isHeader_ ? this.DrawHeader(ref outrec) : this.DrawFooter(ref outrec))
            {
                DrawText(g_, scale_, outrec, Color.Black);
            }
        }

        /// <summary>
        /// 枠を描きます。
        /// </summary>
        private static void DrawBox(Graphics g_, PageScale scale_, RectangleF range_, Color color_)
        {
            // Frames with zero or negative width or height are skipped.
            if (range_.Width <= 0 || range_.Height <= 0)
            {
                return;
            }
            RectangleF r = scale_.ToDevice(range_);
            // The pen is 0.2 mm wide but at least one unit. On a printer 0.2 × 2.835 ≈ 0.57 pt, so
            // it becomes 1.
            using (Pen pen = new Pen(color_, Math.Max(1f, scale_.Width(0.2f))))
            {
                g_.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
            }
        }

        /// <summary>
        /// 項目の文字を範囲に描きます。横の倍率 (Stretch) が 1 より小さいときは、文字を小さくして幅に収めます。
        /// </summary>
        private static void DrawText(Graphics g_, PageScale scale_, OutRecClass outrec_, Color color_)
        {
            string text = outrec_.Text[0];
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            RectangleF r = scale_.ToDevice(outrec_.Range);
            Font font = outrec_.Font;
            bool ownFont = false;
            // The Mono printer factor and Stretch multiply, with Stretch counted only between 0
            // and 0.999. Example: 0.75 × 0.8 = 0.6 turns a 10 pt font into 6 pt.
            float fontScale = scale_.FontScale * (outrec_.Stretch > 0f && outrec_.Stretch < 0.999f ? outrec_.Stretch : 1f);
            if (fontScale < 0.999f)
            {
                // A new font is created only when shrinking; it is disposed in finally, while the
                // field's own font is left alone.
                font = new Font(font.FontFamily, font.SizeInPoints * fontScale, font.Style, GraphicsUnit.Point);
                ownFont = true;
            }
            try
            {
                float lineHeight = font.GetHeight(g_);
                // A zero height falls back to one text line and a zero width to the measured text
                // width, so text with no size still shows.
                if (r.Height <= 0)
                {
                    r.Height = lineHeight;
                }
                if (r.Width <= 0)
                {
                    r.Width = g_.MeasureString(text, font).Width;
                }

                using (Brush brush = new SolidBrush(color_))
                using (StringFormat format = new StringFormat())
                {
                    format.Alignment = outrec_.Position.Alignment;
                    format.LineAlignment = outrec_.Position.LineAlignment;
                    // Wrapping is turned off when the box is shorter than two lines, so a single
                    // line is not broken.
                    if (r.Height < lineHeight * 2)
                    {
                        format.FormatFlags |= StringFormatFlags.NoWrap;
                    }

                    if (outrec_.FieldName._データ種類 == DataKind.固定桁数アイテム && outrec_.Field.Keta > 0)
                    {
                        // 1文字ずつ桁の枠に入れます (右揃えなら右の枠から)
                        float cell = r.Width / outrec_.Field.Keta;
                        // Example: Keta 6, width 30 gives 5-wide cells. Right-aligned "123" starts
                        // at cell 3 and fills cells 3 to 5. Text longer than Keta gets a negative
                        // start, so its leading characters fall outside and are skipped.
                        int start = outrec_.Position.Alignment == StringAlignment.Near ? 0 : outrec_.Field.Keta - text.Length;
                        format.Alignment = StringAlignment.Center;
                        for (int i = 0; i < text.Length; i++)
                        {
                            if (start + i >= 0 && start + i < outrec_.Field.Keta)
                            {
                                g_.DrawString(text[i].ToString(), font, brush, new RectangleF(r.X + cell * (start + i), r.Y, cell, r.Height), format);
                            }
                        }
                        return;
                    }
                    // 枠の線に文字が付かないよう、左右を少し空けます
                    float pad = Math.Min(scale_.Width(0.6f), r.Width / 10f);
                    g_.DrawString(text, font, brush, new RectangleF(r.X + pad, r.Y, r.Width - pad * 2, r.Height), format);
                }
            }
            finally
            {
                if (ownFont)
                {
                    font.Dispose();
                }
            }
        }

        #endregion

        /// <summary>Mono で動いているか</summary>
        private static readonly bool IsMono = Type.GetType("Mono.Runtime") != null;

        #region 派生クラスが変えるもの

        /// <summary>
        /// 項目の値を印字する文字にします (データ行の項目は DataRows[要素１ - 1][recno_] の列、_T_・X_ の項目は DataManager)。
        /// 行がないデータ行の項目は IsNoData にします。
        /// </summary>
        public virtual void OnDataManager(ref OutRecClass outrec_, int recno_)
        {
            FieldNameClass name = outrec_.FieldName;
            object value = null;
            // Fields without their own value keep the layout text and their current print state.
            if (outrec_.Jyoken.実体なし)
            {
                // 自分の値を持たない項目は、レイアウトの文字のまま
                return;
            }
            if (name.IsData)
            {
                int set = name.DataIndex;
                // Each level is checked: DataRows, the set index, the row array, the record number
                // range and the row itself. Any miss marks the field as having no data and clears
                // its text.
                if (this.DataRows == null || set >= this.DataRows.Length || this.DataRows[set] == null
                    || recno_ < 0 || recno_ >= this.DataRows[set].Length || this.DataRows[set][recno_] == null)
                {
                    outrec_.IsNoData = true;
                    outrec_.IsPrint = false;
                    outrec_.Text[0] = string.Empty;
                    return;
                }
                DataRow row = this.DataRows[set][recno_];
                // A missing column leaves the value null, which prints as empty text but is not
                // counted as no data.
                if (row.Table.Columns.Contains(name.Column))
                {
                    value = row[name.Column];
                }
            }
            else if (name.IsItem)
            {
                value = this.GetItemValue(name);
            }
            else
            {
                // Fields that are neither data nor item are left unchanged.
                return;
            }

            outrec_.IsNoData = false;
            outrec_.Value = value is DBNull ? null : value;
            outrec_.Text[0] = FormatValue(outrec_.Value, outrec_.Field);
            // Numbers set IsMinus and align right, unless the layout already gives an alignment.
            if (IsNumber(outrec_.Value))
            {
                outrec_.IsMinus = Convert.ToDecimal(outrec_.Value, CultureInfo.InvariantCulture) < 0;
                if (!outrec_.Field.HasAlignment)
                {
                    outrec_.Position.Alignment = StringAlignment.Far;
                }
            }
        }

        /// <summary>
        /// 印字する直前に項目を変えます (テスト印字の見本の文字など)。
        /// </summary>
        public virtual void OnEditData(ref OutRecClass outrec_)
        {
        }

        /// <summary>
        /// 個人番号の項目に番号 str_ を印字するかを決めます (既定は番号があれば印字)。
        /// </summary>
        protected virtual void onMyNumberPrintIsPrintSetting(ref OutRecClass outrec_, string str_, int recno_)
        {
            outrec_.Text[0] = str_;
            // An empty number turns printing off; null was already changed to empty by the caller.
            outrec_.IsPrint = str_ != string.Empty;
        }

        /// <summary>
        /// 見出し (レイアウトの header) を描くか。文字は帳票名。
        /// </summary>
        protected virtual bool DrawHeader(ref OutRecClass outrec_)
        {
            return true;
        }

        /// <summary>
        /// ページ番号 (レイアウトの footer) を描くか。文字は "ページ / ページ数"。
        /// </summary>
        protected virtual bool DrawFooter(ref OutRecClass outrec_)
        {
            return true;
        }

        #endregion

        #region 値

        /// <summary>
        /// 項目 (タグ_T_…、X_…) の値。表・列がなければ null
        /// </summary>
        protected object GetItemValue(FieldNameClass name_)
        {
            DataSet ds = this._DataSet;
            if (ds == null)
            {
                return null;
            }
            string full = name_.ToString();
            string tableName = name_.タグ名;
            // The tag X uses the full name as the column. Other tags drop the tag name plus one
            // separator character: for example, ToString "K_Name" with tag "K" gives column
            // "Name".
            string column = tableName == "X" ? full : full.Substring(tableName.Length + 1);
            DataTable table = ds.Tables[tableName];
            if (table == null || table.Rows.Count == 0 || !table.Columns.Contains(column))
            {
                return null;
            }
            // Only the first row of the table is read.
            object value = table.Rows[0][column];
            return value is DBNull ? null : value;
        }

        private static bool IsNumber(object value_)
        {
            return value_ is decimal || value_ is int || value_ is long || value_ is short || value_ is byte
                || value_ is double || value_ is float || value_ is uint || value_ is ulong || value_ is ushort || value_ is sbyte;
        }

        /// <summary>
        /// 値を印字する文字にします。数値は書式 (f) があればそれで、固定桁数アイテムは桁区切りなし、
        /// それ以外は桁区切りを付け、小数は値の持つ桁まで書きます。
        /// </summary>
        public static string FormatValue(object value_, LayoutField field_)
        {
            if (value_ == null || value_ is DBNull)
            {
                return string.Empty;
            }
            if (value_ is string)
            {
                return (string)value_;
            }
            if (value_ is bool)
            {
                // true prints "○" and false prints nothing.
                return (bool)value_ ? "○" : string.Empty;
            }
            if (value_ is DateTime)
            {
                // Dates print as yyyy/MM/dd with the invariant culture.
                return ((DateTime)value_).ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);
            }
            if (!IsNumber(value_))
            {
                return Convert.ToString(value_, CultureInfo.InvariantCulture);
            }
            decimal d = Convert.ToDecimal(value_, CultureInfo.InvariantCulture);
            if (field_ != null && !string.IsNullOrEmpty(field_.Format))
            {
                return d.ToString(field_.Format, CultureInfo.InvariantCulture);
            }
            // The decimal scale sits in bits 16 to 23 of the flags word. Example: 1234.50m has
            // scale 2, so it prints "1,234.50", or "1234.50" for a fixed-digit item.
            int scale = (decimal.GetBits(d)[3] >> 16) & 0xFF;
            if (field_ != null && field_.Kind == DataKind.固定桁数アイテム)
            {
                return d.ToString("F" + scale, CultureInfo.InvariantCulture);
            }
            return d.ToString("N" + scale, CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
