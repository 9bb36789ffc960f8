using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 財産 (SZAIRI1) とその取得者 (SZAKYO1 の C2 が財産の番号 SZAIRI1.C1、C5 が取得者の順) を並べる画面の共通の部分。
    /// </summary>
    public partial class FormMDIBaseSozokBase
    {
        /// <summary>
        /// 取得者の明細に表示する列: 順、氏名、持分 (分子・分母)、特例の種類、面積、価額、選択した面積、課税価格に算入する価額、区分と選択
        /// </summary>
        protected static readonly string[] SZAKYO1Columns =
        {
            "C5", "C111", "C112", "C113", "C211", "C214", "C215", "C216", "C219", "C231", "C1200", "C1201", "C1202", "C1216",
        };

        /// <summary>
        /// 財産 C1_ の取得者の明細を直したあとの計算: 財産ごとの計算 (CalculateMain.ExecuteSZAIRI) をしてから、全体を計算します。
        /// (書き戻しの WSELTB1_TO_SZAKYO1_POST が財産ごとに ExecuteSZAIRI を呼ぶのと同じ順です)
        /// </summary>
        protected void RecalculateAsset(int C1_)
        {
            if (this.D == null || this.D.IsReadOnly || C1_ == 0)
            {
                return;
            }
            try
            {
                CalculateMain.ExecuteSZAIRI(this.D, C1_);
                this.D.ForcedInvokeCalculate(this.IsId);
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
            }
        }
    }
}
