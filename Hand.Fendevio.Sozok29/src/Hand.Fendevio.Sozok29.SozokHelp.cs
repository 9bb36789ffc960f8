/*
 * Maps a screen identity to a numeric help index and hands it to ShowHelp.ShowPDFHelp. One path
 * looks up a form name, the other a category (KUBUN_), screen id and tab number through nested
 * switches. Both lookups return 0 when nothing matches, and the two HelpMain overloads open help
 * only for a positive index. Any exception raised while looking up or showing help is caught and
 * dropped, so a help request never fails its caller. Several ids, in both tables, resolve to the
 * same index.
 */
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// Holds no state and every member is static, so the lookups can be called in any order without
    /// setup.
    /// </summary>
    class SozokHelp
    {
        /// <summary>
        /// Opens help for a screen named by category, id and tab, and the private three-argument
        /// GetHelpPage supplies the index.
        /// </summary>
        public static void HelpMain(string ID_, string KUBUN_, int SELECTTAB_)
        {
            // A failure in lookup or display is swallowed, so nothing is shown and the caller
            // carries on.
            try
            {
                // The lookup returns 0 for a combination it does not know, and then no page opens.
                int index = GetHelpPage(ID_, KUBUN_, SELECTTAB_);
                if (index > 0)
                {
                    ShowHelp.ShowPDFHelp(index);
                }

            }
            catch
            {
            }
        }
        /// <summary>
        /// Opens help for a form identified by its name alone, using the public one-argument
        /// GetHelpPage.
        /// </summary>
        public static void HelpMain(string FormName_)
        {
            try
            {
                int index = GetHelpPage(FormName_);
                // Zero means the name is not in the table, and no help opens.
                if (index > 0)
                {
                    ShowHelp.ShowPDFHelp(index);
                }

            }
            catch
            {
            }
        }
        /// <summary>
        /// Returns a fixed index for an exact, case-sensitive form name; an unknown name, or null,
        /// matches no case and falls through to 0.
        /// </summary>
        public static int GetHelpPage(string FormName_)
        {
            switch(FormName_)
            {
                // Each case returns at once, so names never fall through into one another except
                // for the stacked password labels.
                case ("FormOpen"): { return 33; }
                case ("FormConvert0"): { return 43; }
                case ("FormConvert3"): { return 44; }
                case ("PrintHakushiDialog"): { return 45; }
                case ("PrintOCRDialog0"): { return 47; }
                case ("PrintOCRDialog1"): { return 49; }
                case ("PrintIsanbuDialog"): { return 50; }
                case ("DialogInjiSettei"): { return 27; }
                // 182 and 269 match the SHINK entries for SZAIKA and SKYIKA in the three-argument
                // lookup, so both routes open the same help.
                case ("Table_SZAIKA"): { return 182; }
                case ("Table_SKYIKA"): { return 269; }
                // 219 and 237 match SHINK ids S082A0 and S085A0.
                case ("FormSyokeKaisyaSelect"): { return 219; }
                case ("FormNinteiIryoHojinSelect"): { return 237; }
                case ("SOZOKI028"): { return 117; }
                // The three password dialogs share index 62 through stacked case labels.
                case ("DialogPasswordChange"):
                case ("DialogPasswordInputSozok"):
                case ("DialogPasswordSetting"): { return 62; }
                case ("MyNumberInputDialog1"): { return 61; }
            }
            return 0;
        }
        /// <summary>
        /// Resolves category KUBUN_ first, then screen id ID_, and reads SELECTTAB_ only for
        /// KSOZK1, HHZ000, TEZ000 and Z00000. The index starts at 0 and stays 0 for an unknown
        /// category, an unknown id within it, or a tab outside a listed range.
        /// </summary>
        private static int GetHelpPage(string ID_, string KUBUN_, int SELECTTAB_)
        {
            int index = 0;
            // Each category case ends in break, so ids never fall through into another category's
            // table.
            switch (KUBUN_)
            {
                // Within KIHON only KSOZK1 depends on the tab.
                case ("KIHON"):
                    {
                        switch (ID_)
                        {
                            case ("KKIHON"): { index = 76; break; }
                            // Tab 0 gives 78, and every other tab, including a negative one, gives
                            // 81.
                            case ("KSOZK1"): { if (SELECTTAB_ == 0) { index = 78; } else { index = 81; } break; }
                            case ("KZYUZO"): { index = 83; break; }
                            case ("KZKIHO"): { index = 86; break; }
                            case ("KZDIRS"): { index = 88; break; }
                            case ("KZTPS1"): { index = 90; break; }
                            case ("KZTPS2"): { index = 98; break; }
                            case ("KZDIRZ"): { index = 106; break; }
                            case ("KZTPZ1"): { index = 108; break; }
                            case ("KZTPZ2"): { index = 110; break; }
                        }
                        break;
                    }
                case ("HYOKA"):
                    {
                        switch (ID_)
                        {
                            case ("HTOTI1"): { index = 113; break; }
                            case ("HSYAK1"): { index = 123; break; }
                            case ("HNOUTI"): { index = 128; break; }
                            case ("HEIGYO"): { index = 132; break; }
                            case ("HZYOZY"): { index = 134; break; }
                            case ("HTENTO"): { index = 136; break; }
                            // Tabs 0 through 8 each have an index, e.g. tab 4 gives 150; tab 9 or
                            // -1 matches nothing and leaves 0.
                            case ("HHZ000"):
                                {
                                    switch (SELECTTAB_)
                                    {
                                        case 0: { index = 138; break; }
                                        case 1: { index = 142; break; }
                                        case 2: { index = 144; break; }
                                        case 3: { index = 146; break; }
                                        case 4: { index = 150; break; }
                                        case 5: { index = 155; break; }
                                        case 6: { index = 157; break; }
                                        case 7: { index = 161; break; }
                                        case 8: { index = 164; break; }
                                    }
                                    // This break leaves only the ID_ switch, and the category
                                    // break below then exits the outer switch.
                                    break;
                                }
                            case ("HTEIKI"): { index = 166; break; }
                            case ("HYOKIN"): { index = 170; break; }
                            case ("HSANRI"): { index = 172; break; }
                        }
                        break;
                    }
                case ("SHINK"):
                    {
                        switch (ID_)
                        {
                            // SZAIRI, SZAHIS, SZAKYO and SZASUM all resolve to 178.
                            case ("SZAIRI"): { index = 178; break; }
                            case ("S01000"): { index = 185; break; }
                            case ("S010S0"): { index = 188; break; }
                            case ("S010F1"): { index = 190; break; }
                            case ("S010F2"): { index = 192; break; }
                            case ("S02000"): { index = 194; break; }
                            case ("S03000"): { index = 196; break; }
                            case ("S030S0"): { index = 198; break; }
                            case ("S04000"): { index = 200; break; }
                            case ("S04020"): { index = 202; break; }
                            case ("S05000"): { index = 204; break; }
                            case ("S050F0"): { index = 206; break; }
                            // Several variant ids reuse a sibling's index: S050F0S as S050F0,
                            // S080S0 as S08000, S084F1S as S084F1, S11F20S as S11F21, S11F23S and
                            // S11F23R as S11F23, S11F40S and S11F41 as S11F40, S12000S as S12000.
                            case ("S050F0S"): { index = 206; break; }
                            case ("S06000"): { index = 208; break; }
                            case ("S07000"): { index = 210; break; }
                            case ("S08000"): { index = 212; break; }
                            case ("S080S0"): { index = 212; break; }
                            case ("S08200"): { index = 214; break; }
                            // S082A0 sits between S08200 (214) and S082S0 (215) in the list but
                            // maps to 219, the same index FormSyokeKaisyaSelect uses.
                            case ("S082A0"): { index = 219; break; }
                            case ("S082S0"): { index = 215; break; }
                            case ("S082F1"): { index = 217; break; }
                            case ("S082F2"): { index = 221; break; }
                            case ("S082F3"): { index = 224; break; }
                            case ("S08400"): { index = 226; break; }
                            case ("S084S0"): { index = 227; break; }
                            case ("S084F1"): { index = 229; break; }
                            case ("S084F1S"): { index = 229; break; }
                            case ("S08500"): { index = 232; break; }
                            // Like S082A0, S085A0 maps past its neighbours, to 237, shared with
                            // FormNinteiIryoHojinSelect.
                            case ("S085A0"): { index = 237; break; }
                            case ("S085S0"): { index = 233; break; }
                            case ("S085F1"): { index = 235; break; }
                            case ("S08300"): { index = 239; break; }
                            case ("S083S0"): { index = 240; break; }
                            case ("S09000"): { index = 242; break; }
                            case ("S10000"): { index = 244; break; }
                            case ("S11000"): { index = 246; break; }
                            case ("S11200"): { index = 248; break; }
                            case ("S11F21"): { index = 250; break; }
                            case ("S11F20S"): { index = 250; break; }
                            case ("S11F23"): { index = 254; break; }
                            case ("S11F23S"): { index = 254; break; }
                            case ("S11F23R"): { index = 254; break; }
                            case ("S11F10"): { index = 257; break; }
                            case ("S11F30"): { index = 259; break; }
                            case ("S11F40"): { index = 261; break; }
                            case ("S11F40S"): { index = 261; break; }
                            case ("S11F41"): { index = 261; break; }
                            case ("S12000"): { index = 265; break; }
                            case ("S12000S"): { index = 265; break; }
                            case ("S13000"): { index = 267; break; }
                            case ("S14000"): { index = 270; break; }
                            case ("S15000"): { index = 272; break; }
                            case ("SZAHIS"): { index = 178; break; }
                            case ("SZAKYO"): { index = 178; break; }
                            case ("SZAIKA"): { index = 182; break; }
                            case ("SZASUM"): { index = 178; break; }
                            // SKYOFU shares 267 with S13000.
                            case ("SKYOFU"): { index = 267; break; }
                            case ("SKYIKA"): { index = 269; break; }
                        }
                        break;
                    }
                case ("OTHER"):
                    {
                        switch (ID_)
                        {
                            case ("ISANBU"): { index = 275; break; }
                            case ("CRZ310"): { index = 278; break; }
                            case ("CRZ160"): { index = 284; break; }
                            // Tabs 0 to 5 all give 286, and any other tab leaves 0.
                            case ("TEZ000"):
                                {
                                    switch (SELECTTAB_)
                                    {
                                        case 0:
                                        case 1:
                                        case 2:
                                        case 3:
                                        case 4:
                                        case 5: { index = 286; break; }
                                    }
                                    break;
                                }
                            case ("MUL010"): { index = 293; break; }
                        }
                        break;
                    }
                case ("ZOUYO"):
                    {
                        switch (ID_)
                        {
                            // Tab 0 shares 298 with KSA000 and tabs 3 and 4 share 307; a tab
                            // outside 0 to 5 leaves 0.
                            case ("Z00000"):
                                {
                                    switch (SELECTTAB_)
                                    {
                                        case 0: { index = 298; break; }
                                        case 1: { index = 302; break; }
                                        case 2: { index = 304; break; }
                                        case 3:
                                        case 4: { index = 307; break; }
                                        case 5: { index = 310; break; }
                                    }
                                    break;
                                }
                            case ("KSA000"): { index = 298; break; }
                            case ("KSB010"): { index = 312; break; }
                        }
                        break;
                    }
                // SUBFM reuses three SHINK ids with different indexes, so KUBUN_ decides the page:
                // S11F23 gives 254 under SHINK but 256 here, S11F21 gives 250 versus 253, and
                // S11F40 gives 261 versus 264.
                case ("SUBFM"):
                {
                    switch (ID_)
                    {
                        case ("S11F21"): { index = 253; break; }
                            case ("S11F23"): { index = 256; break; }
                            case ("S11F40"): { index = 264; break; }
                    }
                    break;
                }
            }
            // A 0 here tells HelpMain to open nothing.
            return index;
        }
    }
}
