using System.Windows;

namespace Daldavex.Player.Helpers;

/// <summary>
/// IMessageBox over System.Windows.MessageBox.
/// </summary>
public class MessageBoxWrapper : IMessageBox
{
    public MessageBoxResult Show(string text, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
    {
        // Modal: returns only after the user has chosen.
        return MessageBox.Show(text, caption, button, icon, defaultResult);
    }
}
