/*
 * Reads print layouts from XML and hands them out by set name and document ID. Load looks the set
 * up in a static cache under a lock. On a miss, it finds the XML next to the program or as an
 * embedded resource, parses it through Read, and caches the result even when nothing was found, so
 * a missing file is reported once until ClearCache. Read passes the root font defaults to
 * Layout.Read, which builds one Layout per layout element and one LayoutField per f element,
 * taking the row count per page from the fields' rep values. Attr, ToFloat and ToRect do all
 * attribute parsing with the invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;

namespace Hand.Fendevio.Lambda.Print
{
    /// <summary>
    /// 帳票レイアウトの集まり (レイアウトセット)。描画クラスはセットの名前 ("SozokPrn29.dll" など) と帳票 ID でレイアウトを引きます。
    /// セットは XML の文書 "名前.xml" (拡張子を .xml にしたもの) で、プログラムのフォルダーにあればそれを、
    /// なければ読み込まれているアセンブリの埋め込みリソース "名前.xml" を読みます。
    /// <para>書式: &lt;layouts font="フォント" size="pt"&gt; の中に &lt;layout id="帳票ID" name="帳票名" paper="A4" land="1"
    /// rows="1ページの明細行数" target="印刷対象のビット" color="1" header="x,y,w,h" footer="x,y,w,h"&gt;、その中に項目
    /// &lt;f n="項目名" r="x,y,w,h" …/&gt; を並べます (長さは mm、項目は書いた順に処理)。項目の属性は LayoutField を見てください。</para>
    /// </summary>
    public class LayoutSet
    {
        #region フィールド

        /// <summary>
        /// Set names are keyed without regard to case, so "X.dll" and "x.DLL" share one entry;
        /// layout IDs inside a set are case-sensitive.
        /// </summary>
        private static readonly Dictionary<string, LayoutSet> _Cache = new Dictionary<string, LayoutSet>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, Layout> _Layouts = new Dictionary<string, Layout>(StringComparer.Ordinal);

        #endregion

        #region プロパティ

        /// <summary>セットの名前</summary>
        public string Name { get; private set; }

        /// <summary>帳票 ID の一覧</summary>
        public ICollection<string> IDs
        {
            get { return this._Layouts.Keys; }
        }

        #endregion

        #region 読込み

        /// <summary>
        /// セットを読みます (一度読んだセットは覚えておきます)。見つからなければ空のセット。
        /// </summary>
        /// <param name="printdll_">セットの名前 ("SozokPrn29.dll")</param>
        public static LayoutSet Load(string printdll_)
        {
            // Null becomes the empty key, so it is cached like any other name.
            string key = printdll_ ?? string.Empty;
            lock (_Cache)
            {
                LayoutSet set;
                if (!_Cache.TryGetValue(key, out set))
                {
                    set = new LayoutSet { Name = key };
                    // Only the file name is used, with its extension replaced: "SozokPrn29.dll"
                    // and "print/SozokPrn29.dll" both look for "SozokPrn29.xml".
                    string xmlName = Path.ChangeExtension(Path.GetFileName(key), ".xml");
                    using (Stream stream = OpenLayoutStream(xmlName))
                    {
                        if (stream == null)
                        {
                            // The empty set is still cached below, so later calls return it
                            // without searching again.
                            Trace.WriteLine("帳票レイアウト " + xmlName + " が見つかりません。");
                        }
                        else
                        {
                            // Malformed XML throws out of Load before the cache is written, so the
                            // next call for that key tries again.
                            set.Read(stream);
                        }
                    }
                    _Cache[key] = set;
                }
                return set;
            }
        }

        /// <summary>
        /// XML の文書からセットを作ります。
        /// </summary>
        public static LayoutSet Parse(string name_, Stream stream_)
        {
            // Not cached; each call builds a new set.
            LayoutSet set = new LayoutSet { Name = name_ };
            set.Read(stream_);
            return set;
        }

        /// <summary>
        /// 次の Load で読み直すよう、覚えたセットを忘れます。
        /// </summary>
        public static void ClearCache()
        {
            lock (_Cache)
            {
                _Cache.Clear();
            }
        }

        private static Stream OpenLayoutStream(string xmlName_)
        {
            // The base directory is tried first and wins; the entry assembly's folder is only a
            // second place to look and may be the same folder.
            List<string> folders = new List<string> { AppDomain.CurrentDomain.BaseDirectory };
            Assembly entry = Assembly.GetEntryAssembly();
            if (entry != null)
            {
                folders.Add(Path.GetDirectoryName(entry.Location));
            }
            foreach (string folder in folders)
            {
                string path = string.IsNullOrEmpty(folder) ? null : Path.Combine(folder, xmlName_);
                if (path != null && File.Exists(path))
                {
                    return File.OpenRead(path);
                }
            }
            // The resource name must equal the file name exactly, with no namespace prefix; the
            // first loaded assembly that has it wins, in the order GetAssemblies returns them.
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                // Dynamic assemblies are skipped because reading their manifest resources is not
                // supported.
                if (asm.IsDynamic)
                {
                    continue;
                }
                // A failure in one assembly is ignored and the search moves on to the next.
                try
                {
                    Stream stream = asm.GetManifestResourceStream(xmlName_);
                    if (stream != null)
                    {
                        return stream;
                    }
                }
                catch
                {
                }
            }
            return null;
        }

        private void Read(Stream stream_)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(stream_);
            XmlElement root = doc.DocumentElement;
            // Root attributes give the defaults for layouts that have no font or size of their
            // own; a root without size uses 9 pt.
            string fontName = Attr(root, "font", "MS Gothic");
            float fontSize = ToFloat(Attr(root, "size", "9"));
            // GetElementsByTagName searches at every depth, so layout elements are found even when
            // nested.
            foreach (XmlElement e in root.GetElementsByTagName("layout"))
            {
                Layout layout = Layout.Read(e, fontName, fontSize);
                // A later layout with the same ID replaces an earlier one.
                this._Layouts[layout.ID] = layout;
            }
        }

        #endregion

        /// <summary>
        /// 帳票 ID のレイアウト。なければ null
        /// </summary>
        public Layout this[string id_]
        {
            get
            {
                Layout layout;
                // A null ID returns null instead of throwing.
                return id_ != null && this._Layouts.TryGetValue(id_, out layout) ? layout : null;
            }
        }

        #region 属性の読取り

        internal static string Attr(XmlElement e_, string name_, string default_)
        {
            return e_.HasAttribute(name_) ? e_.GetAttribute(name_) : default_;
        }

        internal static float ToFloat(string text_)
        {
            // With the invariant culture a dot is always the decimal separator, whatever the
            // machine's locale; text that is not a number throws FormatException.
            return float.Parse(text_, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// "x,y,w,h" (mm) を読みます。
        /// </summary>
        internal static RectangleF ToRect(string text_)
        {
            // Missing attributes arrive here as null and give an empty rectangle.
            if (string.IsNullOrEmpty(text_))
            {
                return RectangleF.Empty;
            }
            string[] v = text_.Split(',');
            // Width and height are optional: "10,20" gives (10, 20, 0, 0), and "10,20,30,5" gives
            // a 30 by 5 mm box at (10, 20).
            return new RectangleF(ToFloat(v[0]), ToFloat(v[1]), v.Length > 2 ? ToFloat(v[2]) : 0f, v.Length > 3 ? ToFloat(v[3]) : 0f);
        }

        #endregion
    }

    /// <summary>
    /// 1帳票 (1ページの様式) のレイアウト
    /// </summary>
    public class Layout
    {
        /// <summary>用紙の大きさ (mm、縦向き)</summary>
        private static readonly Dictionary<string, SizeF> _Papers = new Dictionary<string, SizeF>(StringComparer.OrdinalIgnoreCase)
        {
            { "A4", new SizeF(210f, 297f) },
            { "A3", new SizeF(297f, 420f) },
            { "B4", new SizeF(257f, 364f) },
            { "B5", new SizeF(182f, 257f) },
        };

        /// <summary>
        /// These values apply to a layout built from an ID alone: A4 portrait, one row per page and
        /// all three targets allowed; Read replaces them from the attributes.
        /// </summary>
        public Layout(string id_)
        {
            this.ID = id_;
            this.Name = id_;
            this.PaperName = "A4";
            this.FontName = "MS Gothic";
            this.FontSize = 9f;
            this.RowsPerPage = 1;
            this.Target = (int)(Targets.白紙 | Targets.白黒 | Targets.印字のみ);
            this.Fields = new List<LayoutField>();
        }

        #region プロパティ

        /// <summary>帳票 ID</summary>
        public string ID { get; private set; }

        /// <summary>帳票名</summary>
        public string Name { get; set; }

        /// <summary>用紙 ("A4" など)</summary>
        public string PaperName { get; set; }

        /// <summary>横向き</summary>
        public bool Landscape { get; set; }

        /// <summary>既定のフォント</summary>
        public string FontName { get; set; }

        /// <summary>既定の文字の大きさ (pt)</summary>
        public float FontSize { get; set; }

        /// <summary>1ページの明細行数 (項目の rep の最大。レコード番号は項目ごとの rep で決まります)</summary>
        public int RowsPerPage { get; set; }

        /// <summary>印刷できる対象 (Targets のビット)</summary>
        public int Target { get; set; }

        /// <summary>カラーの様式か</summary>
        public bool IsColor { get; set; }

        /// <summary>見出しの範囲 (なければ空)</summary>
        public RectangleF HeaderRange { get; set; }

        /// <summary>ページ番号の範囲 (なければ空)</summary>
        public RectangleF FooterRange { get; set; }

        /// <summary>項目 (処理する順)</summary>
        public List<LayoutField> Fields { get; private set; }

        /// <summary>用紙の大きさ (mm、向きを考えたもの)</summary>
        public SizeF PaperSize
        {
            get
            {
                SizeF size;
                // An unknown or null paper name falls back to A4 instead of failing.
                if (!_Papers.TryGetValue(this.PaperName ?? string.Empty, out size))
                {
                    size = _Papers["A4"];
                }
                // Landscape swaps the sides, so A4 landscape is 297 by 210 mm.
                return this.Landscape ? new SizeF(size.Height, size.Width) : size;
            }
        }

        #endregion

        internal static Layout Read(XmlElement e_, string fontName_, float fontSize_)
        {
            // A missing id gives an empty ID, which still becomes a dictionary key.
            Layout layout = new Layout(e_.GetAttribute("id"));
            layout.Name = LayoutSet.Attr(e_, "name", layout.ID);
            layout.PaperName = LayoutSet.Attr(e_, "paper", "A4");
            // Only the exact text "1" turns a flag on; "true" or "yes" are read as off.
            layout.Landscape = LayoutSet.Attr(e_, "land", "0") == "1";
            // A layout's own font and size override the set's root defaults.
            layout.FontName = LayoutSet.Attr(e_, "font", fontName_);
            layout.FontSize = LayoutSet.ToFloat(LayoutSet.Attr(e_, "size", fontSize_.ToString(CultureInfo.InvariantCulture)));
            // target is a decimal integer of Targets bits; without it, the three default targets
            // stay.
            layout.Target = int.Parse(LayoutSet.Attr(e_, "target", layout.Target.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
            layout.IsColor = LayoutSet.Attr(e_, "color", "0") == "1";
            layout.HeaderRange = LayoutSet.ToRect(LayoutSet.Attr(e_, "header", null));
            layout.FooterRange = LayoutSet.ToRect(LayoutSet.Attr(e_, "footer", null));
            int rows = 1;
            foreach (XmlElement f in e_.GetElementsByTagName("f"))
            {
                // Fields inherit the layout's font, after any override at layout level.
                LayoutField field = LayoutField.Read(f, layout.FontName);
                layout.Fields.Add(field);
                // Keeps the largest rep; fields with rep 1, 10 and 5 give 10.
                rows = Math.Max(rows, field.Repeat);
            }
            // An explicit rows attribute wins over the computed maximum, even when it is smaller.
            layout.RowsPerPage = int.Parse(LayoutSet.Attr(e_, "rows", rows.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
            return layout;
        }
    }

    /// <summary>
    /// レイアウトの1項目。XML の属性:
    /// n 項目名 (FieldNameClass)・r 範囲 "x,y,w,h" (mm)・t 初めの文字・a 揃え L/C/R・s 文字の大きさ (pt)・bold "1"・
    /// box "1" 枠を描く・f 数値の書式 (.NET の書式、既定は桁区切り)・z "1" 0 は onJyokenZero が true のときだけ印字・
    /// j 個別判定要素・e "1" 実体なし・k 項目の種類 (DataKind)・c 描き方 (DrawCode)・rep 1ページの行数・
    /// p 行の間隔 "dx,dy" (既定は "0,高さ")・keta 固定桁数アイテムの桁数。
    /// 名前が "FORM_" で始まる項目は様式の一部 (見出しの文字と枠) で、データもコールバックも使わず、
    /// 印刷済みの用紙に印字するとき (Targets.印字のみ) は描きません。
    /// </summary>
    public class LayoutField
    {
        /// <summary>項目名</summary>
        public string Name { get; set; }

        /// <summary>範囲 (mm、1行目)</summary>
        public RectangleF Range { get; set; }

        /// <summary>初めの文字 (固定の文字)</summary>
        public string FixedText { get; set; }

        /// <summary>横の揃え</summary>
        public System.Drawing.StringAlignment Alignment { get; set; }

        /// <summary>揃えを書いたか (書かなければ数値は右、それ以外は左)</summary>
        public bool HasAlignment { get; set; }

        /// <summary>フォント</summary>
        public string FontName { get; set; }

        /// <summary>文字の大きさ (pt、0 はレイアウトの既定)</summary>
        public float FontSize { get; set; }

        /// <summary>太字</summary>
        public bool Bold { get; set; }

        /// <summary>枠を描く</summary>
        public bool Box { get; set; }

        /// <summary>数値の書式 (空は既定)</summary>
        public string Format { get; set; }

        /// <summary>0 を印字しない (onJyokenZero が true なら印字)</summary>
        public bool ZeroSuppress { get; set; }

        /// <summary>個別判定要素</summary>
        public string Jyoken { get; set; }

        /// <summary>実体なし</summary>
        public bool NoEntity { get; set; }

        /// <summary>項目の種類</summary>
        public DataKind Kind { get; set; }

        /// <summary>描き方</summary>
        public DrawCode Code { get; set; }

        /// <summary>1ページの行数</summary>
        public int Repeat { get; set; }

        /// <summary>行の間隔 (mm)</summary>
        public SizeF Pitch { get; set; }

        /// <summary>固定桁数アイテムの桁数</summary>
        public int Keta { get; set; }

        /// <summary>様式の一部 (名前が "FORM_" で始まる)</summary>
        public bool IsForm
        {
            // The check is ordinal and case-sensitive, so "form_x" is not a form field.
            get { return this.Name != null && this.Name.StartsWith("FORM_", StringComparison.Ordinal); }
        }

        internal static LayoutField Read(XmlElement e_, string fontName_)
        {
            LayoutField field = new LayoutField();
            // A missing n gives an empty name, which is not a form field.
            field.Name = e_.GetAttribute("n");
            field.Range = LayoutSet.ToRect(LayoutSet.Attr(e_, "r", null));
            field.FixedText = LayoutSet.Attr(e_, "t", string.Empty);
            // Recorded separately because Alignment is Near both for "L" and for no attribute, and
            // only this flag tells the two apart.
            field.HasAlignment = e_.HasAttribute("a");
            // Any value other than "C" or "R", lower case included, gives left alignment.
            switch (LayoutSet.Attr(e_, "a", "L"))
            {
                case "C":
                    field.Alignment = StringAlignment.Center;
                    break;
                case "R":
                    field.Alignment = StringAlignment.Far;
                    break;
                default:
                    field.Alignment = StringAlignment.Near;
                    break;
            }
            // The attribute for the field's font is font, not f; f is the number format read
            // below.
            field.FontName = LayoutSet.Attr(e_, "font", fontName_);
            // 0 means the field has no size of its own, so the layout's FontSize applies.
            field.FontSize = LayoutSet.ToFloat(LayoutSet.Attr(e_, "s", "0"));
            field.Bold = LayoutSet.Attr(e_, "bold", "0") == "1";
            field.Box = LayoutSet.Attr(e_, "box", "0") == "1";
            field.Format = LayoutSet.Attr(e_, "f", string.Empty);
            field.ZeroSuppress = LayoutSet.Attr(e_, "z", "0") == "1";
            field.Jyoken = LayoutSet.Attr(e_, "j", string.Empty);
            field.NoEntity = LayoutSet.Attr(e_, "e", "0") == "1";
            // A rep below 1, including 0 or a negative number, is raised to 1.
            field.Repeat = Math.Max(1, int.Parse(LayoutSet.Attr(e_, "rep", "1"), CultureInfo.InvariantCulture));
            // Enum.Parse is case-sensitive and throws on an unknown name; without k, a field with
            // rep above 1 is a detail item and any other field a fixed value.
            field.Kind = e_.HasAttribute("k")
                ? (DataKind)Enum.Parse(typeof(DataKind), e_.GetAttribute("k"))
                : (field.Repeat > 1 ? DataKind._明細 : DataKind._固定値);
            field.Code = e_.HasAttribute("c") ? (DrawCode)Enum.Parse(typeof(DrawCode), e_.GetAttribute("c")) : DrawCode.Normal;
            RectangleF pitch = LayoutSet.ToRect(LayoutSet.Attr(e_, "p", null));
            // Without p, the pitch is zero across and the field's own height down, so
            // r="10,50,30,6" gives (0, 6); with p, only its first two numbers are used.
            field.Pitch = e_.HasAttribute("p") ? new SizeF(pitch.X, pitch.Y) : new SizeF(0f, field.Range.Height);
            // keta must be a decimal integer; without it the digit count is 0.
            field.Keta = int.Parse(LayoutSet.Attr(e_, "keta", "0"), CultureInfo.InvariantCulture);
            return field;
        }
    }
}
