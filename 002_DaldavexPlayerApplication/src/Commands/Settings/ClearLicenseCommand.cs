/*
 * Returns the player to an unlicensed, empty state and restarts it. The handler first restores the
 * status, license and settings aggregates. Each one is loaded, restored, updated and saved on its
 * own repository before the next one starts. It then stages removal of all records in six content
 * and stats repositories and commits them together through the shared unit of work. Last, it
 * deletes stored media files, logs the event and restarts the application. Every step runs or is
 * awaited before the next, so a failure at any point leaves the later steps undone.
 */
namespace Daldavex.Player.Application.Commands.Settings;

using System.Threading;
using System.Threading.Tasks;
using Domain.AggregateModels.License;
using Domain.AggregateModels.Media;
using Domain.AggregateModels.Notifications;
using Domain.AggregateModels.Playlists;
using Domain.AggregateModels.ProofOfPlayStats;
using Domain.AggregateModels.ScheduledPlaylists;
using Domain.AggregateModels.Settings;
using Domain.AggregateModels.Status;
using Domain.AggregateModels.Tasks;
using Domain.SeedWork;
using Mediator;
using Services.Infrastructure;

/// <summary>
/// Carries no data; sending the request is the whole instruction.
/// </summary>
public class ClearLicenseCommand : IRequest
{
}

public class ClearLicenseCommandHandler : IRequestHandler<ClearLicenseCommand>
{
    private readonly IFileStorageService _fileStorageService;
    private readonly ILicenseRepository _licenseRepository;
    private readonly ILoggerService _loggerService;
    private readonly IMultimediaRepository _multimediaRepository;
    private readonly INotificationsRepository _notificationsRepository;
    private readonly IPlaylistsRepository _playlistsRepository;
    private readonly IProofOfPlayStatsRepository _proofOfPlayStatsRepository;
    private readonly IScheduledPlaylistsRepository _scheduledPlaylistsRepository;
    private readonly ITasksRepository _tasksRepository;
    private readonly ISystemService _systemService;
    private readonly ISettingsRepository _settingsRepository;
    private readonly IStatusRepository _statusRepository;
    private readonly IUnitOfWork _unitOfWork;

    public ClearLicenseCommandHandler(IFileStorageService fileStorageService,
        ILicenseRepository licenseRepository, ILoggerService loggerService,
        IMultimediaRepository multimediaRepository, INotificationsRepository notificationsRepository,
        IPlaylistsRepository playlistsRepository, IProofOfPlayStatsRepository proofOfPlayStatsRepository,
        IScheduledPlaylistsRepository scheduledPlaylistsRepository, ITasksRepository tasksRepository,
        ISystemService systemService, ISettingsRepository settingsRepository, IStatusRepository statusRepository,
        IUnitOfWork unitOfWork)
    {
        _fileStorageService = fileStorageService;
        _licenseRepository = licenseRepository;
        _loggerService = loggerService;
        _multimediaRepository = multimediaRepository;
        _notificationsRepository = notificationsRepository;
        _playlistsRepository = playlistsRepository;
        _proofOfPlayStatsRepository = proofOfPlayStatsRepository;
        _scheduledPlaylistsRepository = scheduledPlaylistsRepository;
        _tasksRepository = tasksRepository;
        _systemService = systemService;
        _settingsRepository = settingsRepository;
        _statusRepository = statusRepository;
        _unitOfWork = unitOfWork;
    }

    public async ValueTask<Unit> Handle(ClearLicenseCommand request, CancellationToken cancellationToken)
    {
        // Each aggregate goes through the same load, restore, update, save sequence. Update hands
        // the restored aggregate back to the repository before its changes are saved.
        var status = _statusRepository.Load();
        status.Restore();
        _statusRepository.Update(status);
        await _statusRepository.SaveChangesAsync(cancellationToken);
        var playerLicense = _licenseRepository.Load();
        playerLicense.Restore();
        _licenseRepository.Update(playerLicense);
        await _licenseRepository.SaveChangesAsync(cancellationToken);
        var settingsCollection = _settingsRepository.Load();
        settingsCollection.RestorePrivateSettings();
        _settingsRepository.Update(settingsCollection);
        await _settingsRepository.SaveChangesAsync(cancellationToken);
        // These six removals are committed together by the single SaveChanges call below, which
        // runs only after the three aggregates above have been saved.
        _multimediaRepository.RemoveAll();
        _notificationsRepository.RemoveAll();
        _playlistsRepository.RemoveAll();
        _proofOfPlayStatsRepository.RemoveAll();
        _scheduledPlaylistsRepository.RemoveAll();
        _tasksRepository.RemoveAll();
        _unitOfWork.SaveChanges();
        // Media files are deleted only after the database commit returns; if SaveChanges throws,
        // the files stay on disk.
        _fileStorageService.DeleteAllMedia();
        _loggerService.Info("The device license has been deleted. All the data has been cleared");
        // Restarting comes last so the log entry and all deletions are done before the application
        // is restarted.
        _systemService.RestartApplication();
        return Unit.Value;
    }
}
