using System.Windows.Forms;

namespace Hand.Fendevio.Lambda.Controls
{
    /// <summary>
    /// 入力画面のボタン (押したときの処理は画面が MouseDown・Click に付けます)。
    /// 明細の中に置いたものは、編集部品と同じく行の切替えで隠されます。
    /// </summary>
    public class laButton : Button
    {
    }
}
