/*
 * Describes a software package by integer id, code and name, with an MD5 string, an integer
 * length, a URL and a deployment type; every string defaults to empty rather than null.
 */
namespace Daldavex.Player.Application.DTOs.Api.Software;

public class SoftwareResponse
{
    public int Id { get; set; }
    public string Code { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
    public string Md5 { get; set; } = string.Empty;
    public int Length { get; set; }
    public string Url { get; set; } = string.Empty;
    public string DeploymentType { get; set; } = string.Empty;
}
