// Stand-in for the commercial Infragistics WinForms controls (not the real library).
// Namespaces that first-commit files import but from which they use no type.
namespace Infragistics.Shared { internal static class NamespaceMarker { } }
namespace Infragistics.Win.AppStyling { internal static class NamespaceMarker { } }
namespace Infragistics.Win.UltraWinDataSource { internal static class NamespaceMarker { } }
namespace Infragistics.Win.UltraWinGrid { internal static class NamespaceMarker { } }
namespace Infragistics.Win.UltraWinTabbedMdi { internal static class NamespaceMarker { } }
