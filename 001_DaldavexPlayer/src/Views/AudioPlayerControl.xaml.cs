/*
 * Builds the audio player control from its XAML markup; the constructor does nothing beyond
 * InitializeComponent, so everything the control shows and does is defined in the markup.
 */
using System.Windows;
using System.Windows.Controls;
using Daldavex.Player.Common;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;
using UserControl = System.Windows.Controls.UserControl;
using Daldavex.Player.Common.Extensions;
using Daldavex.Player.ViewModel;

namespace Daldavex.Player.Views;

/// <summary>
/// Interaction logic for AudioPlayerControl.xaml
/// </summary>
public partial class AudioPlayerControl : UserControl
{
    public AudioPlayerControl()
    {
        InitializeComponent();
    }
}
