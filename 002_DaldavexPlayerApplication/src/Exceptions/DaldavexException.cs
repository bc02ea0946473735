namespace Daldavex.Player.Application.Exceptions;

public class DaldavexException : Exception
{
    /// <summary>
    /// ErrorCode has a private setter and is never assigned here, so it stays at its initial value.
    /// </summary>
    public string ErrorCode { get; private set; } = default!;
}
