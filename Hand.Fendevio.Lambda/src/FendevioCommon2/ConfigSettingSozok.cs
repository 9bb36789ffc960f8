using System;

namespace Hand.Fendevio.FendevioCommon2
{
    /// <summary>
    /// 相続税の設定 (印字設定と印刷の画面の選択)。ConfigManager の設定ファイルに入ります。
    /// </summary>
    public class ConfigSettingSozok
    {
        public ConfigSettingSozok()
        {
            this.PreviewComboBoxSelectedValue = string.Empty;
            this.IsPrintIsanbuTitleLeft = true;
            this.IsTP1_1_2 = true;
        }

        #region 個人番号の印字 (帳票ごと)

        /// <summary>第1表 (S01000) に個人番号を印字する</summary>
        public bool IsS01000_T_P_2_1 { get; set; }

        /// <summary>第1表 (修正, S010S0) に個人番号を印字する</summary>
        public bool IsS010S0_T_P_2_1 { get; set; }

        /// <summary>第1表の付表1 (S010F1) に個人番号を印字する</summary>
        public bool IsS010F1_T_P_2_1 { get; set; }

        /// <summary>更正の請求書 (TEZ000・TEZ020) に個人番号を印字する</summary>
        public bool IsTEZ020_T_P_1_1 { get; set; }

        /// <summary>贈与税の申告書 (KSA010) に個人番号を印字する</summary>
        public bool IsKSA010_T_P_3_1 { get; set; }

        #endregion

        #region 印字設定

        /// <summary>第1表: 取得財産のない人も印字する</summary>
        public bool IsTP1_1_1 { get; set; }

        /// <summary>第1表: 各人の氏名・フリガナを印字する (承継の人以外。既定は印字する)</summary>
        public bool IsTP1_1_2 { get; set; }

        /// <summary>第1表の付表1の印字の設定</summary>
        public bool IsTP1_F_1 { get; set; }

        /// <summary>更正の請求書の印字の設定 2</summary>
        public bool IsTP1_2_2 { get; set; }

        /// <summary>更正の請求書の印字の設定 3</summary>
        public bool IsTP1_2_3 { get; set; }

        /// <summary>更正の請求書の印字の設定 4</summary>
        public bool IsTP1_2_4 { get; set; }

        /// <summary>更正の請求書の印字の設定 5</summary>
        public bool IsTP1_2_5 { get; set; }

        /// <summary>贈与税の申告書の印字の設定</summary>
        public bool IsTPZ1_1_2 { get; set; }

        /// <summary>白紙印刷: 申告書の控えを除く</summary>
        public bool IsPrintSinExceptHikae { get; set; }

        /// <summary>白紙印刷: 財産の明細を除く</summary>
        public bool IsPrintSinExceptZaisan { get; set; }

        /// <summary>白紙印刷: 税理士の書類を依頼者の順に並べる</summary>
        public bool IsPrintZeirishiSortByIraisha { get; set; }

        /// <summary>白紙印刷: 贈与税の書類を受贈者の順に並べる</summary>
        public bool IsPrintZouyoSortByZyuzosha { get; set; }

        /// <summary>遺産分割協議書の見出しを左上に印字する</summary>
        public bool IsPrintIsanbuTitleLeft { get; set; }

        /// <summary>印刷プレビューの 財産リスト / 申告書第11表 の選択</summary>
        public string PreviewComboBoxSelectedValue { get; set; }

        #endregion
    }
}
