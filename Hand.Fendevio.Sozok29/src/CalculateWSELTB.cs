/*
 * Recomputes each WSELTB1 row against the SZAIRI1 row keyed by its C1, passing the rows one by one
 * to RowCalculate. For rows with C5 equal to 1, it sets a cap from the category label in C202 and
 * a selection ratio, then copies the label, cap and ratio onto the SZAIRI1 row. For C5 equal to 4,
 * it switches the C1201/C1202 pair between automatic transfer and cleared manual values. Rows
 * without a matching SZAIRI1 row, or with any other C5, are left unchanged.
 */
using System;
using System.Data;

namespace Hand.Fendevio.Sozok29
{
    public class CalculateWSELTB : Hand.Fendevio.Lambda.ICalculate
    {

        /// <summary>
        /// フォーム('WSELTB')を識別する文字列を返します。
        /// </summary>
        public string FormName
        {
            get
            {
                return "WSELTB";
            }
        }

        /// <summary>
        /// 計算を行います。
        /// </summary>
        /// <param name="D">リレーションを行うデータマネージャ。</param>
        /// <param name="eventArgs_">小ロータスから渡される情報。</param>
        public void Calculate(Hand.Fendevio.Lambda.DataManager D, EventArgs eventArgs_)
        {
            DataRow[] drs = null;

            try
            {
                // Select() with no arguments returns every row. Each row is computed only from
                // itself and its own SZAIRI1 row, so the order does not change the results.
                drs = D.T.Tables["WSELTB1"].Select();

                for (int i = 0; i < drs.Length; i++)
                {
                    RowCalculate(D, drs[i] as DB.WSELTB1Row);

                }
            }
            catch (Exception ex)
            {
                throw ex;
            }



        }

        /// <summary>
        /// Public, so a single row can be recalculated on its own. It writes back to the SZAIRI1
        /// row only in the C5 = 1 case.
        /// </summary>
        public void RowCalculate(Hand.Fendevio.Lambda.DataManager D, DB.WSELTB1Row WSELTB1Row_)
        {
            DB.SZAIRI1Row SZAIRI1Row_ = null;
            try
            {
                SZAIRI1Row_ = CalculateCommon.IsSZAIRI1Row(D, WSELTB1Row_.C1);
                if (SZAIRI1Row_ != null)
                {

                    int decSelMax = 0;
                    decimal decSelection = 0;
                    decimal decTheoryValue = 0;

                    switch (WSELTB1Row_.C5)
                    {
                        case 1:
                            {
                                decSelMax = 0;
                                decSelection = 0;
                                // The reference value is SZAIRI1's text field C173 parsed as a
                                // decimal. A zero value makes the selection 0 below instead of
                                // being divided by.
                                decTheoryValue = (decimal)SozokuUtility.StringToDecimal(SZAIRI1Row_.C173);

                                // Labels outside the three listed categories leave the cap at 0,
                                // and the second switch then also leaves the selection at 0.
                                switch (WSELTB1Row_.C202)
                                {
                                    case "80％特定事業用宅地等":
                                    case "80％特定同族会社事業用宅地等":
                                        decSelMax = 400;
                                        break;
                                    case "80％特定居住用宅地等":
                                        decSelMax = 330;
                                        break;
                                    case "50％貸付事業用宅地等":
                                        decSelMax = 200;
                                        break;
                                    default:
                                        break;
                                }
                                WSELTB1Row_.C203 = decSelMax;

                                // The ratio is C216 / reference × rate × cap / 200, with a rate of
                                // 0.8 or 0.5 chosen by the label. Example: C216 = 100, reference
                                // 400, the 80% residential label with cap 330 gives 0.25 × 0.8 =
                                // 0.2, × 330 = 66, / 200 = 0.33.
                                switch (WSELTB1Row_.C202)
                                {
                                    case "80％特定事業用宅地等":
                                    case "80％特定居住用宅地等":
                                    case "80％特定同族会社事業用宅地等":
                                        if (decTheoryValue != 0)
                                            decSelection = WSELTB1Row_.C216 / decTheoryValue * (decimal)0.8 * WSELTB1Row_.C203 / 200;
                                        else
                                            decSelection = 0;
                                        break;
                                    case "50％貸付事業用宅地等":
                                        if (decTheoryValue != 0)
                                            decSelection = WSELTB1Row_.C216 / decTheoryValue * (decimal)0.5 * WSELTB1Row_.C203 / 200;
                                        else
                                            decSelection = 0;
                                        break;
                                    default:
                                        break;
                                }
                                WSELTB1Row_.C204 = decSelection;

                                //自由部分内容転記
                                SZAIRI1Row_.C202 = WSELTB1Row_.C202;
                                // The cap and ratio copied here are the values just computed for
                                // this row, so SZAIRI1 always matches the WSELTB1 row after a
                                // pass.
                                SZAIRI1Row_.C203 = WSELTB1Row_.C203;
                                SZAIRI1Row_.C204 = WSELTB1Row_.C204;

                                break;
                            }
                        case 4:
                            {
                                // When C2 equals 1, the two text fields keep their contents and
                                // are marked for automatic transfer. Otherwise they are emptied
                                // and marked manual.
                                if (WSELTB1Row_.C2 == 1)
                                {
                                    WSELTB1Row_.A_C1201 = (int)DB.WSELTB1Row.AttributeEnum.TenkiRcvAutomatically;
                                    WSELTB1Row_.A_C1202 = (int)DB.WSELTB1Row.AttributeEnum.TenkiRcvAutomatically;
                                }
                                else
                                {
                                    WSELTB1Row_.C1201 = string.Empty;
                                    WSELTB1Row_.C1202 = string.Empty;
                                    WSELTB1Row_.A_C1201 = (int)DB.WSELTB1Row.AttributeEnum.TenkiRcvManually;
                                    WSELTB1Row_.A_C1202 = (int)DB.WSELTB1Row.AttributeEnum.TenkiRcvManually;
                                }
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

    }
}
