/*
 * Holds the player window's full-screen, top-most, taskbar, context-menu and resolution-override
 * state, and exposes the player control and audio player view models as children. Navigation
 * commands arrive through OnCommand and update bindable properties, each of which raises a change
 * notification on every set. InitializedCommand loads the starting resolution and visualization
 * settings through the mediator, and later settings notifications keep them current. Full-screen
 * starts enabled unless test mode is on. A suspend and restore pair remembers the state to return
 * to.
 */
#region

using System.Windows;
using System.Windows.Input;
using Daldavex.Player.Application.Commands.Player;
using Daldavex.Player.Application.DTOs.Licensing;
using Daldavex.Player.Application.DTOs.Logging;
using Daldavex.Player.Application.DTOs.Settings;
using Daldavex.Player.Application.Queries.Settings;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Presentation;
using Daldavex.Player.Helpers;
using Daldavex.Player.Services;
using Daldavex.Player.Views.Command;
using CommunityToolkit.Mvvm.Input;
using Mediator;

#endregion

namespace Daldavex.Player.ViewModel;

public class PlayerWindowViewModel : BaseViewModel, INavigable<EventArgs>
{
    private readonly INavigationService _navigationService;
    private readonly IUserActionLogger _userActionLogger;
    private Visibility _appVisibility;
    private Visibility _contextMenuVisibility;
    private bool _fullScreenEnabled;
    /// <summary>
    /// These two fields hold the suspension state: whether full-screen is currently suspended, and
    /// the value to restore when the suspension ends.
    /// </summary>
    private bool _fullScreenEnabledBeforeSuspension;
    private bool _fullScreenSuspended;
    /// <summary>
    /// Two values are tracked separately: the applied override, and the one being previewed from
    /// settings. A preview never replaces the applied value.
    /// </summary>
    private OverwriteResolutionSettings? _overwriteResolutionSettings;
    private OverwriteResolutionSettings? _previewOverwriteResolutionSettings;
    private bool _showInTaskBar;
    private bool _topMost;

    /// <summary>
    /// A helper that is shown in place of the player control while a resolution override is
    /// previewed; OnCommand sets its size, pivot and visibility.
    /// </summary>
    public ResolutionHelperViewModel ResolutionHelper { get; } = new();

    public PlayerWindowViewModel(IMediator mediator, INavigationService navigationService,
        IEnvironmentService environmentService, PlayerControlViewModel playerControlViewModel, ISettingsNotificationService settingsNotificationService,
        AudioPlayerControlViewModel audioPlayerControlViewModel, IUserActionLogger userActionLogger, ISystemService systemService) : base(mediator)
    {
        _navigationService = navigationService;
        _userActionLogger = userActionLogger;
        PlayerControl = playerControlViewModel;
        TestModeEnabled = environmentService.TestModeEnabled;
        // Example: with test mode on, FullScreenEnabled starts false and the window opens
        // windowed; otherwise it opens full-screen.
        FullScreenEnabled = !environmentService.TestModeEnabled;
        ShowSettingsCommand = new AsyncRelayCommand<UserActionOrigin>(OnShowSettings);
        InitializedCommand = new AsyncRelayCommand(OnInitialized);
        ShowAboutInfoCommand = new AsyncRelayCommand<UserActionOrigin>(OnShowAboutInfo);
        // Unlike PlayerControlViewModel, which asks the navigation service, this command toggles
        // full-screen directly and synchronously.
        SwitchFullScreenCommand = new RelayCommand<UserActionOrigin>(OnSwitchFullScreen);
        ExitCommand = new ExitCommand(userActionLogger, systemService);
        ContextMenuOpenedCommand = new RelayCommand<UserActionMenu>(OnContextMenuOpened);

        settingsNotificationService.OverwriteResolutionSettingsChanged += OnOverwriteResolutionChanged;
        settingsNotificationService.VisualizationSettingsChanged += OnVisualizationSettingsChanged;

        AudioPlayerControl = audioPlayerControlViewModel;
    }

    public ICommand ShowSettingsCommand { get; }
    public ICommand InitializedCommand { get; }
    public ICommand ShowAboutInfoCommand { get; }
    public ICommand SwitchFullScreenCommand { get; }
    public ICommand ExitCommand { get; }
    public ICommand ContextMenuOpenedCommand { get; }

    public bool HasAnyNonPlayerWindowOpen => _navigationService.HasAnyNonPlayerWindowOpen;

    public OverwriteResolutionSettings? OverwriteResolutionSettings
    {
        get => _overwriteResolutionSettings;
        set
        {
            _overwriteResolutionSettings = value;
            RaisePropertyChanged(nameof(OverwriteResolutionSettings));
        }
    }

    public OverwriteResolutionSettings? PreviewOverwriteResolutionSettings
    {
        get => _previewOverwriteResolutionSettings;
        set
        {
            _previewOverwriteResolutionSettings = value;
            RaisePropertyChanged(nameof(PreviewOverwriteResolutionSettings));
        }
    }

    public PlayerControlViewModel PlayerControl { get; }
    public AudioPlayerControlViewModel AudioPlayerControl { get; }

    public bool FullScreenEnabled
    {
        get => _fullScreenEnabled;
        set
        {
            _fullScreenEnabled = value;
            RaisePropertyChanged(nameof(FullScreenEnabled));
        }
    }

    public bool TopMost
    {
        get => _topMost;
        set
        {
            _topMost = value;
            RaisePropertyChanged(nameof(TopMost));
        }
    }

    public bool ShowInTaskBar
    {
        get => _showInTaskBar;
        set
        {
            _showInTaskBar = value;
            RaisePropertyChanged(nameof(ShowInTaskBar));
        }
    }

    public Visibility ContextMenuVisibility
    {
        get => _contextMenuVisibility;
        set
        {
            _contextMenuVisibility = value;
            RaisePropertyChanged(nameof(ContextMenuVisibility));
        }
    }

    public Visibility AppVisibility
    {
        get => _appVisibility;
        set
        {
            _appVisibility = value;
            RaisePropertyChanged(nameof(AppVisibility));
        }
    }

    /// <summary>
    /// This is set once in the constructor; the setter raises no change notification.
    /// </summary>
    public bool TestModeEnabled { get; set; }

    /// <summary>
    /// Activation needs no work here; it returns an already completed task.
    /// </summary>
    public Task ActivateAsync(EventArgs parameters)
    {
        return Task.CompletedTask;
    }

    /// <summary>
    /// Commands are matched by runtime type. Unmatched commands are ignored, and a completed task
    /// is always returned.
    /// </summary>
    public Task OnCommand(INavigationCommand command)
    {
        switch (command)
        {
            // The type name is qualified because the SwitchFullScreenCommand property of this
            // class would otherwise hide it inside this pattern.
            case Helpers.SwitchFullScreenCommand:
                SwitchFullScreen();
                break;
            case SuspendFullScreenCommand:
                SuspendFullScreen();
                break;
            case RestoreFullScreenCommand:
                RestoreFullScreen();
                break;
            case PreviewOverwriteResolutionSettingsCommand:
                {
                    // Parameters of any other type make the command a no-op.
                    if (command.CommandParameters is OverwriteResolutionSettings overwriteResolutionSettings)
                    {
                        if (overwriteResolutionSettings.OverwriteResolution)
                        {
                            // The player control is hidden and the helper is sized to the
                            // previewed width, height and pivot. Focus then returns to the
                            // settings window. OverwriteResolutionSettings itself stays unchanged.
                            PreviewOverwriteResolutionSettings = overwriteResolutionSettings;
                            PlayerControl.Visibility = Visibility.Collapsed;
                            ResolutionHelper.Visibility = Visibility.Visible;
                            ResolutionHelper.Width = overwriteResolutionSettings.Width;
                            ResolutionHelper.Height = overwriteResolutionSettings.Height;
                            ResolutionHelper.PivotX = overwriteResolutionSettings.PivotX;
                            ResolutionHelper.PivotY = overwriteResolutionSettings.PivotY;
                            _navigationService.FocusSettingsWindow();
                        }
                        else
                        {
                            // Turning the preview off only swaps visibility back.
                            // PreviewOverwriteResolutionSettings and the helper dimensions keep
                            // their last values.
                            PlayerControl.Visibility = Visibility.Visible;
                            ResolutionHelper.Visibility = Visibility.Collapsed;
                        }
                    }
                    break;
                }
            case RestoreOverwriteResolutionSettingsCommand:
                {
                    if (command.CommandParameters is OverwriteResolutionSettings overwriteResolutionSettings)
                    {
                        // Restoring always returns to the player view and stores the settings as
                        // applied. The helper dimensions are refreshed only when the override is
                        // on.
                        PlayerControl.Visibility = Visibility.Visible;
                        ResolutionHelper.Visibility = Visibility.Collapsed;
                        OverwriteResolutionSettings = overwriteResolutionSettings;
                        if (overwriteResolutionSettings.OverwriteResolution)
                        {
                            ResolutionHelper.Width = overwriteResolutionSettings.Width;
                            ResolutionHelper.Height = overwriteResolutionSettings.Height;
                            ResolutionHelper.PivotX = overwriteResolutionSettings.PivotX;
                            ResolutionHelper.PivotY = overwriteResolutionSettings.PivotY;
                        }
                    }
                    break;
                }
            case ChangeAppVisibilityCommand:
                {
                    // A parameter that is not a Visibility is ignored.
                    if (command.CommandParameters is Visibility visibility)
                    {
                        AppVisibility = visibility;
                    }

                    break;
                }
        }

        return Task.CompletedTask;
    }

    private Task OnShowSettings(UserActionOrigin origin)
    {
        _userActionLogger.LogCommand(UserActionCommand.Settings, origin);
        return _navigationService.ShowSettingsWindowAsync();
    }

    private Task OnShowAboutInfo(UserActionOrigin origin)
    {
        _userActionLogger.LogCommand(UserActionCommand.About, origin);
        return _navigationService.ShowAboutWindowAsync();
    }

    private void OnSwitchFullScreen(UserActionOrigin origin)
    {
        _userActionLogger.LogCommand(UserActionCommand.Fullscreen, origin);
        SwitchFullScreen();
    }

    private void OnContextMenuOpened(UserActionMenu menu)
    {
        // Example: if the Player menu opens while the context menu is disabled in settings
        // (Collapsed), nothing is logged.
        if (menu == UserActionMenu.Player && ContextMenuVisibility != Visibility.Visible)
        {
            return;
        }

        // Only the Taskbar menu counts as a taskbar action; every other menu is logged as a mouse
        // action.
        var userActionSource = menu == UserActionMenu.Taskbar
            ? UserActionSource.Taskbar
            : UserActionSource.Mouse;

        _userActionLogger.Log("ContextMenu.Opened", userActionSource, UserActionWindow.PlayerWindow, menu);
    }

    /// <summary>
    /// InitializeCommand completes before the settings queries run. The visualization result is
    /// applied through the same handler used for later change events, so both paths set identical
    /// properties.
    /// </summary>
    private async Task OnInitialized(CancellationToken token)
    {
        await Mediator.Send(new InitializeCommand(), token);
        var overwriteResolutionSettings = await Mediator.Send(new GetOverwriteResolutionSettingsQuery(), token);
        OverwriteResolutionSettings = overwriteResolutionSettings;
        var visualizationSettings = await Mediator.Send(new GetVisualizationSettingsQuery(), token);
        OnVisualizationSettingsChanged(this, visualizationSettings);
    }

    /// <summary>
    /// This is reached both from the user command, which logs the command first, and from the
    /// navigation command, which does not. Example: full-screen on becomes off and is logged with
    /// result "Off".
    /// </summary>
    private void SwitchFullScreen()
    {
        FullScreenEnabled = !FullScreenEnabled;
        _userActionLogger.Log(
            "Fullscreen.Changed",
            window: UserActionWindow.PlayerWindow,
            result: FullScreenEnabled ? "On" : "Off");
    }

    private void SuspendFullScreen()
    {
        // A second suspend is ignored so the saved state is not overwritten with false. Example:
        // full-screen on, suspend twice, then restore brings back true.
        if (_fullScreenSuspended) return;
        _fullScreenSuspended = true;
        _fullScreenEnabledBeforeSuspension = FullScreenEnabled;
        FullScreenEnabled = false;
    }

    private void RestoreFullScreen()
    {
        // A restore without a prior suspend does nothing. A switch made while suspended is
        // replaced by the saved value on restore.
        if (!_fullScreenSuspended) return;
        _fullScreenSuspended = false;
        FullScreenEnabled = _fullScreenEnabledBeforeSuspension;
    }

    private void OnVisualizationSettingsChanged(object? sender, VisualizationSettings visualizationSettings)
    {
        TopMost = visualizationSettings.TopMost;
        ShowInTaskBar = visualizationSettings.ShowInTaskBar;
        // The single ShowContextMenu setting drives both the window's ContextMenuVisibility and
        // the player control's ShowContextMenu flag.
        ContextMenuVisibility = visualizationSettings.ShowContextMenu ? Visibility.Visible : Visibility.Collapsed;
        PlayerControl.ShowContextMenu = visualizationSettings.ShowContextMenu;
    }

    private void OnOverwriteResolutionChanged(object? sender,
        OverwriteResolutionSettings overwriteResolutionSettings)
    {
        // Only the applied settings are replaced. The preview value, the helper's dimensions and
        // the visibility of both controls are left unchanged.
        OverwriteResolutionSettings = overwriteResolutionSettings;
    }

}
