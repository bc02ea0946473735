/*
 * Downloads one file over HTTP into the task's DownloadPath, reports whole-number progress while
 * streaming, and optionally checks the saved file against an expected hash. Errors raised once the
 * result object exists are caught, logged and returned as a failed DownloadProgressTask, as are a
 * bad status and a hash mismatch. Success is marked only after the body is fully written and the
 * hash check has passed or been skipped.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

using Daldavex.Player.Application.DTOs.Content;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Tools;
using Daldavex.Player.Common.Constants;

namespace Daldavex.Player.Infrastructure.Services
{
    /// <summary>
    ///     Provides the implementation of <see cref="IDownloadService" />.
    /// </summary>
    public class DownloadService : IDownloadService
    {
        private readonly ICryptoTool _cryptoTool;
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly ILoggerService _loggerService;

        /// <summary>
        ///     Initializes a new instance of
        ///     <see cref="DownloadService(ILoggerService, IHttpClientFactory, ICryptoTool)" />
        ///     class.
        /// </summary>
        public DownloadService(
            ILoggerService loggerService,
            IHttpClientFactory httpClientFactory, 
            ICryptoTool cryptoTool)
        {
            _loggerService = loggerService;
            _httpClientFactory = httpClientFactory;
            _cryptoTool = cryptoTool;
        }

        /// <inheritdoc />
        public async Task<DownloadProgressTask> DownloadAsync(DownloadTask downloadTask, Action<int> onProgressChanged)
        {
            // Created before the try so every catch can mark and return the same object.
            var downloadProgressTask = new DownloadProgressTask(downloadTask.Id);

            try
            {
                using HttpClient client = _httpClientFactory.CreateClient();

                using HttpResponseMessage response = await client.GetAsync(downloadTask.Url, HttpCompletionOption.ResponseHeadersRead);

                // ResponseHeadersRead above returns once headers arrive, so the body is streamed
                // below instead of buffered in memory; a non-success status fails before any file
                // is created or overwritten.
                if (!response.IsSuccessStatusCode)
                {
                    _loggerService.Warn("HTTP request error");
                    downloadProgressTask.MarkAsFailed();
                    return downloadProgressTask;
                }

                await using Stream responseStream = await response.Content.ReadAsStreamAsync();
                // FileMode.Create overwrites an existing file; the last argument enables
                // asynchronous I/O for the awaited writes.
                await using var fileStream = new FileStream(downloadTask.DownloadPath, FileMode.Create, FileAccess.Write, FileShare.None, 8192, true);

                var buffer = new byte[8192];
                long totalBytesRead = 0;
                // -1 marks an unknown length, which turns progress reporting off.
                long totalBytes = response.Content.Headers.ContentLength ?? -1L;
                int lastProgressReport = 0;

                int bytesRead;
                while ((bytesRead = await responseStream.ReadAsync(buffer)) > 0)
                {
                    await fileStream.WriteAsync(buffer.AsMemory(0, bytesRead));
                    totalBytesRead += bytesRead;

                    // This progress is part of the file being downloaded
                    if (totalBytes <= 0) continue;

                    // Truncates rather than rounds: with 200000 total bytes, three 8192-byte reads
                    // give 24576 bytes, 12.288%, reported as 12.
                    var roundedProgressPercentage = (int)(100.0 * ((double)totalBytesRead / totalBytes));
                    // Reports only when the whole percentage changes, so many small reads inside
                    // one percent cause a single callback.
                    if (lastProgressReport == roundedProgressPercentage) continue;

                    lastProgressReport = roundedProgressPercentage;
                    // The callback runs on whatever thread resumes the loop; an exception from it
                    // is caught below and fails the download.
                    onProgressChanged(roundedProgressPercentage);
                }

                // Closed before the hash check reads it back: it was opened with FileShare.None.
                await fileStream.DisposeAsync();

                // Despite the property name, Md5 holds the expected hash for either algorithm; a
                // null or empty value skips verification.
                if (!string.IsNullOrEmpty(downloadTask.Md5))
                {
                    if (!VerifyHash(downloadTask.HashAlgorithm, downloadTask.DownloadPath, downloadTask.Md5))
                    {
                        _loggerService.Warn("Error comparing md5");
                        downloadProgressTask.MarkAsFailed();
                        return downloadProgressTask;
                    }
                }

                downloadProgressTask.MarkAsCompleted();
            }
            catch (HttpRequestException hre)
            {
                // Catches go from specific to general and differ only in the log message; each
                // marks the task failed and falls through to the single return.
                _loggerService.Error("HTTP request error", hre);
                downloadProgressTask.MarkAsFailed();
            }
            catch (IOException ioe)
            {
                _loggerService.Error("I/O Exception", ioe);
                downloadProgressTask.MarkAsFailed();
            }
            catch (Exception ex)
            {
                _loggerService.Error("General Exception", ex);
                downloadProgressTask.MarkAsFailed();
            }

            return downloadProgressTask;
        }

        /// <summary>
        ///     Verifies the specified hash.
        /// </summary>
        /// <param name="hashAlgorithm">The hash algorithm.</param>
        /// <param name="filePath">The file path.</param>
        /// <param name="hash">The hash.</param>
        /// <returns>
        ///     <c>true</c> if the file hash matches the <paramref name="hash" /> string; otherwise, <c>false</c>.
        /// </returns>
        private bool VerifyHash(FileHashAlgorithm hashAlgorithm, string filePath, string hash)
        {
            // Any algorithm other than SHA256 falls back to MD5 verification.
            return hashAlgorithm == FileHashAlgorithm.SHA256 ? _cryptoTool.VerifySha256HashFromFilePath(filePath, hash) : _cryptoTool.VerifyMd5HashFromFilePath(filePath, hash);
        }
    }
}
