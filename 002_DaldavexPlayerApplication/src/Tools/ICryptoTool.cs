/*
 * Declares the hashing helpers: HMAC-SHA256 as raw bytes or Base64 with string or byte keys, MD5
 * with an optional string or byte salt, and SHA-256 as Base16 or Base64. It also declares boolean
 * checks of an input against a given MD5 hash, with or without salt, or against a SHA-256 hash.
 */
namespace Daldavex.Player.Application.Tools;

public interface ICryptoTool
{
    byte[] GetHmacSha256(string input, byte[] key);
    byte[] GetHmacSha256(string input, string key);
    string GetHmacSha256Base64(byte[] input, byte[] key);
    string GetHmacSha256Base64(string input, string key);
    string GetMd5Hash(string input);
    string GetMd5Hash(string input, byte[] salt);
    string GetMd5Hash(string input, string salt);
    string GetSha256Base16(byte[] input);
    string GetSha256Base16(string input);
    string GetSha256Base64(byte[] input);
    string GetSha256Base64(string input);
    bool VerifyMd5Hash(string input, string hash);
    bool VerifyMd5Hash(string input, string hash, string salt);
    bool VerifyMd5HashFromFilePath(string input, string hash);
    bool VerifySha256HashFromFilePath(string input, string hash);
}
