/*
 * A form that shows and edits rows for one key (base.IsKey) across six tabs of an Infragistics tab
 * control, each tab holding one or more RowList grids. Rows come from tables under base.D.T,
 * selected with a "C2=<key>" filter. On tabs 2 and 3, the filter also uses the C2 of the KTOKUT1
 * entry chosen in comboBox1 or comboBox2. When the key changes, ChangeIndex saves edits, refreshes
 * the cached row and the KTOKUT1 arrays, refills the combos, recomputes which tabs are visible and
 * redraws only the visible tabs. Tab visibility comes from flags on ActiveKZYUZO1Row and from how
 * many KTOKUT1 rows for the key have a non-empty C11.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Controls;
using DB = Hand.Fendevio.Sozok29.DB;

namespace Hand.Fendevio.Sozok29
{
    public partial class Table_Z00000 : FormMDIBaseSozok2
    {
        /// <summary>
        /// Row returned by CalculateCommon.IsKZYUZO1Row for the current key. It is set in the
        /// constructor and again on every ChangeIndex. TabControl reads its C2, C31, C91, C92 and
        /// C93, so it must be current before tab visibility is recomputed.
        /// </summary>
        private DB.KZYUZO1Row ActiveKZYUZO1Row;
        /// <summary>
        /// One entry per comboBox1 item, in the same order, so comboBox1.SelectedIndex indexes
        /// straight into this array. It is null when the key has no KTOKUT1 rows with a non-empty
        /// C11.
        /// </summary>
        private Str_KTOKUT[] Str_KSA020;
        /// <summary>
        /// Holds the same entries as Str_KSA020 but serves comboBox2; both arrays are filled
        /// together in Setting_KTOKUT.
        /// </summary>
        private Str_KTOKUT[] Str_KSA030;
        private bool _IsShowForm1;
        private bool _IsShowForm2;
        private bool _IsShowForm3;
        /// <summary>
        /// Set while Setting_Combo refills the combos so that both SelectedIndexChanged handlers
        /// return without saving the cell or reloading rows.
        /// </summary>
        private bool _Skip;
        private IContainer components;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl ultraTabControl1;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl3;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl4;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl5;
        private RowList rowList1;
        private RowList rowList2;
        private RowList rowList3;
        private RowList rowList4;
        private RowList rowList5;
        private RowList rowList7;
        private RowList rowList6;
        private RowList rowList9;
        private laCheckBox laCheckBox1;
        private laCheckBox laCheckBox2;
        private laCheckBox laCheckBox3;
        private laButton laButton1;
        private Label label1;
        private ComboBox comboBox1;
        private ComboBox comboBox2;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl6;
        private RowList rowList8;
        private laButton laButton2;
        private laTextBox laTextBox2;
        private laComboBox laComboBox1;
        private laTextBox laTextBox1;
        private laTextBox laTextBox3;
        private laComboBox laComboBox2;
        private laTextBox laTextBox4;
        private laComboBox laComboBox3;
        private laComboBox laComboBox4;
        private laTextBox laTextBox5;
        private laTextBox laTextBox7;
        private laTextBox laTextBox6;
        private laTextBox laTextBox8;
        private laComboBox laComboBox5;
        private laTextBox laTextBox9;
        private laCheckBox laCheckBox4;
        private laComboBox laComboBox6;
        private laTextBox laTextBox10;
        private laButton laButton3;
        private RowList rowList10;
        private laRadioGroup laRadioGroup2;
        private laRadioButton laRadioButton3;
        private laRadioButton laRadioButton4;
        private laRadioGroup laRadioGroup3;
        private laRadioButton laRadioButton5;
        private laRadioButton laRadioButton6;
        private laRadioGroup laRadioGroup1;
        private laRadioButton laRadioButton1;
        private laRadioButton laRadioButton2;
        private string[] _TargetField = new string[] { "KSA000_T_1_1_1", "KSA000_T_1_1_2", "KSA000_T_1_1_3", "KSA000_T_1_1_4", "KSA000_T_1_1_5", "KSA000_T_1_1_6", "KSA000_T_1_1_7", "KSA000_T_1_1_8", "KSA000_T_1_1_9", "KSA000_T_1_1_10", "KSA000_T_1_1_11", "KSA000_T_1_1_12", "KSA000_T_1_1_13", "KSA000_T_1_1_14", "KSA000_T_1_1_15", "KSA000_T_1_1_16", "KSA000_T_1_1_17", "KSA000_T_1_1_18", "KSA000_T_1_1_19", "KSA000_T_1_1_20", "KSA000_T_1_1_21" };
        
        public Table_Z00000()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Builds the form for key C2_. Setup order matters: ActiveKZYUZO1Row must be loaded before
        /// TabControl reads it, and the tabs must be shown or hidden before the key list and
        /// buttons are set up.
        /// </summary>
        public Table_Z00000(DataManager D, int C2_)
        {
            // The current InvokeEvent value is saved so the finally block can restore it whether
            // or not the key assignment below throws.
            bool invokeEvent = D.InvokeEvent;
            InitializeComponent();
            base.D = D;
            base.IsKey = C2_;
            try
            {
                // Events are switched off so that writing the key into the KSA010_T_1_1_1 entry
                // does not trigger event handling. Any exception from the write is swallowed.
                D.InvokeEvent = false;
                D["KSA010_T_1_1_1"].ESS = base.IsKey.ToString();
            }
            catch
            {
            }
            finally
            {
                D.InvokeEvent = invokeEvent;
            }
            this.ActiveKZYUZO1Row = CalculateCommon.IsKZYUZO1Row(D, base.IsKey);
            base.IsId = "Z00000";
            base.IsTableName = "KSA0101";
            base.IsWhere = string.Empty;
            base.IsSort = "C1";
            base.IsFieldName = "C2";
            // Sets the base class properties that identify this screen: id, table, sort column,
            // key field and cameMaxData.
            base.cameMaxData = 10;
            this.TabControl();
            this.KeyListSetting();
            this.ChangeIndex_EnableButton();
            // The buttons respond on MouseDown rather than on Click, so each form opens as soon as
            // the mouse button is pressed.
            this.laButton1.MouseDown += new MouseEventHandler(this.laButton1_MouseDown);
            this.laButton2.MouseDown += new MouseEventHandler(this.laButton2_MouseDown);
            this.laButton3.MouseDown += new MouseEventHandler(this.laButton3_MouseDown);
        }
        
        private void laButton2_MouseDown(object sender, MouseEventArgs e)
        {
            this.laButton2Click_ShowForm();
        }
        
        private void laButton3_MouseDown(object sender, MouseEventArgs e)
        {
            this.laButton3Click_ShowForm();
        }
        
        private void laButton1_MouseDown(object sender, MouseEventArgs e)
        {
            this.laButton1Click_ShowForm();
        }
        
        protected override void MDIScrollControl()
        {
            // The base dummy scroll control is hidden and the tab control fills the whole form, so
            // scrolling happens inside the tab pages.
            base.DummyScrollControl.Visible = false;
            this.ultraTabControl1.Dock = DockStyle.Fill;
        }
        
        /// <summary>
        /// After the base scaling, adjusts the grids and combos by the factor base.BaseDPISize.
        /// Some controls get fixed pixel corrections only at exactly 120 DPI or at 144 DPI and
        /// above. At other DPIs, rowList10's location and the heights of rowList5 and rowList7 are
        /// left as they are. An exception stops the rest of the adjustments, so controls already
        /// changed stay changed.
        /// </summary>
        public override void DPISizeChange()
        {
            base.DPISizeChange();
            try
            {
                this.rowList1.Height = (int)((double)this.rowList1.Height * base.BaseDPISize);
                // Subtracts 18 before scaling. For example, a height of 118 at factor 1.25 becomes
                // (118 − 18) × 1.25 = 125.
                this.rowList2.Height = (int)(((double)this.rowList2.Height - 18.0) * base.BaseDPISize);
                this.rowList2.Location = new Point((int)((double)this.rowList2.Location.X * base.BaseDPISize), (int)((double)this.rowList2.Location.Y * base.BaseDPISize));
                this.rowList10.Height = (int)(((double)this.rowList10.Height - 7.0) * base.BaseDPISize);
                if ((double)base.GetDPI == 120)
                {
                    this.rowList10.Location = new Point((int)((double)this.rowList10.Location.X * base.BaseDPISize), (int)((double)this.rowList10.Location.Y * base.BaseDPISize) - 23);
                }
                else if ((double)base.GetDPI >= 144)
                {
                    this.rowList10.Location = new Point((int)((double)this.rowList10.Location.X * base.BaseDPISize), (int)((double)this.rowList10.Location.Y * base.BaseDPISize) - 21);
                }
                this.rowList3.Height = (int)((double)this.rowList3.Height * base.BaseDPISize);
                this.rowList4.Height = (int)((double)this.rowList4.Height * base.BaseDPISize);
                this.comboBox1.Location = new Point((int)((double)this.comboBox1.Location.X * base.BaseDPISize), (int)((double)this.comboBox1.Location.Y * base.BaseDPISize));
                this.comboBox1.Width = (int)((double)this.comboBox1.Width * base.BaseDPISize);
                // Must run after comboBox1 has moved, because it places rowList4 three scaled
                // pixels below comboBox1's bottom edge. For example, a combo at Y 15 with height
                // 21 and factor 1.5 puts rowList4 at 15 + 21 + 4 = 40, since 4.5 truncates to 4.
                this.rowList4.Location = new Point(this.rowList4.Location.X, this.comboBox1.Location.Y + this.comboBox1.Height + (int)(3.0 * base.BaseDPISize));
                this.rowList5.Location = new Point(this.rowList5.Location.X, (int)((double)this.rowList5.Location.Y * base.BaseDPISize));
                if ((double)base.GetDPI == 120)
                {
                    this.rowList5.Height = (int)((double)this.rowList5.Height * base.BaseDPISize) - 29;
                }
                else if ((double)base.GetDPI >= 144)
                {
                    this.rowList5.Height = (int)((double)this.rowList5.Height * base.BaseDPISize);
                }
                this.rowList6.Height = (int)((double)this.rowList6.Height * base.BaseDPISize);
                // Subtracts 25 from the Y position before scaling. comboBox2 just below does the
                // same with 26, which keeps the two controls aligned.
                this.rowList7.Location = new Point((int)((double)this.rowList7.Location.X * base.BaseDPISize), (int)(((double)this.rowList7.Location.Y - 25.0) * base.BaseDPISize));
                this.comboBox2.Width = (int)((double)this.comboBox2.Width * base.BaseDPISize);
                this.comboBox2.Location = new Point((int)((double)this.comboBox2.Location.X * base.BaseDPISize), (int)(((double)this.comboBox2.Location.Y - 26.0) * base.BaseDPISize));
                if ((double)base.GetDPI == 120)
                {
                    this.rowList7.Height = (int)(((double)this.rowList7.Height - 12.0) * base.BaseDPISize);
                }
                else if ((double)base.GetDPI >= 144)
                {
                    this.rowList7.Height = (int)((double)this.rowList7.Height * base.BaseDPISize);
                }
                this.rowList8.Height = (int)((double)this.rowList8.Height * base.BaseDPISize);
                this.rowList9.Height = (int)((double)this.rowList9.Height * base.BaseDPISize);
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// C2 of the KTOKUT1 entry chosen in comboBox1. This throws when nothing is selected (index
        /// −1) or when the array is null. Every caller shown here wraps the call in a try block.
        /// </summary>
        public int IsC3_KSA020
        {
            get
            {
                return this.Str_KSA020[this.comboBox1.SelectedIndex].C2;
            }
        }
        
        public int IsC3_KSA030
        {
            get
            {
                return this.Str_KSA030[this.comboBox2.SelectedIndex].C2;
            }
        }
        
        /// <summary>
        /// Reloads only the grids on visible tabs, so hidden tabs are not queried. For key 5 the
        /// filter is "C2=5". Tabs 3 and 4 both read KSA0301, but TabControl never shows both at
        /// once. Any failure leaves the remaining grids as they were.
        /// </summary>
        public override void DBReDraw()
        {
            base.DBReDraw();
            try
            {
                string text = "C2=" + base.IsKey.ToString();
                if (this.ultraTabControl1.Tabs[0].Visible)
                {
                    this.rowList1.DataRows = base.D.T.Tables["KSA0101"].Select(text);
                    // KSA0102 and KSA0103 are sorted by C5. The other selections use only the
                    // filter.
                    this.rowList2.DataRows = base.D.T.Tables["KSA0102"].Select(text, "C5");
                    this.rowList10.DataRows = base.D.T.Tables["KSA0103"].Select(text, "C5");
                    this.rowList1.Refresh();
                    this.rowList2.Refresh();
                    this.rowList10.Refresh();
                }
                if (this.ultraTabControl1.Tabs[1].Visible)
                {
                    this.rowList3.DataRows = base.D.T.Tables["KSA0111"].Select(text);
                    this.rowList3.Refresh();
                }
                if (this.ultraTabControl1.Tabs[2].Visible)
                {
                    // Tab 2 depends on the comboBox1 selection, so its grids are reloaded through
                    // the helper that adds the C3 condition.
                    this.ReDrawTokutei_KSA020();
                }
                if (this.ultraTabControl1.Tabs[3].Visible)
                {
                    this.rowList6.DataRows = base.D.T.Tables["KSA0301"].Select(text);
                    this.rowList6.Refresh();
                    this.ReDrawTokutei_KSA030();
                }
                if (this.ultraTabControl1.Tabs[4].Visible)
                {
                    this.rowList8.DataRows = base.D.T.Tables["KSA0301"].Select(text);
                    this.rowList8.Refresh();
                }
                if (this.ultraTabControl1.Tabs[5].Visible)
                {
                    this.rowList9.DataRows = base.D.T.Tables["TEA0651"].Select(text);
                    this.rowList9.Refresh();
                }
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// Fills rowList4 and rowList5 with rows for the key and the selected combo entry. For
        /// example, key 5 and a selected entry whose C2 is 12 give the filter "C2=5 AND C3=12". If
        /// the tab is hidden or nothing is selected, the grids stay as they were.
        /// </summary>
        private void ReDrawTokutei_KSA020()
        {
            string text = "C2=" + base.IsKey.ToString();
            try
            {
                if (this.ultraTabControl1.Tabs[2].Visible)
                {
                    this.rowList4.DataRows = base.D.T.Tables["KSA0201"].Select(text + " AND C3=" + this.IsC3_KSA020.ToString());
                    this.rowList5.DataRows = base.D.T.Tables["KSA0202"].Select(text + " AND C3=" + this.IsC3_KSA020.ToString(), "C5");
                    this.rowList4.Refresh();
                    this.rowList5.Refresh();
                    base.ReDrawReflesh();
                }
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// Same as ReDrawTokutei_KSA020, but fills rowList7 from KSA0302 using the comboBox2
        /// selection. rowList6 on the same tab is reloaded in DBReDraw.
        /// </summary>
        private void ReDrawTokutei_KSA030()
        {
            string text = "C2=" + base.IsKey.ToString();
            try
            {
                if (this.ultraTabControl1.Tabs[3].Visible)
                {
                    this.rowList7.DataRows = base.D.T.Tables["KSA0302"].Select(text + " AND C3=" + this.IsC3_KSA030.ToString());
                    this.rowList7.Refresh();
                    base.ReDrawReflesh();
                }
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// Rebuilds both arrays from the KTOKUT1 rows whose C3 equals the key and whose C11 is not
        /// empty, sorted by C4. When no row matches, both arrays stay null.
        /// </summary>
        private void Setting_KTOKUT()
        {
            DataRow[] array = null;
            DB.KTOKUT1Row kTOKUT1Row = null;
            try
            {
                this.Str_KSA020 = null;
                this.Str_KSA030 = null;
                array = base.D.T.Tables["KTOKUT1"].Select("C3=" + base.IsKey.ToString() + " AND C11<>''", "C4");
                int num;
                for (num = 0; num < array.Length; num++)
                {
                    kTOKUT1Row = (array[num] as DB.KTOKUT1Row);
                    if (this.Str_KSA020 == null)
                    {
                        this.Str_KSA020 = new Str_KTOKUT[1];
                    }
                    else
                    {
                        // The call target is the old array, evaluated before the argument assigns
                        // the field a new array one element longer, so the old entries are copied
                        // into the new one. Each matching row therefore grows the array by exactly
                        // one.
                        this.Str_KSA020.CopyTo(this.Str_KSA020 = new Str_KTOKUT[this.Str_KSA020.Length + 1], 0);
                    }
                    if (this.Str_KSA030 == null)
                    {
                        this.Str_KSA030 = new Str_KTOKUT[1];
                    }
                    else
                    {
                        this.Str_KSA030.CopyTo(this.Str_KSA030 = new Str_KTOKUT[this.Str_KSA030.Length + 1], 0);
                    }
                    // Index records the row's position in the sorted selection. Both arrays get
                    // identical values.
                    this.Str_KSA020[this.Str_KSA020.Length - 1].Index = num;
                    this.Str_KSA030[this.Str_KSA030.Length - 1].Index = num;
                    this.Str_KSA020[this.Str_KSA020.Length - 1].C2 = kTOKUT1Row.C2;
                    this.Str_KSA030[this.Str_KSA030.Length - 1].C2 = kTOKUT1Row.C2;
                    this.Str_KSA020[this.Str_KSA020.Length - 1].C4 = kTOKUT1Row.C4;
                    this.Str_KSA030[this.Str_KSA030.Length - 1].C4 = kTOKUT1Row.C4;
                    this.Str_KSA020[this.Str_KSA020.Length - 1].C11 = kTOKUT1Row.C11;
                    this.Str_KSA030[this.Str_KSA030.Length - 1].C11 = kTOKUT1Row.C11;
                }
            }
            catch
            {
            }
        }
        
        private Str_KTOKUT Get_KTOKUT(int Key_)
        {
            bool found = false;
            Str_KTOKUT result = default(Str_KTOKUT);
            foreach (Str_KTOKUT str_KTOKUT in this.Str_KSA030)
            {
                if (str_KTOKUT.C2 == Key_)
                {
                    result = str_KTOKUT;
                    found = true;
                    break;
                }
                if (found)
                {
                    break;
                }
            }
            return result;
        }
        
        /// <summary>
        /// Refills both combos with the C11 text of each array entry, keeping the array order so
        /// that a combo index also indexes the array. A null array leaves its combo untouched.
        /// </summary>
        private void Setting_Combo()
        {
            try
            {
                if (this.Str_KSA020 != null)
                {
                    this.comboBox1.Items.Clear();
                    // _Skip is raised only while items are being added, so the combo handlers
                    // ignore those changes.
                    this._Skip = true;
                    foreach (Str_KTOKUT str_KTOKUT in this.Str_KSA020)
                    {
                        this.comboBox1.Items.Add(str_KTOKUT.C11);
                    }
                    this._Skip = false;
                }
                if (this.Str_KSA030 != null)
                {
                    this.comboBox2.Items.Clear();
                    this._Skip = true;
                    foreach (Str_KTOKUT str_KTOKUT2 in this.Str_KSA030)
                    {
                        this.comboBox2.Items.Add(str_KTOKUT2.C11);
                    }
                    this._Skip = false;
                }
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// Selecting index 0 fires the combo handler, which loads the rows of the first category.
        /// An empty combo is left unselected.
        /// </summary>
        private void IndexSelect()
        {
            // Runs after Setting_Combo has reset _Skip, so the selection made here does reach the
            // handlers. A hidden tab's combo is left unselected.
            try
            {
                if (this.ultraTabControl1.Tabs[2].Visible && this.comboBox1.Items.Count > 0)
                {
                    this.comboBox1.SelectedIndex = 0;
                }
                if (this.ultraTabControl1.Tabs[3].Visible && this.comboBox2.Items.Count > 0)
                {
                    this.comboBox2.SelectedIndex = 0;
                }
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// Called when the displayed key changes. It saves pending edits for the old key before
        /// anything is reloaded for the new one. Afterwards it redraws, places the cursor and
        /// writes the new key into KSA010_T_1_1_1 with events suppressed. The wait cursor is always
        /// reset in the finally block, even when a step throws and the remaining steps are skipped.
        /// </summary>
        public override void ChangeIndex()
        {
            bool invokeEvent = base.D.InvokeEvent;
            try
            {
                // The recalculation on the parent's parent FormMain and the LeaveCell and
                // ChangeIndex_Save calls run first, so the old key's values are finished before
                // the grids are refilled.
                this.Cursor = Cursors.WaitCursor;
                (base.Parent.Parent as FormMain).RecalculationProc();
                base.LeaveCell();
                base.ChangeIndex_Save();
                this.ChangeIndex_DBReDraw_Before();
                this.DBReDraw();
                base.ReDrawReflesh();
                base.TargetReflesh();
                this.ChangeIndex_MoveFirstField();
                base.D.InvokeEvent = false;
                base.D["KSA010_T_1_1_1"].ESS = base.IsKey.ToString();
                base.D.InvokeEvent = invokeEvent;
            }
            catch
            {
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
        
        /// <summary>
        /// The order is required. The row must be loaded before TabControl reads its flags, and the
        /// arrays must be built before the combos are filled. TabControl must also run before
        /// IndexSelect, which checks tab visibility. Selecting the first combo item already reloads
        /// the tab 2 and tab 3 grids through the handlers, and DBReDraw then reloads them again.
        /// </summary>
        private void ChangeIndex_DBReDraw_Before()
        {
            this.ActiveKZYUZO1Row = CalculateCommon.IsKZYUZO1Row(base.D, base.IsKey);
            this.Setting_KTOKUT();
            this.Setting_Combo();
            this.TabControl();
            this.IndexSelect();
            this.ultraTabControl1.Tabs[0].Selected = true;
        }
        
        protected override void ChangeIndex_MoveFirstField()
        {
            // Hides the editing controls on all ten grids, not just those of the selected tab, so
            // none is left visible from the previous key. The cursor then moves into the selected
            // tab.
            this.Control_Visible_False(this.rowList1.meisai);
            this.Control_Visible_False(this.rowList2.meisai);
            this.Control_Visible_False(this.rowList3.meisai);
            this.Control_Visible_False(this.rowList4.meisai);
            this.Control_Visible_False(this.rowList5.meisai);
            this.Control_Visible_False(this.rowList6.meisai);
            this.Control_Visible_False(this.rowList7.meisai);
            this.Control_Visible_False(this.rowList8.meisai);
            this.Control_Visible_False(this.rowList9.meisai);
            this.Control_Visible_False(this.rowList10.meisai);
            this.TabChangeMoveField(this.ultraTabControl1.SelectedTab.Index);
        }
        
        /// <summary>
        /// Decides tab visibility from ActiveKZYUZO1Row and from how many KTOKUT1 rows for its C2
        /// have a non-empty C11. Tab 0 is never changed here. An exception partway leaves the later
        /// tabs as they were.
        /// </summary>
        protected override void TabControl()
        {
            object count = null;
            try
            {
                count = base.D.T.Tables["KTOKUT1"].Compute("COUNT(VIEWIDX)", "C3=" + this.ActiveKZYUZO1Row.C2 + " AND C11<>''");
                bool hasTokutei;
                if (!(count is DBNull))
                {
                    // A DBNull result and a count of zero are both treated as "no entries", so
                    // with C92 = 1 but no entries, tab 2 stays hidden.
                    if ((int)count == 0)
                    {
                        hasTokutei = false;
                    }
                    else
                    {
                        hasTokutei = true;
                    }
                }
                else
                {
                    hasTokutei = false;
                }
                bool flag = hasTokutei;
                this.ultraTabControl1.Tabs[1].Visible = (this.ActiveKZYUZO1Row.C93 == 1);
                this.ultraTabControl1.Tabs[2].Visible = ((this.ActiveKZYUZO1Row.C92 == 1) && flag);
                // When C31 equals this literal, exactly one of tabs 3 and 4 is shown: tab 3 when
                // entries exist, tab 4 when none do. Any other C31 value hides both tabs.
                if (this.ActiveKZYUZO1Row.C31 == "修正")
                {
                    this.ultraTabControl1.Tabs[3].Visible = flag;
                    this.ultraTabControl1.Tabs[4].Visible = !flag;
                }
                else
                {
                    this.ultraTabControl1.Tabs[3].Visible = false;
                    this.ultraTabControl1.Tabs[4].Visible = false;
                }
                this.ultraTabControl1.Tabs[5].Visible = (this.ActiveKZYUZO1Row.C91 == 1);
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// Maps the selected tab to the grid that holds the editor. Tab 0 maps to rowList2 rather
        /// than rowList1, and tab 5 or any other index falls through to rowList9.
        /// </summary>
        private Rows IsActiveRowList()
        {
            switch (this.ultraTabControl1.SelectedTab.Index)
            {
                case 0:
                    return this.rowList2.meisai;
                case 1:
                    return this.rowList3.meisai;
                case 2:
                    return this.rowList4.meisai;
                case 3:
                    return this.rowList6.meisai;
                case 4:
                    return this.rowList8.meisai;
                default:
                    return this.rowList9.meisai;
            }
        }
        
        /// <summary>
        /// Clears the editor of the grid returned by IsActiveRowList, which depends on the
        /// currently selected tab rather than on Index_. It then hides that tab's editing controls
        /// and moves to the tab's first field. An index outside 0–5 clears the editor only.
        /// </summary>
        private void TabChangeMoveField(int Index_)
        {
            try
            {
                this.IsActiveRowList().Editor = null;
                int num = Index_;
                switch (num)
                {
                    case 0:
                        this.Control_Visible_False(this.rowList1.meisai);
                        this.Control_Visible_False(this.rowList2.meisai);
                        this.Control_Visible_False(this.rowList10.meisai);
                        // On tab 0 the cursor goes into rowList2 at position 0. rowList1 and
                        // rowList10 are only cleared.
                        this.rowList2.meisai.MoveFieldNo("KSA010_D_2_C101", 0);
                        break;
                    case 1:
                        this.Control_Visible_False(this.rowList3.meisai);
                        this.rowList3.meisai.MoveFieldNo("KSA011_D_1_C41");
                        break;
                    case 2:
                        this.Control_Visible_False(this.rowList4.meisai);
                        this.Control_Visible_False(this.rowList5.meisai);
                        this.rowList4.meisai.MoveFieldNo("KSA020_D_1_C31");
                        break;
                    case 3:
                        this.Control_Visible_False(this.rowList6.meisai);
                        this.Control_Visible_False(this.rowList7.meisai);
                        this.rowList6.meisai.MoveFieldNo("KSA030_D_1_C101");
                        break;
                    case 4:
                        this.Control_Visible_False(this.rowList8.meisai);
                        this.rowList8.meisai.MoveFieldNo("KSA030_D_1_C101");
                        break;
                    case 5:
                        this.Control_Visible_False(this.rowList9.meisai);
                        this.rowList9.meisai.MoveFieldNo("TEA065_D_1_C103");
                        break;
                }
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// Hides visible text boxes, combo boxes, check boxes, radio groups and buttons among the
        /// row's direct child controls. Other control types and nested children are not touched.
        /// </summary>
        private void Control_Visible_False(Hand.Fendevio.Lambda.Controls.Row row_)
        {
            try
            {
                foreach (Control control in row_.Controls)
                {
                    if ((control is laTextBox || control is laComboBox || control is laCheckBox || control is laRadioGroup || control is laButton) && control.Visible)
                    {
                        control.Visible = false;
                    }
                }
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// On first display, builds the arrays and combos again and selects the first entries.
        /// TabControl has already run in the constructor, so the visibility checks in IndexSelect
        /// are valid.
        /// </summary>
        private void Table_Z00000_Shown(object sender, EventArgs e)
        {
            try
            {
                this.Setting_KTOKUT();
                this.Setting_Combo();
                this.IndexSelect();
                if (!base._SchemaTableActive)
                {
                    // When a field number was passed in, the cursor jumps to that field using the
                    // stored keys and sort number. _SchemaTableActive is then set so this branch
                    // runs only once; otherwise the cursor goes to the first field of the selected
                    // tab.
                    if (base._FiedlNo != string.Empty)
                    {
                        base.Schama_MoveField(base._FiedlNo, base._Key1, base._Key2, base._SortNum, true);
                        base._SchemaTableActive = true;
                    }
                    else
                    {
                        this.TabChangeMoveField(this.ultraTabControl1.SelectedTab.Index);
                    }
                }
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// Ignored while Setting_Combo is filling items. Otherwise it commits the current cell and
        /// clears the editor before reloading, so no edit is applied to the grids of the new
        /// category. The cursor then goes to the first field of rowList4.
        /// </summary>
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (!this._Skip) {
                    base.LeaveCell();
                    base.Row.Editor = null;
                    this.ReDrawTokutei_KSA020();
                    this.Control_Visible_False(this.rowList4.meisai);
                    this.Control_Visible_False(this.rowList5.meisai);
                    this.rowList4.meisai.MoveFieldNo("KSA020_D_1_C31");
                }
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// Works like the comboBox1 handler for tab 3, but places the cursor in rowList7, the grid
        /// that depends on the combo, rather than in rowList6.
        /// </summary>
        private void comboBox2_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (!this._Skip) {
                    base.LeaveCell();
                    base.Row.Editor = null;
                    this.ReDrawTokutei_KSA030();
                    this.Control_Visible_False(this.rowList6.meisai);
                    this.Control_Visible_False(this.rowList7.meisai);
                    this.rowList7.meisai.MoveFieldNo("KSA030_D_2_C101");
                }
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// Adds rows only to KSA0102, KSA0103 and KSA0202. Any other table id, or a null one, does
        /// nothing. A row is inserted only when IsMaxDataHantei returns false for the table; index_
        /// and fieldNo_ are not used.
        /// </summary>
        public override void RowAdd(int index_, string tableId_, string fieldNo_)
        {
            string text;
            if ((text = tableId_) != null)
            {
                if (!(text == "KSA0102") && !(text == "KSA0103") && !(text == "KSA0202"))
                {
                    return;
                }
                if (!base.IsMaxDataHantei(base.D, tableId_))
                {
                    base.NEW_INSERT(tableId_);
                }
            }
        }
        
        protected override void Table_Activated(object sender, EventArgs e)
        {
            base.Table_Activated(sender, e);
            // Every activation of the form returns the view to the first tab.
            this.ultraTabControl1.Tabs[0].Selected = true;
        }
        
        private void ultraTabControl1_SelectedTabChanged(object sender, Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventArgs e)
        {
            // The index is stored on the base before the cursor is moved, so base code reading
            // IsSelectTab sees the new tab.
            base.IsSelectTab = e.Tab.Index;
            this.TabChangeMoveField(e.Tab.Index);
        }
        
        /// <summary>
        /// An index with no matching tab throws, and the exception is swallowed, so the selection
        /// stays unchanged.
        /// </summary>
        public void ChangeTabIndex(int Index_)
        {
            try
            {
                this.ultraTabControl1.Tabs[Index_].Selected = true;
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// Decides which row operations are allowed for the active row's table. For KSA0102,
        /// KSA0103 and KSA0202, the base state is kept, paste handling is added and deleting is
        /// allowed. Any other table gets a fresh RowEditState. If an exception occurs, the state
        /// built so far is returned.
        /// </summary>
        protected override RowEditState ChangeRowEditStateEx()
        {
            RowEditState rowEditState = base.ChangeRowEditStateEx();
            try
            {
                string name;
                if ((name = this.GetActiveRow().Table.TableName) != null)
                {
                    if (name == "KSA0102" || name == "KSA0103")
                    {
                        rowEditState = base.ChangeRowEditStateEx();
                        this.ChangeRowEditState_IsPaste(ref rowEditState);
                        rowEditState.IsDelete = true;
                        // IsTop is changed only when IsMaxDataHantei returns true for the rows of
                        // this key. In that case it is true unless the active row is the first
                        // one.
                        if (base.IsMaxDataHantei(base.D, this.GetActiveRow().Table.TableName, "C2=" + base.IsKey.ToString()))
                            rowEditState.IsTop = !base.GetIsFirstRow();
                        return rowEditState;
                    }
                    if (name == "KSA0202")
                    {
                        rowEditState = base.ChangeRowEditStateEx();
                        this.ChangeRowEditState_IsPaste(ref rowEditState);
                        rowEditState.IsDelete = true;
                        // For KSA0202 the check also uses the selected comboBox1 entry. Key 5 and
                        // entry C2 12 give "C2=5 AND C3=12".
                        if (base.IsMaxDataHantei(base.D, this.GetActiveRow().Table.TableName, "C2=" + base.IsKey.ToString() + " AND C3=" + this.IsC3_KSA020.ToString()))
                            rowEditState.IsTop = !base.GetIsFirstRow();
                        return rowEditState;
                    }
                }
                rowEditState = new RowEditState();
            }
            catch
            {
            }
            return rowEditState;
        }
        
        /// <summary>
        /// After a cell is calculated, a non-zero C500 in three known fields is checked through
        /// DenshiCode and reset to 0 when that returns 0. Fields whose number contains KSA010_D_2,
        /// KSA010_D_3 or KSA020_D_2 are then handed to the base implementation. All other fields
        /// only trigger a redraw of the open child forms.
        /// </summary>
        public override void FormMDIBase_CalculatedCell(string fno_)
        {
            string fieldNo;
            try
            {
                if ((fieldNo = fno_) != null)
                {
                    if (fieldNo == "KSA010_D_2_C500" || fieldNo == "KSA010_D_3_C500" || fieldNo == "KSA020_D_2_C500")
                    {
                        // A C500 of 0 is left alone and not looked up.
                        if ((int)this.GetActiveRow()["C500"] != 0)
                        {
                            int num = base.DenshiCode((int)this.GetActiveRow()["C500"], fno_);
                            if (num == 0)
                            {
                                this.GetActiveRow()["C500"] = 0;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            // IndexOf matches the group text anywhere in the field number, so any field in these
            // three groups, not only C500, takes the base path.
            if (fno_.IndexOf("KSA010_D_2") >= 0 || fno_.IndexOf("KSA010_D_3") >= 0 || fno_.IndexOf("KSA020_D_2") >= 0)
            {
                base.FormMDIBase_CalculatedCell(fno_);
                return;
            }
            // Layout is suspended during the redraw and always resumed in the finally block.
            base.SuspendLayout();
            try
            {
                // A dialog redraws itself and the child forms of its dialog main form. Otherwise
                // the child forms are redrawn through the parent's parent, but only when that is a
                // FormMainBase.
                if (base.IsDialog)
                {
                    base.ReDraw();
                    base.DialogFormMainBase.RedrawMDIChildren();
                }
                else if (base.Parent.Parent is FormMainBase)
                {
                    (base.Parent.Parent as FormMainBase).RedrawMDIChildren();
                }
            }
            catch
            {
                // If the redraw throws, the form falls back to redrawing just itself.
                base.ReDraw();
            }
            finally
            {
                base.ResumeLayout();
            }
        }
    }
}
