using Daldavex.Player.Application.DTOs.Task;
using Daldavex.Player.Application.Services.Infrastructure;

namespace Daldavex.Player.Infrastructure.Services
{
    /// <summary>
    /// Sends a file's bytes to a pre-signed URL with a PUT; failures are logged and reported as false.
    /// </summary>
    public class UploadService(ILoggerService loggerService, IHttpClientFactory httpClientFactory) : IUploadService
    {
        public async Task<bool> UploadAsync(UploadTask uploadTask)
        {
            try
            {
                using HttpClient client = httpClientFactory.CreateClient();
                await using var fileStream = File.OpenRead(uploadTask.FilePath);
                using HttpResponseMessage response = await client.PutAsync(uploadTask.Url, new StreamContent(fileStream));

                if (!response.IsSuccessStatusCode)
                {
                    loggerService.Warn($"Upload of {uploadTask.FilePath} failed with status {(int)response.StatusCode}");
                }

                return response.IsSuccessStatusCode;
            }
            catch (Exception ex)
            {
                loggerService.Error($"Uploading {uploadTask.FilePath}", ex);
                return false;
            }
        }
    }
}
