// 最初のコミットの印刷のファイルが using で名前を挙げるだけの名前空間 (ここに型はありません)
namespace Hand.Fendevio.Shared { internal static class NamespaceMarker { } }
namespace Hand.Fendevio.Shared.Print { internal static class NamespaceMarker { } }
namespace Hand.Fendevio.Lambda.Util { internal static class NamespaceMarker { } }
namespace Hand.Fendevio.Table { internal static class NamespaceMarker { } }
namespace Hand.Fendevio.Schema.Sozoku { internal static class NamespaceMarker { } }
