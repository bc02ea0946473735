using System.Windows;
using System.Windows.Threading;

namespace Daldavex.Player;

/// <summary>
/// Interaction logic for PlayerWindow.xaml.
/// </summary>
public partial class PlayerWindow : Window
{
    public PlayerWindow()
    {
        // Builds the XAML tree; named elements are null until this runs.
        InitializeComponent();
    }
}
