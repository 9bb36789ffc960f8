using System;
using System.Data;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio
{
    /// <summary>
    /// 相続税の計算と画面で共通に使う定義と関数です。
    /// </summary>
    public static class SozokCommonCls
    {
        #region 型

        /// <summary>
        /// 財産を選ぶ画面の種類。値は特例の選択 (SELECT1.C1) の画面の種類と同じです。
        /// </summary>
        public enum ZaisanSelectFormType
        {
            /// <summary>第11表付表2の1の2 (小規模宅地等、画面 S11F21)</summary>
            第11表付表2の1の2 = 1,
            /// <summary>第11表付表2の3 (特定計画山林、画面 S11F23)</summary>
            第11表付表2の3 = 2,
            /// <summary>第11表付表4 (画面 S11F40)</summary>
            第11表付表4 = 3,
        }

        /// <summary>
        /// あん分割合の計算の 1 人分。端数の調整 (ListComparer の順) に使います。
        /// </summary>
        public struct AnbunLst
        {
            /// <summary>相続人等の行</summary>
            public Sozok29.DB.KSOZK11Row KSOZK11Row_;
            /// <summary>表示順 (C1)</summary>
            public int No_;
            /// <summary>相続人コード (C2)</summary>
            public int Code_;
            /// <summary>あん分割合 (有効桁数で切り捨て)</summary>
            public decimal AnbunWariai;
            /// <summary>あん分割合 (有効桁数＋1 桁で切り捨て、端数の調整用)</summary>
            public decimal AnbunWariai1;
            /// <summary>有効桁数の次の桁の数字 (大きい人から端数を足します)</summary>
            public int YukoSuMinus1;
        }

        #endregion

        #region 起動時の設定

        /// <summary>
        /// 一覧 (選択のダイアログ) ごとの、最後に選んだ行の位置 (帳票ID → 位置)
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<string, int> _SelectFormIndex = new System.Collections.Generic.Dictionary<string, int>();

        /// <summary>
        /// 類似の項目の表 (リソースの CSV の各行を "," で分けたもの)
        /// </summary>
        private static readonly System.Collections.Generic.List<string[]> _RuijiFields = new System.Collections.Generic.List<string[]>();

        /// <summary>
        /// 起動時の設定。一覧で覚えている行の位置を消します。
        /// </summary>
        public static void FirstSetting()
        {
            _SelectFormIndex.Clear();
        }

        /// <summary>
        /// 類似の項目の表を、このプログラムに埋め込んだ CSV (UTF-8) から読みます。リソースがなければ表は空のままです。
        /// </summary>
        /// <param name="resourceName_">リソースの名前 ("Hand.Fendevio.Sozok29.RuijiH29.csv")</param>
        public static void ReadRuijiFields(string resourceName_)
        {
            _RuijiFields.Clear();
            using (System.IO.Stream stream_ = typeof(SozokCommonCls).Assembly.GetManifestResourceStream(resourceName_))
            {
                if (stream_ == null) return;
                using (System.IO.StreamReader reader_ = new System.IO.StreamReader(stream_, System.Text.Encoding.UTF8))
                {
                    string line_;
                    while ((line_ = reader_.ReadLine()) != null)
                    {
                        if (line_.Trim().Length > 0) _RuijiFields.Add(line_.Split(','));
                    }
                }
            }
        }

        /// <summary>
        /// 類似業種比準価額の業種目 gyosyu_ の行 (列 1 が業種目。なければ null)
        /// </summary>
        public static string[] GetRuijiFields(string gyosyu_)
        {
            return _RuijiFields.Find(f => f.Length > 1 && f[1] == gyosyu_);
        }

        /// <summary>
        /// 一覧 id_ で最後に選んだ行の位置 (まだなければ 0)
        /// </summary>
        public static int Get_SelectForm_Index(string id_)
        {
            int index_;
            return id_ != null && _SelectFormIndex.TryGetValue(id_, out index_) ? index_ : 0;
        }

        /// <summary>
        /// 一覧 id_ で選んだ行の位置を覚えます (一覧のボタンで開き直すときの最初の行)。
        /// </summary>
        public static void Set_SelectForm_Index(string id_, int index_)
        {
            if (id_ == null) return;
            _SelectFormIndex[id_] = index_ < 0 ? 0 : index_;
        }

        #endregion

        #region 財産 (SZAIRI1) の条件

        /// <summary>
        /// 入力された財産 (種類 C101 がある行) の条件。既定の空き行を除きます。
        /// </summary>
        public static string SZAIRI1_Where = "ISNULL(C101,'')<>''";

        /// <summary>
        /// 空き行 (種類 C101 がない行) の条件。計算で作る財産の行に使い回します。
        /// </summary>
        public static string SZAIRI1_Where1 = "ISNULL(C101,'')=''";

        #endregion

        #region 計算

        /// <summary>
        /// あん分割合を有効桁数＋1 桁の整数にした値の書式 ("0" を有効桁数＋1 個)。
        /// 書式にした文字列の有効桁数番目の文字が、有効桁数の次の桁の数字です。
        /// </summary>
        /// <param name="D">DataManager (KKIHON_T_1_1_2 = あん分割合の有効桁数)</param>
        public static string AnbunWariaiStringFormat(DataManager D)
        {
            int keta_ = 0;

            try
            {
                keta_ = D["KKIHON_T_1_1_2"].I;
            }
            catch
            {
                keta_ = 0;
            }

            return new string('0', (keta_ < 0 ? 0 : keta_) + 1);
        }

        /// <summary>
        /// 表の集計 (DataTable.Compute) を decimal で返します。値がない (DBNull) ときや集計できないときは 0。
        /// </summary>
        /// <param name="D">DataManager</param>
        /// <param name="TableName_">表の名前</param>
        /// <param name="Expression_">集計式 (例 "SUM(C51)")</param>
        /// <param name="Filter_">条件 (例 "C11=2")</param>
        public static decimal IsCompute(DataManager D, string TableName_, string Expression_, string Filter_)
        {
            object obj_ = null;

            try
            {
                obj_ = D.T.Tables[TableName_].Compute(Expression_, Filter_);
                if (obj_ == null || obj_ is DBNull) return 0;
                return Convert.ToDecimal(obj_);
            }
            catch
            {
            }

            return 0;
        }

        /// <summary>
        /// 法定相続分に応ずる取得金額に相続税の速算表を当てた税額を返します。
        /// 平成27年1月1日以後の相続開始 (Year_ が 27 以上、または 0) は 55% までの 8 段階、
        /// それより前は 50% までの 6 段階です。
        /// </summary>
        /// <param name="Amount_">法定相続分に応ずる取得金額 (円)</param>
        /// <param name="Year_">相続開始の年 (平成、X_SOZOKUDAYyy)</param>
        public static decimal 基となる税額一般(decimal Amount_, int Year_)
        {
            if (Amount_ <= 0) return 0;

            // 率は百分率の整数で掛けてから割ります (結果に余分な小数の桁を付けないため)。

            if (Year_ == 0 || Year_ >= 27)
            {
                if (Amount_ <= 10000000m) return Amount_ * 10 / 100;
                if (Amount_ <= 30000000m) return Amount_ * 15 / 100 - 500000m;
                if (Amount_ <= 50000000m) return Amount_ * 20 / 100 - 2000000m;
                if (Amount_ <= 100000000m) return Amount_ * 30 / 100 - 7000000m;
                if (Amount_ <= 200000000m) return Amount_ * 40 / 100 - 17000000m;
                if (Amount_ <= 300000000m) return Amount_ * 45 / 100 - 27000000m;
                if (Amount_ <= 600000000m) return Amount_ * 50 / 100 - 42000000m;
                return Amount_ * 55 / 100 - 72000000m;
            }
            else
            {
                if (Amount_ <= 10000000m) return Amount_ * 10 / 100;
                if (Amount_ <= 30000000m) return Amount_ * 15 / 100 - 500000m;
                if (Amount_ <= 50000000m) return Amount_ * 20 / 100 - 2000000m;
                if (Amount_ <= 100000000m) return Amount_ * 30 / 100 - 7000000m;
                if (Amount_ <= 300000000m) return Amount_ * 40 / 100 - 17000000m;
                return Amount_ * 50 / 100 - 47000000m;
            }
        }

        #endregion
    }
}
