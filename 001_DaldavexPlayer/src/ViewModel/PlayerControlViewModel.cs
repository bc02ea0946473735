/*
 * Bridges application services and an embedded web player by exchanging typed WebMessage objects.
 * The handlers subscribed in the constructor cover downloads, alerts, playlist, playback, idle
 * time, web apps, license state and initialization. Each wraps its payload in a WebMessage with a
 * fixed Type string and passes it to the externally assigned SendWebMessageCommand. In the other
 * direction, ProcessWebMessagesCommand routes each incoming message by its Type to mediator
 * commands or queries, the native web view commands or the logger. Replies to the two query types
 * go back through the same send command. The About, Settings and full-screen commands record the
 * user action before asking the navigation service to act.
 */
#region

using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Windows;
using System.Windows.Input;
using Daldavex.Player.Application.Commands.Player;
using Daldavex.Player.Application.Commands.Stats;
using Daldavex.Player.Application.DTOs.Content;
using Daldavex.Player.Application.DTOs.Licensing;
using Daldavex.Player.Application.DTOs.Logging;
using Daldavex.Player.Application.DTOs.Notifications;
using Daldavex.Player.Application.DTOs.Playlists;
using Daldavex.Player.Application.DTOs.Stats;
using Daldavex.Player.Application.DTOs.WebApps;
using Daldavex.Player.Application.DTOs.WebMessages;
using Daldavex.Player.Application.Extensions;
using Daldavex.Player.Application.Queries.Settings;
using Daldavex.Player.Application.Queries.Startup;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Presentation;
using Daldavex.Player.Common.Extensions;
using Daldavex.Player.Helpers;
using Daldavex.Player.Views.Command;
using CommunityToolkit.Mvvm.Input;
using Mediator;
using Newtonsoft.Json;
using Brushes = System.Windows.Media.Brushes;
using Image = System.Windows.Controls.Image;

#endregion

namespace Daldavex.Player.ViewModel;

public class PlayerControlViewModel : BaseViewModel
{
    private readonly IEnvironmentService _environmentService;
    private readonly IFileStorageService _fileStorageService;
    private readonly ILoggerService _loggerService;
    private readonly INavigationService _navigationService;
    private readonly ISettingsProviderService _settingsProviderService;
    private readonly IUserActionLogger _userActionLogger;
    private bool _showContextMenu;
    private Visibility _visibility;

    public PlayerControlViewModel(INotificationsService notificationsService,
        IEnvironmentService environmentService, IFileStorageService fileStorageService,
        INavigationService navigationService, IMediator mediator,
        IPlaybackService playbackService, IWebViewService webViewService, ILicenseStateService licenseService,
        ILoggerService loggerService, ISettingsProviderService settingsProviderService, IUserActionLogger userActionLogger,
        ISystemService systemService) : base(mediator)
    {
        // AsyncRelayCommand passes its own CancellationToken into ProcessWebMessagesAsync, and
        // that token is forwarded to every mediator call made for a message.
        ProcessWebMessagesCommand = new AsyncRelayCommand<WebMessage>(ProcessWebMessagesAsync);
        ShowAboutInfoCommand = new AsyncRelayCommand<UserActionOrigin>(OnShowAboutInfo);
        ShowSettingsCommand = new AsyncRelayCommand<UserActionOrigin>(OnShowSettings);
        SwitchFullScreenCommand = new AsyncRelayCommand<UserActionOrigin>(SwitchFullScreen);
        ExitCommand = new ExitCommand(userActionLogger, systemService);
        LogEventCommand = new RelayCommand<LogEvent>(LogEvent);

        _environmentService = environmentService;
        _fileStorageService = fileStorageService;
        _navigationService = navigationService;
        _loggerService = loggerService;
        _settingsProviderService = settingsProviderService;
        _userActionLogger = userActionLogger;

        // These subscriptions are made once per instance. Every forwarding handler below depends
        // on SendWebMessageCommand and does nothing while it is null.
        notificationsService.OnDownloadStarted += OnDownloadStarted;
        notificationsService.OnDownloadProgress += OnDownloadProgress;
        notificationsService.OnDownloadCompleted += OnDownloadCompleted;
        notificationsService.OnAlertsUpdated += OnAlertsUpdated;
        notificationsService.OnInitializationCompleted += OnInitializationCompleted;

        playbackService.PlaylistChanged += OnPlaylistChanged;
        playbackService.GoToItemExecuted += OnGotoItemExecuted;
        playbackService.PlaybackStateChanged += OnPlaybackStateChanged;
        playbackService.IdleTimeChanged += OnIdleTimeChanged;
        playbackService.WebAppStateChanged += WebAppStateChanged;
        playbackService.WebAppSettingsChanged += WebAppSettingsChanged;

        webViewService.ClearCacheExecuted += OnClearCacheExecuted;
        
        licenseService.LicenseStateChanged += OnLicenseStateChanged;

        // Visibility starts Visible. PlayerWindowViewModel collapses it while a resolution preview
        // is shown and sets it back to Visible afterwards.
        Visibility = Visibility.Visible;
    }

    public ICommand ProcessWebMessagesCommand { get; }
    /// <summary>
    /// This is null until assigned from outside. Because every use goes through ?.Execute,
    /// notifications and query replies produced before assignment are silently lost rather than
    /// queued.
    /// </summary>
    public ICommand? SendWebMessageCommand { get; set; }
    public ICommand? ShowNativeWebViewCommand { get; set; }
    public ICommand? CloseNativeWebViewsCommand { get; set; }
    public ICommand ShowAboutInfoCommand { get; }
    public ICommand ShowSettingsCommand { get; }
    public ICommand SwitchFullScreenCommand { get; }
    public ICommand ExitCommand { get; }
    /// <summary>
    /// OnClearCacheExecuted invokes this with a null parameter when the web view service reports a
    /// cache clear.
    /// </summary>
    public ICommand? ClearWebViewCacheCommand { get; set; }
    public ICommand? LogEventCommand { get; set; }

    /// <summary>
    /// These properties read through to the services on each access and are never cached or
    /// change-notified, so bindings see only the value at the time of binding.
    /// </summary>
    public String WebPlayerDirectory => _fileStorageService.GetWebPlayerDirectory();
    public String WebCacheFolder => _fileStorageService.GetWebCacheFolder();
    public String BrowserExtensionDirectory => _fileStorageService.GetBrowserExtensionDirectory();
    public bool TestModeEnabled => _environmentService.TestModeEnabled;
    public bool WebSecurity => _settingsProviderService.Settings.WebSecurity;
    public bool VideoOverlayCompositing => _settingsProviderService.Settings.VideoOverlayCompositing;

    /// <summary>
    /// The setter raises PropertyChanged on every assignment, even when the value is unchanged.
    /// </summary>
    public Visibility Visibility
    {
        get => _visibility;
        set
        {
            _visibility = value;
            RaisePropertyChanged(nameof(Visibility));
        }
    }

    /// <summary>
    /// PlayerWindowViewModel.OnVisualizationSettingsChanged writes this from the ShowContextMenu
    /// visualization setting.
    /// </summary>
    public bool ShowContextMenu
    {
        get => _showContextMenu;
        set
        {
            _showContextMenu = value;
            RaisePropertyChanged(nameof(ShowContextMenu));
        }
    }

    private void OnAlertsUpdated(object? sender, AlertsNotification alerts)
    {
        SendWebMessageCommand?.Execute(new WebMessage { Type = "AlertsUpdated", Message = alerts });
    }

    private void OnDownloadStarted(object? sender, EventArgs e)
    {
        SendWebMessageCommand?.Execute(new WebMessage { Type = "DownloadStarted" });
    }

    private void OnDownloadProgress(object? sender, DownloadProgressEventArgs progressEventArgs)
    {
        SendWebMessageCommand?.Execute(new WebMessage { Type = "DownloadProgress", Message = progressEventArgs });
    }

    private void OnDownloadCompleted(object? sender, EventArgs e)
    {
        SendWebMessageCommand?.Execute(new WebMessage { Type = "DownloadCompleted" });
    }


    /// <summary>
    /// A null message, or a Type with no matching case, is ignored without logging. Type matching
    /// is an exact, case-sensitive string comparison, so "itemplayed" would fall through.
    /// </summary>
    private async Task ProcessWebMessagesAsync(WebMessage? message, CancellationToken cancellationToken)
    {
        if (message is null)
        {
            return;
        }

        switch (message.Type)
        {
            case "WebInitialization":
                // "WebInitialization" starts the player only after the web side reports that it is
                // ready.
                await Mediator.Send(new StartCommand(), cancellationToken);
                break;
            case "ItemPlayed":
                // The raw payload object is handed to the command unchanged; interpreting it is
                // left to the handler.
                await Mediator.Send(new ProcessProofOfPlayStatCommand(message.Message), cancellationToken);
                break;
            case "InteractionExecuted":
                await Mediator.Send(new ExecuteInteractionCommand(message.Message), cancellationToken);
                break;
            case "SessionFinished":
                await Mediator.Send(new ProcessSessionStatCommand(message.Message), cancellationToken);
                break;
            case "GeneralInteractionExecuted":
                await Mediator.Send(new ProcessGeneralInteractionCommand(), cancellationToken);
                break;
            case "PlayerStatusQuery":
                // The query always runs. If SendWebMessageCommand is still null, the result is
                // discarded.
                var playerStatusResult = await Mediator.Send(new GetPlayerStatusQuery(), cancellationToken);
                SendWebMessageCommand?.Execute(new WebMessage { Type = "PlayerStatusResponse", Message = playerStatusResult });
                break;
            case "WebAppSettingsQuery":
                // WebAppSettingsChanged also sends "WebAppSettingsResponse" without being asked,
                // so the web player receives both solicited and pushed settings under this one
                // Type.
                var webAppSettingsResult = await Mediator.Send(new GetWebAppSettingsQuery(), cancellationToken);
                SendWebMessageCommand?.Execute(new WebMessage { Type = "WebAppSettingsResponse", Message = webAppSettingsResult });
                break;
            case "ItemStarted":
                await Mediator.Send(new ProcessItemStartedCommand(message.Message), cancellationToken);
                break;
            case "ShowNativeWebView":
                // The payload is passed unchanged as the command parameter.
                ShowNativeWebViewCommand?.Execute(message.Message);
                break;
            case "CloseNativeWebViews":
                CloseNativeWebViewsCommand?.Execute(null);
                break;
            case "Log":
                LogWebPlayerMessage(message.Message);
                break;
        }
    }

    /// <summary>
    /// The body is converted with ToString and parsed as a JSON WebLogMessage. Example: a body with
    /// Level "Warn" and Message "x" is written as a warning "WebPlayer &gt; x".
    /// </summary>
    private void LogWebPlayerMessage(object? body)
    {
        var logMessage = body?.ToString()?.DeserializeJson<WebLogMessage>();

        // Nothing is logged when the body is null or has no Message.
        if (logMessage?.Message is null) return;

        var messageOutput = $"WebPlayer > {logMessage.Message}"; 

        // Level matching is case-sensitive. A null level, "warn" or any unlisted value is logged
        // at Info.
        switch (logMessage.Level)
        {
            case "Debug":
                _loggerService.Debug(messageOutput);
                break;
            case "Warn":
                _loggerService.Warn(messageOutput);
                break;
            case "Error":
                _loggerService.Error(messageOutput);
                break;
            default:
                _loggerService.Info(messageOutput);
                break;
        }
    }

    /// <summary>
    /// The source is fixed to Mouse and the menu to WebView; only the window varies by caller.
    /// </summary>
    public void LogContextMenuOpened(UserActionWindow window)
    {
        _userActionLogger.Log("ContextMenu.Opened", UserActionSource.Mouse, window, UserActionMenu.WebView);
    }

    public void LogWebViewMenuItemSelected(UserActionWindow window, int commandId, string label)
    {
        _userActionLogger.LogWebViewMenuItem(window, commandId, label);
    }

    /// <summary>
    /// The action is logged before navigation starts, so it is recorded even if opening the window
    /// fails.
    /// </summary>
    private Task OnShowAboutInfo(UserActionOrigin origin)
    {
        _userActionLogger.LogCommand(UserActionCommand.About, origin);
        return _navigationService.ShowAboutWindowAsync();
    }

    private Task OnShowSettings(UserActionOrigin origin)
    {
        _userActionLogger.LogCommand(UserActionCommand.Settings, origin);
        return _navigationService.ShowSettingsWindowAsync();
    }

    /// <summary>
    /// This only asks the navigation service to switch full-screen. The toggle itself is kept by
    /// PlayerWindowViewModel.
    /// </summary>
    private Task SwitchFullScreen(UserActionOrigin origin)
    {
        _userActionLogger.LogCommand(UserActionCommand.Fullscreen, origin);
        return _navigationService.SwitchFullScreenAsync();
    }

    /// <summary>
    /// A null event is ignored. Anything else is handed straight to the logger service.
    /// </summary>
    private void LogEvent(LogEvent? logEvent)
    {
        if (logEvent is null)
        {
            return;
        }

        _loggerService.Log(logEvent);
    }

    #region EventHandler

    /// <summary>
    /// Unlike the other handlers this one is public, so it can also be called directly.
    /// </summary>
    public void OnPlaylistChanged(object? sender, Playlist playlist)
    {
        SendWebMessageCommand?.Execute(new WebMessage { Type = "PlaylistChanged", Message = playlist });
    }

    private void OnGotoItemExecuted(object? sender, int itemId)
    {
        SendWebMessageCommand?.Execute(new WebMessage { Type = "GoToItem", Message = itemId });
    }

    /// <summary>
    /// No web message is sent here. The cache clear is delegated to the externally assigned
    /// ClearWebViewCacheCommand.
    /// </summary>
    private void OnClearCacheExecuted(object? sender, EventArgs e)
    {
        ClearWebViewCacheCommand?.Execute(null);
    }

    private void OnLicenseStateChanged(object? sender, LicenseState licenseState)
    {
        SendWebMessageCommand?.Execute(new WebMessage { Type = "LicenseStateChanged", Message = licenseState });
    }

    private void OnPlaybackStateChanged(object? sender, bool state)
    {
        SendWebMessageCommand?.Execute(new WebMessage { Type = "PlaybackStateChanged", Message = state });
    }

    private void OnIdleTimeChanged(object? sender, int idleTime)
    {
        SendWebMessageCommand?.Execute(new WebMessage { Type = "IdleTimeChanged", Message = idleTime });
    }

    private void WebAppStateChanged(object? sender, WebApp webApp)
    {
        SendWebMessageCommand?.Execute(new WebMessage { Type = "WebAppStateChanged", Message = webApp });
    }
    /// <summary>
    /// Only webApp.Config is sent, and it is sent under the response Type used for replies to
    /// "WebAppSettingsQuery".
    /// </summary>
    private void WebAppSettingsChanged(object? sender, WebApp webApp)
    {
        SendWebMessageCommand?.Execute(new WebMessage { Type = "WebAppSettingsResponse", Message = webApp.Config });
    }

    private void OnInitializationCompleted(object? sender, EventArgs e)
    {
        SendWebMessageCommand?.Execute(new WebMessage { Type = "InitializationCompleted" });
    }

    #endregion
}
