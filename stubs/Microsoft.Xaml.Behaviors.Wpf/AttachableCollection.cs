// Stand-in for the NuGet package Microsoft.Xaml.Behaviors.Wpf, which the package registry here does not
// serve. Written for this project from its callers in 001_DaldavexPlayer; it holds only what they use.
using System.Collections.Specialized;
using System.Windows;

namespace Microsoft.Xaml.Behaviors;

/// <summary>
/// A collection that is attached to one element and attaches each of its items to that element: those
/// there when it is attached, and those added later. Removed items are detached.
/// </summary>
public abstract class AttachableCollection<T> : FreezableCollection<T>, IAttachedObject
    where T : DependencyObject, IAttachedObject
{
    private readonly List<T> _attached = [];
    private DependencyObject _associatedObject;

    protected AttachableCollection()
    {
        ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
    }

    public DependencyObject AssociatedObject => _associatedObject;

    public void Attach(DependencyObject dependencyObject)
    {
        if (dependencyObject == _associatedObject)
            return;
        if (_associatedObject != null)
            throw new InvalidOperationException($"{GetType().Name} is already attached to another object.");

        _associatedObject = dependencyObject;
        AttachNewItems();
    }

    public void Detach()
    {
        foreach (var item in _attached)
            item.Detach();
        _attached.Clear();
        _associatedObject = null;
    }

    private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        if (_associatedObject == null)
            return;

        // A Reset (Clear) names no old items, so what was attached is compared with what is left.
        foreach (var item in _attached.Where(item => !Contains(item)).ToList())
        {
            item.Detach();
            _attached.Remove(item);
        }

        AttachNewItems();
    }

    private void AttachNewItems()
    {
        foreach (var item in this.Where(item => !_attached.Contains(item)).ToList())
        {
            item.Attach(_associatedObject);
            _attached.Add(item);
        }
    }
}
