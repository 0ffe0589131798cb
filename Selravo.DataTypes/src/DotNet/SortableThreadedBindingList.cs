/*
 * Lets a bound grid sort the thread-aware binding list by a column. ApplySortCore reorders the
 * backing list in place and raises a single Reset, which ThreadedBindingList delivers on its
 * context when one is set. RemoveSortCore clears only the sort state and keeps the current order.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Selravo.DataTypes.DotNet
{
    /// <summary>
    /// ThreadedBindingList that a bound grid can sort by a column (property).
    /// </summary>
    public class SortableThreadedBindingList<T> : ThreadedBindingList<T>
    {
        private bool _isSorted;
        private PropertyDescriptor _sortProperty;
        private ListSortDirection _sortDirection;

        protected override bool SupportsSortingCore { get { return true; } }
        protected override bool IsSortedCore { get { return _isSorted; } }
        protected override PropertyDescriptor SortPropertyCore { get { return _sortProperty; } }
        protected override ListSortDirection SortDirectionCore { get { return _sortDirection; } }

        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            List<T> items = (List<T>)Items;
            // Empty entries (null) stay at the end.
            List<T> sorted = items.Where(i => i != null).OrderBy(i => prop.GetValue(i), Comparer<object>.Create(Comparer.Default.Compare)).ToList();
            // Reversing the ascending result gives descending order, and the nulls added
            // afterwards still end last; e.g. values 3, 1, null, 2 become 3, 2, 1, null.
            if (direction == ListSortDirection.Descending)
                sorted.Reverse();
            sorted.AddRange(items.Where(i => i == null));

            items.Clear();
            items.AddRange(sorted);

            _sortProperty = prop;
            _sortDirection = direction;
            _isSorted = true;
            // Reset makes bound controls reread the whole list, because the items were rearranged
            // without per-item events.
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override void RemoveSortCore()
        {
            _isSorted = false;
            _sortProperty = null;
        }
    }
}
