/*
 * Tracks one web app version and its download progress. The state is stored as a short id and
 * resolved through DownloadStates.From on every read. Both a new instance and SetPendingDownload
 * start at Pending; SetDownloaded records the entry point and marks the download Downloaded, while
 * SetDownloadState sets any state directly.
 */
using System;
using Daldavex.Player.Domain.AggregateModels.Media;
using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Domain.AggregateModels.WebApps;

public class WebApp : Entity, IAggregateRoot {
    public WebApp(Guid webAppId, string versionId, string hash, int length) {
        WebAppId = webAppId;
        VersionId = versionId;
        Hash = hash;
        Length = length;
        DownloadStateId = DownloadStates.Pending.Id;
    }

    public Guid WebAppId { get; }

    public string VersionId { get; private set; }

    public string Hash { get; private set; }

    public int Length { get; private set; }

    public short DownloadStateId { get; private set; }

    public string EntryPointPath { get; private set; }

    public DownloadStates DownloadState => DownloadStates.From(DownloadStateId);

    public void SetPendingDownload(string versionId, string hash, int length) {
        VersionId = versionId;
        Hash = hash;
        Length = length;
        // Clearing the path keeps an old version's entry point from staying attached once a new
        // version is pending.
        EntryPointPath = null;
        DownloadStateId = DownloadStates.Pending.Id;
    }

    public void SetDownloadState(DownloadStates state) {
        DownloadStateId = state.Id;
    }

    public void SetDownloaded(string entryPointPath) {
        EntryPointPath = entryPointPath;
        DownloadStateId = DownloadStates.Downloaded.Id;
    }
}
