using System.Linq.Expressions;
using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Domain.AggregateModels.ScheduledAudioPlaylists.Specifications;

/// <summary>
///  Specification defining current scheduled audio playlist (where current datetime is between start-date and end-date).
/// </summary>
public class CurrentScheduledAudioPlaylistSpecification : Specification<ScheduledAudioPlaylist>
{
    /// <summary>
    /// Half-open window: StartDate is included and EndDate is excluded, so a schedule ending at
    /// 11:00 is not current at 11:00.
    /// </summary>
    public CurrentScheduledAudioPlaylistSpecification (DateTime dateTime)
    {
        DateTime = dateTime;
    }

    public DateTime DateTime { get; }

    public override Expression<Func<ScheduledAudioPlaylist, bool>> ToExpression ()
    {
        // Uses the same bounds as the visual playlist specification, so audio and visual switch
        // over at the same instant.
        return scheduledPlaylist => DateTime >= scheduledPlaylist.StartDate && DateTime < scheduledPlaylist.EndDate;
    }
}
