using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Controls;

namespace Hand.Fendevio.Sozok29
{
    /// <summary>
    /// 相続税の入力画面の基底。キー (IsKey、FormDataSelectBase) と、もう一つの番号 IsCode
    /// (印刷で行を選ぶ相続人・会社などの番号) を持ちます。
    /// 専用の画面 (デザイナーの部品) のない画面は、FormMDIBaseSozokBase.Plain.cs の AddPlain… で
    /// 項目と明細の一覧を並べ、キーの行だけを表示します。
    /// </summary>
    public partial class FormMDIBaseSozokBase : FormDataSelectBase
    {
        #region フィールド

        private int _IsCode;

        #endregion

        #region コンストラクタ

        public FormMDIBaseSozokBase()
        {
        }

        /// <summary>
        /// 画面 id_ を、表 tableName_ の列 fieldName_ が key_ の行の入力画面として初期化します。
        /// </summary>
        /// <param name="D_">申告書データ</param>
        /// <param name="id_">画面のID ("KZDIRZ" など)</param>
        /// <param name="tableName_">キーを持つ表 ("KZDIRZ1" など)</param>
        /// <param name="fieldName_">キーの列 ("C2" など。なければ空)</param>
        /// <param name="key_">キー</param>
        protected FormMDIBaseSozokBase(DataManager D_, string id_, string tableName_, string fieldName_, int key_)
        {
            base.D = D_;
            base.IsId = id_;
            base.IsTableName = tableName_;
            base.IsFieldName = fieldName_;
            base.IsWhere = string.Empty;
            base.IsSort = string.Empty;
            base.IsKey = key_;
            this.Name = id_;
            this.Text = id_;
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 画面が選んでいるもう一つの番号 (相続人・会社・贈与の番号など。印刷の行の選択に使う)
        /// </summary>
        public int IsCode
        {
            get { return this._IsCode; }
            set { this._IsCode = value; }
        }

        #endregion
    }
}
