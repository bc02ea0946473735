/*
 * Exception for a failed API call that keeps the HTTP status code and the response body next to
 * the message and inner exception. ToString puts both ahead of the base text.
 */
using System.Net;

namespace Daldavex.Player.Application.Exceptions.Api;

public class ApiException : Exception
{
    public HttpStatusCode HttpStatusCode { get; private set; }

    public string Content { get; private set; } = default!;

    public ApiException(HttpStatusCode code, string errorMessage, string content, Exception innerException) : base(errorMessage,innerException)
    {
        HttpStatusCode = code;
        Content = content;
    }

    public override string ToString()
    {
        return $"HttpStatusCode={HttpStatusCode}, Content={Content}. {base.ToString()}";
    }
}
