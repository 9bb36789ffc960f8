using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Hand.Fendevio.Lambda
{
    /// <summary>
    /// メッセージのアイコン
    /// </summary>
    public enum MessageIconType
    {
        INFORMATION,
        WARNING,
        ERROR,
        QUESTION,
    }

    /// <summary>
    /// メッセージ表示。メッセージは ID で引きます (このマネージャの MessageSetting、なければ既定のメッセージ)。
    /// MessageShow は押されたボタンの文字 ("OK"・"はい"・"キャンセル" など) を返します。
    /// </summary>
    public class MessageManager : Component
    {
        #region テスト用

        /// <summary>
        /// テスト用: null でないとき、メッセージの画面を出さずにこれがメッセージ ID から答え (ボタンの文字) を返します。
        /// null を返すと既定のボタン (最初のボタン) を押したことになります。
        /// </summary>
        public static Func<string, string> AutoAnswer;

        #endregion

        #region フィールド

        private readonly List<MessageSetting> _Settings = new List<MessageSetting>();

        #endregion

        #region コンストラクタ

        public MessageManager()
        {
        }

        public MessageManager(IContainer container_)
            : this()
        {
            if (container_ != null)
            {
                container_.Add(this);
            }
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 詳細 (例外の内容など) も表示するか
        /// </summary>
        public bool IsDetailMessageDisp { get; set; }

        /// <summary>
        /// このマネージャのメッセージ
        /// </summary>
        public List<MessageSetting> MessageSettings
        {
            get { return this._Settings; }
        }

        /// <summary>
        /// メッセージの画面の親
        /// </summary>
        public IWin32Window Owner { get; set; }

        #endregion

        #region 表示

        /// <summary>
        /// メッセージ id_ を表示し、押されたボタンの文字を返します。
        /// </summary>
        public string MessageShow(string id_)
        {
            return this.MessageShow(id_, string.Empty);
        }

        /// <summary>
        /// メッセージ id_ を表示し、押されたボタンの文字を返します。
        /// メッセージに {0} があれば arg_ で置き換え、なければ arg_ を詳細として (IsDetailMessageDisp のとき) 添えます。
        /// </summary>
        public string MessageShow(string id_, string arg_)
        {
            MessageSetting setting = this.FindSetting(id_);
            string[] buttons = setting.GetButtonTexts();
            string message = setting.Message ?? string.Empty;
            string detail = string.Empty;
            if (!string.IsNullOrEmpty(arg_))
            {
                if (message.Contains("{0}"))
                {
                    message = message.Replace("{0}", arg_);
                }
                else if (this.IsDetailMessageDisp)
                {
                    detail = arg_;
                }
            }
            if (AutoAnswer != null)
            {
                return AutoAnswer(id_) ?? buttons[0];
            }
            return MessageDialog.Show(this.Owner, id_, message, detail, setting.Title, setting.Icon, buttons);
        }

        /// <summary>
        /// ID の MessageSetting を探します (このマネージャ、既定のメッセージ、どちらもなければ ID を示す OK だけのメッセージ)。
        /// </summary>
        public MessageSetting FindSetting(string id_)
        {
            foreach (MessageSetting setting in this._Settings)
            {
                if (setting.ID == id_)
                {
                    return setting;
                }
            }
            return MessageCatalog.Find(id_) ?? new MessageSetting(id_, "メッセージ " + id_, "お知らせ", MessageIconType.INFORMATION, MessageButton.OK);
        }

        /// <summary>
        /// メッセージ ID によらない簡単なメッセージを表示します。
        /// </summary>
        public static void SimpleMessageShow(string id_, string message_, string detail_, string title_, MessageIconType icon_)
        {
            if (AutoAnswer != null)
            {
                AutoAnswer(id_ ?? string.Empty);
                return;
            }
            MessageDialog.Show(null, id_, message_, detail_, title_, icon_, MessageButton.OK.GetButtonTexts());
        }

        #endregion
    }
}
