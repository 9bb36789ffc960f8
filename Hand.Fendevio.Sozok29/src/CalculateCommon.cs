using System;
using System.Data;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 計算処理の共通関数です。
    /// 表の行の検索 (IsXxxRow)、元号、年齢、第15表の並び順を扱います。
    /// </summary>
    /// <remarks>
    /// 行の検索はどれも、条件に合う最初の行を返し、見つからないとき (表や列がないときも) は null を返します。
    /// キーが 2 つ以上ある検索で 0 を渡したキーは条件に使いません。
    /// </remarks>
    public static class CalculateCommon
    {
        #region 元号

        /// <summary>
        /// 元号の表 (名前、略号、元号コード、元年の西暦、始まりの日)。新しい順。
        /// 元号コードは申告書の記載に使う番号 (1:明治 2:大正 3:昭和 4:平成 5:令和) です。
        /// </summary>
        private static readonly string[] _NengoName = new string[] { "令和", "平成", "昭和", "大正", "明治" };
        private static readonly string[] _NengoRyaku = new string[] { "R", "H", "S", "T", "M" };
        private static readonly int[] _NengoAtai = new int[] { 5, 4, 3, 2, 1 };
        private static readonly int[] _NengoGannen = new int[] { 2019, 1989, 1926, 1912, 1868 };
        private static readonly DateTime[] _NengoStart = new DateTime[]
        {
            new DateTime(2019, 5, 1),
            new DateTime(1989, 1, 8),
            new DateTime(1926, 12, 25),
            new DateTime(1912, 7, 30),
            new DateTime(1868, 1, 25),
        };

        /// <summary>
        /// 今日の日付の元号 (例 "令和")
        /// </summary>
        public static string NowNewNengo()
        {
            int index_ = NengoIndex(DateTime.Today);
            return index_ < 0 ? string.Empty : _NengoName[index_];
        }

        /// <summary>
        /// 今日の日付の元号コード (4:平成 5:令和)
        /// </summary>
        public static int NowNewNengoAtai()
        {
            int index_ = NengoIndex(DateTime.Today);
            return index_ < 0 ? 0 : _NengoAtai[index_];
        }

        /// <summary>
        /// 日付の元号の位置 (_Nengo… の添字)。明治より前は -1。
        /// </summary>
        private static int NengoIndex(DateTime date_)
        {
            for (int i = 0; i < _NengoStart.Length; i++)
            {
                if (date_ >= _NengoStart[i]) return i;
            }
            return -1;
        }

        /// <summary>
        /// 和暦の年を西暦の年にします。
        /// 元号は名前 ("平成")、略号 ("H")、元号コード ("4") のどれでもよく、"西暦" は年をそのまま返します。
        /// わからないときは 0。
        /// </summary>
        private static int ToSeireki(string nengo_, int year_)
        {
            string nengo = (nengo_ ?? string.Empty).Trim().Replace("　", string.Empty);

            if (year_ <= 0) return 0;
            if (nengo == "西暦") return year_;

            for (int i = 0; i < _NengoName.Length; i++)
            {
                if (nengo == _NengoName[i]
                    || string.Equals(nengo, _NengoRyaku[i], StringComparison.OrdinalIgnoreCase)
                    || nengo == _NengoAtai[i].ToString())
                {
                    return _NengoGannen[i] + year_ - 1;
                }
            }

            // 元号がなく 4 桁の年なら西暦とみなします。
            if (nengo == string.Empty && year_ >= 1000) return year_;

            return 0;
        }

        #endregion

        #region 年齢

        /// <summary>
        /// 相続開始の日 (X_SOZOKUDAYera/yy/mm/dd) 現在の満年齢を返します。
        /// </summary>
        /// <param name="D">DataManager</param>
        /// <param name="Nengo_">生年月日の元号 (KSOZK11.C12)</param>
        /// <param name="Year_">生年月日の年 (KSOZK11.C13)</param>
        /// <param name="Month_">生年月日の月 (KSOZK11.C14)</param>
        /// <param name="Day_">生年月日の日 (KSOZK11.C15)</param>
        /// <returns>満年齢。生年月日か相続開始の日が入っていないときは 0</returns>
        public static int IsNenrei(DataManager D, string Nengo_, int Year_, int Month_, int Day_)
        {
            int birthYear_ = 0;
            int deathYear_ = 0;
            int deathMonth_ = 0;
            int deathDay_ = 0;
            int nenrei_ = 0;

            try
            {
                birthYear_ = ToSeireki(Nengo_, Year_);
                deathYear_ = ToSeireki(D["X_SOZOKUDAYera"].S, D["X_SOZOKUDAYyy"].I);
                deathMonth_ = D["X_SOZOKUDAYmm"].I;
                deathDay_ = D["X_SOZOKUDAYdd"].I;

                if (birthYear_ == 0 || deathYear_ == 0) return 0;
                if (Month_ < 1 || Month_ > 12 || Day_ < 1 || Day_ > 31) return 0;
                if (deathMonth_ < 1 || deathMonth_ > 12 || deathDay_ < 1 || deathDay_ > 31) return 0;

                // 誕生日の前日が終わると 1 歳増えるので、相続開始の日が誕生日より前ならまだ増えていません。
                nenrei_ = deathYear_ - birthYear_;
                if (deathMonth_ * 100 + deathDay_ < Month_ * 100 + Day_)
                {
                    nenrei_ -= 1;
                }
            }
            catch
            {
                nenrei_ = 0;
            }

            return nenrei_ < 0 ? 0 : nenrei_;
        }

        #endregion

        #region 第15表の並び順

        /// <summary>
        /// 第15表 (SZASUM1) の財産の種類ごとの細目。添字が並び順 (0 は「全て」)。
        /// </summary>
        private static readonly string[][] _15Kubun = new string[][]
        {
            null,
            new string[] { "全　　　　て", "　　 田", "　　 畑", "宅　　　　地", "山　　　　林", "その他の土地" },
            null,
            new string[] { "全　　　　て", "減価償却資産", "棚 卸 資 産", "売　 掛　 金", "その他の財産" },
            new string[] { "全　　　　て", "同族配当還元", "同族その他", "その他の株式", "公債及び社債", "受 益 証 券" },
            null,
            null,
            new string[] { "全　　　　て", "生命保険金等", "退職手当金等", "立　　　　木", "そ　 の　 他" },
            null,
        };

        /// <summary>
        /// 財産 (SZAIRI1) の第15表の並び順 (SZAIRI1.C100) を返します。
        /// 細目のある種類 (1 土地、3 事業用財産、4 有価証券、7 その他の財産) は細目の順 (1 から)、
        /// 種類 (C101) が空かわからないときは 99 です。細目のない種類は 0 です。
        /// </summary>
        /// <param name="D">DataManager</param>
        /// <param name="C2_">財産の種類 (SZAIRI1.C2)</param>
        /// <param name="C101_">細目 (SZAIRI1.C101)</param>
        public static int SortCode15Kubun(DataManager D, int C2_, string C101_)
        {
            string[] list_ = null;
            string key_ = null;

            if (C2_ < 0 || C2_ >= _15Kubun.Length) return 0;
            list_ = _15Kubun[C2_];
            if (list_ == null) return 0;

            key_ = C101_ ?? string.Empty;
            if (key_.Trim().Trim('　') == string.Empty) return 99;

            for (int i = 1; i < list_.Length; i++)
            {
                if (list_[i] == key_) return i;
            }
            // 空白の違いは無視します (「宅地」と「宅　　　　地」)。
            key_ = NoSpace(key_);
            for (int i = 1; i < list_.Length; i++)
            {
                if (NoSpace(list_[i]) == key_) return i;
            }

            return 99;
        }

        private static string NoSpace(string value_)
        {
            return value_.Replace(" ", string.Empty).Replace("　", string.Empty);
        }

        #endregion

        #region 行の検索

        /// <summary>
        /// 表の条件に合う最初の行を返します。ないときは null。
        /// </summary>
        private static DataRow IsRow(DataManager D, string TableName_, string Where_)
        {
            return IsRow(D, TableName_, Where_, string.Empty);
        }

        /// <summary>
        /// 表の条件に合う行を Sort_ の順に並べた最初の行を返します。ないときは null。
        /// </summary>
        private static DataRow IsRow(DataManager D, string TableName_, string Where_, string Sort_)
        {
            DataRow[] rows_ = null;

            try
            {
                rows_ = D.T.Tables[TableName_].Select(Where_, Sort_);
                if (rows_.Length != 0) return rows_[0];
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// 条件 "列=値" をつなぎます。値が 0 のキーは使いません。
        /// </summary>
        private static string Where(params object[] ColumnValue_)
        {
            string where_ = string.Empty;

            for (int i = 0; i + 1 < ColumnValue_.Length; i += 2)
            {
                int value_ = (int)ColumnValue_[i + 1];
                if (value_ == 0) continue;
                where_ += (where_ == string.Empty ? string.Empty : " AND ") + (string)ColumnValue_[i] + "=" + value_.ToString();
            }

            return where_;
        }

        #region 相続人等

        /// <summary>
        /// 相続人等 (KSOZK11) の行を相続人コード (C2) で返します。
        /// </summary>
        public static DB.KSOZK11Row IsKSOZK11Row(DataManager D, int C2_)
        {
            return IsRow(D, "KSOZK11", "C2=" + C2_.ToString()) as DB.KSOZK11Row;
        }

        /// <summary>
        /// 相続人等 (KSOZK11) の行を表示順 (C1) と相続人コード (C2) で返します。0 のキーは使いません。
        /// </summary>
        public static DB.KSOZK11Row IsKSOZK11Row(DataManager D, int C1_, int C2_)
        {
            if (C1_ == 0 && C2_ == 0) return null;
            return IsRow(D, "KSOZK11", Where("C1", C1_, "C2", C2_)) as DB.KSOZK11Row;
        }

        /// <summary>
        /// 相続人等 (KSOZK11) の行を相続人コード (C2) で返します。
        /// IsGokei_ が false のときは合計の行 (C1=0) を除きます。
        /// </summary>
        public static DB.KSOZK11Row IsKSOZK11Row(DataManager D, int C2_, bool IsGokei_)
        {
            return IsRow(D, "KSOZK11", "C2=" + C2_.ToString() + (IsGokei_ ? string.Empty : " AND C1<>0")) as DB.KSOZK11Row;
        }

        /// <summary>
        /// 税務代理権限証書 相続税 (KZDIRS1) の行を相続人コード (C2) で返します。
        /// </summary>
        public static DB.KZDIRS1Row IsKZDIRS1Row(DataManager D, int C2_)
        {
            return IsRow(D, "KZDIRS1", "C2=" + C2_.ToString()) as DB.KZDIRS1Row;
        }

        /// <summary>
        /// 税務代理権限証書 贈与税 (KZDIRZ1) の行を受贈者コード (C2) で返します。
        /// </summary>
        public static DB.KZDIRZ1Row IsKZDIRZ1Row(DataManager D, int C2_)
        {
            return IsRow(D, "KZDIRZ1", "C2=" + C2_.ToString()) as DB.KZDIRZ1Row;
        }

        /// <summary>
        /// 添付書面 1 (KZTPS11) の行を相続人コード (C2) で返します。
        /// </summary>
        public static DB.KZTPS11Row IsKZTPS11Row(DataManager D, int C2_)
        {
            return IsRow(D, "KZTPS11", "C2=" + C2_.ToString()) as DB.KZTPS11Row;
        }

        /// <summary>
        /// 添付書面 2 (KZTPS21) の行を相続人コード (C2) で返します。
        /// </summary>
        public static DB.KZTPS21Row IsKZTPS21Row(DataManager D, int C2_)
        {
            return IsRow(D, "KZTPS21", "C2=" + C2_.ToString()) as DB.KZTPS21Row;
        }

        /// <summary>
        /// 受贈者 (KZYUZO1) の行を受贈者コード (C2) で返します。
        /// </summary>
        public static DB.KZYUZO1Row IsKZYUZO1Row(DataManager D, int C2_)
        {
            return IsRow(D, "KZYUZO1", "C2=" + C2_.ToString()) as DB.KZYUZO1Row;
        }

        #endregion

        #region 延納

        /// <summary>
        /// CRZ1601 の行を相続人コード (C2) で返します。
        /// </summary>
        public static DB.CRZ1601Row IsCRZ1601Row(DataManager D, int C2_)
        {
            return IsRow(D, "CRZ1601", "C2=" + C2_.ToString()) as DB.CRZ1601Row;
        }

        /// <summary>
        /// 延納申請 (CRZ3101) の行を相続人コード (C2) で返します。
        /// </summary>
        public static DB.CRZ3101Row IsCRZ3101Row(DataManager D, int C2_)
        {
            return IsRow(D, "CRZ3101", "C2=" + C2_.ToString()) as DB.CRZ3101Row;
        }

        #endregion

        #region 第1表～第3表

        /// <summary>
        /// 第1表 (S010001) の行を相続人コード (C2) で返します。
        /// </summary>
        public static DB.S010001Row IsS010001Row(DataManager D, int C2_)
        {
            return IsRow(D, "S010001", "C2=" + C2_.ToString()) as DB.S010001Row;
        }

        /// <summary>
        /// 第1表 修正 (S010S01) の合計の行 (C1=0) を返します。
        /// </summary>
        public static DB.S010S01Row IsS010S01Row(DataManager D)
        {
            return IsRow(D, "S010S01", "C1=0") as DB.S010S01Row;
        }

        /// <summary>
        /// 第1表 修正 (S010S01) の行を相続人コード (C2) で返します (合計の行は C2=1)。
        /// </summary>
        public static DB.S010S01Row IsS010S01Row(DataManager D, int C2_)
        {
            return IsRow(D, "S010S01", "C2=" + C2_.ToString()) as DB.S010S01Row;
        }

        /// <summary>
        /// 第1表の付表1 (S010F11) の行を番号 (C1) で返します。
        /// </summary>
        public static DB.S010F11Row IsS010F11Row(DataManager D, int C1_)
        {
            return IsRow(D, "S010F11", "C1=" + C1_.ToString()) as DB.S010F11Row;
        }

        /// <summary>
        /// 第1表の付表1 (S010F11) の行を番号 (C1) と相続人コード (C9) で返します。0 のキーは使いません。
        /// </summary>
        public static DB.S010F11Row IsS010F11Row(DataManager D, int C1_, int C9_)
        {
            if (C1_ == 0 && C9_ == 0) return null;
            return IsRow(D, "S010F11", Where("C1", C1_, "C9", C9_)) as DB.S010F11Row;
        }

        /// <summary>
        /// 第3表 (S030001) の行を相続人コード (C2) で返します。
        /// </summary>
        public static DB.S030001Row IsS030001Row(DataManager D, int C2_)
        {
            return IsRow(D, "S030001", "C2=" + C2_.ToString()) as DB.S030001Row;
        }

        /// <summary>
        /// 第3表 修正 (S030S01) の合計の行 (C1=0) を返します。
        /// </summary>
        public static DB.S030S01Row IsS030S01Row(DataManager D)
        {
            return IsRow(D, "S030S01", "C1=0") as DB.S030S01Row;
        }

        /// <summary>
        /// 第3表 修正 (S030S01) の行を相続人コード (C2) で返します (合計の行は C2=1)。
        /// </summary>
        public static DB.S030S01Row IsS030S01Row(DataManager D, int C2_)
        {
            return IsRow(D, "S030S01", "C2=" + C2_.ToString()) as DB.S030S01Row;
        }

        #endregion

        #region 第4表～第8表

        /// <summary>
        /// 第4表 相続税額の加算 (S040001) の行を相続人コード (C11) で返します。
        /// </summary>
        public static DB.S040001Row IsS040001Row(DataManager D, int C11_)
        {
            return IsRow(D, "S040001", "C11=" + C11_.ToString()) as DB.S040001Row;
        }

        /// <summary>
        /// 第8表 農地等納税猶予 (S080002) の行を相続人コード (C2) で返します。
        /// </summary>
        public static DB.S080002Row IsS080002Row(DataManager D, int C2_)
        {
            return IsRow(D, "S080002", "C2=" + C2_.ToString()) as DB.S080002Row;
        }

        /// <summary>
        /// 第8表 農地等納税猶予 修正 (S080S01) の行を相続人コード (C2) で返します。
        /// </summary>
        public static DB.S080S01Row IsS080S01Row(DataManager D, int C2_)
        {
            return IsRow(D, "S080S01", "C2=" + C2_.ToString()) as DB.S080S01Row;
        }

        /// <summary>
        /// 第8の2表 株式等納税猶予 (S082001) の行を相続人コード (C11) で返します。
        /// </summary>
        public static DB.S082001Row IsS082001Row(DataManager D, int C11_)
        {
            return IsRow(D, "S082001", "C11=" + C11_.ToString()) as DB.S082001Row;
        }

        /// <summary>
        /// 第8の2表 株式等納税猶予 修正 (S082S01) の行を相続人コード (C11) で返します。
        /// </summary>
        public static DB.S082S01Row IsS082S01Row(DataManager D, int C11_)
        {
            return IsRow(D, "S082S01", "C11=" + C11_.ToString()) as DB.S082S01Row;
        }

        /// <summary>
        /// 第8の2表の付表1 (S082F11) の行を相続人コード (C11) と会社のキー (C21) で返します。
        /// </summary>
        public static DB.S082F11Row IsS082F11Row(DataManager D, int C11_, int C21_)
        {
            return IsRow(D, "S082F11", "C11=" + C11_.ToString() + " AND C21=" + C21_.ToString()) as DB.S082F11Row;
        }

        /// <summary>
        /// 第8の2表の付表2 (S082F21) の行を相続人コード (C11) と会社のキー (C21) で返します。
        /// </summary>
        public static DB.S082F21Row IsS082F21Row(DataManager D, int C11_, int C21_)
        {
            return IsRow(D, "S082F21", "C11=" + C11_.ToString() + " AND C21=" + C21_.ToString()) as DB.S082F21Row;
        }

        /// <summary>
        /// 第8の2表の付表3 (S082F31) の行を相続人コード (C11) と会社のキー (C21) で返します。
        /// </summary>
        public static DB.S082F31Row IsS082F31Row(DataManager D, int C11_, int C21_)
        {
            return IsRow(D, "S082F31", "C11=" + C11_.ToString() + " AND C21=" + C21_.ToString()) as DB.S082F31Row;
        }

        /// <summary>
        /// 2 以上の納税猶予の調整 (S083001) の行を相続人コード (C11) で返します。
        /// </summary>
        public static DB.S083001Row IsS083001Row(DataManager D, int C11_)
        {
            return IsRow(D, "S083001", "C11=" + C11_.ToString()) as DB.S083001Row;
        }

        /// <summary>
        /// 2 以上の納税猶予の調整 修正 (S083S01) の行を相続人コード (C11) で返します。
        /// </summary>
        public static DB.S083S01Row IsS083S01Row(DataManager D, int C11_)
        {
            return IsRow(D, "S083S01", "C11=" + C11_.ToString()) as DB.S083S01Row;
        }

        /// <summary>
        /// 第8の4表 医療法人持分納税猶予 (S085001) の行を相続人コード (C11) で返します。
        /// </summary>
        public static DB.S085001Row IsS085001Row(DataManager D, int C11_)
        {
            return IsRow(D, "S085001", "C11=" + C11_.ToString()) as DB.S085001Row;
        }

        /// <summary>
        /// 第8の4表 医療法人持分納税猶予 修正 (S085S01) の行を相続人コード (C11) で返します。
        /// </summary>
        public static DB.S085S01Row IsS085S01Row(DataManager D, int C11_)
        {
            return IsRow(D, "S085S01", "C11=" + C11_.ToString()) as DB.S085S01Row;
        }

        /// <summary>
        /// 医療法人の持分ごとの猶予税額 (S085003) の行を持分のキー (C21) で返します。
        /// </summary>
        public static DB.S085003Row IsS085003Row(DataManager D, int C21_)
        {
            return IsRow(D, "S085003", "C21=" + C21_.ToString()) as DB.S085003Row;
        }

        /// <summary>
        /// 医療法人の持分ごとの猶予税額 修正 (S085S02) の行を持分のキー (C21) で返します。
        /// </summary>
        public static DB.S085S02Row IsS085S02Row(DataManager D, int C21_)
        {
            return IsRow(D, "S085S02", "C21=" + C21_.ToString()) as DB.S085S02Row;
        }

        /// <summary>
        /// 医療法人の持分の一覧 (S085A01) の行を持分のキー (C21) で返します。
        /// </summary>
        public static DB.S085A01Row IsS085A01Row(DataManager D, int C21_)
        {
            return IsRow(D, "S085A01", "C21=" + C21_.ToString()) as DB.S085A01Row;
        }

        /// <summary>
        /// 第8の4表の付表 (S085F11) の行を相続人コード (C11) と持分のキー (C21) で返します。
        /// </summary>
        public static DB.S085F11Row IsS085F11Row(DataManager D, int C11_, int C21_)
        {
            return IsS085F11Row(D, C11_, 0, C21_);
        }

        /// <summary>
        /// 第8の4表の付表 (S085F11) の行を相続人コード (C11)、表示順 (C20)、持分のキー (C21) で返します。
        /// 0 のキーは使いません。
        /// </summary>
        public static DB.S085F11Row IsS085F11Row(DataManager D, int C11_, int C20_, int C21_)
        {
            if (C11_ == 0 && C20_ == 0 && C21_ == 0) return null;
            return IsRow(D, "S085F11", Where("C11", C11_, "C20", C20_, "C21", C21_), "C20") as DB.S085F11Row;
        }

        #endregion

        #region 第11表～第15表

        /// <summary>
        /// 第11表 (S110001) の行を相続人コード (C2) で返します。
        /// </summary>
        public static DB.S110001Row IsS110001Row(DataManager D, int C2_)
        {
            return IsRow(D, "S110001", "C2=" + C2_.ToString()) as DB.S110001Row;
        }

        /// <summary>
        /// 第11・11の2表の付表2の3 (S11F231) の行を表の番号 (C1) で返します。
        /// </summary>
        public static DB.S11F231Row IsS11F231Row(DataManager D, int C1_)
        {
            return IsRow(D, "S11F231", "C1=" + C1_.ToString()) as DB.S11F231Row;
        }

        /// <summary>
        /// 第11・11の2表の付表2の3 (S11F231) の行を表の番号 (C1) で返します。
        /// IsMake_ が true で行がないときは、その番号の行を作って返します (番号が 0 以下なら作りません)。
        /// </summary>
        public static DB.S11F231Row IsS11F231Row(DataManager D, int C1_, bool IsMake_)
        {
            DB.S11F231Row row_ = IsS11F231Row(D, C1_);
            if (row_ != null || !IsMake_ || C1_ <= 0) return row_;

            DB.S11F231DataTable table_ = ((DB)D.T).S11F231;
            bool invokeEvent_ = D.InvokeEvent;
            try
            {
                // 空の表を作るだけなので計算はしません
                D.InvokeEvent = false;
                row_ = table_.NewS11F231Row();
                object max_ = table_.Compute("MAX(VIEWIDX)", string.Empty);
                row_.VIEWIDX = (max_ is DBNull ? 0 : (int)max_) + 1;
                row_.C1 = C1_;
                table_.AddS11F231Row(row_);
            }
            finally
            {
                D.InvokeEvent = invokeEvent_;
            }
            return row_;
        }

        /// <summary>
        /// 第11の2表 (S112002) の行を相続人コード (C2) で返します。
        /// </summary>
        public static DB.S112002Row IsS112002Row(DataManager D, int C2_)
        {
            return IsRow(D, "S112002", "C2=" + C2_.ToString()) as DB.S112002Row;
        }

        /// <summary>
        /// 第12表 (S120001) の行を相続人コード (C2) で返します。
        /// </summary>
        public static DB.S120001Row IsS120001Row(DataManager D, int C2_)
        {
            return IsRow(D, "S120001", "C2=" + C2_.ToString()) as DB.S120001Row;
        }

        /// <summary>
        /// 第13表 債務 (S130001) の行を番号 (C1) で返します。
        /// </summary>
        public static DB.S130001Row IsS130001Row(DataManager D, int C1_)
        {
            return IsRow(D, "S130001", "C1=" + C1_.ToString()) as DB.S130001Row;
        }

        /// <summary>
        /// 第13表 葬式費用 (S130002) の行を番号 (C1) で返します。
        /// </summary>
        public static DB.S130002Row IsS130002Row(DataManager D, int C1_)
        {
            return IsRow(D, "S130002", "C1=" + C1_.ToString()) as DB.S130002Row;
        }

        /// <summary>
        /// 第13表 債務及び葬式費用の合計 (S130003) の行を相続人コード (C11) で返します。
        /// </summary>
        public static DB.S130003Row IsS130003Row(DataManager D, int C11_)
        {
            return IsRow(D, "S130003", "C11=" + C11_.ToString()) as DB.S130003Row;
        }

        /// <summary>
        /// 第14表 (S140002) の行を相続人コード (C2) で返します。
        /// </summary>
        public static DB.S140002Row IsS140002Row(DataManager D, int C2_)
        {
            return IsRow(D, "S140002", "C2=" + C2_.ToString()) as DB.S140002Row;
        }

        /// <summary>
        /// 第15表 (S150001) の行を相続人コード (C2) で返します。
        /// </summary>
        public static DB.S150001Row IsS150001Row(DataManager D, int C2_)
        {
            return IsRow(D, "S150001", "C2=" + C2_.ToString()) as DB.S150001Row;
        }

        #endregion

        #region 財産

        /// <summary>
        /// 特例の選択 (SELECT1) の行を財産の番号 (SZAIRI1.C1 を持つ C2) で返します。
        /// 同じ財産の行が 2 つ以上あるときは画面の種類 (C1) の小さい方です。
        /// </summary>
        public static DB.SELECT1Row IsSELECT1Row(DataManager D, int C2_)
        {
            return IsRow(D, "SELECT1", "C2=" + C2_.ToString(), "C1") as DB.SELECT1Row;
        }

        /// <summary>
        /// 財産 (SZAIRI1) の行を番号 (C1) で返します。
        /// </summary>
        public static DB.SZAIRI1Row IsSZAIRI1Row(DataManager D, int C1_)
        {
            return IsRow(D, "SZAIRI1", "C1=" + C1_.ToString()) as DB.SZAIRI1Row;
        }

        /// <summary>
        /// 財産の取得者 (SZAKYO1) の行を財産の番号 (C2 = SZAIRI1.C1) と取得者の順 (C5) で返します。
        /// </summary>
        public static DB.SZAKYO1Row IsSZAKYO1Row(DataManager D, int C2_, int C5_)
        {
            return IsRow(D, "SZAKYO1", "C2=" + C2_.ToString() + " AND C5=" + C5_.ToString()) as DB.SZAKYO1Row;
        }

        /// <summary>
        /// 財産の取得者 (SZAKYO1) の行を財産の番号 (C2) と取得者の順 (C5) で返します。
        /// ないときは行を作って表に加え、New_ を true にします。
        /// </summary>
        /// <param name="D">DataManager</param>
        /// <param name="C2_">財産の番号 (SZAIRI1.C1)</param>
        /// <param name="C3_">財産の種類 (SZAIRI1.C2)</param>
        /// <param name="C4_">種類の中の番号 (SZAIRI1.C3)</param>
        /// <param name="C5_">取得者の順</param>
        /// <param name="C6_">細目 (SZAIRI1.C101)</param>
        /// <param name="New_">行を作ったとき true</param>
        public static DB.SZAKYO1Row IsSZAKYO1Row(DataManager D, int C2_, int C3_, int C4_, int C5_, string C6_, ref bool New_)
        {
            object obj_ = null;
            DataTable table_ = null;
            DataRow row_ = null;

            New_ = false;

            try
            {
                row_ = IsRow(D, "SZAKYO1", "C2=" + C2_.ToString() + " AND C5=" + C5_.ToString());
                if (row_ != null)
                {
                    return row_ as DB.SZAKYO1Row;
                }

                table_ = D.T.Tables["SZAKYO1"];
                row_ = table_.NewRow();

                // 表示順と番号は表の最大値＋１ (空の表は 1)
                obj_ = table_.Compute("MAX(VIEWIDX)", null);
                row_["VIEWIDX"] = obj_ is DBNull ? 1 : Convert.ToInt32(obj_) + 1;
                obj_ = table_.Compute("MAX(C1)", null);
                SetValue(row_, "C1", obj_ is DBNull ? 1 : Convert.ToInt32(obj_) + 1);

                SetValue(row_, "C2", C2_);
                SetValue(row_, "C3", C3_);
                SetValue(row_, "C4", C4_);
                SetValue(row_, "C5", C5_);
                SetValue(row_, "C6", C6_ ?? string.Empty);

                table_.Rows.Add(row_);
                New_ = true;
            }
            catch
            {
                return null;
            }

            return row_ as DB.SZAKYO1Row;
        }

        /// <summary>
        /// 列の型に合わせて値を入れます。
        /// </summary>
        private static void SetValue(DataRow row_, string column_, object value_)
        {
            row_[column_] = Convert.ChangeType(value_, row_.Table.Columns[column_].DataType);
        }

        #endregion

        #region 修正申告の書面

        /// <summary>
        /// 修正申告の書面の管理 (TEZ02K1) の行を相続人コード (C2) で返します。
        /// </summary>
        public static DB.TEZ02K1Row IsTEZ02K1Row(DataManager D, int C2_)
        {
            return IsRow(D, "TEZ02K1", "C2=" + C2_.ToString()) as DB.TEZ02K1Row;
        }

        /// <summary>
        /// 書面 (TEZ0201) の行を書面のキー (C3 = TEZ02K1.C3) で返します。
        /// </summary>
        public static DB.TEZ0201Row IsTEZ0201Row(DataManager D, int C3_)
        {
            return IsRow(D, "TEZ0201", "C3=" + C3_.ToString()) as DB.TEZ0201Row;
        }

        /// <summary>
        /// 書面第1表の1 (TEZ0211) の行を書面のキー (C3) で返します。
        /// </summary>
        public static DB.TEZ0211Row IsTEZ0211Row(DataManager D, int C3_)
        {
            return IsRow(D, "TEZ0211", "C3=" + C3_.ToString()) as DB.TEZ0211Row;
        }

        /// <summary>
        /// 書面第1表の2 (TEZ0221) の行を書面のキー (C3) で返します。
        /// </summary>
        public static DB.TEZ0221Row IsTEZ0221Row(DataManager D, int C3_)
        {
            return IsRow(D, "TEZ0221", "C3=" + C3_.ToString()) as DB.TEZ0221Row;
        }

        /// <summary>
        /// 書面第2表 (TEZ0281) の行を書面のキー (C3) で返します。
        /// </summary>
        public static DB.TEZ0281Row IsTEZ0281Row(DataManager D, int C3_)
        {
            return IsRow(D, "TEZ0281", "C3=" + C3_.ToString()) as DB.TEZ0281Row;
        }

        /// <summary>
        /// 書面第11表 (TEZ0901) の行を書面のキー (C3) で返します。
        /// </summary>
        public static DB.TEZ0901Row IsTEZ0901Row(DataManager D, int C3_)
        {
            return IsRow(D, "TEZ0901", "C3=" + C3_.ToString()) as DB.TEZ0901Row;
        }

        /// <summary>
        /// 書面第12表 (TEZ0911) の行を書面のキー (C3) で返します。
        /// </summary>
        public static DB.TEZ0911Row IsTEZ0911Row(DataManager D, int C3_)
        {
            return IsRow(D, "TEZ0911", "C3=" + C3_.ToString()) as DB.TEZ0911Row;
        }

        #endregion

        #endregion

        #region 入力画面の設定

        /// <summary>
        /// データごとの、入力画面を一覧を通さずに開けるか (帳票ID → 開けるか)。データと一緒に消えます。
        /// </summary>
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<DataSet, System.Collections.Generic.Dictionary<string, bool>> _WindowFormConfig =
            new System.Runtime.CompilerServices.ConditionalWeakTable<DataSet, System.Collections.Generic.Dictionary<string, bool>>();

        /// <summary>
        /// 入力画面 id_ を一覧 (選択のダイアログ) を通さずに開けるか。
        /// 対象の行がなくて開けないとした画面 (IsWindowFormConfig(D, id_, false)) は、一覧の「新規」で開けるに戻るまで false です。
        /// </summary>
        public static bool IsWindowFormConfig(DataManager D, string id_)
        {
            bool enable_;
            if (D == null || D.T == null) return true;
            return !_WindowFormConfig.GetOrCreateValue(D.T).TryGetValue(id_, out enable_) || enable_;
        }

        /// <summary>
        /// 入力画面 id_ を一覧を通さずに開けるかを、今のデータについて覚えます。
        /// </summary>
        public static void IsWindowFormConfig(DataManager D, string id_, bool enable_)
        {
            if (D == null || D.T == null) return;
            _WindowFormConfig.GetOrCreateValue(D.T)[id_] = enable_;
        }

        #endregion
    }
}
