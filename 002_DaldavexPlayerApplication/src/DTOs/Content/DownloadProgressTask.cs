namespace Daldavex.Player.Application.DTOs.Content;

/// <summary>
/// The outcome of one download.
/// </summary>
public class DownloadProgressTask(Guid id)
{
    public Guid Id { get; } = id;
    /// <summary>
    /// Each flag only ever goes from false to true, and nothing here stops both from being set.
    /// </summary>
    public bool IsCompleted { get; private set; }
    public bool IsFailed { get; private set; }

    public void MarkAsCompleted() => IsCompleted = true;

    public void MarkAsFailed() => IsFailed = true;
}
