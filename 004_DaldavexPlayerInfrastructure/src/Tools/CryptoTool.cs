/*
 * Computes SHA-256 digests, HMAC-SHA256 and HMAC-MD5 codes, and checks strings or files against
 * expected hashes. String overloads UTF-8 encode text and keys and delegate to the byte-array
 * overloads. Each call creates and disposes its own algorithm instance, so calls share no state.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Daldavex.Player.Application.Tools;

namespace Daldavex.Player.Infrastructure.Tools;

internal class CryptoTool : ICryptoTool
{
    public string GetHmacSha256Base64(string input, string key)
    {
        return GetHmacSha256Base64(Encoding.UTF8.GetBytes(input), Encoding.UTF8.GetBytes(key));
    }

    /// <summary>
    /// A 32-byte HMAC-SHA256 always encodes to 44 Base64 characters.
    /// </summary>
    public string GetHmacSha256Base64(byte[] input, byte[] key)
    {
        using var hmac = new HMACSHA256(key);
        var hash = hmac.ComputeHash(input);
        return Convert.ToBase64String(hash);
    }
    
    public byte[] GetHmacSha256(string input, byte[] key)
    {
        using var hmac = new HMACSHA256(key);
        var hash = hmac.ComputeHash(Encoding.UTF8.GetBytes(input));
        return hash;
    }
    public byte[] GetHmacSha256(string input, string key)
    {
        return GetHmacSha256(input, Encoding.UTF8.GetBytes(key));
    }
    public string GetSha256Base64(string input)
    {
        return GetSha256Base64(Encoding.UTF8.GetBytes(input));
    }

    public string GetSha256Base64(byte[] input)
    {
        using var sha256 = SHA256.Create();
        byte[] hashBytes = sha256.ComputeHash(input);
        return Convert.ToBase64String(hashBytes);
    }
    public string GetSha256Base16(string input)
    {
        return GetSha256Base16(Encoding.UTF8.GetBytes(input));
    }

    /// <summary>
    /// BitConverter gives dash-separated uppercase pairs such as "AB-01"; stripping dashes and
    /// lowercasing yields "ab01", so a 32-byte digest becomes 64 lowercase hex characters.
    /// </summary>
    public string GetSha256Base16(byte[] input)
    {
        using var sha256 = SHA256.Create();
        byte[] hashBytes = sha256.ComputeHash(input);
        return BitConverter.ToString(hashBytes).Replace("-", string.Empty).ToLower();
    }

     public string GetMd5Hash(string input)
     {
         return GetMd5Hash(input, "");
     }
    public string GetMd5Hash(string input, string salt)
    {
        return GetMd5Hash(input, Encoding.UTF8.GetBytes(salt));
    }
    

    /// <summary>
    /// Uses HMAC-MD5 keyed by the salt rather than a plain MD5 digest; the 16-byte result becomes
    /// 24 Base64 characters.
    /// </summary>
    public string GetMd5Hash(string input, byte[] salt)
    {
        using var hmac = new HMACMD5(salt);
        byte[] hashBytes = hmac.ComputeHash(Encoding.UTF8.GetBytes(input));
        return Convert.ToBase64String(hashBytes);
    }
    
    /// <summary>
    /// Matches only a hash produced by the unsalted GetMd5Hash overload, compared ordinally
    /// ignoring case.
    /// </summary>
    public bool VerifyMd5Hash(string input, string hash)
    {
        var hashOfInput = GetMd5Hash(input);
        var comparer = StringComparer.OrdinalIgnoreCase;
        return comparer.Compare(hashOfInput, hash) == 0;
    }
    
    /// <summary>
    /// Uses plain MD5, not the HMAC of GetMd5Hash, and compares case-sensitively against lowercase
    /// hex, so an uppercase expected hash does not match.
    /// </summary>
    public bool VerifyMd5HashFromFilePath(string input, string hash)
    {
        using var md5 = MD5.Create();
        using var fs = File.OpenRead(input);
        return BitConverter.ToString(md5.ComputeHash(fs)).Replace("-", "").ToLowerInvariant()!.Equals(hash);
    }
    
    /// <summary>
    /// Unlike the MD5 file check, this comparison ignores case.
    /// </summary>
    public bool VerifySha256HashFromFilePath(string input, string hash)
    {
        using var sha256 = SHA256.Create();
        using var fs = File.OpenRead(input);
        return BitConverter.ToString(sha256.ComputeHash(fs)).Replace("-", "").ToLowerInvariant()!.Equals(hash, StringComparison.OrdinalIgnoreCase);

    }

    public bool VerifyMd5Hash(string input, string hash, string salt)
    {
        var hashOfInput = GetMd5Hash(input, salt);
        var comparer = StringComparer.OrdinalIgnoreCase;
        return comparer.Compare(hashOfInput, hash) == 0;
    }
}
