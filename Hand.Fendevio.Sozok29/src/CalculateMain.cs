/*
 * Runs the per-form calculation classes in a fixed data-flow order whenever bound data changes,
 * and also acts as the main screen's recalculation manager. Each calculator is registered once in
 * a static dictionary keyed by its FormName. AllExecute does its work in three steps: it copies
 * the stock-valuation screen items, then recomputes every asset's values, then walks _AllOrder. A
 * change to a dialog's work table (dialog FormName plus "1") runs only that dialog's calculator.
 * Each batch turns D.InvokeEvent off and restores the saved value in finally, so that writes made
 * by the calculators do not start calculation again. The static flags keep their state between
 * calls and are shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 計算の管理。帳票ごとの計算クラスを FormName で持ち、データの流れの順に実行します。
    /// メイン画面の計算の管理 (ICalcManager) として、再計算ボタンで待っている計算を実行します。
    /// </summary>
    public class CalculateMain : ICalcManager
    {
        #region イベント・フラグ

        /// <summary>
        /// AllExecute raises CloseTEZ with 0 as the argument.
        /// </summary>
        public delegate void Event_CloseTEZ(int GroUpCode_);

        /// <summary>
        /// 各人の更正の請求書等 (TEZ) を作るかどうかが変わったときに、関係する画面を閉じるよう知らせます。
        /// </summary>
        public static event Event_CloseTEZ CloseTEZ;

        /// <summary>
        /// 更正の請求書等の画面を閉じる必要があるか
        /// </summary>
        public static bool IsCloseKoseiForm;

        /// <summary>
        /// 再計算を待っている計算グループ (0 はなし)
        /// </summary>
        public static int IsCalculateGroup;

        /// <summary>
        /// 再計算を待っている画面のID
        /// </summary>
        public static string IsCalculateDBName = string.Empty;

        /// <summary>
        /// 債務控除 (第13表) 等の画面も再計算の対象にするか
        /// </summary>
        public static bool IsTargetTable;

        /// <summary>
        /// ワークテーブルから書き戻している間は true。その間は計算しません。
        /// </summary>
        public static bool IsOnlyFlg;

        #endregion

        #region 計算クラス

        /// <summary>
        /// These three calculators are also kept in their own fields because code outside the
        /// dictionary uses them directly. The KSOZK1 flag is read after a full run, KZKIHO does the
        /// adviser-address split, and HHZ000 copies the screen-only items.
        /// </summary>
        private static readonly CalculateKSOZK1 _KSOZK1 = new CalculateKSOZK1();
        private static readonly CalculateKZKIHO _KZKIHO = new CalculateKZKIHO();
        private static readonly CalculateHHZ000 _HHZ000 = new CalculateHHZ000();

        /// <summary>
        /// 計算クラス (FormName 別)
        /// </summary>
        private static readonly Dictionary<string, ICalculate> _CalculateList = MakeCalculateList(
            _KSOZK1, new CalculateKZDIRS(), new CalculateKZDIRZ(), _KZKIHO,
            new CalculateWKYOFU(), new CalculateWZAKYO(), new CalculateWSELTB(),
            new CalculateS09000(), new CalculateS10000(), new CalculateS09001(), new CalculateS11F21(), new CalculateS11F10(),
            new CalculateSZASUM(), new CalculateS11000(), new CalculateS11200(),
            new CalculateS01000(), new CalculateS03000(), new CalculateS02000(), new CalculateS03001(),
            new CalculateS07000(), new CalculateS08000(), new CalculateS08001(),
            new CalculateS08200(), new CalculateS08500(), new CalculateS085F1(),
            new CalculateS01001(), new CalculateS010F1(), new CalculateS010F2(), new CalculateTEZ020(), new CalculateCRZ310(),
            _HHZ000);

        /// <summary>
        /// 全体の計算の順。第1表 (S01001) は納税猶予 (S08200・S08500) の前後で計算します
        /// (猶予税額は第1表の算出税額から、第1表は猶予税額を読むため)。
        /// 作業用の表のダイアログ (_WorkForms) は入りません。
        /// </summary>
        private static readonly string[] _AllOrder =
        {
            "KSOZK1", "KZDIRS1", "KZDIRZ1", "KZKIHO",
            "S09000", "S10000", "S09001", "S11F21", "S11F10",
            "SZASUM", "S11000", "S11200",
            "S01000", "S03000", "S02000", "S03001",
            "S07000", "S08000", "S08001",
            "S01001", "S08200", "S08500", "S085F1", "S01001",
            "S010F1", "S010F2", "TEZ020", "CRZ310",
            "HHZ000",
        };

        /// <summary>
        /// 作業用の表 (&lt;FormName&gt;1) を使うダイアログの計算。その表が変わったときだけ、その計算だけを実行します
        /// (表が空のときは計算できず、結果は画面を閉じるときに書き戻されてから全体を計算するため)。
        /// </summary>
        private static readonly string[] _WorkForms = { "WKYOFU", "WZAKYO", "WSELTB" };

        /// <summary>
        /// Dictionary.Add throws when two calculators share a FormName, which makes the static
        /// initializer fail. Every name used in _AllOrder, _WorkForms or the Execute calls must
        /// equal some calculator's FormName.
        /// </summary>
        private static Dictionary<string, ICalculate> MakeCalculateList(params ICalculate[] calculates_)
        {
            Dictionary<string, ICalculate> list = new Dictionary<string, ICalculate>();
            foreach (ICalculate calculate in calculates_)
            {
                list.Add(calculate.FormName, calculate);
            }
            return list;
        }

        #endregion

        /// <summary>
        /// Only RecalculationExecute uses this field; the static entry points take the DataManager
        /// as a parameter.
        /// </summary>
        private DataManager _DataManager;

        public CalculateMain(DataManager D_)
        {
            this._DataManager = D_;
        }

        #region 実行

        /// <summary>
        /// 全ての帳票を計算します。
        /// </summary>
        public static void AllExecute(DataManager D, EventArgs eventArgs_)
        {
            // While a work table is being written back, every change event returns here without
            // calculating anything.
            if (IsOnlyFlg)
            {
                return;
            }

            // A work-table change runs only its dialog's calculator and skips the full order.
            string workForm = WorkFormName(eventArgs_);
            if (workForm != null)
            {
                Execute(D, eventArgs_, workForm);
                return;
            }

            // Order matters here. The screen items reach the company row and the asset values
            // (C216, C220, C213, C219) are set before the table calculations in _AllOrder read
            // them.
            ExecuteHHZ000Items(D, eventArgs_);
            ExecuteAllZaisan(D);
            Execute(D, eventArgs_, _AllOrder);

            // The KSOZK1 calculator sets its own flag during the run. Here that flag is cleared
            // and moved into the static flag, and subscribers are told with argument 0.
            if (_KSOZK1.IsCloseKoseiForm)
            {
                _KSOZK1.IsCloseKoseiForm = false;
                IsCloseKoseiForm = true;
                if (CloseTEZ != null)
                {
                    CloseTEZ(0);
                }
            }
        }

        /// <summary>
        /// 基本情報 (表 X) の項目が変わったときの計算。
        /// 税理士の住所 (1行) を直したときは2行に分け、それ以外は全体を計算します。
        /// </summary>
        public static void ZeirishiCalcExecute(DataManager D, EventArgs eventArgs_)
        {
            DataColumnChangeEventArgs e = eventArgs_ as DataColumnChangeEventArgs;
            // Only a column change to X_ZEIRISHIADR takes the partial route. Any other event,
            // including one that is not a column change (e is null), recalculates everything.
            if (e != null && e.Column.ColumnName == "X_ZEIRISHIADR")
            {
                _KZKIHO.PartExecute_Calculate(D, eventArgs_);
                return;
            }
            AllExecute(D, eventArgs_);
        }

        /// <summary>
        /// 再計算を待つグループを空にして、画面の初期表示に備えます。
        /// 新しいデータには相続人等の合計の行 (KSOZK11 の C1=0) がないので作ります (行があれば何もしません)。
        /// </summary>
        public static void Make_CalculateGroup(DataManager D)
        {
            IsCalculateGroup = 0;
            IsCalculateDBName = string.Empty;
            // The default total row is only attempted when D is not null, its data is a DB and it
            // is writable.
            if (D != null && D.T is DB && !D.IsReadOnly) CalculateDefault.DefaultKSOZK1_SUM(D);
        }

        /// <summary>
        /// 財産 (SZAIRI1.C1) の取得者の明細を直したあとの計算 (小規模宅地等の付表)
        /// </summary>
        public static void ExecuteSZAIRI(DataManager D, int C1_)
        {
            // The caller's InvokeEvent value is saved and restored in finally, so the asset writes
            // cannot trigger calculation even if ZaisanCalculate throws.
            bool invokeEvent = D.InvokeEvent;
            D.InvokeEvent = false;
            try
            {
                // If no row is found, the asset step is skipped, but S11F21 and S11F10 still run.
                DB.SZAIRI1Row row = CalculateCommon.IsSZAIRI1Row(D, C1_);
                if (row != null)
                {
                    ZaisanCalculate(D, row);
                }
            }
            finally
            {
                D.InvokeEvent = invokeEvent;
            }
            // This call is outside the try because Execute saves and restores InvokeEvent itself.
            Execute(D, EventArgs.Empty, "S11F21", "S11F10");
        }

        /// <summary>
        /// 財産 1 件の価額: 第11表の価額 C216・C220 は価額 C124 (利用者が確定した値 (属性 3) はそのまま)、
        /// 取得者ごとの価額 SZAKYO1.C219 は取得額 C215、未分割の価額 C213 は C220 から取得者の価額の合計を引いた残り。
        /// 生命保険金等から作った財産 (F2) は第9表・第10表の計算 (S09001) が求めます。
        /// </summary>
        private static void ZaisanCalculate(DataManager D, DB.SZAIRI1Row row_)
        {
            // Rows with F2 set are left completely untouched, including their undivided value
            // C213.
            if (row_.F2)
            {
                return;
            }
            // Attribute 3 marks a value the user fixed, so it is never overwritten with C124.
            if (row_.A_C216 != 3)
            {
                row_.C216 = row_.C124;
            }
            if (row_.A_C220 != 3)
            {
                row_.C220 = row_.C124;
            }
            decimal divided = 0;
            // Only acquirer rows of this asset (C2 equal to the asset's C1) with a non-zero C101
            // are used. For example, C220 = 1,000,000 with acquirer values 300,000 and 500,000
            // gives divided = 800,000 and C213 = 200,000. A manually fixed C219 is still added to
            // the total. Nothing clamps the result, so C213 is negative when the acquirer total
            // exceeds C220.
            foreach (DB.SZAKYO1Row kyoRow in ((DB)D.T).SZAKYO1.Select("C2=" + row_.C1 + " AND C101<>0"))
            {
                if (kyoRow.A_C219 != 3)
                {
                    kyoRow.C219 = kyoRow.C215;
                }
                divided += kyoRow.C219;
            }
            row_.C213 = row_.C220 - divided;
        }

        /// <summary>
        /// 第15表 (相続財産の種類別価額表) の計算
        /// </summary>
        public static void ExecuteSZASUM(DataManager D)
        {
            Execute(D, EventArgs.Empty, "SZASUM");
        }

        /// <summary>
        /// 第12表 (農地等の明細) を読む第3表の計算
        /// </summary>
        public static void ExecuteS12000(DataManager D)
        {
            Execute(D, EventArgs.Empty, "S03000", "S03001");
        }

        /// <summary>
        /// 変わった表が作業用の表なら、そのダイアログの FormName を返します。それ以外は null。
        /// </summary>
        private static string WorkFormName(EventArgs eventArgs_)
        {
            // Only column-change and row-change events carry a table. EventArgs.Empty and other
            // types return null, which leads to a full calculation.
            DataTable table = null;

            if (eventArgs_ is DataColumnChangeEventArgs)
            {
                table = ((DataColumnChangeEventArgs)eventArgs_).Column.Table;
            }
            else if (eventArgs_ is DataRowChangeEventArgs)
            {
                table = ((DataRowChangeEventArgs)eventArgs_).Row.Table;
            }
            if (table == null)
            {
                return null;
            }
            foreach (string formName in _WorkForms)
            {
                // For example, a change in table WKYOFU1 returns "WKYOFU".
                if (table.TableName == formName + "1")
                {
                    return formName;
                }
            }
            return null;
        }

        /// <summary>
        /// 取引相場のない株式の評価明細書の画面の項目 (HHZ010_T_…・HHZ050_T_…) を直したとき、画面の会社の行に写します。
        /// </summary>
        private static void ExecuteHHZ000Items(DataManager D, EventArgs eventArgs_)
        {
            DataColumnChangeEventArgs e = eventArgs_ as DataColumnChangeEventArgs;
            // A non-column event yields an empty name, so the method returns at once.
            string table = e != null ? e.Column.Table.TableName : string.Empty;
            if (table != "HHZ010" && table != "HHZ050")
            {
                return;
            }
            bool invokeEvent = D.InvokeEvent;
            D.InvokeEvent = false;
            try
            {
                // The guard above leaves only HHZ010 or HHZ050, so the else branch handles HHZ050.
                if (table == "HHZ010") _HHZ000.Calculate_NODATABASE_HHZ0101(D, eventArgs_);
                else _HHZ000.Calculate_NODATABASE_HHZ0501(D, eventArgs_);
            }
            finally
            {
                D.InvokeEvent = invokeEvent;
            }
        }

        /// <summary>
        /// 全ての財産の価額 (ZaisanCalculate)。第15表・第11表の計算の前に求めます。
        /// </summary>
        private static void ExecuteAllZaisan(DataManager D)
        {
            bool invokeEvent = D.InvokeEvent;
            D.InvokeEvent = false;
            try
            {
                // Only SZAIRI1 rows matching the shared SZAIRI1_Where filter are recomputed.
                foreach (DB.SZAIRI1Row row in ((DB)D.T).SZAIRI1.Select(SozokCommonCls.SZAIRI1_Where))
                {
                    ZaisanCalculate(D, row);
                }
            }
            finally
            {
                D.InvokeEvent = invokeEvent;
            }
        }

        /// <summary>
        /// The calculators run in exactly the order given, and repeated names run again. An unknown
        /// name throws KeyNotFoundException after the earlier names have already run, and the
        /// finally block still restores InvokeEvent.
        /// </summary>
        private static void Execute(DataManager D, EventArgs eventArgs_, params string[] formNames_)
        {
            bool invokeEvent = D.InvokeEvent;
            D.InvokeEvent = false;
            try
            {
                foreach (string formName in formNames_)
                {
                    _CalculateList[formName].Calculate(D, eventArgs_);
                }
            }
            finally
            {
                D.InvokeEvent = invokeEvent;
            }
        }

        #endregion

        #region 再計算 (ICalcManager)

        /// <summary>
        /// 再計算を待っているグループ (IsCalculateGroup) があれば全体を計算し、待ちを空にします。
        /// </summary>
        /// <returns>計算したとき true</returns>
        public bool RecalculationExecute()
        {
            // Zero means nothing is waiting, so the method returns without calculating.
            if (IsCalculateGroup == 0)
            {
                return false;
            }
            AllExecute(this._DataManager, EventArgs.Empty);
            // The pending group is cleared only after AllExecute returns. If the run throws, the
            // group stays pending for the next call.
            IsCalculateGroup = 0;
            IsCalculateDBName = string.Empty;
            return true;
        }

        #endregion

        #region 一覧・電子申告 (DataManager に渡す処理)

        /// <summary>
        /// 選択肢の一覧のキーから、一覧の名前を返します (知らないキーはそのまま)。
        /// </summary>
        public static string GetListName(string listKey_)
        {
            // "HHZ_GYOSYU" is the only key with its own name; any other key is returned as given.
            switch (listKey_)
            {
                case "HHZ_GYOSYU":
                    return "業種目";
            }
            return listKey_;
        }

        /// <summary>
        /// 電子申告で送る帳票: メニューに出している相続税申告書 (区分 SHINK) の ID
        /// </summary>
        public static List<string> GetDenshiList(DataManager D)
        {
            List<string> list = new List<string>();
            foreach (DataRow row in DenshiRows(D))
            {
                list.Add(row["ID"].ToString());
            }
            return list;
        }

        /// <summary>
        /// 電子申告で送る帳票の表示用の表 (列 ID・TEXT)
        /// </summary>
        public static DataTable GetDenshiListView(DataManager D)
        {
            DataTable view = new DataTable("DenshiList");
            view.Columns.Add("ID", typeof(string));
            view.Columns.Add("TEXT", typeof(string));
            foreach (DataRow row in DenshiRows(D))
            {
                // When the menu table has no TEXT column, the ID is shown as the text.
                view.Rows.Add(row["ID"].ToString(), row.Table.Columns.Contains("TEXT") ? row["TEXT"].ToString() : row["ID"].ToString());
            }
            return view;
        }

        private static DataRow[] DenshiRows(DataManager D)
        {
            DataTable menu = D.T.Tables["MainMenu"];
            // A missing MainMenu table or KUBUN column gives an empty array, so both public
            // callers return empty results. The VISIBLE condition is added only when that column
            // exists.
            if (menu == null || !menu.Columns.Contains("KUBUN"))
            {
                return new DataRow[0];
            }
            return menu.Select(menu.Columns.Contains("VISIBLE") ? "KUBUN = 'SHINK' AND VISIBLE = true" : "KUBUN = 'SHINK'");
        }

        /// <summary>
        /// 一覧の項目のうち削除できないもの (この製品にはありません)
        /// </summary>
        public static string[] NotDeleteListItems(DataManager D, string listKey_)
        {
            return new string[0];
        }

        /// <summary>
        /// 一覧の項目を削除した後の処理 (この製品ではデータを直しません)
        /// </summary>
        public static void ListDeleteClickAfter(DataManager D, string listKey_, string item_)
        {
        }

        #endregion
    }
}
