using Daldavex.Player.ViewModel;
using System.Windows;

namespace Daldavex.Player.Views;

/// <summary>
/// Interaction logic for LandscapeRegistrationWindow.xaml
/// </summary>
public partial class LandscapeRegistrationWindow : Window
{
    public LandscapeRegistrationWindow()
    {
        // Builds the window from its XAML; named controls are null until then.
        InitializeComponent();
    }
}
