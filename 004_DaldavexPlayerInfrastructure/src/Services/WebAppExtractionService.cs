using System.IO.Compression;
using Daldavex.Player.Application.Services.Infrastructure;

namespace Daldavex.Player.Infrastructure.Services
{
    /// <summary>
    /// Unzips a downloaded web app into its own folder; the result is the path of its entry point.
    /// </summary>
    public class WebAppExtractionService(ILoggerService loggerService, IFileStorageService fileStorageService) : IWebAppExtractionService
    {
        private const string EntryPoint = "index.html";

        /// <summary>
        /// Returns the index.html nearest to the folder's root, or null when the zip cannot be
        /// extracted or holds no entry point.
        /// </summary>
        public Task<string> ExtractAsync(Guid webAppId)
        {
            var folder = fileStorageService.GetWebAppExtractedFolderPath(webAppId);

            try
            {
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }

                ZipFile.ExtractToDirectory(fileStorageService.GetWebAppZipPath(webAppId), folder);

                var entryPoint = Directory.EnumerateFiles(folder, EntryPoint, SearchOption.AllDirectories)
                    .OrderBy(path => path.Length)
                    .FirstOrDefault();

                if (entryPoint == null)
                {
                    loggerService.Warn($"Web app {webAppId} has no {EntryPoint}");
                }

                return Task.FromResult(entryPoint!);
            }
            catch (Exception ex)
            {
                loggerService.Error($"Extracting web app {webAppId}", ex);
                return Task.FromResult<string>(null!);
            }
        }

        public Task DeleteAsync(Guid webAppId)
        {
            var folder = fileStorageService.GetWebAppExtractedFolderPath(webAppId);

            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }

            File.Delete(fileStorageService.GetWebAppZipPath(webAppId));

            return Task.CompletedTask;
        }
    }
}
