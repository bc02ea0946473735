using System.Linq.Expressions;
using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Domain.AggregateModels.ScheduledPlaylists.Specifications;

/// <summary>
///  Specification defining current scheduled playlist (where current datetime is between start-date and end-date).
/// </summary>
public class CurrentScheduledPlaylistSpecification : Specification<ScheduledPlaylist>
{

    /// <summary>
    /// The window is half-open: StartDate is included and EndDate is excluded.
    /// </summary>
    public CurrentScheduledPlaylistSpecification (DateTime dateTime)
    {
        DateTime = dateTime;
    }

    public DateTime DateTime { get; }

    public override Expression<Func<ScheduledPlaylist, bool>> ToExpression ()
    {
        // For example, a schedule from 10:00 to 11:00 is current at 10:00 and not at 11:00, so
        // back-to-back windows never overlap.
        return scheduledPlaylist => DateTime >= scheduledPlaylist.StartDate && DateTime < scheduledPlaylist.EndDate;
    }
}
