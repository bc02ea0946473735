/*
 * Repairs two fields of a settings update request in place and returns that same object. A
 * non-null AutoRestartTime that fails the hour-minute pattern becomes "03:00". When LockSettings
 * is on and LockPassword is null or empty, the password gets a fixed default.
 */
using Daldavex.Player.Application.DTOs.Settings;
using Daldavex.Player.Application.Tools;

namespace Daldavex.Player.Validators;

public static class SettingsRequestValidator
{
    public static UpdateSettingsRequest ValidateAndSetDefaults(UpdateSettingsRequest updateSettingsRequest)
    {
        if (updateSettingsRequest.AutoRestartTime != null && !RegexCompliance.HourMinuteTimeCompliant().IsMatch(updateSettingsRequest.AutoRestartTime))
        {
            updateSettingsRequest.AutoRestartTime = "03:00";
        }

        if (string.IsNullOrEmpty(updateSettingsRequest.LockPassword) && updateSettingsRequest.LockSettings)
        {
            updateSettingsRequest.LockPassword = "987654";
        }

        return updateSettingsRequest;
    }
}
