// Stand-in for the NuGet package Microsoft.Xaml.Behaviors.Wpf, which the package registry here does not
// serve. Written for this project from its callers in 001_DaldavexPlayer; it holds only what they use.
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/xaml/behaviors", "Microsoft.Xaml.Behaviors")]

namespace Microsoft.Xaml.Behaviors;

/// <summary>
/// The attached collections Interaction.Behaviors and Interaction.Triggers. Each collection is made on
/// first use and attached to its element, and it attaches every item added to it.
/// </summary>
public static class Interaction
{
    // Registered under names other than "Behaviors"/"Triggers", so that XAML does not read the (still
    // empty) property directly but calls GetBehaviors/GetTriggers, which make the collection.
    private static readonly DependencyProperty BehaviorsStoreProperty =
        DependencyProperty.RegisterAttached("BehaviorsStore", typeof(BehaviorCollection), typeof(Interaction),
            new FrameworkPropertyMetadata(OnCollectionChanged));

    private static readonly DependencyProperty TriggersStoreProperty =
        DependencyProperty.RegisterAttached("TriggersStore", typeof(TriggerCollection), typeof(Interaction),
            new FrameworkPropertyMetadata(OnCollectionChanged));

    public static BehaviorCollection GetBehaviors(DependencyObject obj) =>
        GetCollection(obj, BehaviorsStoreProperty, () => new BehaviorCollection());

    public static TriggerCollection GetTriggers(DependencyObject obj) =>
        GetCollection(obj, TriggersStoreProperty, () => new TriggerCollection());

    private static TCollection GetCollection<TCollection>(DependencyObject obj, DependencyProperty property,
        Func<TCollection> create) where TCollection : class
    {
        var collection = (TCollection)obj.GetValue(property);
        if (collection == null)
        {
            collection = create();
            obj.SetValue(property, collection);
        }

        return collection;
    }

    private static void OnCollectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((IAttachedObject)e.OldValue)?.Detach();
        ((IAttachedObject)e.NewValue)?.Attach(d);
    }
}
