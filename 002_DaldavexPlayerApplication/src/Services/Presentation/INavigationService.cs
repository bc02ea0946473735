/*
 * Declares window navigation for the player. It shows and closes the about, licenses, registration
 * and settings windows. It previews and restores resolution overrides and runs camera add, edit
 * and cancel flows. It switches, suspends and restores full screen and changes app visibility. It
 * can also report whether a named window is active or whether any non-player window is open.
 */
using Daldavex.Player.Application.DTOs.Registration;
using Daldavex.Player.Application.DTOs.Settings;

namespace Daldavex.Player.Application.Services.Presentation;

public interface INavigationService
{
    Task ShowAboutWindowAsync(int duration = 0);
    void CloseAboutWindow();
    Task ShowLicensesWindowAsync();
    void CloseLicensesWindow();
    Task ShowRegistrationWindowAsync(IRegistrationParameters parameters);
    void CloseRegistrationWindow();
    Task ShowSettingsWindowAsync();
    Task PreviewOverwriteResolutionSettingsAsync(
        OverwriteResolutionSettings overwriteResolutionSettings);
    Task RestoreOverwriteResolutionSettingsAsync(
        OverwriteResolutionSettings overwriteResolutionSettings);
    void CloseSettingsWindow();
    Task ShowCameraSettingsWindowAsync(CameraSettings? camera);
    Task NotifyAddCameraAsync(CameraSettings? camera);
    Task NotifyEditCameraAsync(CameraSettings? camera);
    Task CancelCameraAsync();
    Task SwitchFullScreenAsync();
    Task SuspendFullScreenAsync();
    Task RestoreFullScreenAsync();
    bool IsWindowActivated(string windowName);
    bool HasAnyNonPlayerWindowOpen { get; }
    Task ChangeAppVisibility(bool visible);
    void FocusSettingsWindow();
}
