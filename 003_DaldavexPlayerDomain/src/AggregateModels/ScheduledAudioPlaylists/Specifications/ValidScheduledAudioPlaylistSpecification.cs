/*
 * Filters scheduled audio playlists against a reference time fixed at construction.
 */
using System.Linq.Expressions;
using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Domain.AggregateModels.ScheduledAudioPlaylists.Specifications;

/// <summary>
/// Specification referencing future or currently running scheduled audio playlists
/// </summary>
public class ValidScheduledAudioPlaylistSpecification : Specification<ScheduledAudioPlaylist>
{
    public ValidScheduledAudioPlaylistSpecification (DateTime dateTime)
    {
        DateTime = dateTime;
    }

    public DateTime DateTime { get; }

    public override Expression<Func<ScheduledAudioPlaylist, bool>> ToExpression ()
    {
        // With a reference of 10:00, a start of 09:00 and an end of 11:00 matches; a start of
        // 09:00 and an end of 10:00 does not; a start of 10:00 matches whatever its end is.
        return scheduledPlaylist => scheduledPlaylist.StartDate >= DateTime
                                    || (scheduledPlaylist.StartDate <= DateTime && scheduledPlaylist.EndDate > DateTime);
    }
}
