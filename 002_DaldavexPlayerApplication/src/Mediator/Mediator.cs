#define MEDIATOR_DIAGNOSTICSSOURCE
#define MEDIATOR_GENERATED_EXTENSIONS
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Mediator.Internals;
namespace Mediator;

/// <summary>
/// Contains the best performing Mediator implementation using pre-generated code to 
/// optimize for performance while retaining the property of a typical mediator, 
/// that the mediator is a shared instance for the application.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Mediator.SourceGenerator", "3.0.0.0")]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
[global::System.Diagnostics.DebuggerStepThroughAttribute()]
public sealed class Mediator : IMediator, ISender, IPublisher
{
    /// <summary>
    /// Transient lifetime means each resolution of the mediator creates a new instance. Each
    /// instance then keeps its own cached metadata and publisher references, and the first call on
    /// a new instance pays for the lookups.
    /// </summary>
    public const ServiceLifetime ServiceLifetime = ServiceLifetime.Transient;
    /// <summary>
    /// Names the strategy used to run the handlers of one notification. A foreach-await publisher
    /// runs handlers one after another, and each is awaited before the next starts.
    /// </summary>
    public const string NotificationPublisherName = "ForeachAwaitPublisher";
    /// <summary>
    /// A fixed count kept alongside the message set. It must be kept in step when request or
    /// notification types are added or removed.
    /// </summary>
    public const int TotalMessages = 81;
    /// <summary>
    /// The container from which handler wrappers, metadata and the publisher are resolved. Nothing
    /// is resolved in the constructor, so a missing registration only shows on first use.
    /// </summary>
    internal readonly IServiceProvider Services;

    private ContainerMetadata? _containerMetadataStorage;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private ContainerMetadata GetContainerMetadata()
    {
        // The metadata is cached per mediator instance so that every later dispatch skips the
        // container lookup. There is no lock. Two threads making the first call at the same moment
        // may both resolve it, and the last assignment is kept.
        if (_containerMetadataStorage is not null)
        {
            return _containerMetadataStorage;
        }

        // GetRequiredService throws InvalidOperationException when ContainerMetadata is not
        // registered. Every dispatch therefore fails if the registration is absent; it is never
        // silently null.
        var meta = Services.GetRequiredService<ContainerMetadata>();
        _containerMetadataStorage = meta;
        return meta;
    }
    /// <summary>
    /// The field is tested before calling the resolver, so the usual path after the first call is a
    /// single null check.
    /// </summary>
    private ContainerMetadata _containerMetadata => _containerMetadataStorage ?? GetContainerMetadata();

    public Mediator(IServiceProvider sp)
    {
        // Only the provider is stored here. Resolution is deferred so that constructing the
        // mediator cannot fail on missing registrations.
        this.Services = sp;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private object GetRequestHandler(IBaseRequest request)
    {
        // Null is rejected before GetType is called on the request, so a null request raises
        // ArgumentNullException instead of NullReferenceException.
        ThrowIfNull(request, nameof(request));
        // The lookup key is the exact runtime type of the request, not the static type at the call
        // site. A subclass of a registered request, or a request of a kind with no registered
        // handler, finds nothing here and ends in MissingMessageHandlerException.
        if (!_containerMetadata.RequestHandlerWrappers.TryGetValue(request.GetType(), out object? result))
            ThrowMissingHandler(request);
        // The null-forgiving operator holds only because ThrowMissingHandler always throws, so a
        // failed lookup never gets here. That method has no DoesNotReturn attribute, so the
        // compiler cannot see this and the ! is needed.
        return result!;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private object GetNotificationHandler(INotification notification)
    {
        // Same null rule as for requests: ArgumentNullException, never NullReferenceException from
        // GetType.
        ThrowIfNull(notification, nameof(notification));
        // Notifications are also keyed by exact runtime type. A derived event type with no entry
        // of its own is reported as missing, even if its base type has handlers.
        if (!_containerMetadata.NotificationHandlerWrappers.TryGetValue(notification.GetType(), out object? result))
            ThrowMissingHandler(notification);
        return result!;
    }

    internal ForeachAwaitPublisher? _notificationPublisher;
    internal ForeachAwaitPublisher NotificationPublisher
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // This uses the same unsynchronized lazy pattern as the container metadata. A race on
            // the first publish resolves the publisher more than once and keeps the last instance.
            if (_notificationPublisher is null)
            {
                // Throws when ForeachAwaitPublisher is not registered in the container. The
                // publisher is resolved on first use, not in the constructor, so a mediator that
                // never publishes does not need it.
                _notificationPublisher = Services.GetRequiredService<ForeachAwaitPublisher>();
            }
            return _notificationPublisher;
        }
    }

    /// <summary>
    /// Exposes a flag held by the container metadata. This class only forwards it and never reads
    /// it itself.
    /// </summary>
    internal bool ServicesUnderlyingTypeIsArray => _containerMetadata.ServicesUnderlyingTypeIsArray;

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<global::Mediator.Unit> Send(global::Daldavex.Player.Application.Commands.Settings.UpdateSettingsCommand request, CancellationToken cancellationToken = default)
    {
        // The typed overloads check for null themselves because they bypass GetRequestHandler and
        // its null check.
        ThrowIfNull(request, nameof(request));
        // The typed overloads call the wrapper field for this exact request type directly. There
        // is no dictionary lookup, so the overload chosen at compile time decides the handler.
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Commands_Settings_UpdateSettingsCommand.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<global::Mediator.Unit> Send(global::Daldavex.Player.Application.Commands.GoToDirectoryCommand request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Commands_GoToDirectoryCommand.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<global::Mediator.Unit> Send(global::Daldavex.Player.Application.Commands.Settings.ClearLicenseCommand request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Commands_Settings_ClearLicenseCommand.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<bool> Send(global::Daldavex.Player.Application.Commands.Settings.ValidatePasswordCommand request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        // The result is the handler's bool unchanged. This overload adds no interpretation of true
        // or false.
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Commands_Settings_ValidatePasswordCommand.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<global::Mediator.Unit> Send(global::Daldavex.Player.Application.Commands.Stats.ProcessItemStartedCommand request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Commands_Stats_ProcessItemStartedCommand.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<global::Mediator.Unit> Send(global::Daldavex.Player.Application.Commands.Stats.ProcessProofOfPlayStatCommand request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Commands_Stats_ProcessProofOfPlayStatCommand.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<global::Mediator.Unit> Send(global::Daldavex.Player.Application.Commands.Stats.ProcessSessionStatCommand request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Commands_Stats_ProcessSessionStatCommand.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<global::Mediator.Unit> Send(global::Daldavex.Player.Application.Commands.Stats.SyncProofOfPlayStatsCommand request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Commands_Stats_SyncProofOfPlayStatsCommand.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<global::Mediator.Unit> Send(global::Daldavex.Player.Application.Commands.Stats.SyncSessionStatsCommand request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Commands_Stats_SyncSessionStatsCommand.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<global::Mediator.Unit> Send(global::Daldavex.Player.Application.Commands.Tasks.ProcessCompletedTaskCommand request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Commands_Tasks_ProcessCompletedTaskCommand.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<global::Mediator.Unit> Send(global::Daldavex.Player.Application.Commands.ScheduledTasks.ExecuteScheduledTaskCommand request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Commands_ScheduledTasks_ExecuteScheduledTaskCommand.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<global::Mediator.Unit> Send(global::Daldavex.Player.Application.Commands.Tasks.ProcessTaskCommand request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Commands_Tasks_ProcessTaskCommand.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<global::Daldavex.Player.Application.DTOs.About.AboutInfo> Send(global::Daldavex.Player.Application.Queries.About.GetAboutInformationQuery request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Queries_About_GetAboutInformationQuery.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<global::System.Collections.Generic.List<global::Daldavex.Player.Application.DTOs.Media.Multimedia>> Send(global::Daldavex.Player.Application.Queries.Media.GetPendingMultimediaQuery request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        // The returned list is whatever instance the handler produces. This method neither copies
        // it nor checks it for null.
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Queries_Media_GetPendingMultimediaQuery.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<global::System.Collections.Generic.List<global::Daldavex.Player.Application.DTOs.Settings.AvailableScreenResolution>> Send(global::Daldavex.Player.Application.Queries.Settings.GetAvailableScreenResolutionsQuery request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Queries_Settings_GetAvailableScreenResolutionsQuery.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<bool> Send(global::Daldavex.Player.Application.Queries.Settings.GetLockSettingsQuery request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Queries_Settings_GetLockSettingsQuery.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<global::Daldavex.Player.Application.DTOs.Settings.OverwriteResolutionSettings> Send(global::Daldavex.Player.Application.Queries.Settings.GetOverwriteResolutionSettingsQuery request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Queries_Settings_GetOverwriteResolutionSettingsQuery.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<global::Daldavex.Player.Application.DTOs.Settings.Settings> Send(global::Daldavex.Player.Application.Queries.Settings.GetSettingsQuery request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Queries_Settings_GetSettingsQuery.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<global::Daldavex.Player.Application.DTOs.Settings.VisualizationSettings> Send(global::Daldavex.Player.Application.Queries.Settings.GetVisualizationSettingsQuery request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Queries_Settings_GetVisualizationSettingsQuery.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<global::System.Collections.Generic.Dictionary<string, string>> Send(global::Daldavex.Player.Application.Queries.Settings.GetWebAppSettingsQuery request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Queries_Settings_GetWebAppSettingsQuery.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<global::Mediator.Unit> Send(global::Daldavex.Player.Application.Commands.WebApps.NotifyWebAppDownloadResultCommand request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Commands_WebApps_NotifyWebAppDownloadResultCommand.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<global::Mediator.Unit> Send(global::Daldavex.Player.Application.Commands.ScheduledPlaylists.StartScheduledPlaylistCommand request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Commands_ScheduledPlaylists_StartScheduledPlaylistCommand.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<global::Mediator.Unit> Send(global::Daldavex.Player.Application.Commands.ScheduledPlaylists.FinishScheduledPlaylistCommand request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Commands_ScheduledPlaylists_FinishScheduledPlaylistCommand.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<global::Mediator.Unit> Send(global::Daldavex.Player.Application.Commands.ScheduledAudioPlaylists.StartScheduledAudioPlaylistCommand request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Commands_ScheduledAudioPlaylists_StartScheduledAudioPlaylistCommand.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<global::Daldavex.Player.Application.DTOs.Cameras.CameraSnapshotResult> Send(global::Daldavex.Player.Application.Commands.Cameras.CaptureCameraSnapshotCommand request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Commands_Cameras_CaptureCameraSnapshotCommand.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<global::Mediator.Unit> Send(global::Daldavex.Player.Application.Commands.Media.NotifyDownloadResultCommand request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Commands_Media_NotifyDownloadResultCommand.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<global::Mediator.Unit> Send(global::Daldavex.Player.Application.Commands.Media.NotifyMediaDownloadCompletedCommand request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Commands_Media_NotifyMediaDownloadCompletedCommand.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<global::Mediator.Unit> Send(global::Daldavex.Player.Application.Commands.Media.NotifyMediaDownloadProgressCommand request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Commands_Media_NotifyMediaDownloadProgressCommand.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<global::Mediator.Unit> Send(global::Daldavex.Player.Application.Commands.Media.NotifyMediaDownloadStartedCommand request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Commands_Media_NotifyMediaDownloadStartedCommand.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<global::Mediator.Unit> Send(global::Daldavex.Player.Application.Commands.Notifications.ProcessNotificationsCommand request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Commands_Notifications_ProcessNotificationsCommand.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<global::Mediator.Unit> Send(global::Daldavex.Player.Application.Commands.Notifications.ProcessStartupNotificationsCommand request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Commands_Notifications_ProcessStartupNotificationsCommand.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<global::Mediator.Unit> Send(global::Daldavex.Player.Application.Commands.Player.BeatCommand request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Commands_Player_BeatCommand.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<global::Mediator.Unit> Send(global::Daldavex.Player.Application.Commands.Player.ExecuteInteractionCommand request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Commands_Player_ExecuteInteractionCommand.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<global::Mediator.Unit> Send(global::Daldavex.Player.Application.Commands.Player.InitializeCommand request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Commands_Player_InitializeCommand.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<global::Mediator.Unit> Send(global::Daldavex.Player.Application.Commands.Player.ProcessGeneralInteractionCommand request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Commands_Player_ProcessGeneralInteractionCommand.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<global::Mediator.Unit> Send(global::Daldavex.Player.Application.Commands.Player.StartCommand request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Commands_Player_StartCommand.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<global::Mediator.Unit> Send(global::Daldavex.Player.Application.Commands.Player.UpdateContentCommand request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Commands_Player_UpdateContentCommand.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<global::Mediator.Unit> Send(global::Daldavex.Player.Application.Commands.Player.UpdateScheduledAudioCommand request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Commands_Player_UpdateScheduledAudioCommand.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<global::Mediator.Unit> Send(global::Daldavex.Player.Application.Commands.Player.UpdateScheduledContentCommand request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Commands_Player_UpdateScheduledContentCommand.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<global::Mediator.Unit> Send(global::Daldavex.Player.Application.Commands.Player.UpdateSettingsCommand request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Commands_Player_UpdateSettingsCommand.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<global::Mediator.Unit> Send(global::Daldavex.Player.Application.Commands.Pns.ProcessNotificationCommand request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Commands_Pns_ProcessNotificationCommand.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<global::Mediator.Unit> Send(global::Daldavex.Player.Application.Commands.ProofOfDisplay.ReportOnDemandProofOfDisplayCommand request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Commands_ProofOfDisplay_ReportOnDemandProofOfDisplayCommand.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<global::Mediator.Unit> Send(global::Daldavex.Player.Application.Commands.ProofOfDisplay.SyncProofOfDisplayEvidencesCommand request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Commands_ProofOfDisplay_SyncProofOfDisplayEvidencesCommand.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<global::Daldavex.Player.Application.Commands.Registration.AutoRegistrationResponse> Send(global::Daldavex.Player.Application.Commands.Registration.AutoRegistrationCommand request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        // The response type is fixed by the overload. A caller holding only
        // IRequest<AutoRegistrationResponse> ends up in the generic Send instead.
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Commands_Registration_AutoRegistrationCommand.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<global::Mediator.Unit> Send(global::Daldavex.Player.Application.Commands.ScheduledAudioPlaylists.FinishScheduledAudioPlaylistCommand request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Commands_ScheduledAudioPlaylists_FinishScheduledAudioPlaylistCommand.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<global::Daldavex.Player.Application.DTOs.Startup.PlayerStatus> Send(global::Daldavex.Player.Application.Queries.Startup.GetPlayerStatusQuery request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Queries_Startup_GetPlayerStatusQuery.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<global::System.Collections.Generic.List<global::Daldavex.Player.Application.DTOs.WebApps.PendingWebApp>> Send(global::Daldavex.Player.Application.Queries.WebApps.GetPendingWebAppsQuery request, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(request, nameof(request));
        return _containerMetadata.Wrapper_For_Daldavex_Player_Application_Queries_WebApps_GetPendingWebAppsQuery.Handle(this, request, cancellationToken);
    }

    /// <summary>Asynchronously send a request to a single handler</summary>
    /// <param name="request">Request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<TResponse> Send<TResponse>(IRequest<TResponse> request, CancellationToken cancellationToken = default)
    {
        // GetRequestHandler rejects null and unregistered request types before any handler runs.
        var handler = GetRequestHandler(request);
        // Fast path: when the wrapper already implements IRequestHandlerBase<TResponse>, it is
        // called directly. This avoids the async state machine and the object-typed result used by
        // SendAsync.
        if (handler is IRequestHandlerBase<TResponse> concrete)
            return concrete.Handle(this, request, cancellationToken);
        // Fallback for wrappers that expose only the object-typed handler interface. The result is
        // awaited and converted back to TResponse in SendAsync.
        return SendAsync(request, handler, cancellationToken);
    }
    private async ValueTask<TResponse> SendAsync<TResponse>(IRequest<TResponse> request, object handlerObj, CancellationToken cancellationToken = default)
    {
        // Unsafe.As performs no type check. The wrapper stored for this request type must
        // implement IMessageHandlerBase, or the call misbehaves instead of throwing an
        // InvalidCastException.
        var result = await Unsafe.As<IMessageHandlerBase>(handlerObj).Handle(this, request, cancellationToken);
        // The object returned by the handler is reinterpreted as TResponse without a check or a
        // cast. This is correct only when the handler produced a value of exactly the response
        // type the request declares.
        return Unsafe.As<object, TResponse>(ref result);
    }

    /// <summary>Asynchronously send a stream request to a single handler</summary>
    /// <param name="request">Stream request object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public IAsyncEnumerable<TResponse> CreateStream<TResponse>(IStreamRequest<TResponse> request, CancellationToken cancellationToken = default)
    {
        // Stream requests have no handlers here. ThrowInvalidStreamRequest always throws:
        // ArgumentNullException for null, otherwise MissingMessageHandlerException.
        ThrowInvalidStreamRequest(request, nameof(request));
        // Unreachable, because the call above never returns normally. The return exists only to
        // satisfy the compiler.
        return null!;
    }

    /// <summary>Asynchronously send a command to a single handler</summary>
    /// <param name="command">Command object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<TResponse> Send<TResponse>(ICommand<TResponse> command, CancellationToken cancellationToken = default)
    {
        // No command handlers are registered, so every command sent through this overload throws,
        // and the exception type depends only on whether it is null.
        ThrowInvalidCommand(command, nameof(command));
        // Unreachable after the throwing call above.
        return default!;
    }
    private async ValueTask<TResponse> SendAsync<TResponse>(ICommand<TResponse> command, CancellationToken cancellationToken = default)
    {
        ThrowInvalidCommand(command, nameof(command));
        return default!;
    }

    /// <summary>Asynchronously send a stream command to a single handler</summary>
    /// <param name="command">Stream command object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public IAsyncEnumerable<TResponse> CreateStream<TResponse>(IStreamCommand<TResponse> command, CancellationToken cancellationToken = default)
    {
        // Stream commands always throw here. Null gives ArgumentNullException, and anything else
        // gives MissingMessageHandlerException.
        ThrowInvalidStreamCommand(command, nameof(command));
        return null!;
    }

    /// <summary>Asynchronously send a query to a single handler</summary>
    /// <param name="query">Query object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public ValueTask<TResponse> Send<TResponse>(IQuery<TResponse> query, CancellationToken cancellationToken = default)
    {
        // No query handlers are registered. Every IQuery sent here throws ArgumentNullException
        // for null and MissingMessageHandlerException otherwise.
        ThrowInvalidQuery(query, nameof(query));
        return default!;
    }
    private async ValueTask<TResponse> SendAsync<TResponse>(IQuery<TResponse> query, CancellationToken cancellationToken = default)
    {
        ThrowInvalidQuery(query, nameof(query));
        return default!;
    }

    /// <summary>Asynchronously send a stream query to a single handler</summary>
    /// <param name="query">Stream query object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public IAsyncEnumerable<TResponse> CreateStream<TResponse>(IStreamQuery<TResponse> query, CancellationToken cancellationToken = default)
    {
        // Stream queries always throw, with the same null and missing-handler split as the other
        // stream overloads.
        ThrowInvalidStreamQuery(query, nameof(query));
        return null!;
    }

    /// <summary>Asynchronously send a message to a single handler</summary>
    /// <param name="message">Message object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public async ValueTask<object?> Send(object message, CancellationToken cancellationToken = default)
    {
        // The cases are tested in order, so a message implementing both IBaseRequest and a command
        // or query interface is routed as a request. Only requests can reach a handler on this
        // path.
        switch (message)
        {
            case IBaseRequest req:
                // Unknown request types throw MissingMessageHandlerException here, before anything
                // is awaited by a handler.
                var handler = GetRequestHandler(req);
                // The result is returned as object. Value-typed responses such as bool or Unit
                // therefore arrive boxed.
                return await Unsafe.As<IMessageHandlerBase>(handler).Handle(this, req, cancellationToken);
            case IBaseCommand command:
                // Reaching this case means the message is a command and not a request. That always
                // throws, so the return below is never reached.
                ThrowInvalidCommand(command, nameof(command));
                return null;
            case IBaseQuery query:
                ThrowInvalidQuery(query, nameof(query));
                return null;
            default:
                // A null message falls through to default and yields ArgumentNullException. A
                // non-null object that is not a message yields InvalidMessageException, and any
                // other message yields MissingMessageHandlerException.
                ThrowInvalidMessage(message, nameof(message));
                return null;
        }
    }

    /// <summary>Asynchronously send a stream message to a single handler</summary>
    /// <param name="message">Stream message object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
    public IAsyncEnumerable<object?> CreateStream(object message, CancellationToken cancellationToken = default)
    {
        // Stream dispatch by object always throws, for null, non-stream and stream messages alike.
        ThrowInvalidStreamMessage(message, nameof(message));
        return null!;
    }

    /// <summary>Asynchronously send a notification to multiple handlers</summary>
    /// <param name="notification">Notification object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the publish operation.</returns>
    public ValueTask Publish(object notification, CancellationToken cancellationToken = default)
    {
        // The cast check makes a null notification fail this test. It then reaches
        // ThrowInvalidNotification and raises ArgumentNullException.
        if (notification is INotification)
            return Unsafe.As<INotificationHandlerBase>(GetNotificationHandler((INotification)notification)).Handle(this, notification, cancellationToken);
        // Only non-notifications reach this line. For them ThrowInvalidNotification always throws,
        // either ArgumentNullException or InvalidMessageException.
        ThrowInvalidNotification(notification, nameof(notification));
        // Unreachable in practice, since the call above throws for every argument that gets here.
        return default!;
    }

    /// <summary>Asynchronously send a notification to multiple handlers</summary>
    /// <param name="notification">Notification object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the publish operation.</returns>
    public ValueTask Publish(global::Daldavex.Player.Application.Events.Network.NetworkStateChangedEvent notification, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(notification, nameof(notification));
        // The wrapper is cast without a check. Every entry in the notification table must
        // implement INotificationHandlerBase.
        return Unsafe.As<INotificationHandlerBase>(GetNotificationHandler(notification)).Handle(this, notification, cancellationToken);
    }

    /// <summary>Asynchronously send a notification to multiple handlers</summary>
    /// <param name="notification">Notification object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the publish operation.</returns>
    public ValueTask Publish(global::Daldavex.Player.Domain.AggregateModels.Status.Events.ScheduledContentVersionChangedEvent notification, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(notification, nameof(notification));
        return Unsafe.As<INotificationHandlerBase>(GetNotificationHandler(notification)).Handle(this, notification, cancellationToken);
    }

    /// <summary>Asynchronously send a notification to multiple handlers</summary>
    /// <param name="notification">Notification object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the publish operation.</returns>
    public ValueTask Publish(global::Daldavex.Player.Domain.AggregateModels.Status.Events.ScheduledAudioVersionChangedEvent notification, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(notification, nameof(notification));
        return Unsafe.As<INotificationHandlerBase>(GetNotificationHandler(notification)).Handle(this, notification, cancellationToken);
    }

    /// <summary>Asynchronously send a notification to multiple handlers</summary>
    /// <param name="notification">Notification object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the publish operation.</returns>
    public ValueTask Publish(global::Daldavex.Player.Domain.AggregateModels.Status.Events.ActiveContentVersionChangedEvent notification, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(notification, nameof(notification));
        return Unsafe.As<INotificationHandlerBase>(GetNotificationHandler(notification)).Handle(this, notification, cancellationToken);
    }

    /// <summary>Asynchronously send a notification to multiple handlers</summary>
    /// <param name="notification">Notification object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the publish operation.</returns>
    public ValueTask Publish(global::Daldavex.Player.Domain.AggregateModels.Status.Events.ActiveAudioVersionChangedEvent notification, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(notification, nameof(notification));
        return Unsafe.As<INotificationHandlerBase>(GetNotificationHandler(notification)).Handle(this, notification, cancellationToken);
    }

    /// <summary>Asynchronously send a notification to multiple handlers</summary>
    /// <param name="notification">Notification object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the publish operation.</returns>
    public ValueTask Publish(global::Daldavex.Player.Domain.AggregateModels.Settings.Events.VisualizationSettingsChangedEvent notification, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(notification, nameof(notification));
        return Unsafe.As<INotificationHandlerBase>(GetNotificationHandler(notification)).Handle(this, notification, cancellationToken);
    }

    /// <summary>Asynchronously send a notification to multiple handlers</summary>
    /// <param name="notification">Notification object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the publish operation.</returns>
    public ValueTask Publish(global::Daldavex.Player.Domain.AggregateModels.Settings.Events.StorageLocationSettingChangedEvent notification, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(notification, nameof(notification));
        return Unsafe.As<INotificationHandlerBase>(GetNotificationHandler(notification)).Handle(this, notification, cancellationToken);
    }

    /// <summary>Asynchronously send a notification to multiple handlers</summary>
    /// <param name="notification">Notification object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the publish operation.</returns>
    public ValueTask Publish(global::Daldavex.Player.Domain.AggregateModels.Settings.Events.StatEventsLoggingChangedEvent notification, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(notification, nameof(notification));
        return Unsafe.As<INotificationHandlerBase>(GetNotificationHandler(notification)).Handle(this, notification, cancellationToken);
    }

    /// <summary>Asynchronously send a notification to multiple handlers</summary>
    /// <param name="notification">Notification object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the publish operation.</returns>
    public ValueTask Publish(global::Daldavex.Player.Domain.AggregateModels.Settings.Events.SettingsVersionChangedEvent notification, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(notification, nameof(notification));
        return Unsafe.As<INotificationHandlerBase>(GetNotificationHandler(notification)).Handle(this, notification, cancellationToken);
    }

    /// <summary>Asynchronously send a notification to multiple handlers</summary>
    /// <param name="notification">Notification object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the publish operation.</returns>
    public ValueTask Publish(global::Daldavex.Player.Domain.AggregateModels.Settings.Events.OverwriteResolutionChangedEvent notification, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(notification, nameof(notification));
        return Unsafe.As<INotificationHandlerBase>(GetNotificationHandler(notification)).Handle(this, notification, cancellationToken);
    }

    /// <summary>Asynchronously send a notification to multiple handlers</summary>
    /// <param name="notification">Notification object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the publish operation.</returns>
    public ValueTask Publish(global::Daldavex.Player.Domain.AggregateModels.Settings.Events.IdleTimeChangedEvent notification, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(notification, nameof(notification));
        return Unsafe.As<INotificationHandlerBase>(GetNotificationHandler(notification)).Handle(this, notification, cancellationToken);
    }

    /// <summary>Asynchronously send a notification to multiple handlers</summary>
    /// <param name="notification">Notification object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the publish operation.</returns>
    public ValueTask Publish(global::Daldavex.Player.Domain.AggregateModels.Settings.Events.HardwareRotationSettingChangedEvent notification, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(notification, nameof(notification));
        return Unsafe.As<INotificationHandlerBase>(GetNotificationHandler(notification)).Handle(this, notification, cancellationToken);
    }

    /// <summary>Asynchronously send a notification to multiple handlers</summary>
    /// <param name="notification">Notification object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the publish operation.</returns>
    public ValueTask Publish(global::Daldavex.Player.Domain.AggregateModels.Settings.Events.CustomSettingsChangedEvent notification, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(notification, nameof(notification));
        return Unsafe.As<INotificationHandlerBase>(GetNotificationHandler(notification)).Handle(this, notification, cancellationToken);
    }

    /// <summary>Asynchronously send a notification to multiple handlers</summary>
    /// <param name="notification">Notification object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the publish operation.</returns>
    public ValueTask Publish(global::Daldavex.Player.Domain.AggregateModels.Settings.Events.ControlServiceChangedEvent notification, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(notification, nameof(notification));
        return Unsafe.As<INotificationHandlerBase>(GetNotificationHandler(notification)).Handle(this, notification, cancellationToken);
    }

    /// <summary>Asynchronously send a notification to multiple handlers</summary>
    /// <param name="notification">Notification object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the publish operation.</returns>
    public ValueTask Publish(global::Daldavex.Player.Domain.AggregateModels.Settings.Events.BeatTimeSettingChangedEvent notification, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(notification, nameof(notification));
        return Unsafe.As<INotificationHandlerBase>(GetNotificationHandler(notification)).Handle(this, notification, cancellationToken);
    }

    /// <summary>Asynchronously send a notification to multiple handlers</summary>
    /// <param name="notification">Notification object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the publish operation.</returns>
    public ValueTask Publish(global::Daldavex.Player.Domain.AggregateModels.Status.Events.ScheduledTasksVersionChangedEvent notification, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(notification, nameof(notification));
        return Unsafe.As<INotificationHandlerBase>(GetNotificationHandler(notification)).Handle(this, notification, cancellationToken);
    }

    /// <summary>Asynchronously send a notification to multiple handlers</summary>
    /// <param name="notification">Notification object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the publish operation.</returns>
    public ValueTask Publish(global::Daldavex.Player.Domain.AggregateModels.Settings.Events.BackgroundMediaChangedEvent notification, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(notification, nameof(notification));
        return Unsafe.As<INotificationHandlerBase>(GetNotificationHandler(notification)).Handle(this, notification, cancellationToken);
    }

    /// <summary>Asynchronously send a notification to multiple handlers</summary>
    /// <param name="notification">Notification object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the publish operation.</returns>
    public ValueTask Publish(global::Daldavex.Player.Domain.AggregateModels.Settings.Events.AutoUpdateWindowsChangedEvent notification, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(notification, nameof(notification));
        return Unsafe.As<INotificationHandlerBase>(GetNotificationHandler(notification)).Handle(this, notification, cancellationToken);
    }

    /// <summary>Asynchronously send a notification to multiple handlers</summary>
    /// <param name="notification">Notification object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the publish operation.</returns>
    public ValueTask Publish(global::Daldavex.Player.Domain.AggregateModels.Settings.Events.AutoRestartSettingChangedEvent notification, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(notification, nameof(notification));
        return Unsafe.As<INotificationHandlerBase>(GetNotificationHandler(notification)).Handle(this, notification, cancellationToken);
    }

    /// <summary>Asynchronously send a notification to multiple handlers</summary>
    /// <param name="notification">Notification object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the publish operation.</returns>
    public ValueTask Publish(global::Daldavex.Player.Domain.AggregateModels.Settings.Events.AutoLaunchSettingChangedEvent notification, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(notification, nameof(notification));
        return Unsafe.As<INotificationHandlerBase>(GetNotificationHandler(notification)).Handle(this, notification, cancellationToken);
    }

    /// <summary>Asynchronously send a notification to multiple handlers</summary>
    /// <param name="notification">Notification object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the publish operation.</returns>
    public ValueTask Publish(global::Daldavex.Player.Domain.AggregateModels.Settings.Events.ApplicationVersionChangedEvent notification, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(notification, nameof(notification));
        return Unsafe.As<INotificationHandlerBase>(GetNotificationHandler(notification)).Handle(this, notification, cancellationToken);
    }

    /// <summary>Asynchronously send a notification to multiple handlers</summary>
    /// <param name="notification">Notification object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the publish operation.</returns>
    public ValueTask Publish(global::Daldavex.Player.Domain.AggregateModels.ScheduledPlaylists.Events.ScheduledPlaylistCreatedEvent notification, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(notification, nameof(notification));
        return Unsafe.As<INotificationHandlerBase>(GetNotificationHandler(notification)).Handle(this, notification, cancellationToken);
    }

    /// <summary>Asynchronously send a notification to multiple handlers</summary>
    /// <param name="notification">Notification object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the publish operation.</returns>
    public ValueTask Publish(global::Daldavex.Player.Domain.AggregateModels.ScheduledAudioPlaylists.Events.ScheduledAudioPlaylistCreatedEvent notification, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(notification, nameof(notification));
        return Unsafe.As<INotificationHandlerBase>(GetNotificationHandler(notification)).Handle(this, notification, cancellationToken);
    }

    /// <summary>Asynchronously send a notification to multiple handlers</summary>
    /// <param name="notification">Notification object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the publish operation.</returns>
    public ValueTask Publish(global::Daldavex.Player.Domain.AggregateModels.Playlists.Events.WebAppResourcesChangedEvent notification, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(notification, nameof(notification));
        return Unsafe.As<INotificationHandlerBase>(GetNotificationHandler(notification)).Handle(this, notification, cancellationToken);
    }

    /// <summary>Asynchronously send a notification to multiple handlers</summary>
    /// <param name="notification">Notification object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the publish operation.</returns>
    public ValueTask Publish(global::Daldavex.Player.Domain.AggregateModels.Playlists.Events.PlaylistMarkedAsDefaultEvent notification, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(notification, nameof(notification));
        return Unsafe.As<INotificationHandlerBase>(GetNotificationHandler(notification)).Handle(this, notification, cancellationToken);
    }

    /// <summary>Asynchronously send a notification to multiple handlers</summary>
    /// <param name="notification">Notification object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the publish operation.</returns>
    public ValueTask Publish(global::Daldavex.Player.Domain.AggregateModels.Playlists.Events.MediaResourcesChangedEvent notification, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(notification, nameof(notification));
        return Unsafe.As<INotificationHandlerBase>(GetNotificationHandler(notification)).Handle(this, notification, cancellationToken);
    }

    /// <summary>Asynchronously send a notification to multiple handlers</summary>
    /// <param name="notification">Notification object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the publish operation.</returns>
    public ValueTask Publish(global::Daldavex.Player.Domain.AggregateModels.License.Events.LicenseVersionChangedEvent notification, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(notification, nameof(notification));
        return Unsafe.As<INotificationHandlerBase>(GetNotificationHandler(notification)).Handle(this, notification, cancellationToken);
    }

    /// <summary>Asynchronously send a notification to multiple handlers</summary>
    /// <param name="notification">Notification object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the publish operation.</returns>
    public ValueTask Publish(global::Daldavex.Player.Domain.AggregateModels.AudioPlaylists.Events.AudioPlaylistMarkedAsDefaultEvent notification, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(notification, nameof(notification));
        return Unsafe.As<INotificationHandlerBase>(GetNotificationHandler(notification)).Handle(this, notification, cancellationToken);
    }

    /// <summary>Asynchronously send a notification to multiple handlers</summary>
    /// <param name="notification">Notification object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the publish operation.</returns>
    public ValueTask Publish(global::Daldavex.Player.Application.Events.System.DisplaySettingsChangedEvent notification, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(notification, nameof(notification));
        return Unsafe.As<INotificationHandlerBase>(GetNotificationHandler(notification)).Handle(this, notification, cancellationToken);
    }

    /// <summary>Asynchronously send a notification to multiple handlers</summary>
    /// <param name="notification">Notification object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the publish operation.</returns>
    public ValueTask Publish(global::Daldavex.Player.Application.Events.System.AppVisibilityChangedEvent notification, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(notification, nameof(notification));
        return Unsafe.As<INotificationHandlerBase>(GetNotificationHandler(notification)).Handle(this, notification, cancellationToken);
    }

    /// <summary>Asynchronously send a notification to multiple handlers</summary>
    /// <param name="notification">Notification object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the publish operation.</returns>
    public ValueTask Publish(global::Daldavex.Player.Application.Events.Registration.RegistrationCompletedEvent notification, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(notification, nameof(notification));
        return Unsafe.As<INotificationHandlerBase>(GetNotificationHandler(notification)).Handle(this, notification, cancellationToken);
    }

    /// <summary>Asynchronously send a notification to multiple handlers</summary>
    /// <param name="notification">Notification object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the publish operation.</returns>
    public ValueTask Publish(global::Daldavex.Player.Domain.AggregateModels.Settings.Events.AvoidSpecialKeysSettingChangedEvent notification, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(notification, nameof(notification));
        return Unsafe.As<INotificationHandlerBase>(GetNotificationHandler(notification)).Handle(this, notification, cancellationToken);
    }

    /// <summary>Asynchronously send a notification to multiple handlers</summary>
    /// <param name="notification">Notification object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the publish operation.</returns>
    public ValueTask Publish(global::Daldavex.Player.Domain.AggregateModels.Status.Events.TaskVersionChangedEvent notification, CancellationToken cancellationToken = default)
    {
        ThrowIfNull(notification, nameof(notification));
        return Unsafe.As<INotificationHandlerBase>(GetNotificationHandler(notification)).Handle(this, notification, cancellationToken);
    }

    /// <summary>Asynchronously send a notification to multiple handlers</summary>
    /// <param name="notification">Notification object</param>
    /// <param name="cancellationToken">Optional cancellation token</param>
    /// <returns>A task that represents the publish operation.</returns>
    public ValueTask Publish<TNotification>(TNotification notification, CancellationToken cancellationToken = default) where TNotification : global::Mediator.INotification
    {
        // There is no null check here because GetNotificationHandler performs it. A null
        // notification still gives ArgumentNullException, not NullReferenceException.
        return Unsafe.As<INotificationHandlerBase>(GetNotificationHandler(notification)).Handle(this, notification, cancellationToken);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void ThrowMissingHandler(object msg)
    {
        // Every throw helper ends here when the message is valid but has no registered handler, so
        // this is the common failure for unregistered types.
        throw new MissingMessageHandlerException(msg);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void ThrowInvalidMessage<T>(T msg, string? paramName = null)
    {
        // The checks run in a fixed order: null, then the wrong message interface, then no
        // handler. Each branch throws, so exactly one exception is raised per call.
        if (msg is null) ThrowArgumentNull(paramName);
        // Calls the single-argument overload marked DoesNotReturn, which throws
        // InvalidMessageException.
        if (msg is not IMessage) ThrowInvalidMessage(msg);
        // Reached only for a non-null IMessage. It always throws, so callers never continue past
        // this helper.
        ThrowMissingHandler(msg);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void ThrowInvalidRequest<T>(T msg, string? paramName = null)
    {
        if (msg is null) ThrowArgumentNull(paramName);
        if (msg is not IBaseRequest) ThrowInvalidMessage(msg);
        ThrowMissingHandler(msg);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void ThrowInvalidCommand<T>(T msg, string? paramName = null)
    {
        if (msg is null) ThrowArgumentNull(paramName);
        // A non-command passed to a command path is reported as invalid, while a real command is
        // reported as having no handler.
        if (msg is not IBaseCommand) ThrowInvalidMessage(msg);
        ThrowMissingHandler(msg);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void ThrowInvalidQuery<T>(T msg, string? paramName = null)
    {
        if (msg is null) ThrowArgumentNull(paramName);
        // A value that is not a query gives InvalidMessageException. A query gives
        // MissingMessageHandlerException, since no query handlers exist.
        if (msg is not IBaseQuery) ThrowInvalidMessage(msg);
        ThrowMissingHandler(msg);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void ThrowInvalidStreamMessage<T>(T msg, string? paramName = null)
    {
        if (msg is null) ThrowArgumentNull(paramName);
        // Same order as the other helpers: null, then the interface check, then the missing
        // handler.
        if (msg is not IStreamMessage) ThrowInvalidMessage(msg);
        ThrowMissingHandler(msg);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void ThrowInvalidStreamRequest<T>(T msg, string? paramName = null)
    {
        if (msg is null) ThrowArgumentNull(paramName);
        // The stream-request check happens only after the null test, so a null argument never
        // reaches the type test.
        if (msg is not IBaseStreamRequest) ThrowInvalidMessage(msg);
        ThrowMissingHandler(msg);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void ThrowInvalidStreamCommand<T>(T msg, string? paramName = null)
    {
        if (msg is null) ThrowArgumentNull(paramName);
        if (msg is not IBaseStreamCommand) ThrowInvalidMessage(msg);
        ThrowMissingHandler(msg);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void ThrowInvalidStreamQuery<T>(T msg, string? paramName = null)
    {
        if (msg is null) ThrowArgumentNull(paramName);
        if (msg is not IBaseStreamQuery) ThrowInvalidMessage(msg);
        ThrowMissingHandler(msg);
    }

    /// <summary>
    /// DoesNotReturn tells flow analysis that code after the call is unreachable, which lets
    /// ThrowIfNull prove its argument is non-null.
    /// </summary>
    [DoesNotReturn]
    internal static void ThrowArgumentNull(string? paramName)
    {
        throw new ArgumentNullException(paramName);
    }

    [DoesNotReturn]
    internal static void ThrowInvalidMessage<T>(T msg)
    {
        throw new InvalidMessageException(msg);
    }

    /// <summary>
    /// NotNull tells callers that the argument is non-null once this returns. The typed Send and
    /// Publish overloads rely on that before passing the message on.
    /// </summary>
    internal static void ThrowIfNull<T>([NotNull] T? argument, string paramName)
    {
        if (argument is null) ThrowArgumentNull(paramName);
    }

    /// <summary>
    /// Returns normally when the argument is a non-null INotification. Only null and
    /// non-notification values throw.
    /// </summary>
    internal static void ThrowInvalidNotification<T>([NotNull] T? argument, string paramName)
    {
        if (argument is null) ThrowArgumentNull(paramName);
        // InvalidMessageException carries the offending value, so the caller can see which type
        // was rejected.
        if (argument is not INotification) ThrowInvalidMessage(argument);
    }

    [DoesNotReturn]
    internal static void ThrowAggregateException(List<Exception> exceptions)
    {
        // All collected failures are wrapped together, so handler exceptions surface as the inner
        // exceptions of one AggregateException.
        throw new AggregateException(exceptions);
    }

    /// <summary>
    /// A null list means no handler failed, and nothing is thrown. A non-null list is thrown even
    /// when it is empty.
    /// </summary>
    internal static void MaybeThrowAggregateException(List<Exception>? exceptions)
    {
        if (exceptions is not null)
            ThrowAggregateException(exceptions);
    }
}
