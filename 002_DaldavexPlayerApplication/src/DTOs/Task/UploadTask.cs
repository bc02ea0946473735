/*
 * Immutable pair of a target URL and a local file path that together describe one upload.
 */
namespace Daldavex.Player.Application.DTOs.Task;

public class UploadTask
{
    public UploadTask(string url, string filePath)
    {
        Url = url;
        FilePath = filePath;
    }

    public string Url { get; }
    public string FilePath { get; }
}
