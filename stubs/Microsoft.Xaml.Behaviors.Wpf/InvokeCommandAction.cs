// Stand-in for the NuGet package Microsoft.Xaml.Behaviors.Wpf, which the package registry here does not
// serve. Written for this project from its callers in 001_DaldavexPlayer (the player window's
// InitializedCommand and ContextMenuOpenedCommand are run from XAML events); it holds only what they use.
using System.Windows;
using System.Windows.Input;

namespace Microsoft.Xaml.Behaviors;

/// <summary>
/// Executes Command with CommandParameter when its trigger fires, if the command can execute.
/// </summary>
public sealed class InvokeCommandAction : TriggerAction
{
    public static readonly DependencyProperty CommandProperty =
        DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(InvokeCommandAction));

    public static readonly DependencyProperty CommandParameterProperty =
        DependencyProperty.Register(nameof(CommandParameter), typeof(object), typeof(InvokeCommandAction));

    public ICommand Command
    {
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public object CommandParameter
    {
        get => GetValue(CommandParameterProperty);
        set => SetValue(CommandParameterProperty, value);
    }

    protected override void Invoke(object parameter)
    {
        var command = Command;
        var commandParameter = CommandParameter;
        if (command != null && command.CanExecute(commandParameter))
            command.Execute(commandParameter);
    }
}
