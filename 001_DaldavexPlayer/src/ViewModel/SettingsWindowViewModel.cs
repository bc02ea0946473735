/*
 * Backs the settings window by holding bindable copies of the stored settings and sending them
 * back through the mediator. ActivateAsync loads the settings and the screen resolution list, then
 * snapshots the loaded resolution override so that cancel and restore can return to it. While the
 * override switch is on, the resolution and pivot setters push a live preview through the
 * navigation service. Several web-related setters raise RestartApp, which decides whether saving
 * ends with a restart prompt. Camera additions and edits come back through OnCommand, and
 * deletions change the local list only until the next save.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using Daldavex.Player.Application.Commands;
using Daldavex.Player.Application.Commands.Settings;
using Daldavex.Player.Application.DTOs.Settings;
using Daldavex.Player.Application.Queries.Settings;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Presentation;
using Daldavex.Player.Helpers;
using Daldavex.Player.Services;
using Daldavex.Player.Validators;
using CommunityToolkit.Mvvm.Input;
using Mediator;
using Resources_Forms = Daldavex.Player.Common.Resources.Settings;

namespace Daldavex.Player.ViewModel;

public partial class SettingsWindowViewModel : BaseViewModel, INavigable<EventArgs>
{
    private readonly IFormsService _formsService;
    private readonly INavigationService _navigationService;
    private readonly ISystemService _systemService;
    private readonly IMessageBox _messageBox;
    /// <summary>
    /// Set only by ActivateAsync. OnCancel and OnRestore dereference it with the null-forgiving
    /// operator, so they rely on activation having run first.
    /// </summary>
    private OverwriteResolutionSettings? _initialOverwriteResolutionSettings;
    /// <summary>
    /// Null in these nullable flags means no value has been set; BuildUpdateSettingsRequest
    /// replaces each null with a default chosen per field.
    /// </summary>
    private bool? _autoUpdate;
    private bool? _hardwareRotation;
    private int _hardwareRotationAngle;
    private bool? _overwriteResolution;
    private int _pivotXValue;
    private int _pivotYValue;
    private string? _playerName;
    private int _resolutionHeightValue;
    private int _resolutionWidthValue;
    private bool? _showContextMenu;
    private bool? _showInTaskbar;
    private string? _storageLocation;
    private bool? _topMost;

    public SettingsWindowViewModel(
        IFormsService formsService,
        IMediator mediator,
        INavigationService navigationService,
        ISystemService systemService,
        IMessageBox messageBox) : base(mediator)
    {
        _formsService = formsService;
        _navigationService = navigationService;
        _systemService = systemService;
        _messageBox = messageBox;

        // The select and delete handlers are synchronous and use RelayCommand; every other handler
        // returns a Task and uses AsyncRelayCommand.
        SaveSettingsCommand = new AsyncRelayCommand(OnSaveSettings);
        CancelCommand = new AsyncRelayCommand(OnCancel);
        AboutCommand = new AsyncRelayCommand(OnAbout);
        SelectDirectoryCommand = new RelayCommand(OnSelectDirectory);
        GoToDirectoryCommand = new AsyncRelayCommand(OnGoToDirectory);
        RestoreCommand = new AsyncRelayCommand(OnRestore);
        ClearLicenseCommand = new AsyncRelayCommand(OnClearLicense);
        SelectScreenResolutionCommand = new RelayCommand<AvailableScreenResolution>(OnSelectScreenResolution);
        AddCameraCommand = new AsyncRelayCommand(OnAddCamera);
        EditCameraCommand = new AsyncRelayCommand<CameraSettings>(OnEditCamera);
        DeleteCameraCommand = new RelayCommand<CameraSettings>(OnDeleteCamera);
        // Starts empty and is refilled on each ActivateAsync.
        AvailableScreenResolutions = new ObservableCollection<AvailableScreenResolution>();
    }

    #region Properties

    #region Commands

    public ICommand SaveSettingsCommand { get; }
    public ICommand CancelCommand { get; }
    public ICommand AboutCommand { get; }
    public ICommand SelectDirectoryCommand { get; }
    public ICommand GoToDirectoryCommand { get; }
    public ICommand RestoreCommand { get; }
    public ICommand ClearLicenseCommand { get; }
    public ICommand SelectScreenResolutionCommand { get; }
    public ICommand AddCameraCommand { get; }
    public ICommand EditCameraCommand { get; }
    public ICommand DeleteCameraCommand { get; }

    #endregion

    #region Collections

    /// <summary>
    /// Filled by SetSettings, changed by OnCommand and OnDeleteCamera, and copied into the save
    /// request as a new list.
    /// </summary>
    public ObservableCollection<CameraSettings> Cameras { get; } = [];

    #endregion

    #region Settings

    public bool? AutoUpdate
    {
        get => _autoUpdate;
        set
        {
            _autoUpdate = value;
            RaisePropertyChanged();
        }
    }

    public bool? HardwareRotation
    {
        get => _hardwareRotation;
        set
        {
            _hardwareRotation = value;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Unlike most setters here, this one skips the notification when the value is unchanged.
    /// </summary>
    public int HardwareRotationAngle
    {
        get => _hardwareRotationAngle;
        set
        {
            if (_hardwareRotationAngle != value)
            {
                _hardwareRotationAngle = value;
                RaisePropertyChanged();
            }
        }
    }

    /// <summary>
    /// Previews on every assignment, even an unchanged one. True sends the current pivot and size
    /// with the flag on; false or null sends zeros with the flag off. The returned task is
    /// discarded, so the setter does not wait for the preview.
    /// </summary>
    public bool? OverwriteResolution
    {
        get => _overwriteResolution;
        set
        {
            _overwriteResolution = value;
            RaisePropertyChanged();
            if (value == true)
            {
                _ = _navigationService.PreviewOverwriteResolutionSettingsAsync(
                    new OverwriteResolutionSettings(_pivotXValue, _pivotYValue, _resolutionWidthValue, _resolutionHeightValue, true));
            }
            else
            {
                _ = _navigationService.PreviewOverwriteResolutionSettingsAsync(new OverwriteResolutionSettings(0, 0, 0, 0, false));
            }
        }
    }

    public string? PlayerName
    {
        get => _playerName;
        set
        {
            _playerName = value;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Each pivot and size setter previews through PreviewOverwriteResolutionSettings, which does
    /// nothing unless the override is on.
    /// </summary>
    public int PivotXValue
    {
        get => _pivotXValue;
        set
        {
            _pivotXValue = value;
            RaisePropertyChanged();
            PreviewOverwriteResolutionSettings();
        }
    }

    public int PivotYValue
    {
        get => _pivotYValue;
        set
        {
            _pivotYValue = value;
            RaisePropertyChanged();
            PreviewOverwriteResolutionSettings();
        }
    }

    public bool? ShowContextMenu
    {
        get => _showContextMenu;
        set
        {
            _showContextMenu = value;
            RaisePropertyChanged();
        }
    }

    public bool? ShowInTaskbar
    {
        get => _showInTaskbar;
        set
        {
            _showInTaskbar = value;
            RaisePropertyChanged();
        }
    }

    public string? StorageLocation
    {
        get => _storageLocation;
        set
        {
            _storageLocation = value;
            RaisePropertyChanged();
        }
    }

    public bool? TopMost
    {
        get => _topMost;
        set
        {
            _topMost = value;
            RaisePropertyChanged();
        }
    }

    public int ResolutionHeightValue
    {
        get => _resolutionHeightValue;
        set
        {
            _resolutionHeightValue = value;
            RaisePropertyChanged();
            PreviewOverwriteResolutionSettings();
        }
    }

    public int ResolutionWidthValue
    {
        get => _resolutionWidthValue;
        set
        {
            _resolutionWidthValue = value;
            RaisePropertyChanged();
            PreviewOverwriteResolutionSettings();
        }
    }

    /// <summary>
    /// Offered to the view as presets; choosing one goes through SelectScreenResolutionCommand into
    /// the four size and pivot setters.
    /// </summary>
    public ObservableCollection<AvailableScreenResolution> AvailableScreenResolutions { get; }

    private bool? _avoidSpecialKeys;

    public bool? AvoidSpecialKeys
    {
        get => _avoidSpecialKeys;
        set
        {
            _avoidSpecialKeys = value;
            RaisePropertyChanged();
        }
    }

    private string? _lockPassword;

    public string? LockPassword
    {
        get => _lockPassword;
        set
        {
            _lockPassword = value;
            RaisePropertyChanged();
        }
    }

    private bool? _lockSettings;

    public bool? LockSettings
    {
        get => _lockSettings;
        set
        {
            _lockSettings = value;
            RaisePropertyChanged();
        }
    }

    private bool? _autoLaunch;

    public bool? AutoLaunch
    {
        get => _autoLaunch;
        set
        {
            _autoLaunch = value;
            RaisePropertyChanged();
        }
    }

    private int _autoLaunchIdleTime;

    public int AutoLaunchIdleTime
    {
        get => _autoLaunchIdleTime;
        set
        {
            _autoLaunchIdleTime = value;
            RaisePropertyChanged();
        }
    }

    private bool? _autoRestart;

    /// <summary>
    /// Only an explicit false clears AutoUpdateWindows; null leaves it alone. AutoUpdateWindows
    /// raises its notification before this property raises its own.
    /// </summary>
    public bool? AutoRestart
    {
        get => _autoRestart;
        set
        {
            _autoRestart = value;
            if (_autoRestart is false)
            {
                AutoUpdateWindows = false;
            }

            RaisePropertyChanged();
        }
    }

    private bool _autoUpdateWindows;

    public bool AutoUpdateWindows
    {
        get => _autoUpdateWindows;
        set
        {
            _autoUpdateWindows = value;
            RaisePropertyChanged();
        }
    }

    private string? _autoRestartTime;

    public string? AutoRestartTime
    {
        get => _autoRestartTime;
        set
        {
            _autoRestartTime = value;
            RaisePropertyChanged();
        }
    }

    private bool? _hideOnKeyboardInteraction;

    public bool? HideOnKeyboardInteraction
    {
        get => _hideOnKeyboardInteraction;
        set
        {
            _hideOnKeyboardInteraction = value;
            RaisePropertyChanged();
        }
    }

    private bool? _hideOnMouseInteraction;

    public bool? HideOnMouseInteraction
    {
        get => _hideOnMouseInteraction;
        set
        {
            _hideOnMouseInteraction = value;
            RaisePropertyChanged();
        }
    }

    private bool _podEnabled;

    public bool PodEnabled
    {
        get => _podEnabled;
        set
        {
            _podEnabled = value;
            RaisePropertyChanged();
        }
    }

    private bool? _contentEvents;

    public bool? ContentEvents
    {
        get => _contentEvents;
        set
        {
            _contentEvents = value;
            RaisePropertyChanged();
        }
    }

    private bool? _showNotifications;

    public bool? ShowNotifications
    {
        get => _showNotifications;
        set
        {
            _showNotifications = value;
            RaisePropertyChanged();
        }
    }

    private bool? _showStartupSummary;

    public bool? ShowStartupSummary
    {
        get => _showStartupSummary;
        set
        {
            _showStartupSummary = value;
            RaisePropertyChanged();
        }
    }

    private bool? _userSessionEvents;

    public bool? UserSessionEvents
    {
        get => _userSessionEvents;
        set
        {
            _userSessionEvents = value;
            RaisePropertyChanged();
        }
    }

    private bool _enableAudienceMeasurement;

    public bool EnableAudienceMeasurement
    {
        get => _enableAudienceMeasurement;
        set
        {
            _enableAudienceMeasurement = value;
            RaisePropertyChanged();
        }
    }

    private string? _audienceInstallationId;

    public string? AudienceInstallationId
    {
        get => _audienceInstallationId;
        set
        {
            _audienceInstallationId = value;
            RaisePropertyChanged();
        }
    }

    private string? _audienceControllerHost;

    /// <summary>
    /// Returns early on an equal value, so reassigning the same host does not raise RestartApp. Any
    /// real change does raise it.
    /// </summary>
    public string? AudienceControllerHost
    {
        get => _audienceControllerHost;
        set
        {
            if (_audienceControllerHost == value)
            {
                return;
            }

            _audienceControllerHost = value;
            RestartApp = true;
            RaisePropertyChanged();
        }
    }

    private bool? _availableForAllUsers;

    public bool? AvailableForAllUsers
    {
        get => _availableForAllUsers;
        set
        {
            _availableForAllUsers = value;
            RaisePropertyChanged();
        }
    }

    private int _beatTime;

    public int BeatTime
    {
        get => _beatTime;
        set
        {
            _beatTime = value;
            RaisePropertyChanged();
        }
    }

    private int _synchronizationPort;

    public int SynchronizationPort
    {
        get => _synchronizationPort;
        set
        {
            _synchronizationPort = value;
            RaisePropertyChanged();
        }
    }

    private string? _webHost;

    private string? _webScheme;

    private int _webPort;

    private bool _controlService;

    private int _controlServicePort;

    private bool _webSecurity;

    private bool _videoOverlayCompositing;

    private bool _useNativeWebView;

    /// <summary>
    /// Set to true by the WebScheme, WebHost, WebPort, WebSecurity and VideoOverlayCompositing
    /// setters and by a changed AudienceControllerHost. SetSettings overwrites it with the stored
    /// value, and OnSaveSettings reads it.
    /// </summary>
    private bool _restartApp;

    /// <summary>
    /// Raises RestartApp on every assignment, including an unchanged value; WebHost and WebPort
    /// behave the same way.
    /// </summary>
    public string? WebScheme
    {
        get => _webScheme;
        set
        {
            _webScheme = value;
            RestartApp = true;
            RaisePropertyChanged();
        }
    }

    public string? WebHost
    {
        get => _webHost;
        set
        {
            _webHost = value;
            RestartApp = true;
            RaisePropertyChanged();
        }
    }

    public int WebPort
    {
        get => _webPort;
        set
        {
            _webPort = value;
            RestartApp = true;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// ControlService, ControlServicePort and UseNativeWebView do not touch RestartApp, unlike the
    /// web endpoint settings.
    /// </summary>
    public bool ControlService
    {
        get => _controlService;
        set
        {
            _controlService = value;
            RaisePropertyChanged();
        }
    }

    public int ControlServicePort
    {
        get => _controlServicePort;
        set
        {
            _controlServicePort = value;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Also sent in the save request, so the flag is persisted along with the other settings.
    /// </summary>
    public bool RestartApp
    {
        get => _restartApp;
        set
        {
            _restartApp = value;
            RaisePropertyChanged();
        }
    }

    public bool WebSecurity
    {
        get => _webSecurity;
        set
        {
            _webSecurity = value;
            RestartApp = true;
            RaisePropertyChanged();
        }
    }

    public bool VideoOverlayCompositing
    {
        get => _videoOverlayCompositing;
        set
        {
            _videoOverlayCompositing = value;
            RestartApp = true;
            RaisePropertyChanged();
        }
    }

    public bool UseNativeWebView
    {
        get => _useNativeWebView;
        set
        {
            _useNativeWebView = value;
            RaisePropertyChanged();
        }
    }

    #endregion

    #endregion

    #region Navigation

    /// <summary>
    /// Loads the settings first so that the snapshot and the final preview use the stored values.
    /// Because SetSettings assigns OverwriteResolution before the pivot and size, that setter
    /// previews the fields' previous values. The later setters and the last call here then send the
    /// loaded set.
    /// </summary>
    public async Task ActivateAsync(EventArgs parameters)
    {
        Settings settingsResponse = await Mediator.Send(new GetSettingsQuery());
        SetSettings(settingsResponse);

        List<AvailableScreenResolution> resolutions = await Mediator.Send(new GetAvailableScreenResolutionsQuery());
        // Cleared before refilling so that a second activation does not duplicate entries.
        AvailableScreenResolutions.Clear();
        resolutions.ForEach(AvailableScreenResolutions.Add);
        // Kept separate from the live fields so that cancel and restore can return to the values
        // as they were loaded.
        _initialOverwriteResolutionSettings = new OverwriteResolutionSettings(
            settingsResponse.PivotX,
            settingsResponse.PivotY,
            settingsResponse.Width,
            settingsResponse.Height,
            settingsResponse.OverwriteResolution);

        PreviewOverwriteResolutionSettings();
    }

    /// <summary>
    /// Receives results from the camera window. An add appends the camera. An edit replaces the
    /// camera that has the same Id at its current index, so its position is kept. Any other command
    /// is ignored.
    /// </summary>
    public Task OnCommand(INavigationCommand command)
    {
        if (command is AddCameraCommand addCameraCommand)
        {
            // The cast throws InvalidCastException if the parameters are not a CameraSettings.
            Cameras.Add((CameraSettings)addCameraCommand.CommandParameters);
        }
        else if (command is EditCameraCommand editCameraCommand)
        {
            CameraSettings updated = (CameraSettings)editCameraCommand.CommandParameters;

            // First throws InvalidOperationException when no camera has that Id. Assigning through
            // the indexer raises a Replace change, so bound lists update that one row.
            Cameras[Cameras.IndexOf(Cameras.First(cameraSettings => cameraSettings.Id == updated.Id))] = updated;
        }

        return Task.CompletedTask;
    }

    #endregion

    #region Commands Handlers

    /// <summary>
    /// Nothing is saved. The preview is reverted to the snapshot without waiting, and then the
    /// window closes.
    /// </summary>
    private Task OnCancel()
    {
        _ = _navigationService.RestoreOverwriteResolutionSettingsAsync(_initialOverwriteResolutionSettings!);
        _navigationService.CloseSettingsWindow();
        return Task.CompletedTask;
    }

    /// <summary>
    /// Puts the resolution override back to the values loaded when the window opened. The setters
    /// preview it, the switch last so that one preview carries all four values.
    /// </summary>
    private Task OnRestore()
    {
        ResolutionWidthValue = _initialOverwriteResolutionSettings!.Width;
        ResolutionHeightValue = _initialOverwriteResolutionSettings.Height;
        PivotXValue = _initialOverwriteResolutionSettings.PivotX;
        PivotYValue = _initialOverwriteResolutionSettings.PivotY;
        OverwriteResolution = _initialOverwriteResolutionSettings.OverwriteResolution;
        return Task.CompletedTask;
    }

    private async Task OnAbout()
    {
        await _navigationService.ShowAboutWindowAsync();
    }

    private void OnSelectDirectory()
    {
        // The current location is passed as the starting point, and whatever the service returns
        // is assigned directly.
        StorageLocation = _formsService.SelectDirectory(StorageLocation);
    }

    private Task OnGoToDirectory()
    {
        // With a null or empty location nothing is sent and a completed task is returned.
        return string.IsNullOrEmpty(StorageLocation) ? Task.CompletedTask : Mediator.Send(new GoToDirectoryCommand(StorageLocation)).AsTask();
    }

    private Task OnClearLicense()
    {
        MessageBoxResult result = _messageBox.Show(
            Resources_Forms.DeleteLicenseConfirmationMessage,
            Resources_Forms.DeleteLicenseConfirmationTitle,
            MessageBoxButton.YesNo,
            MessageBoxImage.Question,
            MessageBoxResult.No);
        // The default button is No, so only an explicit Yes sends ClearLicenseCommand.
        return result != MessageBoxResult.Yes ? Task.CompletedTask : Mediator.Send(new ClearLicenseCommand()).AsTask();
    }

    private Task OnAddCamera()
    {
        // Null opens the camera window with no existing camera. OnCommand is where added or edited
        // cameras are put into Cameras.
        return _navigationService.ShowCameraSettingsWindowAsync(null);
    }

    private Task OnEditCamera(CameraSettings? camera)
    {
        return _navigationService.ShowCameraSettingsWindowAsync(camera);
    }

    private void OnDeleteCamera(CameraSettings? camera)
    {
        // Removes the camera only from the local list; the stored settings change when
        // OnSaveSettings sends Cameras.
        Cameras.Remove(camera!);
    }

    #endregion

    /// <summary>
    /// Null counts as off here, because only an exact true previews. This keeps size and pivot
    /// edits from showing anything while the override is disabled.
    /// </summary>
    private void PreviewOverwriteResolutionSettings()
    {
        if (OverwriteResolution != true)
        {
            return;
        }

        _ = _navigationService.PreviewOverwriteResolutionSettingsAsync(
            new OverwriteResolutionSettings(_pivotXValue, _pivotYValue, _resolutionWidthValue, _resolutionHeightValue, true));
    }

    /// <summary>
    /// A null selection is ignored. With the override on, each of the four setters previews, so the
    /// first previews carry a mix of new and old values. The last preview carries the full
    /// selection.
    /// </summary>
    private void OnSelectScreenResolution(AvailableScreenResolution? mode)
    {
        if (mode == null)
        {
            return;
        }

        ResolutionWidthValue = mode.Width;
        ResolutionHeightValue = mode.Height;
        PivotXValue = mode.PivotX;
        PivotYValue = mode.PivotY;
    }

    /// <summary>
    /// Awaits a preview with the flag off before saving, unlike the fire-and-forget previews
    /// elsewhere. Only a FluentValidation ValidationException is caught; any other exception from
    /// the send propagates. This method does not close the window.
    /// </summary>
    public async Task OnSaveSettings()
    {
        await _navigationService.PreviewOverwriteResolutionSettingsAsync(new OverwriteResolutionSettings(
            _pivotXValue,
            _pivotYValue,
            _resolutionWidthValue,
            _resolutionHeightValue,
            false));
        try
        {
            await Mediator.Send(new UpdateSettingsCommand(BuildUpdateSettingsRequest()));
        }
        catch (FluentValidation.ValidationException validationException)
        {
            // Nothing is stored; the window stays open with the values as they were typed.
            _messageBox.Show(validationException.Message, Resources_Forms.InvalidSettingsTitle, MessageBoxButton.OK,
                MessageBoxImage.Warning, MessageBoxResult.OK);
            return;
        }

        // Without a pending restart, saving ends silently.
        if (!RestartApp)
        {
            return;
        }

        // Yes is the default button here, so confirming the dialog restarts the application
        // through the system service.
        MessageBoxResult result = _messageBox.Show(Resources_Forms.RestartAppRequiredMessage, Resources_Forms.RestartAppRequiredTitle, MessageBoxButton.YesNo,
            MessageBoxImage.Question, MessageBoxResult.Yes);

        if (result.Equals(MessageBoxResult.Yes))
        {
            _systemService.RestartApplication();
        }
    }

    /// <summary>
    /// Copies the loaded settings into the properties, so their setters run with all side effects,
    /// including previews and restart flags. The order of assignments matters for AutoUpdateWindows
    /// and RestartApp.
    /// </summary>
    private void SetSettings(Settings settingsResponse)
    {
        AutoUpdate = settingsResponse.AutoUpdate;
        HardwareRotation = settingsResponse.HardwareRotation;
        HardwareRotationAngle = settingsResponse.HardwareAngleRotation;
        OverwriteResolution = settingsResponse.OverwriteResolution;
        PivotXValue = settingsResponse.PivotX;
        PivotYValue = settingsResponse.PivotY;
        PlayerName = settingsResponse.DeviceName;
        ResolutionHeightValue = settingsResponse.Height;
        ResolutionWidthValue = settingsResponse.Width;
        ShowContextMenu = settingsResponse.ShowContextMenu;
        ShowInTaskbar = settingsResponse.ShowInTaskBar;
        StorageLocation = settingsResponse.StorageLocation;
        TopMost = settingsResponse.TopMost;
        AvoidSpecialKeys = settingsResponse.AvoidSpecialKeys;
        LockSettings = settingsResponse.LockSettings;
        LockPassword = settingsResponse.LockPassword;
        AutoLaunch = settingsResponse.AutoLaunch;
        // AutoRestart must come before AutoUpdateWindows. A stored false clears AutoUpdateWindows,
        // and the next line then puts back the stored value.
        AutoRestart = settingsResponse.AutoRestart;
        AutoUpdateWindows = settingsResponse.AutoUpdateWindows;
        AutoLaunchIdleTime = settingsResponse.IdleTime;
        AutoRestartTime = settingsResponse.AutoRestartTime;
        HideOnKeyboardInteraction = settingsResponse.HideOnKeyboardInteraction;
        HideOnMouseInteraction = settingsResponse.HideOnMouseInteraction;
        ContentEvents = settingsResponse.ContentEventsLogging;
        ShowNotifications = settingsResponse.ShowNotifications;
        ShowStartupSummary = settingsResponse.ShowStartupSummary;
        UserSessionEvents = settingsResponse.UserEventsLogging;
        BeatTime = settingsResponse.BeatTime;
        WebHost = settingsResponse.WebHost;
        WebPort = settingsResponse.WebPort;
        WebScheme = settingsResponse.WebScheme;
        ControlService = settingsResponse.ControlService;
        ControlServicePort = settingsResponse.ControlServicePort;
        WebSecurity = settingsResponse.WebSecurity;
        VideoOverlayCompositing = settingsResponse.VideoOverlayCompositing;
        UseNativeWebView = settingsResponse.UseNativeWebView;
        EnableAudienceMeasurement = settingsResponse.EnableAudienceMeasurement;
        AudienceInstallationId = settingsResponse.AudienceInstallationId;
        AudienceControllerHost = settingsResponse.AudienceControllerHost;
        // Must stay after the web and audience setters. These set RestartApp to true while
        // loading, and this line replaces that with the stored flag.
        RestartApp = settingsResponse.RestartApp;
        PodEnabled = settingsResponse.PodEnabled;

        // Replaces the whole list so that a second activation does not keep cameras from the
        // previous one.
        Cameras.Clear();
        settingsResponse.Cameras.ForEach(Cameras.Add);
    }

    /// <summary>
    /// Replaces each null flag with a per-field default; for example, a null AutoLaunch becomes
    /// true and a null HideOnMouseInteraction becomes false. The validator then fixes a malformed
    /// restart time. For example, LockSettings true with LockPassword "" passes the null check
    /// unchanged, and the validator then replaces the empty string with its default.
    /// </summary>
    private UpdateSettingsRequest BuildUpdateSettingsRequest() =>
        SettingsRequestValidator.ValidateAndSetDefaults(
            new UpdateSettingsRequest
            {
                AutoLaunch = AutoLaunch ?? true,
                AutoUpdateWindows = AutoUpdateWindows,
                AutoRestart = AutoRestart ?? true,
                AutoRestartTime = AutoRestartTime ?? "03:00",
                AutoUpdate = AutoUpdate ?? true,
                AvoidSpecialKeys = AvoidSpecialKeys ?? false,
                BeatTime = BeatTime,
                ContentEventsLogging = ContentEvents ?? true,
                DeviceName = PlayerName ?? "DeviceName",
                HardwareAngleRotation = HardwareRotationAngle,
                HardwareRotation = HardwareRotation ?? false,
                Height = ResolutionHeightValue,
                HideOnKeyboardInteraction = HideOnKeyboardInteraction ?? false,
                HideOnMouseInteraction = HideOnMouseInteraction ?? false,
                IdleTime = AutoLaunchIdleTime,
                LockSettings = LockSettings ?? false,
                LockPassword = LockPassword ?? "987654",
                OverwriteResolution = OverwriteResolution ?? false,
                PivotX = _pivotXValue,
                PivotY = _pivotYValue,
                ShowContextMenu = ShowContextMenu ?? true,
                ShowInTaskBar = ShowInTaskbar ?? true,
                ShowNotifications = ShowNotifications ?? false,
                ShowStartupSummary = ShowStartupSummary ?? false,
                StorageLocation = StorageLocation,
                TopMost = TopMost ?? true,
                UserEventsLogging = UserSessionEvents ?? true,
                WebHost = WebHost ?? "screens-api.example",
                WebPort = WebPort,
                WebScheme = WebScheme ?? "https",
                Width = ResolutionWidthValue,
                ControlService = ControlService,
                ControlServicePort = ControlServicePort,
                WebSecurity = WebSecurity,
                VideoOverlayCompositing = VideoOverlayCompositing,
                UseNativeWebView = UseNativeWebView,
                EnableAudienceMeasurement = EnableAudienceMeasurement,
                AudienceInstallationId = AudienceInstallationId,
                AudienceControllerHost = AudienceControllerHost,
                RestartApp = RestartApp,
                Cameras = Cameras.ToList(),
                PodEnabled = PodEnabled
            });
}
