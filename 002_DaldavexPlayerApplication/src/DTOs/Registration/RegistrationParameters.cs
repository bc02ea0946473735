/*
 * Registration details raised as event arguments: display text, codes, a URL and an optional QR
 * bitmap.
 */
using System.Drawing;

namespace Daldavex.Player.Application.DTOs.Registration;

/// <summary>
/// Deriving from EventArgs lets one instance serve both as the registration data and as the payload
/// of an event handler.
/// </summary>
public class RegistrationParameters : EventArgs, IRegistrationParameters
{
    public string ApplicationInformation { get; set; } = string.Empty;
    public string AutoRegistrationCode { get; set; } = string.Empty;
    public string RegistrationUrl { get; set; } = string.Empty;
    public Bitmap? RegistrationQr { get; set; }
    public string? SimplifiedCode { get; set; }
}
