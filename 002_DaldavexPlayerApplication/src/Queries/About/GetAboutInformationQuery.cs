/*
 * Mediator request with no parameters that asks for the about information.
 */
using Mediator;
using Daldavex.Player.Application.DTOs.About;

namespace Daldavex.Player.Application.Queries.About;

public class GetAboutInformationQuery :IRequest<AboutInfo>
{
}
