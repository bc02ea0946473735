/*
 * Builds a Multimedia filter that starts as match-all and adds id and download-state conditions
 * only when they are set.
 */
using System.Linq.Expressions;
using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Domain.AggregateModels.Media.Specifications;

public class MultimediaSpecification : Specification<Multimedia>
{

    public IEnumerable<Guid> MediaIds { get; set; } = Array.Empty<Guid>();
    public DownloadStates State { get; set; }

    public override Expression<Func<Multimedia, bool>> ToExpression()
    {
        Expression<Func<Multimedia, bool>> specification = task => true;

        // An empty MediaIds adds no condition, so it matches all media rather than none.
        if (MediaIds.Any())
        {
            specification = specification.And(media => MediaIds.Contains(media.MultimediaId));
        }

        if (State != null)
        {
            specification = specification.And(media => media.DownloadStateId == State.Id);
        }

        return specification;
    }
}
