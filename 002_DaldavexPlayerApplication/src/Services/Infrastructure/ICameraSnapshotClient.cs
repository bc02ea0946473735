namespace Daldavex.Player.Application.Services.Infrastructure;

public interface ICameraSnapshotClient
{
    /// <summary>
    /// Returns the raw image bytes fetched from the camera URL within the given timeout in seconds.
    /// </summary>
    Task<byte[]> DownloadAsync(string url, int timeoutSeconds);

    /// <summary>
    /// Returns the first complete JPEG frame of the MJPEG stream at the camera URL, read within the
    /// given timeout in seconds.
    /// </summary>
    Task<byte[]> ReadStreamFrameAsync(string url, int timeoutSeconds);
}
