namespace Daldavex.Player.Common.Constants;

/// <summary>
/// The checksum a downloaded file is verified with.
/// </summary>
public enum FileHashAlgorithm
{
    MD5,
    SHA256
}
