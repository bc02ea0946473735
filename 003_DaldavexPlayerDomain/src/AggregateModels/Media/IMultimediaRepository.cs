using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Domain.AggregateModels.Media;

/// <summary>
/// Adds nothing to IRepository; media are keyed by Guid.
/// </summary>
public interface IMultimediaRepository : IRepository<Guid, Multimedia>
{
}
