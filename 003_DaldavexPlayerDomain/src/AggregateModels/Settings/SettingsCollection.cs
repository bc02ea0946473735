/*
 * Holds the device's settings as one entity whose setters both update state and queue domain
 * events on the Entity base. Many setters compare the incoming values with the stored ones, return
 * early when nothing differs, and otherwise store the values and add an event describing the
 * change; others store without any event. Dates are kept as strings written in one fixed pattern
 * and turned back into UTC DateTime values by read-only properties. A local and a remote settings
 * version counter travel together in the version events, and RestorePrivateSettings resets both
 * along with the credentials.
 */
using Daldavex.Player.Common.Extensions;
using Daldavex.Player.Domain.AggregateModels.Settings.Events;
using Daldavex.Player.Domain.SeedWork;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Serialization;

namespace Daldavex.Player.Domain.AggregateModels.Settings;

public class SettingsCollection : Entity
{
    /// <summary>
    /// Restore the private settings of the device.
    /// </summary>
    public void RestorePrivateSettings()
    {
        // Clears both credentials and zeroes the two version counters without queuing any event,
        // so a later SetSettingsVersion(0, 0) returns early while any other pair goes through and
        // raises SettingsVersionChangedEvent.
        DeviceKey          = "";
        DevicePassword     = "";
        SettingsVersion    = 0;
        RemoteSettingsVersion      = 0;
    }

    #region(Public assets)

    [RegistrySubKey(true)]
    public bool AutoLaunch { get; private set; }
    [RegistrySubKey(true)]
    public bool AutoRestart { get; private set; }
    [RegistrySubKey(false)]
    public bool AutoUpdateWindows { get; private set; }
    /// <summary>
    /// Holds the AutoUpdateWindows value in place just before the last call to the three-argument
    /// SetAutoRestart; RestoreAutoUpdateWindows copies it back, and it starts as false.
    /// </summary>
    private bool _previousAutoUpdateWindows;
    [RegistrySubKey("03:00")]
    public string AutoRestartTime   { get; private set; }
    [RegistrySubKey(true)]
    public bool AutoUpdate { get; private set; }
    [RegistrySubKey(false)]
    public bool AvoidSpecialKeys { get; private set; }
    [RegistrySubKey("Beat", 90)]
    public int BeatTime { get; private set; }
    [RegistrySubKey(false)]
    public bool EnableBackground { get; private set; }
    [RegistrySubKey(true)]
    public bool ContentEventsLogging { get; private set; }
    [RegistrySubKey(false)]
    public bool OverwriteResolution { get; private set; }
    [RegistrySubKey]
    public string DeviceName { get; private set; }
    [RegistrySubKey(1080)]
    public int Height { get; private set; }
    [RegistrySubKey(false)]
    public bool HardwareRotation { get; private set; }
    [RegistrySubKey(0)]
    public int HardwareAngleRotation { get; private set; }
    [RegistrySubKey(false)]
    public bool HideOnKeyboardInteraction { get; private set; }
    [RegistrySubKey(false)]
    public bool HideOnMouseInteraction { get; private set; }
    [RegistrySubKey(15)]
    public int IdleTime { get; private set; }
    [RegistrySubKey(false)]
    public bool KeepScreenAwake { get; private set; }
    [RegistrySubKey(0)]
    public int PivotX { get; private set; }
    [RegistrySubKey(0)]
    public int PivotY { get; private set; }
    [RegistrySubKey]
    public string LandscapeBackgroundMedia { get; private set; }
    [RegistrySubKey(false)]
    public bool LockSettings { get; private set; }
    [RegistrySubKey("987654")]
    public string LockPassword { get; private set; }
    [RegistrySubKey(true)]
    public bool ShowContextMenu { get; private set; }
    [RegistrySubKey(true)]
    public bool ShowInTaskBar { get; private set; }
    [RegistrySubKey(true)]
    public bool ShowNotifications { get; private set; }
    [RegistrySubKey(true)]
    public bool ShowStartupSummary { get; private set; }
    [RegistrySubKey]
    public string StorageLocation { get; private set; }
    [RegistrySubKey(true)]
    public bool TopMost { get; private set; }
    [RegistrySubKey("api.signage.example")]
    public string WebHost   { get; private set; }
    [RegistrySubKey(443)]
    public int WebPort { get; private set; }
    [RegistrySubKey("https")]
    public string WebScheme { get; private set; }
    [RegistrySubKey(1920)]
    public int Width { get; private set; }
    [RegistrySubKey(true)]
    public bool UserEventsLogging { get; private set; }
    [RegistrySubKey]
    public string PortraitBackgroundMedia { get; private set; }
    [RegistrySubKey(false)]
    public bool ControlService { get; private set; }
    [RegistrySubKey(8081)]
    public int ControlServicePort { get; private set; }
    [RegistrySubKey(true)]
    public bool WebSecurity { get; private set; }
    [RegistrySubKey(true)]
    public bool VideoOverlayCompositing { get; private set; }
    [RegistrySubKey(false)]
    public bool UseNativeWebView { get; private set; }
    [RegistrySubKey(false)]
    public bool RestartApp { get; private set; }
    [RegistrySubKey(false)]
    public bool EnableAudienceMeasurement { get; private set; }
    [RegistrySubKey]
    public string AudienceInstallationId { get; private set; }
    [RegistrySubKey("http://localhost:9912")]
    public string AudienceControllerHost { get; private set; }

    [RegistrySubKey]
    public IEnumerable<CameraSettings> Cameras { get; private set; }

    [RegistrySubKey(false)]
    public bool PodEnabled { get; private set; }

    [RegistrySubKey(1)]
    public int PodFrequency { get; private set; }

    [RegistrySubKey(1)]
    public int PodInterval { get; private set; }

    [RegistrySubKey]
    public string PodDays { get; private set; }

    /// <summary>
    /// Parses PodDays afresh on each read into a new set: entries are split on commas, trimmed and
    /// upper-cased, unknown tokens are dropped and repeats collapse, so " mon,Fri, xyz,MON" yields
    /// Monday and Friday.
    /// </summary>
    public IReadOnlySet<DayOfWeek> PodValidDays
    {
        get
        {
            // Null or empty PodDays gives an empty set rather than null.
            if (string.IsNullOrEmpty(PodDays))
                return new HashSet<DayOfWeek>();

            return PodDays.Split(',')
                .Select(day => day.Trim().ToUpper())
                .Where(day => ParsePodDayAbbreviation(day) != null)
                .Select(day => ParsePodDayAbbreviation(day).Value)
                .ToHashSet();
        }
    }

    /// <summary>
    /// Maps an upper-case three-letter English day abbreviation to DayOfWeek; anything else, such
    /// as a full name like "MONDAY", gives null.
    /// </summary>
    private static DayOfWeek? ParsePodDayAbbreviation(string abbreviation)
    {
        return abbreviation switch
        {
            "MON" => DayOfWeek.Monday,
            "TUE" => DayOfWeek.Tuesday,
            "WED" => DayOfWeek.Wednesday,
            "THU" => DayOfWeek.Thursday,
            "FRI" => DayOfWeek.Friday,
            "SAT" => DayOfWeek.Saturday,
            "SUN" => DayOfWeek.Sunday,
            _ => null,
        };
    }

    [RegistrySubKey]
    public string PodStart { get; private set; }

    /// <summary>
    /// Parses PodStart with the same pattern the date setters below write, using the invariant
    /// culture; a null, empty or differently formatted string yields null instead of an exception.
    /// </summary>
    public DateTime? PodStartDate
    {
        get
        {
            if (!DateTime.TryParseExact(PodStart, "yyyy'-'MM'-'dd'T'HH':'mm':'ss.ffffzzzz", CultureInfo.InvariantCulture, DateTimeStyles.None, out var pod))
            {
                return null;
            }

            // Parsing text that carries an offset produces a local-time value, so this call brings
            // it back to UTC.
            return pod.ToUniversalTime();
        }
    }

    [RegistrySubKey(30)]
    public int PodRetentionLocalDays { get; private set; }

    [RegistrySubKey(60)]
    public int PodRetentionCloudDays { get; private set; }

    [RegistrySubKey]
    public OperationHours OperationHours { get; private set; }

    /// <summary>
    /// These setters store the value as given, with no comparison, no range check and no event.
    /// </summary>
    public void SetCameras(IEnumerable<CameraSettings> cameras) => Cameras = cameras;

    public void SetPodEnabled(bool podEnabled) => PodEnabled = podEnabled;
    public void SetPodFrequency(int podFrequency) => PodFrequency = podFrequency;
    public void SetPodInterval(int podInterval) => PodInterval = podInterval;
    public void SetPodDays(string podDays) => PodDays = podDays;
    public void SetPodStartDate(string podStartDate) => PodStart = podStartDate;
    public void SetPodRetentionLocalDays(int podRetentionLocalDays) => PodRetentionLocalDays = podRetentionLocalDays;
    public void SetPodRetentionCloudDays(int podRetentionCloudDays) => PodRetentionCloudDays = podRetentionCloudDays;
    public void SetOperationHours(OperationHours operationHours) => OperationHours = operationHours;

    /// <summary>
    /// Queues AutoLaunchSettingChangedEvent with the new value only when the value actually
    /// changes.
    /// </summary>
    public void SetAutoLaunch(bool autoLaunch)
    {
        if (AutoLaunch == autoLaunch)
        {
            return;
        }

        AutoLaunch = autoLaunch;

        AddDomainEvent(new AutoLaunchSettingChangedEvent(autoLaunch));
    }

    /// <summary>
    /// It reset the AutoLaunch setting.
    /// </summary>
    public void ResetAutoLaunch()
    {
        // Leaves AutoLaunch unchanged and only re-queues the change event with the current value,
        // and only while AutoLaunch is true.
        if (!AutoLaunch)
        {
            return;
        }

        AddDomainEvent(new AutoLaunchSettingChangedEvent(AutoLaunch));
    }

    public void SetAutoRestart(bool autoRestart, string autoRestartTime)
    {

        if (AutoRestart == autoRestart && AutoRestartTime == autoRestartTime)
        {
            return;
        }

        // Turning auto-restart off also turns AutoUpdateWindows off, which lets the check below
        // queue the event.
        if (!autoRestart)
        {
            // This overload does not update _previousAutoUpdateWindows, so
            // RestoreAutoUpdateWindows still returns to the value saved by the three-argument
            // overload.
            AutoUpdateWindows = false;
        }

        AutoRestart = autoRestart;
        AutoRestartTime = autoRestartTime;

        // While AutoUpdateWindows stays true, changes are stored without an event; with it true,
        // calling (true, "04:00") only updates AutoRestartTime.
        if (!AutoUpdateWindows)
        {
            AddDomainEvent(new AutoRestartSettingChangedEvent(this));
        }

    }

    public void SetAutoRestart(bool autoRestart, string autoRestartTime, bool autoUpdateWindows)
    {
        if (AutoRestart == autoRestart && AutoRestartTime == autoRestartTime && AutoUpdateWindows == autoUpdateWindows)
        {
            return;
        }

        // Queued when the flag flips, or when it stays on and the restart time changes: stored
        // (true, "03:00", true) and a call with (true, "04:00", true) queue it, while the same
        // time change with the flag off does not.
        if (AutoUpdateWindows != autoUpdateWindows || (AutoUpdateWindows && AutoRestartTime != autoRestartTime))
        {
            AddDomainEvent(new AutoUpdateWindowsChangedEvent(this));
        }

        // Unlike the two-argument overload, this event is queued on every call that gets past the
        // early return, whatever AutoUpdateWindows is.
        AddDomainEvent(new AutoRestartSettingChangedEvent(this));
        // The old flag must be saved before the next line overwrites it; swapping the two lines
        // would make the saved value equal the new one.
        _previousAutoUpdateWindows = AutoUpdateWindows;
        AutoUpdateWindows = autoUpdateWindows;
        AutoRestart     = autoRestart;
        AutoRestartTime = autoRestartTime;
    }

    public void RestoreAutoUpdateWindows()
    {
        // Back to the value before the last SetAutoRestart, however often it is called.
        AutoUpdateWindows = _previousAutoUpdateWindows;
    }

    /// <summary>
    /// It reset the AutoRestart setting.
    /// </summary>
    public void ResetAutoRestart()
    {
        // Like ResetAutoLaunch, this changes no value and only re-queues
        // AutoRestartSettingChangedEvent, and only while AutoRestart is true.
        if (!AutoRestart)
        {
            return;
        }

        AddDomainEvent(new AutoRestartSettingChangedEvent(this));
    }

    /// <summary>
    /// Stored with no comparison and no event, like DeviceName, the hide and keep-awake flags, the
    /// lock settings, the web API address, WebSecurity, VideoOverlayCompositing, UseNativeWebView
    /// and RestartApp below.
    /// </summary>
    public void SetAutoUpdate(bool autoUpdate)
    {
        AutoUpdate = autoUpdate;
    }

    public void SetAvoidSpecialKeys(bool avoidSpecialKeys)
    {
        if (AvoidSpecialKeys == avoidSpecialKeys)
        {
            return;
        }

        AvoidSpecialKeys = avoidSpecialKeys;

        AddDomainEvent(new AvoidSpecialKeysSettingChangedEvent(avoidSpecialKeys));
    }

    public void SetBackgroundMedia(bool enableBackground, string landscapeBackgroundMedia, string portraitBackgroundMedia)
    {

        // Null media arguments compare as empty strings, so null against a stored empty string
        // counts as unchanged; when something does differ, the arguments are stored exactly as
        // given, null included.
        if( EnableBackground == enableBackground &&
            LandscapeBackgroundMedia == (landscapeBackgroundMedia ?? string.Empty) &&
            PortraitBackgroundMedia  == (portraitBackgroundMedia ?? string.Empty))
        {
            return;
        }

        EnableBackground = enableBackground;
        LandscapeBackgroundMedia = landscapeBackgroundMedia;
        PortraitBackgroundMedia = portraitBackgroundMedia;

        AddDomainEvent(new BackgroundMediaChangedEvent(enableBackground, landscapeBackgroundMedia, portraitBackgroundMedia));
    }

    public void SetBeatTime(int beatTime)
    {
        if (BeatTime == beatTime)
        {
            return;
        }

        BeatTime = beatTime;

        AddDomainEvent(new BeatTimeSettingChangedEvent(beatTime));
    }

    public void SetContentEventsLogging(bool contentEventsLogging)
    {
        if (ContentEventsLogging == contentEventsLogging)
        {
            return;
        }
        ContentEventsLogging = contentEventsLogging;

        // The event carries both logging flags after the update, so a handler gets the full pair;
        // SetUserEventsLogging queues the same event type the same way.
        this.AddDomainEventByType<StatEventsLoggingChangedEvent>(new StatEventsLoggingChangedEvent(ContentEventsLogging, UserEventsLogging) );
    }

    public void SetOverwriteResolution(bool overwriteResolution)
    {
        // The event is queued before the assignment and there is no early return, so an unchanged
        // value is stored again without an event; SetPivot and SetResolution follow the same order
        // and share this event type.
        if (OverwriteResolution != overwriteResolution)
        {
            this.AddDomainEventByType<OverwriteResolutionChangedEvent>(new OverwriteResolutionChangedEvent(this));
        }

        OverwriteResolution = overwriteResolution;
    }

    public void SetDeviceName(string deviceName)
    {
        DeviceName = deviceName;
    }

    public void SetHardwareRotation(bool hardwareRotation, int hardwareAngleRotation)
    {
        // Both parts are compared together; a change in either one stores both and queues a single
        // event with the pair.
        if (HardwareRotation == hardwareRotation && HardwareAngleRotation == hardwareAngleRotation)
        {
            return;
        }

        HardwareRotation = hardwareRotation;
        HardwareAngleRotation = hardwareAngleRotation;

        AddDomainEvent(new HardwareRotationSettingChangedEvent(hardwareRotation, hardwareAngleRotation));
    }

    public void SetHideOnKeyboardInteraction(bool hideOnKeyboardInteraction)
    {
        HideOnKeyboardInteraction = hideOnKeyboardInteraction;

    }

    public void SetHideOnMouseInteraction(bool hideOnMouseInteraction)
    {
        HideOnMouseInteraction = hideOnMouseInteraction;

    }

    public void SetIdleTime(int idleTime)
    {
        if (IdleTime == idleTime)
        {
            return;
        }

        // Zero or negative times are replaced by 15 before storing, so a call with -5 stores and
        // reports 15.
        if (idleTime <= 0)
        {
            idleTime = 15;
        }

        IdleTime = idleTime;

        AddDomainEvent(new IdleTimeChangedEvent(IdleTime));
    }


    public void SetKeepScreenAwake(bool keepScreenAwake)
    {
        KeepScreenAwake = keepScreenAwake;

    }

    public void SetPivot(int pivotX, int pivotY)
    {
        if (PivotX != pivotX || PivotY != pivotY)
        {
            this.AddDomainEventByType<OverwriteResolutionChangedEvent>(new OverwriteResolutionChangedEvent(this));
        }

        PivotX = pivotX;
        PivotY = pivotY;
    }

    public void SetLockSettings(bool lockSettings, string lockPassword)
    {
        LockSettings = lockSettings;
        LockPassword = lockPassword;
    }

    public void SetResolution(int width, int height)
    {
        // A change of either dimension queues the event before both are assigned.
        if (Height != height || Width != width)
        {
            this.AddDomainEventByType<OverwriteResolutionChangedEvent>(new OverwriteResolutionChangedEvent(this));
        }

        Width = width;
        Height = height;
    }

    public void SetShowContextMenu(bool showContextMenu)
    {
        // The five display setters from here to SetTopMost each queue
        // VisualizationSettingsChangedEvent only when their own flag changes, then store the
        // value.
        if(showContextMenu != ShowContextMenu)
        {
            this.AddDomainEventByType<VisualizationSettingsChangedEvent>(new VisualizationSettingsChangedEvent(this));
        }

        ShowContextMenu = showContextMenu;

        
    }

    public void SetShowInTaskBar(bool showInTaskBar)
    {
        if(showInTaskBar != ShowInTaskBar)
        {
            this.AddDomainEventByType<VisualizationSettingsChangedEvent>(new VisualizationSettingsChangedEvent(this));
        }

        ShowInTaskBar = showInTaskBar;
    }

    public void SetShowNotifications(bool showNotifications)
    {
        if(showNotifications != ShowNotifications)
        {
            this.AddDomainEventByType<VisualizationSettingsChangedEvent>(new VisualizationSettingsChangedEvent(this));
        }

        ShowNotifications = showNotifications;
    }

    public void SetShowStartupSummary(bool showStartupSummary)
    {
        if(showStartupSummary != ShowStartupSummary)
        {
            this.AddDomainEventByType<VisualizationSettingsChangedEvent>(new VisualizationSettingsChangedEvent(this));
        }

        ShowStartupSummary = showStartupSummary;
    }

    public void SetTopMost(bool topMost)
    {
        if (topMost != TopMost)
        {
            this.AddDomainEventByType<VisualizationSettingsChangedEvent>(new VisualizationSettingsChangedEvent(this));
        }

        TopMost = topMost;
    }


    public void SetWebApi(string webScheme, string webHost, int webPort)
    {
        WebScheme = webScheme;
        WebHost = webHost;
        WebPort = webPort;
    }

    public void SetUserEventsLogging(bool userEventsLogging)
    {
        if (UserEventsLogging == userEventsLogging)
        {
            return;
        }

        UserEventsLogging = userEventsLogging;

        this.AddDomainEventByType<StatEventsLoggingChangedEvent>(new StatEventsLoggingChangedEvent(ContentEventsLogging, UserEventsLogging));
    }
    public void SetStorageLocation(string storageLocation)
    {
        // The event carries the new location and is queued before the assignment; an unchanged
        // location is stored again without an event.
        if(StorageLocation != storageLocation )
        {
            this.AddDomainEventByType<StorageLocationSettingChangedEvent>(new StorageLocationSettingChangedEvent(storageLocation));
        }

        StorageLocation = storageLocation;
    }

    public void SetControlService( bool controlService, int controlServicePort)
    {
        // Port and switch are compared as a pair; the event is built from the stored values after
        // both are assigned.
        if (ControlService == controlService && ControlServicePort == controlServicePort)
        {
            return;
        }

        ControlService = controlService;
        ControlServicePort = controlServicePort;

        AddDomainEvent(new ControlServiceChangedEvent(ControlService, ControlServicePort));
    }

    public void SetWebSecurity(bool webSecurity)
    {
        WebSecurity = webSecurity;
    }

    public void SetVideoOverlayCompositing(bool videoOverlayCompositing)
    {
        VideoOverlayCompositing = videoOverlayCompositing;
    }


    public void SetUseNativeWebView(bool useNativeWebView)
    {
        UseNativeWebView = useNativeWebView;
    }

    public void SetRestartApp(bool restartApp)
    {
        RestartApp = restartApp;
    }


    /// <summary>
    /// Parses LastStartDate the same way PodStartDate parses PodStart: null when the string is
    /// empty or not in the written pattern, otherwise converted to UTC.
    /// </summary>
    public DateTime? LastStartDateTime
    {
        get
        {
            if(!DateTime.TryParseExact(LastStartDate, "yyyy'-'MM'-'dd'T'HH':'mm':'ss.ffffzzzz", CultureInfo.InvariantCulture, DateTimeStyles.None, out var lastStart))
            {
                return null;
            }

            return lastStart.ToUniversalTime();
        }
    }

    #endregion

    #region(unsynchronized items)

    [RegistrySubKey]
    public string DeviceKey { get; private set; } = "";

    [RegistrySubKey("DevicePass", "")]
    public string DevicePassword { get; private set; } = "";

    [RegistrySubKey]
    public string InstallationDate { get; private set; } = "";

    [RegistrySubKey]
    public string InstallationId { get; private set; } = "";

    [RegistrySubKey("LastUpdate", "")]
    public string LastUpdateDate { get; private set; } = "";

    [RegistrySubKey("LastStart", "")]
    public string LastStartDate { get; private set; } = "";


    [RegistrySubKey("BaseDomain", "")]
    public string BaseDomain { get; private set; } = "";

    [RegistrySubKey]
    public string CdnUrl { get; private set; } = "";

    [RegistrySubKey]
    public string WebsocketUrl { get; private set; } = "";

    [RegistrySubKey(0)]
    public int SettingsVersion { get; private set; }

    [RegistrySubKey(0)]
    public int RemoteSettingsVersion { get; private set; }

    [RegistrySubKey]
    public string ApplicationVersion { get; private set; } = "";

    /// <summary>
    /// Unlike the strings above, CustomSettings has no initializer and is null until assigned.
    /// </summary>
    [RegistrySubKey]
    public Dictionary<string, string> CustomSettings { get; private set; }

    /// <summary>
    /// Stores both parts without an event; RestorePrivateSettings is the matching reset.
    /// </summary>
    public void SetCredentials(string deviceKey, string devicePassword)
    {
        DeviceKey      = deviceKey;
        DevicePassword = devicePassword;
    }

    /// <summary>
    /// Generates the identifier once, as a GUID with its hyphens removed (32 hexadecimal
    /// characters); later calls keep the existing value.
    /// </summary>
    public void SetInstallationId()
    {
        if( !string.IsNullOrEmpty(InstallationId ) )
        {
            return;
        }

        InstallationId = Guid.NewGuid().ToString().Replace("-", "");
    }

    /// <summary>
    /// Records the first installation time in UTC with the same pattern the date properties parse,
    /// and never overwrites a value already present.
    /// </summary>
    public void SetInstallationDate()
    {
        if( !string.IsNullOrEmpty(InstallationDate) )
        {
            return;
        }

        InstallationDate = DateTime.UtcNow.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss.ffffzzzz", CultureInfo.InvariantCulture);
    }

    public void SetLastUpdateDate()
    {
        // Unlike SetInstallationDate, a whitespace-only value also counts as missing here and gets
        // replaced.
        if (!string.IsNullOrWhiteSpace(LastUpdateDate))
        {
            return;
        }

        LastUpdateDate = DateTime.UtcNow.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss.ffffzzzz", CultureInfo.InvariantCulture);
    }

    public void UpdateLastStartDate()
    {
        // Overwrites on every call, so LastStartDateTime reads the time of the most recent call.
        LastStartDate = DateTime.UtcNow.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss.ffffzzzz", CultureInfo.InvariantCulture);
    }

  
    public void SetWebsocketUrl(string websocketUrl)
    {
        WebsocketUrl = websocketUrl;
    }

    public void SetBaseDomain(string domain)
    {
        BaseDomain = domain;
    }

    public void SetCdnUrl(string cdnUrl)
    {
        CdnUrl = cdnUrl;
    }

    public void SetRemoteSettingsVersion(int remoteSettingsVersion)
    {
        // The early return needs both counters to equal the argument; with local 2, remote 3 and
        // argument 3 nothing new is stored, but the event is still queued with (2, 3).
        if (RemoteSettingsVersion == remoteSettingsVersion && SettingsVersion == remoteSettingsVersion)
        {
            return;
        }
        
        RemoteSettingsVersion = remoteSettingsVersion;
        
        AddDomainEvent(new SettingsVersionChangedEvent(SettingsVersion, RemoteSettingsVersion));
    }

    public void UpgradeSettingsVersion()
    {
        // Bumps only the local counter on every call and reports it with the unchanged remote
        // value, so local 4 and remote 6 become 5 and 6.
        int settingsVersion = SettingsVersion + 1;

        SettingsVersion = settingsVersion;

        AddDomainEvent(new SettingsVersionChangedEvent(settingsVersion, RemoteSettingsVersion));
    }

    public void SetSettingsVersion(int localSettingsVersion, int remoteSettingsVersion)
    {

        // Sets both counters at once and queues one event with the pair unless both already match.
        if(SettingsVersion == localSettingsVersion && RemoteSettingsVersion == remoteSettingsVersion)
        {
            return;
        }

        SettingsVersion = localSettingsVersion;
        RemoteSettingsVersion = remoteSettingsVersion;

        AddDomainEvent(new SettingsVersionChangedEvent(localSettingsVersion, remoteSettingsVersion));
    }

    public void SetApplicationVersion(string currentApplicationVersion)
    {

        if(ApplicationVersion == currentApplicationVersion)
        {
            return;
        }

        // The event is created before the assignment so that From holds the previous value and To
        // the new one; swapping these two lines would make both equal.
        AddDomainEvent(new ApplicationVersionChangedEvent(ApplicationVersion, currentApplicationVersion));
        ApplicationVersion = currentApplicationVersion;
    }

    public void SetCustomSettings(Dictionary<string, string> customSettings)
    {
        // Change detection is left to the IsEqualsTo extension; on a difference the event receives
        // the old and new dictionaries before the reference is replaced.
        if (CustomSettings.IsEqualsTo(customSettings))
        {
            return;
        }

        AddDomainEvent(new CustomSettingsChangedEvent(CustomSettings, customSettings));

        CustomSettings = customSettings;
    }

    public void RestoreApplicationVersion()
    {
        // Clearing the stored version without an event means the next SetApplicationVersion with a
        // non-empty version will differ and queue ApplicationVersionChangedEvent.
        ApplicationVersion = "";
    }

    public void SetAudienceMeasurement( bool enableAudienceMeasurement, string audienceInstallationId, string audienceControllerHost)
    {
        // The three audience values are stored together and no event is queued, so the early
        // return only skips a redundant assignment.
        if(EnableAudienceMeasurement == enableAudienceMeasurement && AudienceInstallationId == audienceInstallationId && AudienceControllerHost == audienceControllerHost)
        {
            return;
        }

        EnableAudienceMeasurement = enableAudienceMeasurement;
        AudienceInstallationId = audienceInstallationId;
        AudienceControllerHost = audienceControllerHost;
    }

    #endregion
}

/// <summary>
/// Camera source settings with private setters; System.Text.Json fills them through the constructor
/// marked JsonConstructor, matching each parameter to the property of the same name, ignoring case.
/// </summary>
public class CameraSettings{

    [JsonConstructor]
    public CameraSettings(Guid id, string name, string sourceType, string url, int cropX, int cropY, int cropWidth, int cropHeight, int delaySeconds, int timeoutSeconds, int sourceWidth, int sourceHeight)
    {
        Id = id;
        Name = name;
        SourceType = sourceType;
        Url = url;
        CropX = cropX;
        CropY = cropY;
        CropWidth = cropWidth;
        CropHeight = cropHeight;
        DelaySeconds = delaySeconds;
        TimeoutSeconds = timeoutSeconds;
        SourceWidth = sourceWidth;
        SourceHeight = sourceHeight;

    }

    public Guid Id { get; private set; }
    public string Name { get; private set; }
    public string SourceType { get; private set; }
    public string Url { get; private set; }
    public int CropX { get; private set; }
    public int CropY { get; private set; }
    public int CropWidth { get; private set; }
    public int CropHeight { get; private set; }
    public int DelaySeconds { get; private set; }
    public int TimeoutSeconds { get; private set; }
    public int SourceWidth { get; private set; }
    public int SourceHeight { get; private set; }
}
