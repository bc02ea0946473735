/*
 * Signs each outgoing RestSharp request with an HMAC-SHA256 scheme. A canonical form of the
 * request is hashed and combined with the algorithm name and a UTC timestamp into a string to
 * sign. A signing key is derived from the password, the timestamp and the key, and the resulting
 * hex signature is written into the Authorization header. Credentials come from the constructor
 * and can be replaced through UpdateCredentials, which takes effect on the next request.
 */
using System.Collections.Concurrent;
using System.Globalization;
using System.Text;
using System.Web;
using Daldavex.Player.Infrastructure.Tools;
using RestSharp;
using RestSharp.Authenticators;

namespace Daldavex.Player.Infrastructure.Services.Api;

internal class PrinovioHmacSha256Authenticator : IAuthenticator
{
    private const string AlgorithmSha256 = "PRINOVIO-HMAC-SHA256";

    private readonly CryptoTool _cryptoTool;
    private string _key;
    private string _password;

    public PrinovioHmacSha256Authenticator(string key, string password)
    {
        _cryptoTool = new CryptoTool();
        _key = key;
        _password = password;
    }

    public ValueTask Authenticate(IRestClient client, RestRequest request,
        CancellationToken cancellationToken = default)
    {
        // If either credential is missing, no header is added and the request goes out unsigned.
        if (string.IsNullOrEmpty(_key) || string.IsNullOrEmpty(_password))
        {
            return ValueTask.CompletedTask;
        }
        
        // The same timestamp is used in the string to sign, in the key derivation and in the
        // header, so the receiver can rebuild the same signature.
        var timeStamp = DateTime.UtcNow.ToString("yyyyMMddTHHmmssZ", CultureInfo.InvariantCulture);

        var canonicalRequest = GetCanonicalRequest(client, request);
        var stringToSign = GetStringToSign(timeStamp, canonicalRequest);
        // The key is built as a chain: the timestamp is hashed with the password, the key is
        // hashed with that result, and the string to sign is hashed with the final signing key.
        var dateKey = _cryptoTool.GetHmacSha256(timeStamp, _password);
        var signingKey = _cryptoTool.GetHmacSha256(_key, dateKey);
        var signatureBytes = _cryptoTool.GetHmacSha256(stringToSign, signingKey);
        var signature = ConvertToHexadecimal(signatureBytes);

        // The header value is the algorithm name and a space, followed by the key, timestamp and
        // signature separated by commas.
        var authorization = $"{AlgorithmSha256} {_key},{timeStamp},{signature}";
        // AddOrUpdate replaces any Authorization header already on the request instead of adding a
        // second one.
        request.AddOrUpdateParameter(new HeaderParameter(KnownHeaders.Authorization, authorization));

        return ValueTask.CompletedTask;
    }

    public void UpdateCredentials(string deviceKey, string devicePassword)
    {
        _key = deviceKey;
        _password = devicePassword;
    }

    private static string GetCanonicalRequest(IRestClient client, RestRequest request)
    {
        var canonicalRequest = new LinkedList<string>();
        canonicalRequest.AddLast(request.Method.ToString().ToUpper());
        var uri = client.BuildUriWithoutQueryParameters(request);
        canonicalRequest.AddLast(uri.Host.ToLower());
        // The path loses its leading slash, is lowercased and gets a trailing slash. So
        // /v2/proofOfDisplay/sync becomes v2/proofofdisplay/sync/, and the root path / stays /.
        canonicalRequest.AddLast(!string.IsNullOrEmpty(uri.AbsolutePath)
            ? uri.AbsolutePath.TrimStart('/').ToLower() + "/"
            : "/");

        // Only query-string parameters are signed, and a null name or value becomes an empty
        // string.
        var queryParams = request.Parameters.Where(parameter => parameter.Type == ParameterType.QueryString)
            .Select(parameter => new KeyValuePair<string, string>(
                parameter.Name != null ? UriEncode(parameter.Name) : "",
                parameter.Value != null ? UriEncode(parameter.Value.ToString()!) : "")).ToList();

        var queryStringBuilder = new StringBuilder();
        // Sorting by key and then by value makes the query part independent of the order in which
        // parameters were added, so b=2 and a=1 become a=1&b=2.
        foreach (var queryParam in queryParams.OrderBy(queryParam => queryParam.Key)
                     .ThenBy(queryParam => queryParam.Value).ToList())
        {
            if (queryStringBuilder.Length > 0)
            {
                queryStringBuilder.Append('&');
            }

            queryStringBuilder.Append($"{queryParam.Key}={queryParam.Value}");
        }

        canonicalRequest.AddLast(queryStringBuilder.ToString());

        // The parts are joined with \n; with no query parameters, the last line is empty.
        return string.Join('\n', canonicalRequest);
    }

    private string GetStringToSign(string timeStamp, string canonicalRequest)
    {
        var stringToSignBuilder = new LinkedList<string>();
        stringToSignBuilder.AddLast(AlgorithmSha256);
        stringToSignBuilder.AddLast(timeStamp);
        stringToSignBuilder.AddLast(_cryptoTool.GetSha256Base16(canonicalRequest));

        return string.Join('\n', stringToSignBuilder);
    }

    private static string UriEncode(string input)
    {
        // Decoding first makes an already-encoded input and its raw form encode the same way. For
        // example, a+b decodes to a b and then escapes to a%20b.
        return Uri.EscapeDataString(HttpUtility.UrlDecode(input));
    }

    private static string ConvertToHexadecimal(byte[] dataBytes)
    {
        // BitConverter produces dash-separated upper-case pairs such as AB-CD; the dashes are
        // removed and the result lowercased to abcd.
        return BitConverter.ToString(dataBytes).Replace("-", string.Empty).ToLower();
    }
}
