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
            // Each call gets its own client, so this timeout applies to this download only. It
            // must be set before the first request is sent.
            client.Timeout = TimeSpan.FromSeconds(timeoutSeconds);

            return await client.GetByteArrayAsync(url);
        }

        /// <summary>
        /// Reads the stream from the start of its first JPEG frame (FF D8) to that frame's end
        /// (FF D9); the stream itself never ends.
        /// </summary>
        public async Task<byte[]> ReadStreamFrameAsync(string url, int timeoutSeconds)
        {
            using HttpClient client = httpClientFactory.CreateClient();
            // One token bounds the headers, the body and the scan. With ResponseHeadersRead, the
            // client's Timeout would not cover reading an endless body.
            using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(timeoutSeconds));

            using var response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, timeout.Token);
            response.EnsureSuccessStatusCode();
            await using var stream = await response.Content.ReadAsStreamAsync(timeout.Token);

            var frame = new List<byte>();
            var buffer = new byte[8192];
            // Kept across reads, so a marker split between two buffers is still found.
            byte previous = 0;
            int read;
            while ((read = await stream.ReadAsync(buffer, timeout.Token)) > 0)
            {
                for (var i = 0; i < read; i++)
                {
                    if (frame.Count > 0)
                    {
                        frame.Add(buffer[i]);
                        // The first FF D9 after the start ends the frame, and the rest of the
                        // stream is never read.
                        if (previous == 0xFF && buffer[i] == 0xD9)
                            return frame.ToArray();
                    }
                    else if (previous == 0xFF && buffer[i] == 0xD8)
                    {
                        // The FF was the byte before and has not been added yet, so both marker
                        // bytes are added here.
                        frame.AddRange([0xFF, 0xD8]);
                    }

                    previous = buffer[i];
                }
            }

            // Reached only when the server closes the stream first.
            throw new InvalidDataException($"The stream at {url} ended before a complete JPEG frame.");
        }
    }
}
