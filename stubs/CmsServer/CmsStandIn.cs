// Stand-in for the signage server the player talks to (REST v2 API, stats API, audience /media, CDN
// downloads, signed uploads), for tests only: the real server commands other machines and is not
// rebuilt here. Own code. It runs in-process on 127.0.0.1 on a free port, keeps every request it
// receives and answers only what the test put into it:
// - Respond(method, path, status, body) sets the JSON answer of a route; AddFile(path, bytes) serves a
//   file to GET. A path is matched without its query, case-insensitively, with or without a trailing
//   '/'; a path ending in '*' matches every path that starts with what comes before it.
// - A POST, PUT or DELETE with no answer set is accepted: 200 with an empty body (a signed upload is a
//   PUT of the raw file; its bytes are kept). Any other request with no answer set gets 404.
using System.Collections.Concurrent;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;

namespace CmsServer;

/// <summary>A request the stand-in received. Path has no query; Query is the query string, with its '?'.</summary>
public sealed record CmsRequest(string Method, string Path, string? Authorization, string Body, byte[] Bytes, string Query);

public sealed class CmsStandIn : IAsyncDisposable
{
    private sealed record Answer(int Status, byte[] Body, string ContentType);

    private readonly WebApplication _app;
    private readonly ConcurrentDictionary<string, Answer> _answers = new(StringComparer.OrdinalIgnoreCase);
    private readonly List<CmsRequest> _requests = [];

    private CmsStandIn(WebApplication app, Uri address)
    {
        _app = app;
        Host = address.Host;
        Port = address.Port;
        BaseUrl = $"http://{Host}:{Port}";
    }

    /// <summary>http://127.0.0.1:{Port}, without a trailing '/'.</summary>
    public string BaseUrl { get; }

    public string Host { get; }

    public int Port { get; }

    /// <summary>Every request received so far, oldest first.</summary>
    public IReadOnlyList<CmsRequest> Requests
    {
        get { lock (_requests) return _requests.ToList(); }
    }

    /// <summary>Starts a stand-in on 127.0.0.1 on a port the system chooses.</summary>
    public static async Task<CmsStandIn> StartAsync()
    {
        var builder = WebApplication.CreateEmptyBuilder(new WebApplicationOptions());
        builder.WebHost.UseKestrelCore().UseUrls("http://127.0.0.1:0");
        var app = builder.Build();
        CmsStandIn? standIn = null;
        app.Run(context => standIn!.HandleAsync(context));
        await app.StartAsync();
        standIn = new CmsStandIn(app, new Uri(app.Urls.First()));
        return standIn;
    }

    /// <summary>Sets what a route answers: the status and a JSON body (empty for none).</summary>
    public void Respond(string method, string path, int status, string body = "") =>
        _answers[Key(method, path)] = new Answer(status, Encoding.UTF8.GetBytes(body), "application/json");

    /// <summary>Serves bytes to GET path; the URL to hand the player is BaseUrl + path.</summary>
    public void AddFile(string path, byte[] bytes) =>
        _answers[Key("GET", path)] = new Answer(200, bytes, "application/octet-stream");

    /// <summary>The requests received on method and path (matched like routes), oldest first.</summary>
    public IReadOnlyList<CmsRequest> RequestsTo(string method, string path) =>
        Requests.Where(r => r.Method.Equals(method, StringComparison.OrdinalIgnoreCase) && Matches(path, r.Path)).ToList();

    /// <summary>The bytes of the last PUT to path (a signed upload), or null when none came.</summary>
    public byte[]? Uploaded(string path) => RequestsTo("PUT", path).LastOrDefault()?.Bytes;

    /// <summary>Waits until a request on method and path has come, polling; throws TimeoutException after the timeout.</summary>
    public async Task<CmsRequest> WaitForAsync(string method, string path, TimeSpan timeout)
    {
        var until = DateTime.UtcNow + timeout;
        while (true)
        {
            var found = RequestsTo(method, path).FirstOrDefault();
            if (found != null) return found;
            if (DateTime.UtcNow > until) throw new TimeoutException($"No {method} {path} within {timeout}");
            await Task.Delay(20);
        }
    }

    private async Task HandleAsync(HttpContext context)
    {
        var request = context.Request;
        using var buffer = new MemoryStream();
        await request.Body.CopyToAsync(buffer);
        var bytes = buffer.ToArray();
        var path = request.Path.Value ?? "/";
        lock (_requests)
        {
            _requests.Add(new CmsRequest(request.Method, path, request.Headers.Authorization.FirstOrDefault(),
                Encoding.UTF8.GetString(bytes), bytes, request.QueryString.Value ?? ""));
        }

        var answer = Find(request.Method, path);
        if (answer == null)
        {
            context.Response.StatusCode = HttpMethods.IsGet(request.Method) || HttpMethods.IsHead(request.Method) ? 404 : 200;
            return;
        }

        context.Response.StatusCode = answer.Status;
        context.Response.ContentLength = answer.Body.Length;
        if (answer.Body.Length == 0) return;
        context.Response.ContentType = answer.ContentType;
        await context.Response.Body.WriteAsync(answer.Body);
    }

    private Answer? Find(string method, string path)
    {
        if (_answers.TryGetValue(Key(method, path), out var exact)) return exact;
        // Of the prefix routes that match, the longest wins.
        return _answers
            .Where(a => a.Key.EndsWith('*') && a.Key.StartsWith(method + " ", StringComparison.OrdinalIgnoreCase)
                        && Matches(a.Key[(method.Length + 1)..], path))
            .OrderByDescending(a => a.Key.Length)
            .Select(a => a.Value)
            .FirstOrDefault();
    }

    private static bool Matches(string pattern, string path) =>
        pattern.EndsWith('*')
            ? ("/" + path.TrimStart('/')).StartsWith("/" + pattern[..^1].TrimStart('/'), StringComparison.OrdinalIgnoreCase)
            : Normalize(pattern).Equals(Normalize(path), StringComparison.OrdinalIgnoreCase);

    private static string Key(string method, string path) =>
        method.ToUpperInvariant() + " " + (path.EndsWith('*') ? "/" + path.TrimStart('/') : Normalize(path));

    // No query, one leading '/', no trailing '/': "v2/account/" and "/v2/account" are the same route.
    private static string Normalize(string path)
    {
        var query = path.IndexOf('?');
        return "/" + (query >= 0 ? path[..query] : path).Trim('/');
    }

    public async ValueTask DisposeAsync()
    {
        await _app.StopAsync();
        await _app.DisposeAsync();
    }
}
