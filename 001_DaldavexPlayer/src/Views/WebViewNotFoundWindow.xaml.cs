using System.Windows;

namespace Daldavex.Player.Views;

/// <summary>
/// Interaction logic for WebViewNotFoundWindow.xaml
/// </summary>
public partial class WebViewNotFoundWindow : Window
{
    public WebViewNotFoundWindow()
    {
        InitializeComponent();
    }
}
