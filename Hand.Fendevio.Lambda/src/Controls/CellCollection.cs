/*
 * A collection that calls its change callback after every insert, remove, replace and clear, once
 * the base operation has updated the contents, so the owning list can lay its cells out again. The
 * internal constructor means only this assembly supplies the callback.
 */
using System;
using System.Collections.ObjectModel;

namespace Hand.Fendevio.Lambda.Controls
{
    /// <summary>
    /// セル定義の並び。変わると持ち主の一覧に配置をやり直させます。
    /// </summary>
    public class CellCollection<T> : Collection<T>
    {
        private readonly Action _Changed;

        internal CellCollection(Action changed_)
        {
            this._Changed = changed_;
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            this._Changed();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            this._Changed();
        }

        protected override void SetItem(int index, T item)
        {
            base.SetItem(index, item);
            this._Changed();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            this._Changed();
        }
    }
}
