namespace Daldavex.Player.Helpers;

/// <summary>
/// A command the navigation service sends to an open view model; the receiver switches on its type.
/// </summary>
public interface INavigationCommand
{
    object? CommandParameters { get; }
}
