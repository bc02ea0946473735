/*
 * Base for the API services. Each Execute method builds a JSON RestRequest on the base path given
 * by the subclass, sends it through the shared IApiRestClient, and either returns the deserialized
 * body or throws ApiException. The Build methods join the base path with the per-call path, and
 * the Execute methods differ only in verb and in whether a response body is read. A failure
 * carries the status code, error message, raw content and inner exception, so callers handle
 * transport errors and non-success statuses the same way.
 */
using Daldavex.Player.Application.Exceptions.Api;
using Daldavex.Player.Application.Extensions;
using RestSharp;

namespace Daldavex.Player.Infrastructure.Services.Api;

public abstract class ApiRestClientService
{
    private string _basePath;
    private IApiRestClient _restClient;

    protected ApiRestClientService(IApiRestClient apiRestClient, string basePath = "/")
    {
        _restClient = apiRestClient;
        // Fixed per service; every request path is combined onto it.
        _basePath = basePath;
    }

    public Task<TResponse> ExecutePostAsync<TRequest, TResponse>(TRequest request) where TRequest : class
    {
        return ExecutePostAsync<TRequest, TResponse>(string.Empty, request);
    }

    public async Task<TResponse> ExecutePostAsync<TRequest, TResponse>(string path, TRequest request)
        where TRequest : class
    {
        var restRequest = BuildPostRequest(path, request);

        var restResponse = await _restClient.ExecuteAsync<TResponse>(restRequest);

        // IsSuccessful is false both for a non-2xx status and for a request that never completed;
        // in either case Data is not returned.
        if (restResponse.IsSuccessful) return restResponse.Data;

        throw new ApiException(restResponse.StatusCode, restResponse.ErrorMessage, restResponse.Content,
            restResponse.ErrorException);
    }

    public async Task ExecutePostAsync<TRequest>(TRequest request) where TRequest : class
    {
        // With two arguments and no TResponse to infer, this resolves to the overload below that
        // reads no body, not to the one above.
        await ExecutePostAsync(string.Empty, request);
    }

    public async Task ExecutePostAsync<TRequest>(string path, TRequest request) where TRequest : class
    {
        var restRequest = BuildPostRequest(path, request);

        var restResponse = await _restClient.ExecuteAsync(restRequest);

        if (restResponse.IsSuccessful) return;

        throw new ApiException(restResponse.StatusCode, restResponse.ErrorMessage, restResponse.Content,
            restResponse.ErrorException);
    }

    public async Task<TResponse> ExecutePutAsync<TRequest, TResponse>(string path, TRequest request)
        where TRequest : class
    {
        var restRequest = BuildPutRequest(path, request);

        var restResponse = await _restClient.ExecuteAsync<TResponse>(restRequest);

        if (restResponse.IsSuccessful) return restResponse.Data;

        throw new ApiException(restResponse.StatusCode, restResponse.ErrorMessage, restResponse.Content,
            restResponse.ErrorException);
    }

    public async Task ExecutePutAsync<TRequest>(string path, TRequest request) where TRequest : class
    {
        var restRequest = BuildPutRequest(path, request);

        var restResponse = await _restClient.ExecuteAsync(restRequest);

        if (restResponse.IsSuccessful) return;

        throw new ApiException(restResponse.StatusCode, restResponse.ErrorMessage, restResponse.Content,
            restResponse.ErrorException);
    }

    /// <summary>
    /// Services that pass no path fetch the root of their base path through the "/" default.
    /// </summary>
    public async Task<TResponse> ExecuteGetAsync<TResponse>(string path = "/")
    {
        var restRequest = BuildGetRequest(path);

        var restResponse = await _restClient.ExecuteAsync<TResponse>(restRequest);

        if (restResponse.IsSuccessful) return restResponse.Data;

        throw new ApiException(restResponse.StatusCode, restResponse.ErrorMessage, restResponse.Content,
            restResponse.ErrorException);
    }

    public RestRequest BuildGetRequest(string path)
    {
        // RequestFormat is set even though a GET carries no body, matching the other builders.
        return new RestRequest(_basePath.CombineUri(path))
        {
            RequestFormat = DataFormat.Json
        };
    }

    public RestRequest BuildPostRequest<T>(string path, T data) where T : class
    {
        var request = new RestRequest(_basePath.CombineUri(path), Method.Post)
        {
            RequestFormat = DataFormat.Json
        };

        // A null body leaves the request without content, so a POST can be sent with no payload.
        return data == null ? request : request.AddJsonBody(data);
    }

    public RestRequest BuildPutRequest<T>(string path, T data) where T : class
    {
        var request = new RestRequest(_basePath.CombineUri(path), Method.Put)
        {
            RequestFormat = DataFormat.Json
        };

        return data == null ? request : request.AddJsonBody(data);
    }
}
