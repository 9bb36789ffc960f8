/*
 * Lays out Table 15 as two person columns per page. Persons collects the totals row followed by
 * each heir. SetSelectedItems gives the first two of these to the S15000 layout and any others to
 * the S15001 layout. For one draw class, SetPersons fills six parallel arrays; for each column
 * they hold a block of 26 asset lines per page, the person row per page and the S150001 row per
 * page. Persons and SetPersons are static and internal, and PrintS150S0 reuses them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Print;
using Hand.Fendevio.Sozok29.Print;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 第15表 相続財産の種類別価額表 (S15000 と (続) S15001)。1人1列で、財産の種類・細目ごとの取得財産の価額
    /// (SZASUM1 の C13、26 行) と S150001 の金額を印字します。S15000 は各人の合計 (KSOZK11 の C2=1 の行) と最初の相続人、
    /// S15001 は残りの相続人を2人ずつ。列 k (0 か 1) のデータは DataRows[k] が 26 行ずつの価額、[2+k] が人 (KSOZK11)、
    /// [4+k] が S150001 の行で、いずれもページの順に並べます。
    /// </summary>
    internal class PrintS15000 : SozokuPrintClass
    {
        /// <summary>1ページの人数</summary>
        internal const int PERSONS_PERPAGE = 2;

        /// <summary>
        /// 1人の列の行: 財産の種類 (SZASUM1 の C2) と細目 (C3)。種類ごとに「全て」(種類の計) が先です。
        /// </summary>
        private static readonly string[][] ITEMS = new string[][]
        {
            null,
            new string[] { "全　　　　て", "　　 田", "　　 畑", "宅　　　　地", "山　　　　林", "その他の土地" },
            new string[] { "全　　　　て" },
            new string[] { "全　　　　て", "減価償却資産", "棚 卸 資 産", "売　 掛　 金", "その他の財産" },
            new string[] { "全　　　　て", "同族配当還元", "同族その他", "その他の株式", "公債及び社債", "受 益 証 券" },
            new string[] { "全　　　　て" },
            new string[] { "全　　　　て" },
            new string[] { "全　　　　て", "生命保険金等", "退職手当金等", "立　　　　木", "そ　 の　 他" },
            new string[] { "全　　　　て" },
        };

        /// <summary>1人の列の行数</summary>
        internal const int ROWNUM_PERSON = 26;

        public PrintS15000(string id_, DataManager dm_)
            : base(id_, dm_)
        {
            // The layout ID is fixed as S15000 whatever id_ is, and SetSelectedItems replaces this
            // draw class.
            this.drawClasses.Add(new DrawS15000("S15000", "SozokPrn29.dll", dm_));
            this.DBID = "SZASUM1";
            this.SortCol = "C2,C1";
        }

        /// <summary>
        /// 各人の合計と相続人の全員を印刷します。
        /// </summary>
        public override void SetSelectedItems()
        {
            List<DataRow> persons = Persons(this.DataManager);
            // Clearing drops the constructor's draw class and those of earlier calls.
            this.drawClasses.Clear();
            DrawS15000 first = new DrawS15000("S15000", "SozokPrn29.dll", this.DataManager);
            // Persons always returns at least the totals slot, so the first layout gets one or two
            // entries: the totals row (or null) and the first heir.
            SetPersons(first, this.DataManager, persons.GetRange(0, Math.Min(2, persons.Count)));
            this.drawClasses.Add(first);
            // The S15001 layout is added only when there are more than two entries, and it takes
            // the heirs from the third entry on. For example, 5 entries give S15000 two entries
            // and S15001 three.
            if (persons.Count > 2)
            {
                DrawS15000 rest = new DrawS15000("S15001", "SozokPrn29.dll", this.DataManager);
                SetPersons(rest, this.DataManager, persons.GetRange(2, persons.Count - 2));
                this.drawClasses.Add(rest);
            }
        }

        /// <summary>
        /// 表は全員で1組なので、条件によらず全員を印刷します。
        /// </summary>
        public override void SetSelectedItems(List<string> columnNameList_, List<int> valueList_, string sort_)
        {
            this.SetSelectedItems();
        }

        /// <summary>
        /// 列に並べる人: 各人の合計 (KSOZK11 の C1=0・C2=1 の行) と相続人 (C1&lt;&gt;0、C1 の順)。
        /// </summary>
        internal static List<DataRow> Persons(DataManager dm_)
        {
            DataTable ksozk = dm_.T.Tables["KSOZK11"];
            List<DataRow> persons = new List<DataRow>();
            DataRow[] total = ksozk.Select("C1=0 AND C2=1");
            // A null is added when no totals row exists, which keeps the heirs at positions 1
            // onward. SetPersons then leaves that column empty.
            persons.Add(total.Length > 0 ? total[0] : null);
            persons.AddRange(ksozk.Select("C1<>0", "C1"));
            return persons;
        }

        /// <summary>
        /// 人 persons_ を1ページに2人ずつ、描画クラス dc_ のデータ行とページ数にします。
        /// </summary>
        internal static void SetPersons(DrawClass dc_, DataManager dm_, List<DataRow> persons_)
        {
            // Math.Max keeps one page for an empty list.
            int pages = Math.Max(1, PrintSozokuCommonCls.PageHantei(PERSONS_PERPAGE, persons_.Count));
            DataTable sum = dm_.T.Tables["SZASUM1"];
            DataTable s15 = dm_.T.Tables["S150001"];
            // sets holds PERSONS_PERPAGE*3 = 6 arrays: 0 and 1 are the asset lines, 2 and 3 the
            // person rows, and 4 and 5 the S150001 rows, for columns 0 and 1.
            DataRow[][] sets = new DataRow[PERSONS_PERPAGE * 3][];
            for (int k = 0; k < PERSONS_PERPAGE; k++)
            {
                sets[k] = new DataRow[pages * ROWNUM_PERSON];
                sets[PERSONS_PERPAGE + k] = new DataRow[pages];
                sets[PERSONS_PERPAGE * 2 + k] = new DataRow[pages];
            }
            for (int i = 0; i < persons_.Count; i++)
            {
                DataRow person = persons_[i];
                if (person == null)
                {
                    continue;
                }
                // Entry i goes to column i % 2 on page i / 2. For example, entry 3 lands in column
                // 1 of page 1, which is the second page.
                int k = i % PERSONS_PERPAGE;
                int page = i / PERSONS_PERPAGE;
                int code = Convert.ToInt32(person["C2"]);
                bool isTotal = Convert.ToInt32(person["C1"]) == 0;
                sets[PERSONS_PERPAGE + k][page] = person;
                DataRow[] found = s15.Select("C2=" + code);
                // The totals column, and any heir with no S150001 row, gets null. When several
                // rows match, the first one is used.
                sets[PERSONS_PERPAGE * 2 + k][page] = isTotal || found.Length == 0 ? null : found[0];

                // 種類・細目の行を、列の行の並びに置きます
                Dictionary<string, DataRow> byItem = new Dictionary<string, DataRow>();
                // The totals person reads the SZASUM1 rows with C4=0, while a heir reads the rows
                // with C4 nonzero. Both are selected by C6 equal to the person's C2.
                foreach (DataRow row in sum.Select("C6=" + code + (isTotal ? " AND C4=0" : " AND C4<>0")))
                {
                    string key = row["C2"] + "," + row["C3"];
                    // When two rows share the same kind and item, the first one selected is kept.
                    if (!byItem.ContainsKey(key))
                    {
                        byItem.Add(key, row);
                    }
                }
                int line = 0;
                // Kind 0 is skipped. The item lists of kinds 1 to 8 hold 6+1+5+6+1+1+5+1 = 26
                // entries, which matches ROWNUM_PERSON, so line runs from 0 to 25 and stays inside
                // the page's block. Adding an item to ITEMS needs ROWNUM_PERSON and the layout to
                // change with it.
                for (int kind = 1; kind < ITEMS.Length; kind++)
                {
                    foreach (string item in ITEMS[kind])
                    {
                        DataRow row;
                        // TryGetValue leaves row null when no SZASUM1 row matches, so that line
                        // prints blank.
                        byItem.TryGetValue(kind + "," + item, out row);
                        sets[k][page * ROWNUM_PERSON + line] = row;
                        line++;
                    }
                }
            }
            dc_.DataRows = sets;
            dc_.SetMaxPageNo(pages);
        }

        internal class DrawS15000 : SozokuDrawClass
        {
            public DrawS15000(string id_, string printdll_, DataManager dm_)
                : base(id_, printdll_, dm_)
            {
                this.onDataRowNo += new DataRowNo(this.GetDataRowNo);
            }
        }
    }
}
