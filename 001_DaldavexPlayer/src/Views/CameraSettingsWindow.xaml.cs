/*
 * Builds the camera settings window from its XAML markup, with no further code-behind.
 */
using System.Windows;
using System.Windows.Threading;
using Daldavex.Player.ViewModel;

namespace Daldavex.Player.Views;

public partial class CameraSettingsWindow : Window
{
    public CameraSettingsWindow()
    {
        InitializeComponent();
    }    
}
