using Daldavex.Player.Common.Constants;

namespace Daldavex.Player.Application.DTOs.Content;

/// <summary>
/// One file to download to DownloadPath; Md5 holds the expected hash whatever HashAlgorithm is.
/// </summary>
public class DownloadTask
{
    public Guid Id { get; init; }
    public string Url { get; init; } = string.Empty;
    public string Name { get; init; } = string.Empty;
    public string Extension { get; init; } = string.Empty;
    public string Md5 { get; init; } = string.Empty;
    public long Length { get; init; }
    public string DownloadPath { get; init; } = string.Empty;
    public FileHashAlgorithm HashAlgorithm { get; init; }
}
