/*
 * Derives the computed columns of an HHZ0101 row from its HHZ0102 detail rows and from the
 * HHZ0201, HHZ0301 and HHZ0601 rows passed in. With Case_ 1 it totals the detail rows, turns the
 * totals into whole percentages and classifies them into band codes C201, C202, C203, C210 and
 * C310. For each band it marks exactly one label Pink and the others Pers. With Case_ 2 it fills
 * or clears the C7113–C7118 texts. Every call, whatever Case_ is, then runs the shared tail, which
 * fills the C7001, C8xxx and C9xxx fields from C101, C210 and C310 as they stand on the row. Any
 * field whose A_ flag is Lambda.AF.Query is skipped, so its stored value survives recalculation.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DB = Hand.Fendevio.Sozok29.DB;
using Utl = Hand.Fendevio.Lambda.Utility;

namespace Hand.Fendevio.Sozok29
{
    public partial class CalculateHHZ000 : Lambda.ICalculate
    {

        /// <summary>
        /// HHZ0101 各列データから計算可能なデータを算定する。算定前に関連する明細行は計算を行っておくこと。
        /// </summary>
        /// <param name="_HHZ0101Row">HHZ0101行オブジェクト</param>
        private void RowCalculate_HHZ0101Row(Lambda.DataManager D
            , DB.HHZ0101Row _HHZ0101Row, DB.HHZ0201Row _HHZ0201Row
            , DB.HHZ0301Row _HHZ0301Row, DB.HHZ0601Row _HHZ0601Row
            , int Case_)
        {
            System.Data.DataRow[] _Rows = null;
            // _Deleted is reset before each block that uses it. It records whether a field's flag
            // was System just before being switched to Pers, so the field's value is zeroed only
            // on that transition and a value entered while already Pers is kept.
            bool _Deleted = false;
            object _Obj = null;
            decimal _Sum = 0;
            decimal _SumNoukeiC16 = 0;
            decimal _SumKabunushiC16 = 0;
            decimal _SumC17 = 0;
            DB.HHZ0102Row _HHZ0102Row = null;

            try
            {
                // Only 1 and 2 do any work here; any other Case_ falls through to the shared tail
                // below.
                switch (Case_)
                {
                    case 1:
                        // C18 is always overwritten from the DataManager, while C19–C21 are copied
                        // only when their flag is not Query.
                        _HHZ0101Row.C18 = D["X_SOZOKUDAYera"].S;
                        if (_HHZ0101Row.A_C19 != Lambda.AF.Query) { _HHZ0101Row.C19 = D["X_SOZOKUDAYyy"].I; }
                        if (_HHZ0101Row.A_C20 != Lambda.AF.Query) { _HHZ0101Row.C20 = D["X_SOZOKUDAYmm"].I; }
                        if (_HHZ0101Row.A_C21 != Lambda.AF.Query) { _HHZ0101Row.C21 = D["X_SOZOKUDAYdd"].I; }

                        // C22 and C26 get the era literal only when C23 or C27 is nonzero, and an
                        // empty string otherwise.
                        _HHZ0101Row.C22 = _HHZ0101Row.C23 != 0 ? @"平成" : String.Empty;
                        _HHZ0101Row.C26 = _HHZ0101Row.C27 != 0 ? @"平成" : String.Empty;

                        // A C41 of 1 or 2 forces C42 to 1 with a Pers flag; any other value leaves
                        // C42 unchanged and flags it System. C42 later feeds F1 and C210.
                        if (_HHZ0101Row.C41 == 1 || _HHZ0101Row.C41 == 2)
                        { _HHZ0101Row.A_C42 = Lambda.AF.Pers; _HHZ0101Row.C42 = 1; }
                        else
                        { _HHZ0101Row.A_C42 = Lambda.AF.System; }

                        // The detail rows of this C1 are read in C3 order. The row with C3 1 gets
                        // C12 set to the literal that the Compute calls in the F1 block and in
                        // case 2 filter on, so this loop must run before them.
                        foreach (System.Data.DataRow Row in D.T.Tables["HHZ0102"].Select("C1=" + _HHZ0101Row.C1.ToString(), "C3"))
                        {
                            _HHZ0102Row = Row as DB.HHZ0102Row;
                            if (_HHZ0102Row.C3 == 1) { _HHZ0102Row.A_C12 = Lambda.AF.Pink; _HHZ0102Row.C12 = "納税義務者"; }
                            else { _HHZ0102Row.A_C12 = Lambda.AF.System; }

                            // C16 is C15 rounded down to zero decimals unless C16 is Query. The
                            // totals below then mix C16 values (for the rows marked 納 in C18, the
                            // rows marked 筆 in C19, and all rows) with the raw C15 sum.
                            if (_HHZ0102Row.A_C16 != Lambda.AF.Query) { _HHZ0102Row.C16 = Utl.RoundDown(_HHZ0102Row.C15, 0); }               //明細割合、割合分数小数点CUT
                            if (_HHZ0102Row.C18 == "納") { _SumNoukeiC16 += _HHZ0102Row.C16; }
                            if (_HHZ0102Row.C19 == "筆") { _SumKabunushiC16 += _HHZ0102Row.C16; }
                            _Sum += _HHZ0102Row.C15;
                            _SumC17 += _HHZ0102Row.C16;
                        }

                        // C101 is the raw C15 total plus C81. The tail subtracts C81 again, so
                        // after case 1 its divisor equals that C15 total unless C101 is Query.
                        // C102 is always overwritten, while C103 and C104 respect Query.
                        if (_HHZ0101Row.A_C101 != Lambda.AF.Query) { _HHZ0101Row.C101 = _Sum + _HHZ0101Row.C81; }
                        _HHZ0101Row.C102 = _SumNoukeiC16;
                        if (_HHZ0101Row.A_C103 != Lambda.AF.Query) { _HHZ0101Row.C103 = _SumKabunushiC16; }
                        if (_HHZ0101Row.A_C104 != Lambda.AF.Query) { _HHZ0101Row.C104 = _SumC17; }

                        MakeListSozokuName(D);

                        // This second pass divides by C104 as stored, which may be a Query value
                        // rather than the C16 total. C17 becomes a whole percentage and is 0 when
                        // C104 is 0.
                        foreach (System.Data.DataRow Row in D.T.Tables["HHZ0102"].Select("C1=" + _HHZ0101Row.C1.ToString(), "C3"))
                        {
                            _HHZ0102Row = Row as DB.HHZ0102Row;
                            if (_HHZ0101Row.C104 == 0) { _HHZ0102Row.C17 = 0; }
                            else
                            {
                                // A ratio strictly between 0.5 and 0.51 is forced to 51. For
                                // example, C16 505 over C104 1000 gives 0.505, which yields 51
                                // instead of 50. Exactly 0.5 stays 50.
                                _HHZ0102Row.C17 = (_HHZ0101Row.C104 == 0 ? 0 : (0.5M < (_HHZ0102Row.C16 / _HHZ0101Row.C104) && (_HHZ0102Row.C16 / _HHZ0101Row.C104) < 0.51M) ? 51M : Utl.RoundDown(_HHZ0102Row.C16 / _HHZ0101Row.C104 * 100, 0));
                            }
                        }

                        // C105 is the C102 share of C104 and C106 the C103 share, with the same 51
                        // rule. Both are 0 when C104 is 0, which avoids a division by zero.
                        if (_HHZ0101Row.C104 == 0) { _HHZ0101Row.C105 = 0; _HHZ0101Row.C106 = 0; }
                        else
                        {
                            _HHZ0101Row.C105 = (0.5M < (_HHZ0101Row.C102 / _HHZ0101Row.C104) && (_HHZ0101Row.C102 / _HHZ0101Row.C104) < 0.51M) ? 51M : Utl.RoundDown(_HHZ0101Row.C102 / _HHZ0101Row.C104 * 100, 0);
                            _HHZ0101Row.C106 = (0.5M < (_HHZ0101Row.C103 / _HHZ0101Row.C104) && (_HHZ0101Row.C103 / _HHZ0101Row.C104) < 0.51M) ? 51M : Utl.RoundDown(_HHZ0101Row.C103 / _HHZ0101Row.C104 * 100, 0);
                        }

                        /// ６号記載要領の4を参照 ///

                        //C9100 
                        _HHZ0101Row.C201 = _HHZ0101Row.C106 > 50 ? 2 : (_HHZ0101Row.C106 >= 30 && _HHZ0101Row.C106 <= 50 ? 1 : 0);
                        // C201 was set just above from C106: over 50 gives 2, 30 to 50 inclusive
                        // gives 1, below 30 gives 0. For example, C106 51 gives 2.
                        _HHZ0101Row.C2201 = "50％超";
                        _HHZ0101Row.C2202 = "30％以上50％以下";
                        _HHZ0101Row.C2203 = "30％未満";
                        // C201 only takes 0, 1 or 2, so every value hits a case. The matching
                        // label turns Pink and the other two Pers.
                        switch (_HHZ0101Row.C201)
                        {
                            case 0:
                                _HHZ0101Row.A_C2201 = Lambda.AF.Pers;
                                _HHZ0101Row.A_C2202 = Lambda.AF.Pers;
                                _HHZ0101Row.A_C2203 = Lambda.AF.Pink;
                                break;
                            case 1:
                                _HHZ0101Row.A_C2201 = Lambda.AF.Pers;
                                _HHZ0101Row.A_C2202 = Lambda.AF.Pink;
                                _HHZ0101Row.A_C2203 = Lambda.AF.Pers;
                                break;
                            case 2:
                                _HHZ0101Row.A_C2201 = Lambda.AF.Pink;
                                _HHZ0101Row.A_C2202 = Lambda.AF.Pers;
                                _HHZ0101Row.A_C2203 = Lambda.AF.Pers;
                                break;
                        }

                        //C9200
                        if (_HHZ0101Row.C201 == 2) { _HHZ0101Row.C202 = _HHZ0101Row.C105 > 50 ? 5 : 4; }
                        else if (_HHZ0101Row.C201 == 1) { _HHZ0101Row.C202 = _HHZ0101Row.C105 >= 30 ? 3 : 2; }
                        else { _HHZ0101Row.C202 = _HHZ0101Row.C105 >= 15 ? 1 : 0; }

                        // C202 was set from C201 and C105. Band 2 gives 5 if C105 is over 50, else
                        // 4. Band 1 gives 3 if C105 is at least 30, else 2. Band 0 gives 1 if C105
                        // is at least 15, else 0. For example, C106 40 and C105 20 give C201 1 and
                        // C202 2, so C2207 turns Pink.
                        _HHZ0101Row.C2204 = "50％超";
                        _HHZ0101Row.C2205 = "50％未満";
                        _HHZ0101Row.C2206 = "30％以上";
                        _HHZ0101Row.C2207 = "30％未満";
                        _HHZ0101Row.C2208 = "15％以上";
                        _HHZ0101Row.C2209 = "15％未満";
                        // Codes 0–5 map one to one onto C2209 up to C2204, so exactly one label of
                        // the six is Pink.
                        switch (_HHZ0101Row.C202)
                        {
                            case 0:
                                _HHZ0101Row.A_C2204 = Lambda.AF.Pers;
                                _HHZ0101Row.A_C2205 = Lambda.AF.Pers;
                                _HHZ0101Row.A_C2206 = Lambda.AF.Pers;
                                _HHZ0101Row.A_C2207 = Lambda.AF.Pers;
                                _HHZ0101Row.A_C2208 = Lambda.AF.Pers;
                                _HHZ0101Row.A_C2209 = Lambda.AF.Pink;
                                break;
                            case 1:
                                _HHZ0101Row.A_C2204 = Lambda.AF.Pers;
                                _HHZ0101Row.A_C2205 = Lambda.AF.Pers;
                                _HHZ0101Row.A_C2206 = Lambda.AF.Pers;
                                _HHZ0101Row.A_C2207 = Lambda.AF.Pers;
                                _HHZ0101Row.A_C2208 = Lambda.AF.Pink;
                                _HHZ0101Row.A_C2209 = Lambda.AF.Pers;
                                break;
                            case 2:
                                _HHZ0101Row.A_C2204 = Lambda.AF.Pers;
                                _HHZ0101Row.A_C2205 = Lambda.AF.Pers;
                                _HHZ0101Row.A_C2206 = Lambda.AF.Pers;
                                _HHZ0101Row.A_C2207 = Lambda.AF.Pink;
                                _HHZ0101Row.A_C2208 = Lambda.AF.Pers;
                                _HHZ0101Row.A_C2209 = Lambda.AF.Pers;
                                break;
                            case 3:
                                _HHZ0101Row.A_C2204 = Lambda.AF.Pers;
                                _HHZ0101Row.A_C2205 = Lambda.AF.Pers;
                                _HHZ0101Row.A_C2206 = Lambda.AF.Pink;
                                _HHZ0101Row.A_C2207 = Lambda.AF.Pers;
                                _HHZ0101Row.A_C2208 = Lambda.AF.Pers;
                                _HHZ0101Row.A_C2209 = Lambda.AF.Pers;
                                break;
                            case 4:
                                _HHZ0101Row.A_C2204 = Lambda.AF.Pers;
                                _HHZ0101Row.A_C2205 = Lambda.AF.Pink;
                                _HHZ0101Row.A_C2206 = Lambda.AF.Pers;
                                _HHZ0101Row.A_C2207 = Lambda.AF.Pers;
                                _HHZ0101Row.A_C2208 = Lambda.AF.Pers;
                                _HHZ0101Row.A_C2209 = Lambda.AF.Pers;
                                break;
                            case 5:
                                _HHZ0101Row.A_C2204 = Lambda.AF.Pink;
                                _HHZ0101Row.A_C2205 = Lambda.AF.Pers;
                                _HHZ0101Row.A_C2206 = Lambda.AF.Pers;
                                _HHZ0101Row.A_C2207 = Lambda.AF.Pers;
                                _HHZ0101Row.A_C2208 = Lambda.AF.Pers;
                                _HHZ0101Row.A_C2209 = Lambda.AF.Pers;
                                break;
                        }

                        //C9300
                        _HHZ0101Row.C203 = _HHZ0101Row.C202 == 1 || _HHZ0101Row.C202 == 3 || _HHZ0101Row.C202 == 5 ? 1 : 0;
                        // C203 was set to 1 exactly when C202 is odd (1, 3 or 5), that is when
                        // C105 reached the threshold of its C201 band.
                        _HHZ0101Row.C2210 = "同族株主等";
                        _HHZ0101Row.C2211 = "それ以外の株主";
                        // C203 is only 0 or 1, so both labels are always flagged.
                        switch (_HHZ0101Row.C203)
                        {
                            case 0:
                                _HHZ0101Row.A_C2210 = Lambda.AF.Pers;
                                _HHZ0101Row.A_C2211 = Lambda.AF.Pink;
                                break;
                            case 1:
                                _HHZ0101Row.A_C2210 = Lambda.AF.Pink;
                                _HHZ0101Row.A_C2211 = Lambda.AF.Pers;
                                break;
                        }

                        /// ６号記載要領の5を参照 ///
                        if (_HHZ0101Row.C42 == 1 && _HHZ0101Row.C203 == 1)
                        {
                            // F1 is evaluated only when C42 is 1 and C203 is 1, and is false
                            // otherwise. The sum covers rows whose C12 was set to the literal in
                            // the first loop. F1 is true when C104 is 0, when no row matches
                            // (DBNull), or when the share is below 0.05; for example, a sum of 40
                            // over a C104 of 1000 gives 0.04, so F1 is true.
                            _Obj = D.T.Tables["HHZ0102"].Compute("SUM(C16)", "C1=" + _HHZ0101Row.C1.ToString() + " AND C12='納税義務者'");
                            _HHZ0101Row.F1 = (_HHZ0101Row.C104 == 0 ? 1 : (_Obj is DBNull ? 1 : ((decimal)_Obj / _HHZ0101Row.C104) < 0.05M ? 1 : 0)) == 1;
                        }
                        else
                        {
                            _HHZ0101Row.F1 = false;
                        }

                        //C9400
                        _HHZ0101Row.C210 = _HHZ0101Row.F1 ? 2 : (_HHZ0101Row.C203 == 1 || _HHZ0101Row.C42 == 0 ? 1 : 0);
                        // C210 was set to 2 when F1 holds, else to 1 when C203 is 1 or C42 is 0,
                        // else to 0. Code 2 leaves both labels Pers.
                        _HHZ0101Row.C2212 = "原則的評価方式等";
                        _HHZ0101Row.C2213 = "配当還元方式";
                        switch (_HHZ0101Row.C210)
                        {
                            case 0:
                                _HHZ0101Row.A_C2212 = Lambda.AF.Pers;
                                _HHZ0101Row.A_C2213 = Lambda.AF.Pink;
                                break;
                            case 1:
                                _HHZ0101Row.A_C2212 = Lambda.AF.Pink;
                                _HHZ0101Row.A_C2213 = Lambda.AF.Pers;
                                break;
                            case 2:
                                _HHZ0101Row.A_C2212 = Lambda.AF.Pers;
                                _HHZ0101Row.A_C2213 = Lambda.AF.Pers;
                                break;
                        }

                        /// ６号記載要領の5を参照 ///
                        _Deleted = false;
                        // With F1 true, C301 and C302 are flagged System. Otherwise C301 is
                        // cleared and flagged Pink, and C302 becomes Pers and is zeroed only if it
                        // had been System.
                        if (_HHZ0101Row.F1)
                        {
                            _HHZ0101Row.A_C301 = Lambda.AF.System;
                            _HHZ0101Row.A_C302 = Lambda.AF.System;
                        }
                        else
                        {
                            _HHZ0101Row.A_C301 = Lambda.AF.Pink;
                            _HHZ0101Row.C301 = String.Empty;
                            if (_HHZ0101Row.A_C302 == Lambda.AF.System) { _Deleted = true; }
                            _HHZ0101Row.A_C302 = Lambda.AF.Pers;
                            if (_Deleted) { _HHZ0101Row.C302 = 0; }
                        }

                        //C9500
                        _Deleted = false;
                        // These blocks form a chain and must stay in this order. C302 may be
                        // zeroed just above before it is tested here. C303 may be zeroed here
                        // before it is tested for C304 and C305.
                        if (_HHZ0101Row.C302 == 1)
                        {
                            _HHZ0101Row.A_C303 = Lambda.AF.System;
                        }
                        else
                        {
                            if (_HHZ0101Row.A_C303 == Lambda.AF.System) { _Deleted = true; }
                            _HHZ0101Row.A_C303 = Lambda.AF.Pers;
                            if (_Deleted) { _HHZ0101Row.C303 = 0; }
                        }

                        _Deleted = false;
                        // C304 follows the same transition rule as C302, while C305 is cleared
                        // whenever C303 is not 1.
                        if (_HHZ0101Row.C303 == 1)
                        {
                            _HHZ0101Row.A_C305 = Lambda.AF.System;
                            _HHZ0101Row.A_C304 = Lambda.AF.System;
                        }
                        else
                        {
                            _HHZ0101Row.A_C305 = Lambda.AF.Pink;
                            _HHZ0101Row.C305 = String.Empty;
                            if (_HHZ0101Row.A_C304 == Lambda.AF.System) { _Deleted = true; }
                            _HHZ0101Row.A_C304 = Lambda.AF.Pers;
                            if (_Deleted) { _HHZ0101Row.C304 = 0; }
                        }

                        /// ６号記載要領の8,⑵④を参照 ///

                        //C9600 
                        if (_HHZ0101Row.F1) { _HHZ0101Row.C310 = (_HHZ0101Row.C303 == 1 && _HHZ0101Row.C304 == 0) ? 0 : 1; }
                        else { _HHZ0101Row.C310 = 2; }
                        // C310 was set to 2 when F1 is false. With F1 true it is 0 only if C303 is
                        // 1 and C304 is 0, otherwise 1. Code 2 leaves both labels Pers.
                        _HHZ0101Row.C3301 = "原則的評価方式等";
                        _HHZ0101Row.C3302 = "配当還元方式";
                        switch (_HHZ0101Row.C310)
                        {
                            case 0:
                                _HHZ0101Row.A_C3301 = Lambda.AF.Pers;
                                _HHZ0101Row.A_C3302 = Lambda.AF.Pink;
                                break;
                            case 1:
                                _HHZ0101Row.A_C3301 = Lambda.AF.Pink;
                                _HHZ0101Row.A_C3302 = Lambda.AF.Pers;
                                break;
                            case 2:
                                _HHZ0101Row.A_C3301 = Lambda.AF.Pers;
                                _HHZ0101Row.A_C3302 = Lambda.AF.Pers;
                                break;
                        }
                        break;
                    case 2:

                        // With C7000 1, the five texts are cleared and flagged Pink. Otherwise
                        // each non-Query text is flagged Show and refilled: C7113 and C7114 from
                        // C15 and C16 via MojiCutString with 12, and C7116 and C7117 copied from
                        // C30 and C31.
                        if (_HHZ0101Row.C7000 == 1)
                        {
                            _HHZ0101Row.A_C7113 = Lambda.AF.Pink;
                            _HHZ0101Row.A_C7114 = Lambda.AF.Pink;
                            _HHZ0101Row.A_C7116 = Lambda.AF.Pink;
                            _HHZ0101Row.A_C7117 = Lambda.AF.Pink;
                            _HHZ0101Row.A_C7118 = Lambda.AF.Pink;
                            _HHZ0101Row.C7113 = String.Empty;
                            _HHZ0101Row.C7114 = String.Empty;
                            _HHZ0101Row.C7116 = String.Empty;
                            _HHZ0101Row.C7117 = String.Empty;
                            _HHZ0101Row.C7118 = String.Empty;
                        }
                        else
                        {
                            if (_HHZ0101Row.A_C7113 != Lambda.AF.Query) { _HHZ0101Row.A_C7113 = Lambda.AF.Show; _HHZ0101Row.C7113 = SozokuUtility.MojiCutString(_HHZ0101Row.C15, 12); }
                            if (_HHZ0101Row.A_C7114 != Lambda.AF.Query) { _HHZ0101Row.A_C7114 = Lambda.AF.Show; _HHZ0101Row.C7114 = SozokuUtility.MojiCutString(_HHZ0101Row.C16, 12); }
                            if (_HHZ0101Row.A_C7116 != Lambda.AF.Query) { _HHZ0101Row.A_C7116 = Lambda.AF.Show; _HHZ0101Row.C7116 = _HHZ0101Row.C30; }
                            if (_HHZ0101Row.A_C7117 != Lambda.AF.Query) { _HHZ0101Row.A_C7117 = Lambda.AF.Show; _HHZ0101Row.C7117 = _HHZ0101Row.C31; }
                            // C7118 is the sum of C15 over the detail rows carrying the C12
                            // literal, converted to text, or empty when no row matches.
                            if (_HHZ0101Row.A_C7118 != Lambda.AF.Query) { _HHZ0101Row.A_C7118 = Lambda.AF.Show; _Obj = D.T.Tables["HHZ0102"].Compute("SUM(C15)", "C1=" + _HHZ0101Row.C1.ToString() + " AND C12='納税義務者'"); _HHZ0101Row.C7118 = _Obj is DBNull ? String.Empty : Convert.ToString((decimal)_Obj); }//割合１００％とはならない可能性あり
                        }
                        break;
                    default:
                        break;
                }

                //7号様式
                decimal _SumC15 = SUMC15(D, _HHZ0101Row.C1);
                // _SumC15 is the C15 sum of the 納 rows from SUMC15. _D8100 removes C81 from C101.
                // C7001 is 0 when _D8100 is 0, which avoids passing a zero divisor to
                // OverFlowWarizan.
                decimal _D8100 = _HHZ0101Row.C101 - _HHZ0101Row.C81;
                _HHZ0101Row.C7001 = _D8100 == 0 ? 0 : SozokuUtility.OverFlowWarizan(_SumC15, _D8100);

                // When C7000 is 1, C8101, C8111 and C8112 are emptied and the latter two flagged
                // Pink, whatever C7001 holds.
                if (_HHZ0101Row.C7000 == 1)
                {
                    _HHZ0101Row.A_C8111 = Lambda.AF.Pink;
                    _HHZ0101Row.A_C8112 = Lambda.AF.Pink;
                    _HHZ0101Row.C8101 = String.Empty;
                    _HHZ0101Row.C8111 = String.Empty;
                    _HHZ0101Row.C8112 = String.Empty;
                }
                else
                {
                    // Above 0.5, C8101 picks 同族配当還元 when C210 or C310 is 0 and the HHZ0201 C800
                    // text differs from the given literal, else 同族その他; otherwise it is その他の株式.
                    // C8111 and C8112 below compare against these exact literals, so any change
                    // must be made in both places.
                    if (_HHZ0101Row.C7001 > 0.5M)
                    {
                        _HHZ0101Row.C8101 = (_HHZ0101Row.C210 == 0 || _HHZ0101Row.C310 == 0) && _HHZ0201Row.C800 != "開業前又は休業中の会社" ? "同族配当還元" : "同族その他";
                    }
                    else
                    {
                        _HHZ0101Row.C8101 = "その他の株式";
                    }

                    if (_HHZ0101Row.A_C8111 != Lambda.AF.Query) { _HHZ0101Row.A_C8111 = Lambda.AF.Show; _HHZ0101Row.C8111 = _HHZ0101Row.C8101 == "同族配当還元" || _HHZ0101Row.C8101 == "同族その他" ? "特定同族会社" : "その他の株式"; }
                    if (_HHZ0101Row.A_C8112 != Lambda.AF.Query) { _HHZ0101Row.A_C8112 = Lambda.AF.Show; _HHZ0101Row.C8112 = _HHZ0101Row.C8101 == "同族配当還元" ? "配当還元方式" : _HHZ0101Row.C8101 == "同族その他" ? "その他の方式" : String.Empty; }
                }

                //C9800
                _HHZ0101Row.C8120 = _HHZ0101Row.C7000 == 1 ? String.Empty : Convert.ToString(_HHZ0301Row.C800 + _HHZ0601Row.C800);
                // C8120 and C9810–C9840 add the matching columns of the HHZ0301 and HHZ0601 rows,
                // so both rows are read on every call unless C7000 is 1. All five are blank or 0
                // when C7000 is 1.
                _HHZ0101Row.C9810 = _HHZ0101Row.C7000 == 1 ? 0 : _HHZ0301Row.C810 + _HHZ0601Row.C810;
                _HHZ0101Row.C9820 = _HHZ0101Row.C7000 == 1 ? 0 : _HHZ0301Row.C820 + _HHZ0601Row.C820;
                _HHZ0101Row.C9830 = _HHZ0101Row.C7000 == 1 ? 0 : _HHZ0301Row.C830 + _HHZ0601Row.C830;
                _HHZ0101Row.C9840 = _HHZ0101Row.C7000 == 1 ? 0 : _HHZ0301Row.C840 + _HHZ0601Row.C840;

                //C9900a
                _HHZ0101Row.C9120 = _HHZ0101Row.C7000 == 1 ? String.Empty : (_HHZ0101Row.C9810 + _HHZ0101Row.C9820 + _HHZ0101Row.C9830 + _HHZ0101Row.C9840 == 0 ? String.Empty : Convert.ToString(_HHZ0101Row.C9810 + _HHZ0101Row.C9820 + _HHZ0101Row.C9830 + _HHZ0101Row.C9840));
                //C9900c,d,e
                if (_HHZ0101Row.C7000 == 1 || SozokuUtility.StringToDecimal(_HHZ0101Row.C9120) == 0)
                {
                    // C9120 holds the text of the C9810–C9840 total and is empty when that total
                    // is 0. When C7000 is 1 or C9120 converts to zero, C9101 and C9111 are
                    // cleared. Otherwise C9101 gets the fixed label and C9111 copies it unless it
                    // is Query.
                    _HHZ0101Row.A_C9111 = Lambda.AF.Pink;
                    _HHZ0101Row.C9101 = String.Empty;
                    _HHZ0101Row.C9111 = String.Empty;
                }
                else
                {
                    _HHZ0101Row.C9101 = "そ　 の　 他";
                    if (_HHZ0101Row.A_C9111 != Lambda.AF.Query) { _HHZ0101Row.A_C9111 = Lambda.AF.Show; _HHZ0101Row.C9111 = _HHZ0101Row.C9101; }
                }
            }
            catch (System.Exception F) { throw F; }
        }

        /// <summary>
        /// Sums C15, not the rounded C16, over the HHZ0102 rows with this C1 whose C18 is 納. It
        /// returns 0 when the Compute yields DBNull because no row matches.
        /// </summary>
        private decimal SUMC15(Lambda.DataManager D, int C1_)
        {
            object _Obj = null;
            try
            {

                _Obj = D.T.Tables["HHZ0102"].Compute("SUM(C15)", "C1=" + C1_.ToString() + " AND C18='納'"); //割合１００％とはならない可能性あり
            }
            catch { /* 合計が無かった時 */ }
            if (!(_Obj is DBNull)) { return (decimal)_Obj; }
            return 0;
        }
    }
}
