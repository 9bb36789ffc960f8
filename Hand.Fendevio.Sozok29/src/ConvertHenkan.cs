/*
 * Converts a freshly expanded data model to the current program's format. Execute first reads the
 * stored ban and version, then overwrites the header fields with the running edition, ban, version
 * and status and clears X_Cloud. It then calls Henkan1, which converts by the stored version, and
 * Henkan2, which converts by data structure. The conversion helpers catch and discard their own
 * exceptions, so a failure in one table's step ends only that helper.
 */
using System;
using System.Data;

using Hand.Fendevio.Lambda;
using Hand.Fendevio.FendevioCommon2;
using Hand.Fendevio.FendevioShared29;

using static Hand.Fendevio.Sozok29.DB;

namespace Hand.Fendevio.Sozok29
{
    public class ConvertHenkan
    {
        public static void Execute( DataManager D )
        {
            double V = 0;
            string Ban_ = string.Empty;
            try
            {
                // The old values must be read before the header fields are overwritten below. If
                // X_Version does not parse, TryParse leaves V at 0: for example, "1.5" gives 1.5
                // and skips Convert100to200, while an empty or unreadable version gives 0 and runs
                // it.
                Ban_ = D[ "X_Ban" ].S;
                Double.TryParse( D[ "X_Version" ].S , out V );

                D[ "X_Nendo" ].SS = D.Edition.ToString();
                D[ "X_Ban" ].SS = D.Ban.ToString();
                D[ "X_Version" ].SS = D.Version.ToString();
                D[ "X_STATUS" ].SS = DataStatusType.Honrai.ToString();
                D.CipherD[ "X_Cloud" ].SS = "0";

                Henkan1( D , V );
                Henkan2 (D);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// バージョンから判定して変換
        /// </summary>
        /// <param name="D">展開直後のデータモデル</param>
        /// <param name="Version_">編集バージョン</param>
        private static void Henkan1( DataManager D , double Version_ )
        {
            // Any exception from the conversion is caught and discarded, so Execute still goes on
            // to Henkan2.
            try
            {
                if( Version_ <= 1 )
                {
                    Convert100to200( D );
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// データ構造から判定して変換
        /// </summary>
        /// <param name="D">展開直後のデータモデル</param>
        private static void Henkan2( DataManager D )
        {
            DataRow[] Rows = null;
            try
            {
                // Every KZYUZO1 row, in C1 order, gets the era name in C9, whatever it held
                // before.
                foreach( DataRow Row in D.T.Tables[ "KZYUZO1" ].Select( string.Empty , "C1" ) )
                {
                    Row[ "C9" ] = "平成";       // 元号
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 続柄の再定義
        /// </summary>
        /// <param name="TargetRow_">処理対象</param>
        private static void ChangeZokugara( DataRow TargetRow_ , string HanteiName_ , string ChangeName_ )
        {
            string S = string.Empty;
            try
            {
                // A null relationship cell is treated like an empty one: the A_ flag column is set
                // to 1 and the cell becomes an empty string.
                if( TargetRow_[ HanteiName_ ] is System.DBNull )
                {
                    TargetRow_[ "A_" + HanteiName_ ] = ( byte )1;
                    TargetRow_[ HanteiName_ ] = string.Empty;
                }
                else
                {
                    // Full-width and half-width spaces are removed before matching, so "祖 父" is
                    // matched as "祖父" and becomes "3 祖父". A recognised value is written to
                    // ChangeName_ and the source cell is cleared; any other non-empty value writes
                    // "5 上記以外" and leaves the source cell and its flag untouched.
                    switch( ( ( string )TargetRow_[ HanteiName_ ] ).Replace( "　" , string.Empty ).Replace( " " , string.Empty ).Trim() )
                    {
                        case "父":
                            S = "1 父";
                            TargetRow_[ ChangeName_ ] = S;
                            TargetRow_[ "A_" + HanteiName_ ] = ( byte )1;
                            TargetRow_[ HanteiName_ ] = string.Empty;
                            break;
                        case "母":
                            S = "2 母";
                            TargetRow_[ ChangeName_ ] = S;
                            TargetRow_[ "A_" + HanteiName_ ] = ( byte )1;
                            TargetRow_[ HanteiName_ ] = string.Empty;
                            break;
                        case "祖父":
                            S = "3 祖父";
                            TargetRow_[ ChangeName_ ] = S;
                            TargetRow_[ "A_" + HanteiName_ ] = ( byte )1;
                            TargetRow_[ HanteiName_ ] = string.Empty;
                            break;
                        case "祖母":
                            S = "4 祖母";
                            TargetRow_[ ChangeName_ ] = S;
                            TargetRow_[ "A_" + HanteiName_ ] = ( byte )1;
                            TargetRow_[ HanteiName_ ] = string.Empty;
                            break;
                        case "":
                            TargetRow_[ "A_" + HanteiName_ ] = ( byte )1;
                            TargetRow_[ HanteiName_ ] = string.Empty;
                            break;
                        default:
                            S = "5 上記以外";
                            TargetRow_[ ChangeName_ ] = S;
                            break;
                    }
                }
            }
            catch
            {
            }
        }

        private static void SearchSamenameSetKey( DataManager D , string Name_ , string Key_ )
        {
            KZYUZO1Row KZ = null;
            try
            {
                // Only rows with a non-empty C17 are scanned, in C1 order; each row whose C17
                // equals Name_ by CompareTo gets Key_ in C100, so several same-named rows all
                // receive the same key.
                foreach( DataRow Row in D.T.Tables[ "KZYUZO1" ].Select( "C17<>''" , "C1" ) )
                {
                    KZ = Row as KZYUZO1Row;
                    if( Name_.CompareTo( KZ.C17 ) == 0 )
                    {
                        KZ.BeginEdit();
                        KZ.C100 = Key_;
                        KZ.EndEdit();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 外国人登録法対応の変更に伴う親子縁組判定追加変更で必要になるリーダー項目を追加
        ///  + メニューファイル関係
        /// </summary>
        /// <param name="D"></param>
        private static void Convert100to200( DataManager D )
        {
            TEA0651Row Row_TEA0651 = null;
            DataRow[] Rows = null;

            try
            {
                // Removes the KKIHON_T_100_1_1 field, including its judgement column, before the
                // table-by-table changes below.
                D.DeleteField( "KKIHON_T_100_1_1" );            // 判定欄含む破棄

                // 検索条件
                Rows = D.T.Tables[ "KSA0103" ].Select( "C129<>''" , "C2" );
                for( int i = 0 ; i < Rows.Length ; i++ )
                {
                    // Spaces of both widths are stripped before matching, so "8 兄弟姉妹" also matches
                    // the first case. That case folds the relation into "8 上記以外" and moves the
                    // text "兄弟姉妹" into C105; the old "9上記以外" is renumbered to "8 上記以外". Any other
                    // value is left as it is.
                    switch( ( ( string )Rows[ i ][ "C129" ] ).Replace( "　" , string.Empty ).Replace( " " , string.Empty ).Trim() )
                    {
                        case "8兄弟姉妹":
                            Rows[ i ][ "C129" ] = "8 上記以外";
                            Rows[ i ][ "A_C105" ] = ( byte )1;
                            Rows[ i ][ "C105" ] = "兄弟姉妹";
                            Rows[ i ][ "A_C105" ] = ( byte )2;
                            break;
                        case "9上記以外":
                            Rows[ i ][ "C129" ] = "8 上記以外";
                            break;
                    }
                }

                // TEA0651
                foreach( DataRow Row in D.T.Tables[ "TEA0651" ].Select( string.Empty , "C1" ) )
                {
                    // Each TEA0651 row has this fixed set of columns reset to "無".
                    Row_TEA0651 = Row as TEA0651Row;

                    Row_TEA0651.C153 = "無";
                    Row_TEA0651.C154 = "無";
                    Row_TEA0651.C205 = "無";
                    Row_TEA0651.C215 = "無";
                    Row_TEA0651.C235 = "無";
                    Row_TEA0651.C265 = "無";
                    Row_TEA0651.C305 = "無";
                    Row_TEA0651.C315 = "無";
                    Row_TEA0651.C325 = "無";
                    Row_TEA0651.C335 = "無";
                    Row_TEA0651.C405 = "無";
                    Row_TEA0651.C415 = "無";
                    Row_TEA0651.C425 = "無";
                    Row_TEA0651.C435 = "無";
                    Row_TEA0651.C445 = "無";
                    Row_TEA0651.C505 = "無";
                    Row_TEA0651.C605 = "無";
                    Row_TEA0651.C615 = "無";
                    Row_TEA0651.C625 = "無";
                    Row_TEA0651.C805 = "無";
                    Row_TEA0651.C815 = "無";
                    Row_TEA0651.C825 = "無";
                    Row_TEA0651.C835 = "無";
                    Row_TEA0651.C845 = "無";
                    Row_TEA0651.C855 = "無";
                }

                // KSA0111
                Rows = D.T.Tables[ "KSA0111" ].Select( string.Empty , "C1" );
                for( int i = 0 ; i < Rows.Length ; i++ )
                {
                    // Every KSA0111 and KSA0301 row gets fixed A_ flag values, with no condition
                    // on the row's data.
                    Rows[ i ][ "A_C303" ] = ( byte )2;
                    Rows[ i ][ "A_C311" ] = ( byte )1;
                }

                // KSA0301
                Rows = D.T.Tables[ "KSA0301" ].Select( string.Empty , "C1" );
                for( int i = 0 ; i < Rows.Length ; i++ )
                {
                    Rows[ i ][ "A_C1303" ] = ( byte )2;
                    Rows[ i ][ "A_C1311" ] = ( byte )2;
                }
            }
            catch
            {
            }
        }
    }
}
