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
    }

    /// <summary>
    /// メッセージ表示
    /// </summary>
    public class MessageManager
    {
        /// <summary>
        /// メッセージ ID によらない簡単なメッセージを表示します。
        /// </summary>
        public static void SimpleMessageShow(string id_, string message_, string detail_, string title_, MessageIconType icon_)
        {
            string text = string.IsNullOrEmpty(detail_) ? message_ : message_ + "\n\n" + detail_;
            string caption = string.IsNullOrEmpty(id_) ? title_ : title_ + " (" + id_ + ")";
            MessageBoxIcon icon = icon_ == MessageIconType.ERROR ? MessageBoxIcon.Error : (icon_ == MessageIconType.WARNING ? MessageBoxIcon.Warning : MessageBoxIcon.Information);
            MessageBox.Show(text, caption, MessageBoxButtons.OK, icon);
        }
    }
}
