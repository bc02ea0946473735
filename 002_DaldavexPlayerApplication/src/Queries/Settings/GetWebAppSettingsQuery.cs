/*
 * Mediator request with no parameters for web app settings as a string map.
 */
using Mediator;

namespace Daldavex.Player.Application.Queries.Settings;

public class GetWebAppSettingsQuery : IRequest<Dictionary<string, string>>
{
}
