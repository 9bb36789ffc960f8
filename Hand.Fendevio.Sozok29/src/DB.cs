namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 型付き DataSet DB の手書き部分。
    /// 列とテーブルは Sozok2017.xsd から生成されるので、ここには計算処理が使う定数と列挙だけを置く。
    /// </summary>
    public partial class DB
    {
        #region KSOZK11Row

        /// <summary>
        /// KSOZK11 の行 (相続人等)
        /// </summary>
        public partial class KSOZK11Row
        {
            /// <summary>
            /// テーブル名
            /// </summary>
            public const string TABLE_NAME = "KSOZK11";

            /// <summary>
            /// 列名 VIEWIDX
            /// </summary>
            public const string C_KSOZK11_VIEWIDX = "VIEWIDX";

            /// <summary>
            /// 列名 C1
            /// </summary>
            public const string C_KSOZK11_C1 = "C1";

            /// <summary>
            /// 列名 F2
            /// </summary>
            public const string C_KSOZK11_F2 = "F2";
        }

        #endregion

        #region S010001Row

        /// <summary>
        /// S010001 の行 (第1表 各人)
        /// </summary>
        public partial class S010001Row
        {
            /// <summary>
            /// テーブル名
            /// </summary>
            public const string TABLE_NAME = "S010001";

            /// <summary>
            /// 列名 C2
            /// </summary>
            public const string C_S010001_C2 = "C2";
        }

        #endregion

        #region S010S01Row

        /// <summary>
        /// S010S01 の行 (第1表 修正申告用)
        /// </summary>
        public partial class S010S01Row
        {
            /// <summary>
            /// テーブル名
            /// </summary>
            public const string TABLE_NAME = "S010S01";

            /// <summary>
            /// 列名 C1
            /// </summary>
            public const string C_S010S01_C1 = "C1";

            /// <summary>
            /// 列名 C2
            /// </summary>
            public const string C_S010S01_C2 = "C2";
        }

        #endregion

        #region S030001Row

        /// <summary>
        /// S030001 の行 (第3表 各人)
        /// </summary>
        public partial class S030001Row
        {
            /// <summary>
            /// テーブル名
            /// </summary>
            public const string TABLE_NAME = "S030001";

            /// <summary>
            /// 列名 C2
            /// </summary>
            public const string C_S030001_C2 = "C2";
        }

        #endregion

        #region S030S01Row

        /// <summary>
        /// S030S01 の行 (第3表 修正申告用)
        /// </summary>
        public partial class S030S01Row
        {
            /// <summary>
            /// テーブル名
            /// </summary>
            public const string TABLE_NAME = "S030S01";

            /// <summary>
            /// 列名 C1
            /// </summary>
            public const string C_S030S01_C1 = "C1";

            /// <summary>
            /// 列名 C2
            /// </summary>
            public const string C_S030S01_C2 = "C2";
        }

        #endregion

        #region S082001Row

        /// <summary>
        /// S082001 の行 (第8の2表 各人)
        /// </summary>
        public partial class S082001Row
        {
            /// <summary>
            /// テーブル名
            /// </summary>
            public const string TABLE_NAME = "S082001";

            /// <summary>
            /// 列名 VIEWIDX
            /// </summary>
            public const string C_S082001_VIEWIDX = "VIEWIDX";

            /// <summary>
            /// 列名 C1
            /// </summary>
            public const string C_S082001_C1 = "C1";

            /// <summary>
            /// 列名 C10
            /// </summary>
            public const string C_S082001_C10 = "C10";

            /// <summary>
            /// 列名 C11
            /// </summary>
            public const string C_S082001_C11 = "C11";
        }

        #endregion

        #region S082002Row

        /// <summary>
        /// S082002 の行
        /// </summary>
        public partial class S082002Row
        {
            /// <summary>
            /// テーブル名
            /// </summary>
            public const string TABLE_NAME = "S082002";

            /// <summary>
            /// 列名 VIEWIDX
            /// </summary>
            public const string C_S082002_VIEWIDX = "VIEWIDX";

            /// <summary>
            /// 列名 C1
            /// </summary>
            public const string C_S082002_C1 = "C1";

            /// <summary>
            /// 列名 C5
            /// </summary>
            public const string C_S082002_C5 = "C5";
        }

        #endregion

        #region S082003Row

        /// <summary>
        /// S082003 の行
        /// </summary>
        public partial class S082003Row
        {
            /// <summary>
            /// テーブル名
            /// </summary>
            public const string TABLE_NAME = "S082003";

            /// <summary>
            /// 列名 VIEWIDX
            /// </summary>
            public const string C_S082003_VIEWIDX = "VIEWIDX";

            /// <summary>
            /// 列名 C1
            /// </summary>
            public const string C_S082003_C1 = "C1";
        }

        #endregion

        #region S082A01Row

        /// <summary>
        /// S082A01 の行
        /// </summary>
        public partial class S082A01Row
        {
            /// <summary>
            /// テーブル名
            /// </summary>
            public const string TABLE_NAME = "S082A01";

            /// <summary>
            /// 列名 VIEWIDX
            /// </summary>
            public const string C_S082A01_VIEWIDX = "VIEWIDX";

            /// <summary>
            /// 列名 C11
            /// </summary>
            public const string C_S082A01_C11 = "C11";

            /// <summary>
            /// 列名 C20
            /// </summary>
            public const string C_S082A01_C20 = "C20";
        }

        #endregion

        #region S082F11Row

        /// <summary>
        /// S082F11 の行
        /// </summary>
        public partial class S082F11Row
        {
            /// <summary>
            /// テーブル名
            /// </summary>
            public const string TABLE_NAME = "S082F11";

            /// <summary>
            /// 列名 C11
            /// </summary>
            public const string C_S082F11_C11 = "C11";

            /// <summary>
            /// 列名 C21
            /// </summary>
            public const string C_S082F11_C21 = "C21";
        }

        #endregion

        #region S082F21Row

        /// <summary>
        /// S082F21 の行
        /// </summary>
        public partial class S082F21Row
        {
            /// <summary>
            /// テーブル名
            /// </summary>
            public const string TABLE_NAME = "S082F21";

            /// <summary>
            /// 列名 C11
            /// </summary>
            public const string C_S082F21_C11 = "C11";

            /// <summary>
            /// 列名 C21
            /// </summary>
            public const string C_S082F21_C21 = "C21";
        }

        #endregion

        #region S082F31Row

        /// <summary>
        /// S082F31 の行
        /// </summary>
        public partial class S082F31Row
        {
            /// <summary>
            /// テーブル名
            /// </summary>
            public const string TABLE_NAME = "S082F31";

            /// <summary>
            /// 列名 C11
            /// </summary>
            public const string C_S082F31_C11 = "C11";

            /// <summary>
            /// 列名 C21
            /// </summary>
            public const string C_S082F31_C21 = "C21";
        }

        #endregion

        #region S082S01Row

        /// <summary>
        /// S082S01 の行 (第8の2表 修正申告用)
        /// </summary>
        public partial class S082S01Row
        {
            /// <summary>
            /// テーブル名
            /// </summary>
            public const string TABLE_NAME = "S082S01";

            /// <summary>
            /// 列名 VIEWIDX
            /// </summary>
            public const string C_S082S01_VIEWIDX = "VIEWIDX";

            /// <summary>
            /// 列名 C1
            /// </summary>
            public const string C_S082S01_C1 = "C1";

            /// <summary>
            /// 列名 C10
            /// </summary>
            public const string C_S082S01_C10 = "C10";

            /// <summary>
            /// 列名 C11
            /// </summary>
            public const string C_S082S01_C11 = "C11";
        }

        #endregion

        #region S082S02Row

        /// <summary>
        /// S082S02 の行
        /// </summary>
        public partial class S082S02Row
        {
            /// <summary>
            /// テーブル名
            /// </summary>
            public const string TABLE_NAME = "S082S02";

            /// <summary>
            /// 列名 VIEWIDX
            /// </summary>
            public const string C_S082S02_VIEWIDX = "VIEWIDX";

            /// <summary>
            /// 列名 C1
            /// </summary>
            public const string C_S082S02_C1 = "C1";

            /// <summary>
            /// 列名 C20
            /// </summary>
            public const string C_S082S02_C20 = "C20";
        }

        #endregion

        #region WKYOFU1Row

        /// <summary>
        /// WKYOFU1 の行
        /// </summary>
        public partial class WKYOFU1Row
        {
            /// <summary>
            /// A_ 列 (属性) に入れる値。
            /// 1 = 固定 (入力不可)、2 = 入力可、3 = 手入力された値、4 = 計算した値
            /// </summary>
            public enum AttributeEnum : byte
            {
                /// <summary>
                /// 転記行: 入力不可 (値は固定)
                /// </summary>
                TenkiRcvManually = 1,
                /// <summary>
                /// 転記行: 入力可
                /// </summary>
                TenkiRcvAutomatically = 2,
                /// <summary>
                /// 手入力された値 (再計算で上書きしない)
                /// </summary>
                NumManually = 3,
                /// <summary>
                /// 計算した値
                /// </summary>
                NumAutomatically = 4,
            }
        }

        #endregion

        #region WSELTB1Row

        /// <summary>
        /// WSELTB1 の行
        /// </summary>
        public partial class WSELTB1Row
        {
            /// <summary>
            /// A_ 列 (属性) に入れる値。
            /// 1 = 固定 (入力不可)、2 = 入力可、3 = 手入力された値、4 = 計算した値
            /// </summary>
            public enum AttributeEnum : byte
            {
                /// <summary>
                /// 転記行: 入力不可 (値は固定)
                /// </summary>
                TenkiRcvManually = 1,
                /// <summary>
                /// 転記行: 入力可
                /// </summary>
                TenkiRcvAutomatically = 2,
                /// <summary>
                /// 手入力された値 (再計算で上書きしない)
                /// </summary>
                NumManually = 3,
                /// <summary>
                /// 計算した値
                /// </summary>
                NumAutomatically = 4,
            }
        }

        #endregion

        #region WZAKYO1Row

        /// <summary>
        /// WZAKYO1 の行
        /// </summary>
        public partial class WZAKYO1Row
        {
            /// <summary>
            /// A_ 列 (属性) に入れる値。
            /// 1 = 固定 (入力不可)、2 = 入力可、3 = 手入力された値、4 = 計算した値
            /// </summary>
            public enum AttributeEnum : byte
            {
                /// <summary>
                /// 転記行: 入力不可 (値は固定)
                /// </summary>
                TenkiRcvManually = 1,
                /// <summary>
                /// 転記行: 入力可
                /// </summary>
                TenkiRcvAutomatically = 2,
                /// <summary>
                /// 手入力された値 (再計算で上書きしない)
                /// </summary>
                NumManually = 3,
                /// <summary>
                /// 計算した値
                /// </summary>
                NumAutomatically = 4,
            }
        }

        #endregion
    }
}
