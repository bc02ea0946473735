/*
 * Exposes a single asynchronous call that checks the download queue.
 */
namespace Daldavex.Player.Application.Services.Infrastructure;

public interface IDownloadsWorkerService
{
    Task CheckDownloadQueueAsync();
}
