/*
 * A list whose changes are staged and applied in one batch. Insert, Delete, Clear and Set only
 * record ItemChange entries in pending lists, and CommitUpdate applies them to the backing list:
 * deletes first, then inserts. It then clears the pending lists and raises CollectionChanged once
 * with both batches. Enumeration, Count and the indexer always read the committed items.
 */
using System.Collections;
using System.Reactive;
using System.Reactive.Linq;

namespace Fabric.ViewModels;

public class ObservableList<T> : IEnumerable<T>
{
    public delegate void CollectionChangedEventHandler(object sender, CollectionChangedEventArgs args);

    private List<T> _items = new List<T>();
    private List<ItemChange> _pendingDeletes = new List<ItemChange>();
    private List<ItemChange> _pendingInserts = new List<ItemChange>();
    /// <summary>
    /// Only BeginUpdate checks this flag, so calling it twice without a CommitUpdate in between
    /// throws. Insert and Delete record changes whether or not it is set.
    /// </summary>
    private bool _isUpdating;

    public T this[int index]
    {
        get { return _items[index]; }
        // Writes straight into the committed items: nothing is staged and no event is raised.
        set { _items[index] = value; }
    }

    public int Count => _items.Count;
    public int PendingInsertsCount => _pendingInserts.Count;
    public int PendingDeletesCount => _pendingDeletes.Count;

    public void BeginUpdate()
    {
        if (_isUpdating) throw new InvalidOperationException("Attempted to begin update during an update");
        _isUpdating = true;
    }

    public void CommitUpdate()
    {
        // Deletes are removed in reverse recording order. Clear records indices in ascending
        // order, so for [a,b,c] it removes 2, 1, 0 and every index stays valid; removing in
        // forward order would find index 2 out of range after two removals.
        for (var i = _pendingDeletes.Count - 1; i >= 0; i--)
        {
            var change = _pendingDeletes[i];
            _items.RemoveAt(change.Index);
        }

        foreach (var change in _pendingInserts)
        {
            // An index of int.MaxValue means append to the end. Other indices apply to the list as
            // it stands after the deletes and after any earlier inserts in this batch.
            if (change.Index < int.MaxValue)
            {
                _items.Insert(change.Index, (T)change.Item);
            }
            else
            {
                _items.Add((T)change.Item);
            }
        }

        // The local names are crossed, but the pending inserts are passed first. The event's
        // ItemsInserted therefore holds the inserts, and its ItemsDeleted holds the deletes.
        var deleteCache = new List<ItemChange>(_pendingInserts);
        var insertCache = new List<ItemChange>(_pendingDeletes);
        _pendingDeletes.Clear();
        _pendingInserts.Clear();
        _isUpdating = false;

        OnCollectionChanged(deleteCache, insertCache);
    }

    public void Insert(int index, T item)
    {
        _pendingInserts.Add(new ItemChange(index, item));
    }

    public void Delete(T item)
    {
        // The index is taken from the committed items when Delete is called, and for duplicates it
        // is the first match. An item that is not present records -1, which makes RemoveAt throw
        // during CommitUpdate.
        _pendingDeletes.Add(new ItemChange(_items.IndexOf(item), item));
    }

    public void Set(IEnumerable<T> items)
    {
        Clear();
        // Because Clear stages a delete for every committed item, the new items get indices 0..n-1
        // into a list that is empty by then.
        _pendingInserts.AddRange(items.Select((item, idx) => new ItemChange(idx, item)));
    }

    public void Clear()
    {
        _pendingDeletes.AddRange(_items.Select((item, idx) => new ItemChange(idx, item)));
    }

    public IEnumerator<T> GetEnumerator()
    {
        return ((IEnumerable<T>)_items).GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return ((IEnumerable<T>)_items).GetEnumerator();
    }

    public event CollectionChangedEventHandler CollectionChanged;

    public void OnCollectionChanged(List<ItemChange> itemsInserted, List<ItemChange> itemsDeleted)
    {
        // Nothing happens when there are no subscribers. Otherwise handlers receive fresh copies
        // of both lists.
        if (CollectionChanged != null)
        {
            var insertCache = new List<ItemChange>();
            insertCache.AddRange(itemsInserted);

            var deleteCache = new List<ItemChange>();
            deleteCache.AddRange(itemsDeleted);
            CollectionChanged(this, new CollectionChangedEventArgs(insertCache, deleteCache));
        }
    }

    public IObservable<EventPattern<CollectionChangedEventArgs>> GetObservable()
    {
        // Subscribes to the event by its name, so renaming CollectionChanged must keep this nameof
        // in step.
        return Observable.FromEventPattern<CollectionChangedEventArgs>(this, nameof(CollectionChanged));
    }
}

/// <summary>
/// Item is stored as object and cast back to T in CommitUpdate.
/// </summary>
public class ItemChange
{
    public int Index { get; private set; }
    public object Item { get; private set; }

    public ItemChange(int index, object item)
    {
        Index = index;
        Item = item;
    }
}

public class CollectionChangedEventArgs : EventArgs
{
    public List<ItemChange> ItemsInserted { get; }
    public List<ItemChange> ItemsDeleted { get; }

    public CollectionChangedEventArgs(List<ItemChange> itemsInserted, List<ItemChange> itemsDeleted)
    {
        ItemsInserted = itemsInserted;
        ItemsDeleted = itemsDeleted;
    }
}
