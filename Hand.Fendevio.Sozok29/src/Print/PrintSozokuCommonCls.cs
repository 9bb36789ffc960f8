/*
 * Static helpers shared by the inheritance-tax print and draw classes: page counts, trimming
 * trailing blank rows, fixed-width and vertical-text formatting, apportionment ratio text, the tax
 * accountant field checks, and individual number lookup and masking. The tax accountant checks
 * take no data argument. They read the static CurrentDataManager, which
 * SozokuDrawClass.OnDataManager sets just before each item is formatted, so they see the data of
 * the draw class now running. IsEmptyRow is the test of "no input" that both TrimEmptyRow and
 * SozokuPrintClass.HanteiVIEWIDX build on. The individual number helpers combine a lookup in the
 * cipher data with the per-form print setting and the copy index repeatCount_.
 */
using System;
using System.Data;
using System.Globalization;
using System.Text;
using Hand.Fendevio.FendevioCommon2;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 税理士欄の印字のパターン (項目の個別判定要素 "税理士パターン12"・"税理士パターン34" に対応)
    /// </summary>
    public enum ZeirishiPrintPattern
    {
        /// <summary>税理士欄を印字しない (税理士の氏名がない)</summary>
        印字しない,
        /// <summary>税理士区分 0 (税理士): パターン1・2 の欄</summary>
        税理士パターン12,
        /// <summary>税理士区分 0 以外 (税理士法人など): パターン3・4 の欄</summary>
        税理士パターン34,
    }

    /// <summary>
    /// 相続税の印刷クラスが共通に使う処理 (ページ数、空の行、文字の整形、個人番号、税理士欄、割合)
    /// </summary>
    public static class PrintSozokuCommonCls
    {
        /// <summary>個人番号を隠すときの文字</summary>
        public const string MYNUMBER_MASK = "＊";

        /// <summary>
        /// One shared encoder, used by GetByteLength; Shift_JIS gives 2 bytes for a full-width
        /// character and 1 for a half-width one.
        /// </summary>
        private static readonly Encoding _ShiftJis = Encoding.GetEncoding("Shift_JIS");

        #region ページ

        /// <summary>
        /// 1ページ perPage_ 行で rows_ 行を印刷するページ数 (行がなければ 0)。
        /// </summary>
        public static int PageHantei(int perPage_, int rows_)
        {
            // A page size of zero would divide by zero, and a negative one would give a
            // meaningless count, so it returns 0 pages just as an empty row count does.
            if (perPage_ <= 0 || rows_ <= 0)
            {
                return 0;
            }
            // Ceiling division in integers: with perPage_ 10, rows_ 21 gives (21 + 9) / 10 = 3
            // pages, and rows_ 20 gives 29 / 10 = 2.
            return (rows_ + perPage_ - 1) / perPage_;
        }

        #endregion

        #region 空の行

        /// <summary>
        /// 入力のない行か: VIEWIDX・属性 (A_…) の列と exclusionColumns_ の列を除くすべての列が、
        /// 空 (DBNull・空文字・0・false・列の既定値) の行。
        /// </summary>
        public static bool IsEmptyRow(DataRow row_, DataTable table_, string[] exclusionColumns_)
        {
            // Any single column holding input ends the scan with false, so the row is empty only
            // when every checked column passes.
            foreach (DataColumn column in table_.Columns)
            {
                string name = column.ColumnName;
                // The prefix test is ordinal and case-sensitive, so only an upper-case "A_" prefix
                // is skipped; a null exclusion list skips nothing beyond VIEWIDX and the A_
                // columns.
                if (name == "VIEWIDX" || name.StartsWith("A_", StringComparison.Ordinal)
                    || (exclusionColumns_ != null && Array.IndexOf(exclusionColumns_, name) >= 0))
                {
                    continue;
                }
                object value = row_[column];
                // A value equal to the column's DefaultValue counts as blank even when that
                // default is nonzero; for example, a column defaulting to 1 that still holds 1 is
                // not input.
                if (value == null || value is DBNull || value.Equals(column.DefaultValue))
                {
                    continue;
                }
                if (value is string)
                {
                    // Whitespace-only text is blank: "  " trims to length 0, and the loop moves on
                    // to the next column.
                    if (((string)value).Trim().Length > 0)
                    {
                        return false;
                    }
                }
                else if (value is bool)
                {
                    if ((bool)value)
                    {
                        return false;
                    }
                }
                else if (value is IConvertible)
                {
                    // Every IConvertible number is compared as a decimal, so 0, 0L and 0.0 are all
                    // blank. A value that cannot convert, such as a DateTime
                    // (InvalidCastException), lands in the catch and counts as input.
                    try
                    {
                        if (Convert.ToDecimal(value, CultureInfo.InvariantCulture) != 0)
                        {
                            return false;
                        }
                    }
                    catch
                    {
                        return false;
                    }
                }
                else
                {
                    // Any other type, for example a byte array, counts as input.
                    return false;
                }
            }
            // Reached when every checked column was blank, or when the table has only skipped
            // columns.
            return true;
        }

        /// <summary>
        /// 後ろの入力のない行を除きます (間の空の行は残します)。残った行数を返します。
        /// </summary>
        public static int TrimEmptyRow(ref DataRow[] rows_, DataTable table_, string[] exclusionColumns_)
        {
            // A null array stays null and reports 0 rows.
            if (rows_ == null)
            {
                return 0;
            }
            int count = rows_.Length;
            // Works backward from the end, so only trailing blanks go and blanks between filled
            // rows keep their positions; null entries count as blank. Example: [filled, empty,
            // filled, empty, null] stops at count 3.
            while (count > 0 && (rows_[count - 1] == null || IsEmptyRow(rows_[count - 1], table_, exclusionColumns_)))
            {
                count--;
            }
            if (count != rows_.Length)
            {
                // Array.Resize builds a shorter array and stores it in the caller's variable
                // through ref. When nothing was trimmed, the caller keeps the same array.
                Array.Resize(ref rows_, count);
            }
            return count;
        }

        /// <summary>
        /// 後ろの入力のない行を除きます (列 exclusionColumn_ は入力とみなしません)。
        /// </summary>
        public static int TrimEmptyRow(ref DataRow[] rows_, DataTable table_, string exclusionColumn_)
        {
            // A null exclusionColumn_ becomes an array holding null, which matches no column name,
            // so nothing extra is excluded.
            return TrimEmptyRow(ref rows_, table_, new string[] { exclusionColumn_ });
        }

        /// <summary>
        /// 後ろの入力のない行を除きます。
        /// </summary>
        public static int TrimEmptyRow(ref DataRow[] rows_, DataTable table_)
        {
            // The cast selects the string[] overload; a bare null would be ambiguous between this
            // method's string and string[] overloads.
            return TrimEmptyRow(ref rows_, table_, (string[])null);
        }

        #endregion

        #region 文字の整形

        /// <summary>
        /// 文字を width_ 文字にそろえます (長ければ切り、短ければ空白を足す)。
        /// isLeft_ が true なら左に寄せて後ろに、false なら右に寄せて前に空白を足します。
        /// </summary>
        public static string PattingMoji(string value_, int width_, bool isLeft_)
        {
            // Null is treated as "", so it comes back as width_ spaces.
            string value = value_ ?? string.Empty;
            if (value.Length >= width_)
            {
                // Both alignments keep the leading width_ UTF-16 characters, for example ("ABCDE",
                // 3, false) gives "ABC". A negative width_ reaches Substring and throws
                // ArgumentOutOfRangeException.
                return value.Substring(0, width_);
            }
            // ("AB", 4, true) gives "AB  ", and ("AB", 4, false) gives "  AB".
            return isLeft_ ? value.PadRight(width_) : value.PadLeft(width_);
        }

        /// <summary>
        /// 金額の銭の部分 (小数点以下2桁、"05" など)。
        /// </summary>
        public static string GetSenStrFromKingaku(decimal kingaku_)
        {
            // The absolute value drops the sign, and digits past the second are cut, not rounded:
            // -12.345 leaves fraction 0.345, times 100 is 34.5, truncated to 34, printed "34".
            decimal abs = Math.Abs(kingaku_);
            int sen = (int)decimal.Truncate((abs - decimal.Truncate(abs)) * 100m);
            // The "00" format keeps a leading zero: 0.05 gives 5, printed "05"; a whole amount
            // gives "00".
            return sen.ToString("00", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 続柄の中の数字を漢数字にします ("2男" → "二男")。
        /// </summary>
        public static string Convert_ZokugaraNum(string text_, string fieldName_)
        {
            // Indexed by digit value, so index 0 is 〇 and index 9 is 九.
            const string kanji = "〇一二三四五六七八九";
            StringBuilder result = new StringBuilder();
            foreach (char c in text_ ?? string.Empty)
            {
                if (c >= '0' && c <= '9')
                {
                    // c - '0' gives 0 to 9 for ASCII digits, and the next branch does the same for
                    // full-width digits, so "2男" and "２男" both become "二男".
                    result.Append(kanji[c - '0']);
                }
                else if (c >= '０' && c <= '９')
                {
                    result.Append(kanji[c - '０']);
                }
                else
                {
                    result.Append(c);
                }
            }
            // Only the pair 一〇 becomes 十: "10男" becomes "一〇男" and then "十男". "11男" stays "一一男",
            // and "20" stays "二〇".
            return result.ToString().Replace("一〇", "十");
        }

        /// <summary>
        /// 縦書き用に、半角の英数字と記号を全角に、"-"・"ー" を "｜" にします。
        /// </summary>
        public static string ConvertForTategaki(string text_)
        {
            StringBuilder result = new StringBuilder();
            foreach (char c in text_ ?? string.Empty)
            {
                // The ASCII hyphen, the long vowel mark, the full-width hyphen-minus and the
                // horizontal bar all become a vertical bar. This test comes before the ASCII
                // branch, so '-' never turns into '－'.
                if (c == '-' || c == 'ー' || c == '－' || c == '―')
                {
                    result.Append('｜');
                }
                else if (c > ' ' && c < 0x7F)
                {
                    // Printable ASCII '!' to '~' maps by the same offset onto the full-width
                    // block: 'A' (0x41) becomes 'Ａ' (0xFF21), and '1' becomes '１'. The space and
                    // control characters are outside the range.
                    result.Append((char)(c - '!' + '！'));
                }
                else
                {
                    // Spaces, kana, kanji and other characters already outside ASCII pass through
                    // unchanged.
                    result.Append(c);
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// 文字の Shift_JIS のバイト数 (全角 2、半角 1)。
        /// </summary>
        public static int GetByteLength(string text_)
        {
            // Null counts as 0 bytes; "相続A" counts 2 + 2 + 1 = 5.
            return _ShiftJis.GetByteCount(text_ ?? string.Empty);
        }

        #endregion

        #region 割合

        /// <summary>
        /// あん分割合を印字します (小数点以下 keta_ 桁。端数を調整しない設定 KKIHON_T_1_1_5 = 1 では持つ桁まで)。
        /// </summary>
        public static void AnbunWariai(ref OutRecClass outrec_, DataManager dm_, int recno_, int keta_, decimal wariai_)
        {
            // Always prints: the short overload fixes isGokei_ to true.
            AnbunWariai(ref outrec_, dm_, recno_, keta_, true, wariai_);
        }

        /// <summary>
        /// あん分割合を印字します。isGokei_ が false (取得者が1人でほかにあん分しない) なら印字しません。
        /// </summary>
        public static void AnbunWariai(ref OutRecClass outrec_, DataManager dm_, int recno_, int keta_, bool isGokei_, decimal wariai_)
        {
            if (!isGokei_)
            {
                // The field is hidden and Text[0] is left as it was.
                outrec_.IsPrint = false;
                return;
            }
            // The setting is read on each call. Without a data manager the ratio is rounded to
            // keta_ digits.
            bool isNoRound = dm_ != null && dm_["KKIHON_T_1_1_5"].I == 1;
            // With no rounding, "0.##########" shows up to 10 decimals without trailing zeros: 0.5
            // gives "0.5". Otherwise "F" + keta_ fixes the digits: with keta_ 2, 0.3333 gives
            // "0.33". A negative keta_ is clamped to "F0", so 0.6 gives "1".
            outrec_.Text[0] = isNoRound
                ? wariai_.ToString("0.##########", CultureInfo.InvariantCulture)
                : wariai_.ToString("F" + Math.Max(0, keta_), CultureInfo.InvariantCulture);
        }

        #endregion

        #region 相続人

        /// <summary>
        /// 年齢を印字できる相続人か (生年月日の年・月・日が入っている)。年齢が 0 歳でも印字するかの判定に使います。
        /// </summary>
        public static bool IsValidKSOZKAgeData(DB.KSOZK11Row row_, DataManager dm_)
        {
            // Needs C13, C14 and C15 all nonzero; a row with only the year filled, or a null row,
            // is rejected.
            return row_ != null && row_.C13 != 0 && row_.C14 != 0 && row_.C15 != 0;
        }

        #endregion

        #region 税理士欄

        /// <summary>
        /// 税理士欄の印字のパターン: 税理士の氏名がなければ印字しない、税理士区分 (X_ZEIRISHIKBN) 0 はパターン12、それ以外は 34。
        /// </summary>
        /// <param name="isZouyo_">贈与税の帳票か (同じ判定)</param>
        public static ZeirishiPrintPattern GetZeirishiPrintPattern(bool isZouyo_)
        {
            // Until a draw class has run OnDataManager this is null, and the result is 印字しない;
            // afterwards it is the data of the last draw class that formatted an item.
            DataManager dm = CurrentDataManager;
            // A name made only of spaces counts as no name.
            if (dm == null || dm["X_ZEIRISHINM"].S.Trim() == string.Empty)
            {
                return ZeirishiPrintPattern.印字しない;
            }
            // Any nonzero division value, for example 1 or 2, gives pattern 34.
            return dm["X_ZEIRISHIKBN"].I == 0 ? ZeirishiPrintPattern.税理士パターン12 : ZeirishiPrintPattern.税理士パターン34;
        }

        /// <summary>
        /// 税理士欄の印字のパターン (相続税の更正の請求書など)。
        /// </summary>
        public static ZeirishiPrintPattern GetZeirishiPrintPattern_1or2or34()
        {
            return GetZeirishiPrintPattern(false);
        }

        /// <summary>
        /// 税理士欄の印字のパターン (贈与税の帳票)。
        /// </summary>
        public static ZeirishiPrintPattern GetZeirishiPrintPattern_1or2or34_Zouyo()
        {
            return GetZeirishiPrintPattern(true);
        }

        /// <summary>
        /// 税理士欄の項目を印字するか: パターンが印字しないなら false。項目の個別判定要素が "税理士パターン…" なら
        /// パターンが同じときだけ、それ以外の項目は今の IsPrint のまま。
        /// </summary>
        public static bool IsPrintZeirishi(OutRecClass outrec_, bool isZouyo_, ZeirishiPrintPattern pattern_)
        {
            // 印字しない hides every item passed here, including items that carry no pattern condition.
            if (pattern_ == ZeirishiPrintPattern.印字しない)
            {
                return false;
            }
            string jyoken = outrec_.Jyoken.個別判定要素;
            if (jyoken.StartsWith("税理士パターン", StringComparison.Ordinal))
            {
                // The condition must match the enum member name exactly. Under pattern 34, an item
                // marked 税理士パターン12 gives false, and an item already hidden stays hidden.
                return outrec_.IsPrint && jyoken == pattern_.ToString();
            }
            // Items with any other condition keep their current IsPrint unchanged.
            return outrec_.IsPrint;
        }

        /// <summary>
        /// 税理士欄の判定に使うデータ。描画クラスが項目を処理する前に設定します (SozokuDrawClass.OnDataManager)。
        /// </summary>
        internal static DataManager CurrentDataManager;

        #endregion

        #region 個人番号

        /// <summary>
        /// 個人番号の ID (KSOZK11.C100 など) から番号を引きます: 暗号化データの NUMBER1 の mynumber、
        /// 空ならその行のクラウドの ID を持つ行 (クラウドから取得した行) の mynumber、なければクラウドから受け取った番号 (myHash[クラウドの ID][0])。見つからなければ空。
        /// </summary>
        public static string GetMyNumber_Sozok(DataManager dm_, string id_)
        {
            // A null data manager or an empty id gives "" without touching the tables.
            if (dm_ == null || string.IsNullOrEmpty(id_))
            {
                return string.Empty;
            }
            // The lookup needs the NUMBER1 table in the cipher data and its mynumber_id column;
            // without them there is no number.
            DataTable number1 = dm_.CipherD.T.Tables["NUMBER1"];
            if (number1 == null || !number1.Columns.Contains("mynumber_id"))
            {
                return string.Empty;
            }
            foreach (DataRow row in number1.Rows)
            {
                // Deleted rows are skipped, because reading their columns throws
                // DeletedRowInaccessibleException. The "as string" comparison means DBNull or
                // non-string ids never match.
                if (row.RowState == DataRowState.Deleted || !id_.Equals(row["mynumber_id"] as string))
                {
                    continue;
                }
                string number = number1.Columns.Contains("mynumber") ? row["mynumber"] as string : null;
                // A stored number on the row itself wins over both cloud fallbacks.
                if (!string.IsNullOrEmpty(number))
                {
                    return number;
                }
                string cloudId = number1.Columns.Contains("mynumber_id_cloud") ? row["mynumber_id_cloud"] as string : null;
                // A row with neither a number nor a cloud id is passed over, and the scan
                // continues with later rows.
                if (string.IsNullOrEmpty(cloudId))
                {
                    continue;
                }
                // Scans every row, the current one included (its mynumber is empty, so it cannot
                // match), and returns the first row in table order that shares the cloud id and
                // holds a number.
                foreach (DataRow fetched in number1.Rows)
                {
                    if (fetched.RowState != DataRowState.Deleted && cloudId.Equals(fetched["mynumber_id_cloud"] as string) && !string.IsNullOrEmpty(fetched["mynumber"] as string))
                    {
                        return (string)fetched["mynumber"];
                    }
                }
                string[] cloud;
                // Last fallback: the number received from the cloud, keyed by cloud id, using the
                // array's first element. If this also fails, the loop goes on to any later row
                // with the same id_.
                if (dm_.myHash.TryGetValue(cloudId, out cloud) && cloud != null && cloud.Length > 0)
                {
                    // A null first element returns "" at once, without trying later rows.
                    return cloud[0] ?? string.Empty;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// 帳票 id_ に個人番号を印字する設定か (印字設定の帳票ごとの指定。ない帳票は印字しない)。
        /// </summary>
        public static bool IsMyNumberPrint(string id_)
        {
            ConfigSettingSozok setting = ConfigManager.GetInstance().Setting.SozokSetting;
            string id = id_ ?? string.Empty;
            // The prefixes are tested in order and with ordinal comparison: "S01001" matches
            // S0100, while "S010F2" matches none and gives false. Every id starting with "TEZ"
            // shares one setting.
            if (id.StartsWith("S0100", StringComparison.Ordinal))
            {
                return setting.IsS01000_T_P_2_1;
            }
            if (id.StartsWith("S010S", StringComparison.Ordinal))
            {
                return setting.IsS010S0_T_P_2_1;
            }
            if (id.StartsWith("S010F1", StringComparison.Ordinal))
            {
                return setting.IsS010F1_T_P_2_1;
            }
            if (id.StartsWith("TEZ", StringComparison.Ordinal))
            {
                return setting.IsTEZ020_T_P_1_1;
            }
            if (id.StartsWith("KSA010", StringComparison.Ordinal))
            {
                return setting.IsKSA010_T_P_3_1;
            }
            return false;
        }

        /// <summary>
        /// 個人番号の欄に付く項目 (見出し・氏名など) の印字: 1部目 (repeatCount_ = 0) で、帳票が個人番号を印字する設定のときだけ。
        /// </summary>
        public static void MyNumberPrintIsPrintSetting(string id_, ref OutRecClass outrec_, int repeatCount_)
        {
            // This only narrows IsPrint: an item already hidden stays hidden, and a later copy
            // (repeatCount_ 1 or more) is always hidden.
            outrec_.IsPrint = outrec_.IsPrint && repeatCount_ == 0 && IsMyNumberPrint(id_);
        }

        /// <summary>
        /// 個人番号 str_ の印字: 番号がなければ印字しない。1部目で帳票が個人番号を印字する設定なら番号を、
        /// そうでなければ (控えなど) 番号の桁数の "＊" を印字します。
        /// </summary>
        public static void MyNumberPrintIsPrintSetting(string id_, ref OutRecClass outrec_, string str_, int recno_, int repeatCount_)
        {
            // With no number the item is hidden, rather than printed as an empty mask.
            if (string.IsNullOrEmpty(str_))
            {
                outrec_.IsPrint = false;
                return;
            }
            bool isPrint = repeatCount_ == 0 && IsMyNumberPrint(id_);
            // The mask has the same length as the number: a 12-character number prints as twelve
            // ＊. Insert(0, s, count) repeats s count times.
            outrec_.Text[0] = isPrint ? str_ : new StringBuilder().Insert(0, MYNUMBER_MASK, str_.Length).ToString();
        }

        #endregion
    }
}
