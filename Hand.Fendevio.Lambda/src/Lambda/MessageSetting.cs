/*
 * Defines message entries, button sets, the dialog that shows them and the built-in catalog of
 * default messages. Setting a MessageSetting's MessageManager property adds the setting to that
 * manager's list. MessageManager searches that list before falling back to MessageCatalog.Find.
 * Button texts go from MessageButton.GetButtonTexts into MessageDialog.Show, which returns the
 * text of the clicked button. If the window is closed without a click, it returns the last
 * button's text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Hand.Fendevio.Lambda
{
    /// <summary>
    /// メッセージの定義 (デザイナの部品)。MessageManager を設定すると、そのマネージャのメッセージになります。
    /// </summary>
    public class MessageSetting : Component
    {
        /// <summary>
        /// Backing field, so the setter can remove this setting from the previous manager's list
        /// before adding it to the new one.
        /// </summary>
        private MessageManager _MessageManager;

        public MessageSetting()
        {
            this.ID = string.Empty;
            this.Message = string.Empty;
            this.Title = string.Empty;
            // Button stays null here; GetButtonTexts then falls back to MessageButton.OK.
            this.Icon = MessageIconType.INFORMATION;
        }

        public MessageSetting(IContainer container_)
            : this()
        {
            // On a designer surface the component joins the container, which disposes it along
            // with the container.
            if (container_ != null)
            {
                container_.Add(this);
            }
        }

        /// <summary>
        /// Used for entries built in code, such as the catalog; this constructor attaches to no
        /// MessageManager.
        /// </summary>
        public MessageSetting(string id_, string message_, string title_, MessageIconType icon_, MessageButton button_)
            : this()
        {
            this.ID = id_;
            this.Message = message_;
            this.Title = title_;
            this.Icon = icon_;
            this.Button = button_;
        }

        /// <summary>メッセージ ID ("SOZOKI001" など)</summary>
        public string ID { get; set; }

        /// <summary>本文 ({0} は MessageShow の引数で置き換えます)</summary>
        public string Message { get; set; }

        /// <summary>見出し</summary>
        public string Title { get; set; }

        /// <summary>アイコン</summary>
        public MessageIconType Icon { get; set; }

        /// <summary>ボタン (null は OK だけ)</summary>
        public MessageButton Button { get; set; }

        /// <summary>
        /// このメッセージを持つマネージャ
        /// </summary>
        public MessageManager MessageManager
        {
            get { return this._MessageManager; }
            set
            {
                // Removing from the old list first keeps a setting in at most one manager's list.
                // Assigning the same manager again removes and re-adds the setting, moving it to
                // the end. Order matters because FindSetting returns the first entry with a
                // matching ID.
                if (this._MessageManager != null)
                {
                    this._MessageManager.MessageSettings.Remove(this);
                }
                this._MessageManager = value;
                // Contains prevents a second entry if the setting was already added to the list
                // directly.
                if (value != null && !value.MessageSettings.Contains(this))
                {
                    value.MessageSettings.Add(this);
                }
            }
        }

        /// <summary>
        /// ボタンの文字 (左から)
        /// </summary>
        public string[] GetButtonTexts()
        {
            // MessageButton.GetButtonTexts never returns an empty array, so callers can rely on
            // indexes 0 and Length - 1 existing.
            return (this.Button ?? MessageButton.OK).GetButtonTexts();
        }
    }

    /// <summary>
    /// メッセージのボタンの組 (デザイナの部品)。ButtonText1 から順に、空でないものを左から並べます。
    /// </summary>
    public class MessageButton : Component
    {
        #region 既定の組

        /// <summary>OK</summary>
        public static readonly MessageButton OK = new MessageButton("OK");

        /// <summary>OK・キャンセル</summary>
        public static readonly MessageButton OKCancel = new MessageButton("OK", "キャンセル");

        /// <summary>はい・いいえ</summary>
        public static readonly MessageButton YesNo = new MessageButton("はい", "いいえ");

        /// <summary>はい・いいえ・キャンセル</summary>
        public static readonly MessageButton YesNoCancel = new MessageButton("はい", "いいえ", "キャンセル");

        #endregion

        public MessageButton()
        {
            this.ButtonText1 = "OK";
            this.ButtonText2 = string.Empty;
            this.ButtonText3 = string.Empty;
        }

        public MessageButton(IContainer container_)
            : this()
        {
            if (container_ != null)
            {
                container_.Add(this);
            }
        }

        /// <summary>
        /// Only the first three texts are used and any extra ones are ignored. With no arguments,
        /// the first button is "OK".
        /// </summary>
        public MessageButton(params string[] texts_)
            : this()
        {
            this.ButtonText1 = texts_.Length > 0 ? texts_[0] : "OK";
            this.ButtonText2 = texts_.Length > 1 ? texts_[1] : string.Empty;
            this.ButtonText3 = texts_.Length > 2 ? texts_[2] : string.Empty;
        }

        /// <summary>1つ目 (既定) のボタンの文字</summary>
        public string ButtonText1 { get; set; }

        /// <summary>2つ目のボタンの文字 (空なら出さない)</summary>
        public string ButtonText2 { get; set; }

        /// <summary>3つ目のボタンの文字 (空なら出さない)</summary>
        public string ButtonText3 { get; set; }

        /// <summary>
        /// ボタンの文字 (左から、空でないもの)
        /// </summary>
        public string[] GetButtonTexts()
        {
            List<string> texts = new List<string>();
            // Null or empty texts are skipped wherever they sit, so the texts "", "B", "" give
            // just ["B"]. Gaps never produce blank buttons.
            foreach (string text in new string[] { this.ButtonText1, this.ButtonText2, this.ButtonText3 })
            {
                if (!string.IsNullOrEmpty(text))
                {
                    texts.Add(text);
                }
            }
            // If all three texts are empty, the set falls back to a single OK.
            if (texts.Count == 0)
            {
                texts.Add("OK");
            }
            return texts.ToArray();
        }
    }

    /// <summary>
    /// メッセージの画面。押されたボタンの文字を返します (閉じるボタンは最後のボタン)。
    /// </summary>
    internal class MessageDialog : Form
    {
        /// <summary>
        /// Starts as the last button's text, so closing the window without clicking a button
        /// returns that text.
        /// </summary>
        private string _Answer;

        private MessageDialog(string id_, string message_, string detail_, string title_, MessageIconType icon_, string[] buttons_)
        {
            // The ID is added in parentheses after the title, so title "確認" with ID "M01" gives
            // "確認 (M01)". Without an ID, only the title shows.
            this.Text = string.IsNullOrEmpty(id_) ? (title_ ?? string.Empty) : (title_ ?? string.Empty) + " (" + id_ + ")";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            // With YesNoCancel, closing the window returns "キャンセル"; with OK only, it returns "OK".
            // This requires buttons_ to hold at least one text.
            this._Answer = buttons_[buttons_.Length - 1];

            PictureBox picture = new PictureBox();
            // ERROR, WARNING and QUESTION map to the matching system icon. Any other value,
            // including INFORMATION, shows the information icon.
            picture.Image = (icon_ == MessageIconType.ERROR ? SystemIcons.Error : icon_ == MessageIconType.WARNING ? SystemIcons.Warning : icon_ == MessageIconType.QUESTION ? SystemIcons.Question : SystemIcons.Information).ToBitmap();
            picture.SizeMode = PictureBoxSizeMode.AutoSize;
            picture.Location = new Point(12, 12);
            this.Controls.Add(picture);

            Label label = new Label();
            label.Text = message_ ?? string.Empty;
            label.Location = new Point(60, 14);
            // A height of 0 in MaximumSize means no height limit, so long text wraps at 420 pixels
            // and grows downward.
            label.MaximumSize = new Size(420, 0);
            label.AutoSize = true;
            this.Controls.Add(label);
            // The content starts below the message, or at least below the 48-pixel icon area, plus
            // a 12-pixel gap; the width is at least 300. A label 15 high at Y 14 gives max(29, 48)
            // + 12 = 60.
            int bottom = Math.Max(label.Location.Y + label.PreferredHeight, 48) + 12;
            int width = Math.Max(label.Location.X + label.PreferredWidth + 12, 300);

            // MessageManager passes a non-empty detail only when IsDetailMessageDisp is set and
            // the message has no {0}.
            if (!string.IsNullOrEmpty(detail_))
            {
                TextBox detail = new TextBox();
                detail.Multiline = true;
                detail.ReadOnly = true;
                detail.ScrollBars = ScrollBars.Vertical;
                detail.Text = detail_;
                detail.Location = new Point(12, bottom);
                detail.Size = new Size(468, 90);
                this.Controls.Add(detail);
                // The detail box spans X 12 to 480, so the dialog is at least 492 wide whenever
                // details show.
                bottom = detail.Bottom + 12;
                width = Math.Max(width, detail.Right + 12);
            }

            // Buttons are placed right to left from the right margin, each 90 wide with an 8-pixel
            // gap. At width 300, three buttons sit at X 198, 100 and 2.
            int x = width - 12;
            for (int i = buttons_.Length - 1; i >= 0; i--)
            {
                Button button = new Button();
                button.Text = buttons_[i];
                button.Size = new Size(90, 26);
                x -= button.Width;
                button.Location = new Point(x, bottom);
                x -= 8;
                // Copying to a local gives each click handler its own text; capturing i would see
                // its value after the loop ends.
                string answer = buttons_[i];
                button.Click += delegate
                {
                    this._Answer = answer;
                    this.Close();
                };
                this.Controls.Add(button);
                // The leftmost button is the default: Enter clicks it, and it has focus when the
                // dialog opens.
                if (i == 0)
                {
                    this.AcceptButton = button;
                    this.ActiveControl = button;
                }
            }
            // The height leaves room for the 26-pixel button row and a 12-pixel bottom margin.
            this.ClientSize = new Size(width, bottom + 26 + 12);
        }

        /// <summary>
        /// メッセージを表示し、押されたボタンの文字を返します。
        /// </summary>
        internal static string Show(IWin32Window owner_, string id_, string message_, string detail_, string title_, MessageIconType icon_, string[] buttons_)
        {
            using (MessageDialog dialog = new MessageDialog(id_, message_, detail_, title_, icon_, buttons_))
            {
                // Without an owner, ShowDialog uses the currently active window as the owner.
                if (owner_ != null)
                {
                    dialog.ShowDialog(owner_);
                }
                else
                {
                    dialog.ShowDialog();
                }
                return dialog._Answer;
            }
        }
    }

    /// <summary>
    /// 既定のメッセージ (MessageSetting がないときに使います)。
    /// M… は基盤のメッセージ、SOZOKI… は相続税の画面が出すメッセージです。
    /// </summary>
    internal static class MessageCatalog
    {
        /// <summary>
        /// Messages containing {0}, such as M13 and M14, expect MessageShow to supply the argument
        /// that replaces it.
        /// </summary>
        private static readonly Dictionary<string, MessageSetting> _List = Make(
            // 基盤 (ファイル・印刷)
            new MessageSetting("M01", "データが変更されています。保存しますか？", "確認", MessageIconType.QUESTION, MessageButton.YesNoCancel),
            new MessageSetting("M02", "ファイルを開けませんでした。", "エラー", MessageIconType.ERROR, MessageButton.OK),
            new MessageSetting("M03", "ファイルを保存できませんでした。", "エラー", MessageIconType.ERROR, MessageButton.OK),
            new MessageSetting("M04", "この製品のデータファイルではありません。", "エラー", MessageIconType.ERROR, MessageButton.OK),
            new MessageSetting("M05", "読み取り専用で開いたデータは保存できません。", "お知らせ", MessageIconType.WARNING, MessageButton.OK),
            new MessageSetting("M06", "入力中の内容に誤りがあるため、保存できません。", "お知らせ", MessageIconType.WARNING, MessageButton.OK),
            new MessageSetting("M10", "この帳票には個人番号（マイナンバー）が印字されます。取扱いには十分注意してください。", "確認", MessageIconType.WARNING, MessageButton.OKCancel),
            // 個人番号 (マイナンバー)
            new MessageSetting("M11", "パスワードが違います。", "エラー", MessageIconType.ERROR, MessageButton.OK),
            new MessageSetting("M12", "パスワードと確認のパスワードが一致しません (空のパスワードは使えません)。", "エラー", MessageIconType.ERROR, MessageButton.OK),
            new MessageSetting("M13", "生年月日が正しくない人がいるため、クラウドに登録できません。\n{0}", "エラー", MessageIconType.ERROR, MessageButton.OK),
            new MessageSetting("M14", "クラウドに個人番号がない人がいます。\n{0}", "お知らせ", MessageIconType.WARNING, MessageButton.OK),
            new MessageSetting("M15", "個人番号のクラウドとの受渡しができませんでした。", "エラー", MessageIconType.ERROR, MessageButton.OK),
            new MessageSetting("M16", "クラウドに登録していない人がいます。", "お知らせ", MessageIconType.WARNING, MessageButton.OK),
            new MessageSetting("M17", "クラウドとの紐付けを解除します。よろしいですか？", "確認", MessageIconType.QUESTION, MessageButton.OKCancel),
            new MessageSetting("M64", "印刷の処理でエラーが発生しました。", "エラー", MessageIconType.ERROR, MessageButton.OK),
            // 相続税の画面
            new MessageSetting("SOZOKI001", "入力されている行を削除します。よろしいですか？", "確認", MessageIconType.QUESTION, MessageButton.OKCancel),
            new MessageSetting("SOZOKI006", "入力されている行に貼り付けます。よろしいですか？", "確認", MessageIconType.QUESTION, MessageButton.OKCancel),
            new MessageSetting("SOZOKI007", "入力できる行数の上限に達しているため、行を挿入できません。", "お知らせ", MessageIconType.WARNING, MessageButton.OK),
            new MessageSetting("SOZOKI035", "小規模宅地等の特例の対象となる財産を、相続財産一覧で入力してください。", "お知らせ", MessageIconType.INFORMATION, MessageButton.OK),
            new MessageSetting("SOZOKI036", "特定事業用資産の特例の対象となる財産を、相続財産一覧で入力してください。", "お知らせ", MessageIconType.INFORMATION, MessageButton.OK),
            new MessageSetting("SOZOKI044", "受贈者が入力されていません。基本情報で受贈者を入力してください。", "お知らせ", MessageIconType.WARNING, MessageButton.OK),
            new MessageSetting("SOZOKI059", "申告書を「作成する」受贈者がいません。基本情報で「作成する」を選んでください。", "お知らせ", MessageIconType.WARNING, MessageButton.OK));

        private static Dictionary<string, MessageSetting> Make(params MessageSetting[] settings_)
        {
            Dictionary<string, MessageSetting> list = new Dictionary<string, MessageSetting>();
            foreach (MessageSetting setting in settings_)
            {
                // Dictionary.Add throws on a repeated ID, and because this runs in the static
                // initializer, every later use of the class would fail.
                list.Add(setting.ID, setting);
            }
            return list;
        }

        /// <summary>
        /// ID の既定のメッセージ (なければ null)
        /// </summary>
        internal static MessageSetting Find(string id_)
        {
            MessageSetting setting;
            // A null ID returns null without a lookup, because TryGetValue throws on a null key.
            // MessageManager then builds an OK-only fallback message.
            return id_ != null && _List.TryGetValue(id_, out setting) ? setting : null;
        }
    }
}
