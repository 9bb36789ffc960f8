// PrintSozoku.cs が using で名前を挙げるだけの名前空間 (Visual Studio のプロジェクトが Resources・Settings を置く所)。
// このプログラムはそこに置くものを使わないので、名前空間だけを宣言します。
namespace Hand.Fendevio.Sozok29.Properties { internal static class NamespaceMarker { } }
