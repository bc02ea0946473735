using System.Windows;
using Daldavex.Player.Common.Extensions;
using Daldavex.Player.ViewModel;

namespace Daldavex.Player.Views;

/// <summary>
/// Interaction logic for AboutWindow.xaml
/// </summary>
public partial class AboutWindow : Window
{
    public AboutWindow()
    {
        // Builds the XAML content; named controls are null before this call.
        InitializeComponent();
    }
}
