/*
 * Mediator request with no parameters for media whose download is still pending.
 */
using Mediator;
using Daldavex.Player.Application.DTOs.Media;

namespace Daldavex.Player.Application.Queries.Media;

public class GetPendingMultimediaQuery : IRequest<List<Multimedia>>
{
}
