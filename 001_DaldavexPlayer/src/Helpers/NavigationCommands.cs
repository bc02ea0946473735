using System.Windows;
using Daldavex.Player.Application.DTOs.Registration;
using Daldavex.Player.Application.DTOs.Settings;

namespace Daldavex.Player.Helpers;

/// <summary>
/// The navigation commands, created by the navigation service. Receivers read CommandParameters
/// with a type check.
/// </summary>
public abstract class NavigationCommand(object? commandParameters = null) : INavigationCommand
{
    public object? CommandParameters { get; } = commandParameters;
}

/// <summary>
/// The three full-screen commands carry no parameters, so CommandParameters is null.
/// </summary>
public class SwitchFullScreenCommand : NavigationCommand;

public class SuspendFullScreenCommand : NavigationCommand;

public class RestoreFullScreenCommand : NavigationCommand;

public class PreviewOverwriteResolutionSettingsCommand(OverwriteResolutionSettings settings) : NavigationCommand(settings);

public class RestoreOverwriteResolutionSettingsCommand(OverwriteResolutionSettings settings) : NavigationCommand(settings);

/// <summary>
/// Carries a boxed Visibility, not the bool given to ChangeAppVisibility.
/// </summary>
public class ChangeAppVisibilityCommand(Visibility visibility) : NavigationCommand(visibility);

public class UpdateRegistrationInformationCommand(IRegistrationParameters parameters) : NavigationCommand(parameters);

/// <summary>
/// The camera may be null, so receivers must check CommandParameters for CameraSettings before
/// using it.
/// </summary>
public class AddCameraCommand(CameraSettings? camera) : NavigationCommand(camera);

public class EditCameraCommand(CameraSettings? camera) : NavigationCommand(camera);
