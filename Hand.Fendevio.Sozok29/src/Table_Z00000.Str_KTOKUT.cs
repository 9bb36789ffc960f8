/*
 * Declares a private struct nested in the form class that holds a list position, two integer codes
 * and a name.
 */
using System;
using System.Windows.Forms;


using MyNumberAPI;

using Hand.Lambda2;
using Hand.Lambda2.Win;
using Hand.Lambda2.Win.NumberAll;
using Hand.Lambda2.Data;
using Hand.Lambda2.Printing;

using Hand.Fendevio.Common2;
using Hand.Fendevio.Common2.ExHyoji;
using Hand.Fendevio.Common2.Data;
using Hand.Fendevio.Common2.KensaKekka;
using Hand.Fendevio.SchemaCheck;
using Hand.Fendevio.DenshiMaster2;
using Hand.Fendevio.Shared29;

namespace Hand.Fendevio.Sozok29 {
    public partial class Table_Z00000 : FormMDIBaseSozok2 {
        /// <summary>
        /// As a value type, each assignment copies all four fields, so changing a copy read from a
        /// collection leaves the stored element unchanged.
        /// </summary>
        private struct Str_KTOKUT {
            public int Index; //list Index
            public int C2; //区分２
            public int C4; //コード４
            /// <summary>
            /// In a default-initialized instance this is null, while the int fields are 0.
            /// </summary>
            public string C11; //取得名称			
        };

    }
}
