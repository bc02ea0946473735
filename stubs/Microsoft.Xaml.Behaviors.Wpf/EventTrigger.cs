// Stand-in for the NuGet package Microsoft.Xaml.Behaviors.Wpf, which the package registry here does not
// serve. Written for this project from its callers in 001_DaldavexPlayer (the player window runs
// commands on events, e.g. Loaded -> InitializedCommand); it holds only what they use.
using System.Reflection;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace Microsoft.Xaml.Behaviors;

/// <summary>
/// Runs its actions each time the element it is attached to raises the event named EventName.
/// </summary>
[ContentProperty(nameof(Actions))]
public sealed class EventTrigger : Animatable, IAttachedObject
{
    public static readonly DependencyProperty EventNameProperty =
        DependencyProperty.Register(nameof(EventName), typeof(string), typeof(EventTrigger),
            new FrameworkPropertyMetadata(null, OnEventNameChanged));

    // A dependency property, so the actions take the trigger as inheritance context and bind to the
    // element's DataContext.
    private static readonly DependencyPropertyKey ActionsPropertyKey =
        DependencyProperty.RegisterReadOnly(nameof(Actions), typeof(TriggerActionCollection), typeof(EventTrigger),
            new FrameworkPropertyMetadata(null));

    public static readonly DependencyProperty ActionsProperty = ActionsPropertyKey.DependencyProperty;

    private static readonly MethodInfo OnEventMethod =
        typeof(EventTrigger).GetMethod(nameof(OnEvent), BindingFlags.Instance | BindingFlags.NonPublic);

    private DependencyObject _associatedObject;
    private EventInfo _event;
    private Delegate _handler;

    public EventTrigger()
    {
        SetValue(ActionsPropertyKey, new TriggerActionCollection());
    }

    public string EventName
    {
        get => (string)GetValue(EventNameProperty);
        set => SetValue(EventNameProperty, value);
    }

    public TriggerActionCollection Actions => (TriggerActionCollection)GetValue(ActionsProperty);

    public DependencyObject AssociatedObject => _associatedObject;

    public void Attach(DependencyObject dependencyObject)
    {
        if (dependencyObject == _associatedObject)
            return;
        if (_associatedObject != null)
            throw new InvalidOperationException("EventTrigger is already attached to another object.");

        _associatedObject = dependencyObject;
        Actions.Attach(dependencyObject);
        HookEvent();
    }

    public void Detach()
    {
        UnhookEvent();
        Actions.Detach();
        _associatedObject = null;
    }

    protected override Freezable CreateInstanceCore() => new EventTrigger();

    private static void OnEventNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var trigger = (EventTrigger)d;
        if (trigger._associatedObject == null)
            return;

        trigger.UnhookEvent();
        trigger.HookEvent();
    }

    private void HookEvent()
    {
        if (string.IsNullOrEmpty(EventName))
            return;

        _event = _associatedObject.GetType().GetEvent(EventName)
                 ?? throw new ArgumentException($"{_associatedObject.GetType().Name} has no event named {EventName}.");

        // OnEvent takes (object, EventArgs), which binds to any handler type of the (sender, args) form.
        _handler = Delegate.CreateDelegate(_event.EventHandlerType, this, OnEventMethod);
        _event.AddEventHandler(_associatedObject, _handler);
    }

    private void UnhookEvent()
    {
        _event?.RemoveEventHandler(_associatedObject, _handler);
        _event = null;
        _handler = null;
    }

    private void OnEvent(object sender, EventArgs e)
    {
        foreach (var action in Actions)
            action.CallInvoke(e);
    }
}

/// <summary>
/// The triggers of one element (Interaction.Triggers).
/// </summary>
public sealed class TriggerCollection : AttachableCollection<EventTrigger>
{
    protected override Freezable CreateInstanceCore() => new TriggerCollection();
}

/// <summary>
/// Something a trigger does when it fires.
/// </summary>
public abstract class TriggerAction : Animatable, IAttachedObject
{
    public DependencyObject AssociatedObject { get; private set; }

    public void Attach(DependencyObject dependencyObject) => AssociatedObject = dependencyObject;

    public void Detach() => AssociatedObject = null;

    internal void CallInvoke(object parameter) => Invoke(parameter);

    /// <param name="parameter">The event arguments of the event that fired the trigger.</param>
    protected abstract void Invoke(object parameter);

    protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
}

/// <summary>
/// The actions of one trigger.
/// </summary>
public sealed class TriggerActionCollection : AttachableCollection<TriggerAction>
{
    protected override Freezable CreateInstanceCore() => new TriggerActionCollection();
}
