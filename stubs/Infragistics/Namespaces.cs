// Stand-in for the commercial Infragistics WinForms controls (not the real library).
// The namespaces that first-commit files import; the controls themselves are added, built on plain
// WinForms controls, as the screens that use them join the build.
namespace Infragistics.Shared { internal static class NamespaceMarker { } }
namespace Infragistics.Win { internal static class NamespaceMarker { } }
namespace Infragistics.Win.AppStyling { internal static class NamespaceMarker { } }
namespace Infragistics.Win.Misc { internal static class NamespaceMarker { } }
namespace Infragistics.Win.UltraWinDock { internal static class NamespaceMarker { } }
namespace Infragistics.Win.UltraWinGrid { internal static class NamespaceMarker { } }
namespace Infragistics.Win.UltraWinTabbedMdi { internal static class NamespaceMarker { } }
namespace Infragistics.Win.UltraWinTabControl { internal static class NamespaceMarker { } }
namespace Infragistics.Win.UltraWinToolbars { internal static class NamespaceMarker { } }
namespace Infragistics.Win.UltraWinTree { internal static class NamespaceMarker { } }
