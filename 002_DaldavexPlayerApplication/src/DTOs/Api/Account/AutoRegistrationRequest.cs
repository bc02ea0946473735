/*
 * Request body for automatic registration: a registration code plus free-form settings and a
 * restriction list, all initialized empty so none is null when left unset.
 */
using Daldavex.Player.Application.DTOs.Api.Restrictions;

namespace Daldavex.Player.Application.DTOs.Api.Account;

public class AutoRegistrationRequest
{
    public string RegistrationCode { get; set; } = string.Empty;

    public Dictionary<string, object> Settings { get; set; } = new();

    public ICollection<RestrictionRequest> Restrictions { get; set; } = [];
}
