/*
 * Runs one download task, reporting progress as an int through the callback, and returns a
 * progress task result.
 */
using Daldavex.Player.Application.DTOs.Content;

namespace Daldavex.Player.Application.Services.Infrastructure;

public interface IDownloadService
{
    Task<DownloadProgressTask> DownloadAsync(DownloadTask downloadTask, Action<int> onProgressChanged);
}
