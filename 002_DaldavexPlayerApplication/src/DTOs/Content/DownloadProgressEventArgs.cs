namespace Daldavex.Player.Application.DTOs.Content;

/// <summary>
/// Progress of a download run: the current item of TotalItems, its own percent and the overall percent.
/// </summary>
public class DownloadProgressEventArgs : EventArgs
{
    public int ActualIndex { get; set; }
    public int TotalItems { get; set; }
    public int ActualItemProgress { get; set; }
    public int GlobalProgress { get; set; }

    public override string ToString() =>
        $"Downloading {ActualIndex}/{TotalItems}: item {ActualItemProgress}%, total {GlobalProgress}%";
}
