// Stand-in for the NuGet package Microsoft.Xaml.Behaviors.Wpf, which the package registry here does not
// serve. Written for this project from its callers in 001_DaldavexPlayer (SizeObserverBehavior,
// MousePointerWindowBehavior, WindowStateBehavior and the XAML that attaches them); it holds only what
// they use.
using System.Windows;
using System.Windows.Media.Animation;

namespace Microsoft.Xaml.Behaviors;

/// <summary>
/// An object that is attached to one element at a time: behaviors, triggers, actions and their collections.
/// </summary>
public interface IAttachedObject
{
    DependencyObject AssociatedObject { get; }

    void Attach(DependencyObject dependencyObject);

    void Detach();
}

/// <summary>
/// Adds behaviour to the element it is attached to. It is a Freezable so that, held in
/// Interaction.Behaviors, it takes the element as inheritance context and its bindings see the
/// element's DataContext.
/// </summary>
public abstract class Behavior : Animatable, IAttachedObject
{
    private readonly Type _associatedType;
    private DependencyObject _associatedObject;

    internal Behavior(Type associatedType)
    {
        _associatedType = associatedType;
    }

    /// <summary>
    /// The element the behavior is attached to; null while it is not attached.
    /// </summary>
    protected DependencyObject AssociatedObject => _associatedObject;

    DependencyObject IAttachedObject.AssociatedObject => _associatedObject;

    public void Attach(DependencyObject dependencyObject)
    {
        if (dependencyObject == _associatedObject)
            return;
        if (_associatedObject != null)
            throw new InvalidOperationException($"{GetType().Name} is already attached to another object.");
        if (!_associatedType.IsInstanceOfType(dependencyObject))
            throw new InvalidOperationException($"{GetType().Name} can only be attached to a {_associatedType.Name}.");

        _associatedObject = dependencyObject;
        OnAttached();
    }

    public void Detach()
    {
        if (_associatedObject == null)
            return;

        // OnDetaching still sees the element, so it can unhook what OnAttached hooked.
        OnDetaching();
        _associatedObject = null;
    }

    protected virtual void OnAttached()
    {
    }

    protected virtual void OnDetaching()
    {
    }

    protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
}

/// <summary>
/// A behavior for elements of type T.
/// </summary>
public abstract class Behavior<T> : Behavior where T : DependencyObject
{
    protected Behavior() : base(typeof(T))
    {
    }

    protected new T AssociatedObject => (T)base.AssociatedObject;
}

/// <summary>
/// The behaviors of one element (Interaction.Behaviors).
/// </summary>
public sealed class BehaviorCollection : AttachableCollection<Behavior>
{
    protected override Freezable CreateInstanceCore() => new BehaviorCollection();
}
