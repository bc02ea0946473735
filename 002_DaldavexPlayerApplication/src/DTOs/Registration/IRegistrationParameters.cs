/*
 * Groups the registration values as settable strings, plus an optional System.Drawing bitmap for a
 * QR image.
 */
using System.Drawing;

namespace Daldavex.Player.Application.DTOs.Registration;

public interface IRegistrationParameters
{
    string ApplicationInformation { get; set; }
    string AutoRegistrationCode { get; set; }
    string RegistrationUrl { get; set; }
    Bitmap? RegistrationQr { get; set; }
    string SimplifiedCode { get; set; }
}
