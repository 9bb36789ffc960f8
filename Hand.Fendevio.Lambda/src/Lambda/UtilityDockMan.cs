/*
 * Finds the two docked panes of the main window in an UltraDockManager by fixed keys, and opens or
 * closes the schema-check pane. A null manager gives null, and no lookup is done.
 */
using System;
using Infragistics.Win.UltraWinDock;

namespace Hand.Fendevio.Lambda
{
    /// <summary>
    /// メイン画面の横のペイン (帳票のツリー、スキーマチェックの結果) の操作
    /// </summary>
    public static class UtilityDockMan
    {
        /// <summary>帳票のツリーのペインのキー</summary>
        public const string TYOHYOTREE_KEY = "TyohyoTree";

        /// <summary>スキーマチェックの結果のペインのキー</summary>
        public const string SCHEMACHECK_KEY = "SchemaCheck";

        /// <summary>
        /// スキーマチェックの結果のペイン (なければ null)
        /// </summary>
        public static DockableControlPane GetSchemaCheckPane(UltraDockManager dockManager_)
        {
            return dockManager_ == null ? null : dockManager_.ControlPanes[SCHEMACHECK_KEY];
        }

        /// <summary>
        /// 帳票のツリーのペイン (なければ null)
        /// </summary>
        public static DockableControlPane GetTyohyoTreePane(UltraDockManager dockManager_)
        {
            return dockManager_ == null ? null : dockManager_.ControlPanes[TYOHYOTREE_KEY];
        }

        /// <summary>
        /// スキーマチェックの結果のペインを開く (open_ = true) か閉じます。ペインがなければ何もしません。
        /// </summary>
        public static void SchemaCheckPaneForceOpenClose(UltraDockManager dockManager_, bool open_)
        {
            DockableControlPane pane = GetSchemaCheckPane(dockManager_);
            // Closed equal to open_ means the pane is in the opposite state to the one asked for.
            // For example, open_ true with Closed true sets Closed to false. A pane already in the
            // asked-for state is left alone.
            if (pane != null && pane.Closed == open_)
            {
                pane.Closed = !open_;
            }
        }
    }
}
