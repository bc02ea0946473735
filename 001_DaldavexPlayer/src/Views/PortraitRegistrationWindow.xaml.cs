/*
 * A WPF window whose constructor only loads its layout from the XAML markup.
 */
using System.Windows;

namespace Daldavex.Player.Views;

public partial class PortraitRegistrationWindow : Window
{
    public PortraitRegistrationWindow()
    {
        InitializeComponent();
    }
}
