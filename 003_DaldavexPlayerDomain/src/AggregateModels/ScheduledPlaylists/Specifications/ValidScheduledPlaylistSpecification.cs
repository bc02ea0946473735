/*
 * Filters scheduled playlists against a reference time fixed at construction.
 */
using System.Linq.Expressions;
using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Domain.AggregateModels.ScheduledPlaylists.Specifications;

/// <summary>
/// Specification referencing future or currently running scheduled playlists
/// </summary>
public class ValidScheduledPlaylistSpecification : Specification<ScheduledPlaylist>
{
    public ValidScheduledPlaylistSpecification (DateTime dateTime)
    {
        DateTime = dateTime;
    }

    public DateTime DateTime { get; }

    public override Expression<Func<ScheduledPlaylist, bool>> ToExpression ()
    {
        // With a reference of 10:00, a start of 09:00 and an end of 11:00 matches; an end of
        // exactly 10:00 does not; a start of 10:00 or later always matches.
        return scheduledPlaylist => scheduledPlaylist.StartDate >= DateTime
                                    || (scheduledPlaylist.StartDate <= DateTime && scheduledPlaylist.EndDate > DateTime);
    }
}
