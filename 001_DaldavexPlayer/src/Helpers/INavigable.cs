namespace Daldavex.Player.Helpers;

/// <summary>
/// A view model that the navigation service activates with parameters of type T when it shows
/// its window, and to which it later passes navigation commands.
/// </summary>
public interface INavigable<T>
{
    Task ActivateAsync(T parameters);

    Task OnCommand(INavigationCommand command);
}
