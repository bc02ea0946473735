/*
 * Exception whose message is its error code, also exposed as ErrorCode.
 */
namespace Daldavex.Player.Application.Exceptions;

public class DaldavexException : Exception
{
    public DaldavexException(string errorCode) : base(errorCode)
    {
        ErrorCode = errorCode;
    }

    public string ErrorCode { get; private set; }
}
