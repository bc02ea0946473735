/*
 * Declares a single call that fetches a software response by its integer id.
 */
using Daldavex.Player.Application.DTOs.Api.Software;

namespace Daldavex.Player.Application.Services.Infrastructure.Api;

public interface ISoftwareService
{
    Task<SoftwareResponse> GetSoftwareByIdAsync(int id);
}
