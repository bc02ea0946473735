/*
 * Remote task message: an optional task id, an operation name and a parameter string, all
 * nullable.
 */
using System.Text.Json.Serialization;

namespace Daldavex.Player.Application.DTOs.Pns;

public class TaskRequest
{
    public string? TaskId { get; set; }
    public string? Operation { get; set; }
    public string? Params { get; set; }
}
