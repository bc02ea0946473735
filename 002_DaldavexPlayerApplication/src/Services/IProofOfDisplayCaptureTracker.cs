using Daldavex.Player.Application.DTOs.ProofOfDisplay;

namespace Daldavex.Player.Application.Services;

/// <summary>
/// Tracks proof-of-display captures per playlist id and version, so each item is captured once per
/// cycle and the cycle's captures are handed off exactly once.
/// </summary>
public interface IProofOfDisplayCaptureTracker
{
    /// <summary>
    /// Whether any capture has already been taken for this playlist version.
    /// </summary>
    bool HasActiveCycle(string playlistId, string playlistVersion);

    /// <summary>
    /// Registers intent to capture one item, starting a new cycle if this playlist version
    /// was not already being tracked. Returns whether the capture should proceed — false when
    /// that item was already captured this cycle (possibly by a looped play of the same item).
    /// </summary>
    bool TryBeginCapture(string playlistId, string playlistVersion, int itemId);

    /// <summary>
    /// Buffers captures under the playlist version until the cycle is flushed.
    /// </summary>
    void RecordCaptures(string playlistId, string playlistVersion, IEnumerable<PendingCapture> captures);

    /// <summary>
    /// Whether registered exposures cover every item of the playlist version at least once.
    /// When the worker runs dry earlier (e.g. delayed uploads), buffered captures stay until all the items are captured.
    /// </summary>
    bool IsCycleComplete(string playlistId, string playlistVersion, IReadOnlySet<int> allItemIds);

    /// <summary>
    /// Hands off every capture recorded for this playlist version and clears the cycle.
    /// Returns false on a repeat call (e.g. the queue ran dry and then restarted) so no
    /// capture is ever uploaded twice.
    /// </summary>
    bool TryFlushCycle(string playlistId, string playlistVersion, out IReadOnlyList<PendingCapture> captures);
}
