/*
 * Entry points the host calls around expanding, converting and opening a data model. NewHenkan
 * hands the model to ConvertHenkan.Execute, and Syusei picks a correction conversion from the
 * filing category. Open runs MatchingVersion, which moves data from the old database when OldT
 * holds tables and then rebuilds the main menu. The other hooks either do nothing or set a
 * calculation group number before conversion.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;
using System.ComponentModel; //ソース暗号化時不要

using Hand.Fendevio.FendevioCommon2;
using Hand.Fendevio.FendevioCommon2.Encryption;
using Hand.Fendevio.FendevioCipher;
using Hand.Fendevio.FendevioCipher.Crypt;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    public static class ConvertMain
    {
        /// <summary>
        /// 変換処理
        /// </summary>
        /// <param name="D"></param>
        public static void NewHenkan( DataManager D )
        {
            ConvertHenkan.Execute( D );
        }

        /// <summary>
        /// 修正
        /// </summary>
        /// <param name="D"></param>
        public static void Syusei( DataManager D )
        {
            // The status is reset before either branch, so both correction paths start from the
            // same status and receive the current X_Ban.
            D[ "X_STATUS" ].SS = DataStatusType.Honrai.ToString();

            // Only the exact text "確定" takes the Kakutei path; any other value, including empty,
            // takes the Syusei path.
            if( D[ "X_SHINKOKUKUBUN" ].S == "確定" )
            {
                /*
                 * 確定展開　->　修正展開(無限ループバグ対応)
                 * 間違った遺留分が出力されるバグフィックス対応
                 */
                ConvertSyusei.Execute_Kakutei_To_Syusei( D , D[ "X_Ban" ].S );
            }
            else
            {
                /*
                 * 修正展開
                 */
                ConvertSyusei.Execute_Syusei_To_Syusei( D , D[ "X_Ban" ].S );
            }
        }

        /// <summary>
        /// Lambdaから展開情報の取込前の処理
        /// </summary>
        public static void BeforeLoadProc( DataManager dataManager_ )
        { }

        /// <summary>
        /// KOSEKI_SKから展開変換情報取込後の処理
        /// </summary>
        /// <param name="dataManager_"></param>
        /// <param name="dialog_"></param>
        /// <param name="messageMan_"></param>
        public static void BeforeCovertProc( DataManager dataManager_ , IDialogProgress dialog_ , MessageManager messageMan_ )
        {
            CalculateMain.IsCalculateGroup = 10;
        }

        /// <summary>
        /// 展開変換処理終了後の相続分等の自動計算が終わった後の処理
        /// （遺産・相続者登録行が自動生成されているが、データ変換時には相続分が未計算）
        /// </summary>
        /// <param name="dataManager_"></param>
        /// <param name="dialog_"></param>
        /// <param name="messageMan_"></param>
        public static void AfterCovertCalculateProc( DataManager dataManager_ , IDialogProgress dialog_ , MessageManager messageMan_ )
        { }

        public static void Open( DataManager D )
        {
            double V = 0;
            try
            {
                MatchingVersion( D );
                Double.TryParse( D[ "X_Version" ].S , out V );
            }
            catch( Exception ee )
            {
                throw ee;
            }
        }

        /// <summary>
        /// プログラムのバージョンが上がることによる添え字変更対策
        /// </summary>
        /// <param name="D">展開直後のデータモデル</param>
        private static void MatchingVersion( DataManager D )
        {
            try
            {
                // Migration runs only when OldT holds at least one table. The menu is reloaded
                // afterwards on every call, because MoveToNewDB clears D.T, which would empty the
                // MainMenu table.
                if( D.OldT.Tables.Count >0 )
                {
                    MoveToNewDB( D );
                }
                MenuControl( D );
            }
            catch
            {
                throw;
            }
        }

        public static void MenuControl( DataManager D )
        {
            try
            {
                MainMenuDataSet MainMenuDataSet = new MainMenuDataSet();
                Assembly Assembly_ = Assembly.GetExecutingAssembly();
                MainMenuDataSet.Clear();
                // The menu definition comes from the XML resource embedded in this assembly and is
                // read as UTF-8.
                Stream MenuData = Assembly_.GetManifestResourceStream( "Hand.Fendevio.Sozok29.MenuData.xml" );
                StreamReader ReadFile = new StreamReader( MenuData , Encoding.GetEncoding( "UTF-8" ) );
                MainMenuDataSet.ReadXml( ReadFile );
                // Clearing the target table first removes rows from an earlier load, so the menu
                // holds only what AddMenuData copies from this resource.
                D.T.Tables[ "MainMenu" ].Clear();
                MenuManager.AddMenuData( MainMenuDataSet.Tables[ "MainMenu" ] , D.T.Tables[ "MainMenu" ] );
            }
            catch
            {
                throw;
            }
        }

        private static void MoveToNewDB( DataManager D )
        {
            try
            {
                // D.T is emptied before the data is moved in from the old database. A false result
                // from Utility.MoveToNewDB becomes a LambdaException that propagates through
                // MatchingVersion and Open to the caller.
                D.T.Clear();
                if( !Utility.MoveToNewDB( D , null , true ) )
                {
                    throw new LambdaException( "MoveToNewDB : DB移行失敗" );
                }
            }
            catch
            {
                throw;
            }
        }
    }
}
