using Daldavex.Player.Application.Services.Infrastructure;

namespace Daldavex.Player.Infrastructure.Services
{
    /// <summary>
    /// Fetches one still image from an IP camera's snapshot URL.
    /// </summary>
    public class CameraSnapshotClient(IHttpClientFactory httpClientFactory) : ICameraSnapshotClient
    {
        public async Task<byte[]> DownloadAsync(string url, int timeoutSeconds)
        {
            using HttpClient client = httpClientFactory.CreateClient();
            client.Timeout = TimeSpan.FromSeconds(timeoutSeconds);

            return await client.GetByteArrayAsync(url);
        }
    }
}
