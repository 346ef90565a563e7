/*
 * Stand-in for the reactive list of older ReactiveUI releases, which the served ReactiveUI no longer
 * has: a list that tells bound views when items are added, removed or replaced.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace ReactiveUI
{
    public interface IReactiveList<T> : IList<T>, INotifyCollectionChanged
    {
    }

    public class ReactiveList<T> : ObservableCollection<T>, IReactiveList<T>
    {
        public ReactiveList(IEnumerable<T> items) : base(items)
        {
        }
    }
}
