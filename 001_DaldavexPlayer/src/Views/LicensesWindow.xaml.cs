using System.Windows;
using Daldavex.Player.ViewModel;

namespace Daldavex.Player.Views;

/// <summary>
/// Interaction logic for LicensesWindow.xaml
/// </summary>
public partial class LicensesWindow : Window
{
    public LicensesWindow()
    {
        // Builds the window from XAML before any named control is used.
        InitializeComponent();
    }
}
