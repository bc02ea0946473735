/*
 * Syncs stored web apps with incoming references one at a time, then saves all changes in one unit
 * of work. Unknown ids are created from the reference. Known ones are left alone when the version
 * matches and the files are in place. Otherwise their extracted files are deleted and they are
 * reset to pending download with the new version, hash and length.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Domain.AggregateModels.Media;
using Daldavex.Player.Domain.AggregateModels.Playlists;
using Daldavex.Player.Domain.AggregateModels.WebApps;
using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Application.Services;

internal class ValidateWebAppsService(IWebAppsRepository webAppsRepository, IWebAppExtractionService webAppExtractionService, IFileStorageService fileStorageService) : IValidateWebAppsService
{
    public async Task ValidateAsync(IEnumerable<WebAppReference> webApps)
    {
        foreach (var webApp in webApps)
        {
            await CheckWebAppAsync(webApp);
        }

        await webAppsRepository.UnitOfWork.SaveEntitiesAsync();
    }

    private async Task CheckWebAppAsync(WebAppReference webApp)
    {
        var existing = webAppsRepository.GetSingleById(webApp.WebAppId);
        if (existing is null)
        {
            var newEntity = new WebApp(webApp.WebAppId, webApp.VersionId, webApp.Hash, webApp.Length);
            webAppsRepository.Create(newEntity);
            return;
        }

        // True when the entity claims Downloaded but its entry point file is absent; a null path
        // is checked as an empty string.
        var pendingLocalFile = existing.DownloadState.Equals(DownloadStates.Downloaded) &&
            !fileStorageService.FileExist(existing.EntryPointPath ?? string.Empty);

        if (existing.VersionId == webApp.VersionId && !pendingLocalFile)
        {
            // Already up to date.
            return;
        }

        // Version changed, or the downloaded marker has no local entry point to serve: remove the
        // old files and mark the web app for (re)download.
        await webAppExtractionService.DeleteAsync(existing.WebAppId);
        // Deletion is awaited before this reset, so the entity is marked pending only after the
        // old files are gone.
        existing.SetPendingDownload(webApp.VersionId, webApp.Hash, webApp.Length);
        webAppsRepository.Update(existing);
    }
}
