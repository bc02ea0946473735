using System.ComponentModel;
using System.Runtime.CompilerServices;
using Mediator;

namespace Daldavex.Player.Helpers;

/// <summary>
/// Base of the view models: change notification for the bindings and, for those that send
/// requests, the mediator.
/// </summary>
public abstract class BaseViewModel : INotifyPropertyChanged
{
    protected BaseViewModel()
    {
    }

    protected BaseViewModel(IMediator mediator)
    {
        Mediator = mediator;
    }

    /// <summary>
    /// Null for view models built with the parameterless constructor.
    /// </summary>
    protected IMediator Mediator { get; } = null!;

    public event PropertyChangedEventHandler? PropertyChanged;

    protected void RaisePropertyChanged([CallerMemberName] string? propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
