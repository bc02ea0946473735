/*
 * Answers the pending-media query by filtering the multimedia repository on the pending download
 * state's Id. The matching entities are mapped to DTOs synchronously and returned in a completed
 * ValueTask.
 */
using Mediator;
using Daldavex.Player.Domain.AggregateModels.Media;

namespace Daldavex.Player.Application.Queries.Media;

public class GetPendingMultimediaQueryHandler : IRequestHandler<GetPendingMultimediaQuery, List<DTOs.Media.Multimedia>>
{
    private readonly IMultimediaRepository _multimediaRepository;

    public GetPendingMultimediaQueryHandler(IMultimediaRepository multimediaRepository)
    {
        _multimediaRepository = multimediaRepository;
    }
    public ValueTask<List<DTOs.Media.Multimedia>> Handle(GetPendingMultimediaQuery request, CancellationToken cancellationToken)
    {
        return ValueTask.FromResult(DTOs.Media.Multimedia.MakeMany(_multimediaRepository.List(entity => entity.DownloadStateId == DownloadStates.Pending.Id)).ToList());
    }
}
