// 最初のコミットのファイルが using で名前を挙げるだけの名前空間 (ここにはまだ型がありません)
namespace Hand.Fendevio.Lambda.DBInterface { internal static class NamespaceMarker { } }
namespace Hand.Fendevio.Common { internal static class NamespaceMarker { } }
namespace MyNumberAPI { internal static class NamespaceMarker { } }
namespace Hand.Fendevio.Lambda.DB { internal static class NamespaceMarker { } }
