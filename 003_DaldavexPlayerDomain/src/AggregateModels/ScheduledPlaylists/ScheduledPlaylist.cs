/*
 * Time window in which a playlist, named by a string id and a version, is scheduled. Each call to
 * the public constructor queues a creation event on the Entity base, so every new instance
 * announces itself once. Id is not set here.
 */
using Daldavex.Player.Domain.AggregateModels.ScheduledPlaylists.Events;
using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Domain.AggregateModels.ScheduledPlaylists;

public class ScheduledPlaylist : Entity, IAggregateRoot
{
    // Constructor for code instantiation
    public ScheduledPlaylist (string playlistId, DateTime startDate, DateTime endDate, string version)
    {
        PlaylistId = playlistId;
        StartDate = startDate;
        EndDate = endDate;
        Version = version;
        
        AddDomainEvent (new ScheduledPlaylistCreatedEvent(this));
    }
    
    public int Id { get; private set; }
    public string PlaylistId { get; private set; }
    public DateTime StartDate { get; private set; }
    public DateTime EndDate { get; private set; }
    public string Version { get; private set; }
}
