/*
 * Declares one asynchronous upload of an upload task that returns a boolean.
 */
using Daldavex.Player.Application.DTOs.Task;

namespace Daldavex.Player.Application.Services.Infrastructure;

public interface IUploadService
{
    Task<bool> UploadAsync(UploadTask uploadTask);
}
