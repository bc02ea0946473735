/*
 * Tracks one proof-of-display capture cycle at a time, keyed by playlist id and version, under a
 * single lock. Callers first begin a capture for each item with TryBeginCapture, which starts a
 * fresh cycle when the id or version differs. They then add results with RecordCaptures and test
 * IsCycleComplete. Finally, TryFlushCycle takes the collected captures and clears the cycle. Apart
 * from TryBeginCapture, calls naming a playlist or version other than the current one are ignored
 * or return false.
 */
using Daldavex.Player.Application.DTOs.ProofOfDisplay;

namespace Daldavex.Player.Application.Services;

internal class ProofOfDisplayCaptureTracker : IProofOfDisplayCaptureTracker
{
    /// <summary>
    /// Guards the four cycle fields below; every public member takes it.
    /// </summary>
    private readonly object _lock = new();
    private HashSet<int> _startedItemIds = new();
    private List<PendingCapture> _captures = new();
    private string? _cyclePlaylistId;
    private string? _cyclePlaylistVersion;

    public bool HasActiveCycle(string playlistId, string playlistVersion)
    {
        lock (_lock)
        {
            return IsCurrentCycle(playlistId, playlistVersion);
        }
    }

    public bool TryBeginCapture(string playlistId, string playlistVersion, int itemId)
    {
        lock (_lock)
        {
            // Switching playlist or version discards the previous cycle's started items and any
            // captures not yet flushed.
            if (!IsCurrentCycle(playlistId, playlistVersion))
            {
                _cyclePlaylistId = playlistId;
                _cyclePlaylistVersion = playlistVersion;
                _startedItemIds = [];
                _captures = [];
            }

            // Returns false when this item was already started in the current cycle, so each item
            // begins at most once per cycle.
            return _startedItemIds.Add(itemId);
        }
    }

    public void RecordCaptures(string playlistId, string playlistVersion, IEnumerable<PendingCapture> captures)
    {
        lock (_lock)
        {
            if (!IsCurrentCycle(playlistId, playlistVersion))
            {
                return;
            }

            _captures.AddRange(captures);
        }
    }

    public bool IsCycleComplete(string playlistId, string playlistVersion, IReadOnlySet<int> allItemIds)
    {
        lock (_lock)
        {
            // An empty item set never counts as complete.
            if (!IsCurrentCycle(playlistId, playlistVersion) || allItemIds.Count == 0)
            {
                return false;
            }

            // An item counts as done once any capture carries its ItemId. For example, ids {1,2,3}
            // with captures for 1 and 3 return false.
            var completedItemIds = _captures.Select(capture => capture.ItemId).ToHashSet();
            return allItemIds.All(id => completedItemIds.Contains(id));
        }
    }

    public bool TryFlushCycle(string playlistId, string playlistVersion,
        out IReadOnlyList<PendingCapture> captures)
    {
        lock (_lock)
        {
            if (!IsCurrentCycle(playlistId, playlistVersion))
            {
                captures = Array.Empty<PendingCapture>();
                return false;
            }

            // The caller gets a copy of the list. With both cycle ids now null, HasActiveCycle is
            // false until the next TryBeginCapture.
            captures = [.. _captures];
            _cyclePlaylistId = null;
            _cyclePlaylistVersion = null;
            _startedItemIds = [];
            _captures = [];
            return true;
        }
    }

    private bool IsCurrentCycle(string playlistId, string playlistVersion) =>
        _cyclePlaylistId == playlistId && _cyclePlaylistVersion == playlistVersion;
}
