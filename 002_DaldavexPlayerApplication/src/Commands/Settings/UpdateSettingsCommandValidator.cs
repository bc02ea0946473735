/*
 * FluentValidation rules that an UpdateSettingsCommand must pass before
 * UpdateSettingsCommandHandler changes anything. They cover string formats, numeric ranges and
 * required text fields.
 */
using FluentValidation;

namespace Daldavex.Player.Application.Commands.Settings;

public class UpdateSettingsCommandValidator : AbstractValidator<UpdateSettingsCommand>
{
    public UpdateSettingsCommandValidator()
    {
        // AutoRestartTime must be 24-hour HH:mm with two-digit hours: "07:30" and "23:59" pass,
        // while "7:30" and "24:00" fail.
        RuleFor(command => command.AutoRestartTime).NotEmpty().Matches("^(0[0-9]|1[0-9]|2[0-3]):[0-5][0-9]$");
        RuleFor(command => command.BeatTime).GreaterThan(15);
        RuleFor(command => command.DeviceName).NotEmpty();
        RuleFor(command => command.LockPassword).NotEmpty();
        RuleFor(command => command.IdleTime).GreaterThan(0);
        // Bounds are exclusive, so ±65535 themselves are rejected.
        RuleFor(command => command.PivotX).GreaterThan(-65535).LessThan(65535);
        RuleFor(command => command.PivotY).GreaterThan(-65535).LessThan(65535);
        RuleFor(command => command.Width).GreaterThan(1).LessThan(65535);
        RuleFor(command => command.Height).GreaterThan(1).LessThan(65535);
        // Both IdleTime rules apply, so a value must be above 5 to pass.
        RuleFor(command => command.IdleTime).GreaterThan(5);
        RuleFor(command => command.WebHost).NotEmpty();
        RuleFor(command => command.WebPort).GreaterThan(0).LessThan(65535);
        // Only the exact lowercase schemes "http" and "https" match.
        RuleFor(command => command.WebScheme).NotEmpty().Matches("^https?$");
        RuleFor(command => command.StorageLocation).NotEmpty();
    }
}
