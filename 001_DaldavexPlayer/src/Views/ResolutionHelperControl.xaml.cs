/*
 * A WPF user control whose constructor only loads its layout from the XAML markup.
 */
using System.Windows.Controls;

namespace Daldavex.Player.Views;

public partial class ResolutionHelperControl : UserControl
{
    public ResolutionHelperControl()
    {
        InitializeComponent();
    }
}
