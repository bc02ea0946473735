using System.Windows.Markup;

namespace Daldavex.Player.Extensions;

/// <summary>
/// Gives a view its view model from the container, also for windows created with new:
/// DataContext="{ext:ViewModelProvider Type={x:Type vm:PlayerWindowViewModel}}".
/// </summary>
public class ViewModelProvider : MarkupExtension
{
    /// <summary>
    /// Set by Startup once the host is built.
    /// </summary>
    public static Func<Type, object> Resolver { get; set; } = null!;

    public Type Type { get; set; } = null!;

    public override object ProvideValue(IServiceProvider serviceProvider) => Resolver(Type);
}
