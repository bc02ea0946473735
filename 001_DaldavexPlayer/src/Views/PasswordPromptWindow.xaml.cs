/*
 * Builds the password prompt window from its XAML markup; the constructor does nothing beyond
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;
using Color = System.Windows.Media.Color;

namespace Daldavex.Player.Views;

/// <summary>
/// Interaction logic for PasswordPromptWindow.xaml
/// </summary>
public partial class PasswordPromptWindow : Window
{
    public PasswordPromptWindow()
    {
        InitializeComponent();
    }
}
