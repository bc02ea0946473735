using System.Windows;

namespace Daldavex.Player.Helpers;

/// <summary>
/// Shows a message box and returns the button chosen.
/// </summary>
public interface IMessageBox
{
    MessageBoxResult Show(string text, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult);
}
