using System.Windows;
using Daldavex.Player.Application.DTOs.Registration;
using Daldavex.Player.Application.DTOs.Settings;
using Daldavex.Player.Application.Queries.Settings;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Presentation;
using Daldavex.Player.Helpers;
using Daldavex.Player.ViewModel;
using Daldavex.Player.Views;
using Mediator;
using Microsoft.Extensions.DependencyInjection;

namespace Daldavex.Player.Services;

/// <summary>
/// Opens, activates and closes the windows around the player, and passes full-screen, resolution
/// and visibility changes to the player window. Callers may be on any thread; the windows are
/// handled on the UI thread. Each window's view model is its DataContext, set in its XAML.
/// </summary>
public class NavigationService(IServiceProvider serviceProvider, IMediator mediator, ISystemService systemService) : INavigationService
{
    private const string AboutWindowName = nameof(AboutWindow);
    private const string LicensesWindowName = nameof(LicensesWindow);
    private const string RegistrationWindowName = "RegistrationWindow";
    private const string SettingsWindowName = nameof(SettingsWindow);
    private const string PasswordPromptWindowName = nameof(PasswordPromptWindow);
    private const string CameraSettingsWindowName = nameof(CameraSettingsWindow);

    /// <summary>
    /// The open windows by name; a window leaves when it is closed, also by the user.
    /// </summary>
    private readonly Dictionary<string, Window> _windows = new();

    public bool HasAnyNonPlayerWindowOpen => _windows.Count > 0;

    /// <summary>
    /// Resolved when needed: the player window's view model itself depends on this service.
    /// </summary>
    private PlayerWindowViewModel PlayerWindow => serviceProvider.GetRequiredService<PlayerWindowViewModel>();

    public Task ShowAboutWindowAsync(int duration = 0) =>
        OnUiThread(() => ShowAsync<AboutWindow, int>(AboutWindowName, duration));

    public void CloseAboutWindow() => OnUiThread(() => Close(AboutWindowName));

    public Task ShowLicensesWindowAsync() =>
        OnUiThread(() => ShowAsync<LicensesWindow, EventArgs>(LicensesWindowName, EventArgs.Empty));

    public void CloseLicensesWindow() => OnUiThread(() => Close(LicensesWindowName));

    /// <summary>
    /// An open registration window is updated with the new code; otherwise the window that fits the
    /// screen orientation is opened.
    /// </summary>
    public Task ShowRegistrationWindowAsync(IRegistrationParameters parameters) =>
        OnUiThread(() =>
        {
            if (_windows.TryGetValue(RegistrationWindowName, out var window))
            {
                return ViewModelOf<IRegistrationParameters>(window).OnCommand(new UpdateRegistrationInformationCommand(parameters));
            }

            return systemService.IsPortrait
                ? ShowAsync<PortraitRegistrationWindow, IRegistrationParameters>(RegistrationWindowName, parameters)
                : ShowAsync<LandscapeRegistrationWindow, IRegistrationParameters>(RegistrationWindowName, parameters);
        });

    public void CloseRegistrationWindow() => OnUiThread(() => Close(RegistrationWindowName));

    /// <summary>
    /// Locked settings open only after the password prompt reports success; settings already open
    /// are only brought to the front.
    /// </summary>
    public Task ShowSettingsWindowAsync() =>
        OnUiThread(async () =>
        {
            if (_windows.ContainsKey(SettingsWindowName))
            {
                FocusSettingsWindow();
                return;
            }

            if (await mediator.Send(new GetLockSettingsQuery()) && !await PromptPasswordAsync())
            {
                return;
            }

            await ShowAsync<SettingsWindow, EventArgs>(SettingsWindowName, EventArgs.Empty);
        });

    public Task PreviewOverwriteResolutionSettingsAsync(OverwriteResolutionSettings overwriteResolutionSettings) =>
        OnUiThread(() => PlayerWindow.OnCommand(new PreviewOverwriteResolutionSettingsCommand(overwriteResolutionSettings)));

    public Task RestoreOverwriteResolutionSettingsAsync(OverwriteResolutionSettings overwriteResolutionSettings) =>
        OnUiThread(() => PlayerWindow.OnCommand(new RestoreOverwriteResolutionSettingsCommand(overwriteResolutionSettings)));

    public void CloseSettingsWindow() => OnUiThread(() => Close(SettingsWindowName));

    public Task ShowCameraSettingsWindowAsync(CameraSettings? camera) =>
        OnUiThread(() => ShowAsync<CameraSettingsWindow, CameraSettings?>(CameraSettingsWindowName, camera));

    public Task NotifyAddCameraAsync(CameraSettings? camera) =>
        NotifySettingsAndCloseCameraAsync(new AddCameraCommand(camera));

    public Task NotifyEditCameraAsync(CameraSettings? camera) =>
        NotifySettingsAndCloseCameraAsync(new EditCameraCommand(camera));

    public Task CancelCameraAsync() => OnUiThread(() =>
    {
        Close(CameraSettingsWindowName);
        return Task.CompletedTask;
    });

    public Task SwitchFullScreenAsync() => OnUiThread(() => PlayerWindow.OnCommand(new SwitchFullScreenCommand()));

    public Task SuspendFullScreenAsync() => OnUiThread(() => PlayerWindow.OnCommand(new SuspendFullScreenCommand()));

    public Task RestoreFullScreenAsync() => OnUiThread(() => PlayerWindow.OnCommand(new RestoreFullScreenCommand()));

    public bool IsWindowActivated(string windowName) => _windows.ContainsKey(windowName);

    public Task ChangeAppVisibility(bool visible) =>
        OnUiThread(() => PlayerWindow.OnCommand(new ChangeAppVisibilityCommand(visible ? Visibility.Visible : Visibility.Hidden)));

    public void FocusSettingsWindow() => OnUiThread(() =>
    {
        if (_windows.TryGetValue(SettingsWindowName, out var window))
        {
            window.Activate();
        }
    });

    /// <summary>
    /// An open window is only brought to the front. A new one is shown first and then its view model,
    /// if navigable, is activated, so the window shows its content as the view model loads it.
    /// </summary>
    private async Task ShowAsync<TWindow, TParameters>(string name, TParameters parameters) where TWindow : Window
    {
        if (_windows.TryGetValue(name, out var openWindow))
        {
            openWindow.Activate();
            return;
        }

        var window = serviceProvider.GetRequiredService<TWindow>();
        _windows[name] = window;
        window.Closed += (_, _) => _windows.Remove(name);
        window.Show();
        if (window.DataContext is INavigable<TParameters> viewModel)
        {
            await viewModel.ActivateAsync(parameters);
        }
    }

    /// <summary>
    /// Shows the password prompt and closes it when its view model sets DialogResult (unlock,
    /// cancel or time-out). Closing the prompt by hand counts as cancelled.
    /// </summary>
    private async Task<bool> PromptPasswordAsync()
    {
        var result = new TaskCompletionSource<bool>();
        await ShowAsync<PasswordPromptWindow, EventArgs>(PasswordPromptWindowName, EventArgs.Empty);
        var prompt = _windows[PasswordPromptWindowName];
        var viewModel = (PasswordPromptWindowViewModel)prompt.DataContext;

        viewModel.PropertyChanged += (_, e) =>
        {
            if (e.PropertyName == nameof(PasswordPromptWindowViewModel.DialogResult))
            {
                result.TrySetResult(viewModel.DialogResult == true);
            }
        };
        prompt.Closed += (_, _) => result.TrySetResult(false);

        var unlocked = await result.Task;
        Close(PasswordPromptWindowName);
        return unlocked;
    }

    private Task NotifySettingsAndCloseCameraAsync(INavigationCommand command) =>
        OnUiThread(async () =>
        {
            if (_windows.TryGetValue(SettingsWindowName, out var settingsWindow))
            {
                await ViewModelOf<EventArgs>(settingsWindow).OnCommand(command);
            }

            Close(CameraSettingsWindowName);
        });

    private void Close(string name)
    {
        if (_windows.TryGetValue(name, out var window))
        {
            window.Close();
        }
    }

    private static INavigable<TParameters> ViewModelOf<TParameters>(Window window) => (INavigable<TParameters>)window.DataContext;

    private static Task OnUiThread(Func<Task> action) =>
        System.Windows.Application.Current.Dispatcher.InvokeAsync(action).Task.Unwrap();

    private static void OnUiThread(Action action) =>
        System.Windows.Application.Current.Dispatcher.Invoke(action);
}
