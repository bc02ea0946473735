using System.Globalization;
using Daldavex.Player.Application.Commands.Settings;
using Daldavex.Player.Application.DTOs.Api.Restrictions;
using Daldavex.Player.Application.DTOs.Notifications;
using Daldavex.Player.Application.DTOs.Settings;
using Daldavex.Player.Application.Extensions;
using Daldavex.Player.Application.Strategies.Tasks;
using Microsoft.Extensions.DependencyInjection;

namespace Daldavex.Player.Tests.Application;

public class ApplicationRulesTests
{
    /// <summary>
    /// Quoted separators keep the parse independent of the culture. The format has four fraction
    /// digits and an offset, as in 2024-05-06T07:08:09.1230+00:00.
    /// </summary>
    private const string EventDateFormat = "yyyy'-'MM'-'dd'T'HH':'mm':'ss.ffffzzz";

    /// <summary>
    /// Every property here passes its rule, so the theory below can break exactly one property at a
    /// time.
    /// </summary>
    private static UpdateSettingsRequest ValidSettings() => new()
    {
        AutoRestartTime = "03:30", BeatTime = 30, DeviceName = "lobby", LockPassword = "1234", IdleTime = 10,
        Width = 1920, Height = 1080, WebHost = "127.0.0.1", WebPort = 443, WebScheme = "https", StorageLocation = "/data"
    };

    [Fact]
    public void A_complete_settings_request_is_valid()
    {
        Assert.True(new UpdateSettingsCommandValidator().Validate(new UpdateSettingsCommand(ValidSettings())).IsValid);
    }

    [Theory]
    [InlineData("AutoRestartTime", "24:00")]
    [InlineData("AutoRestartTime", "")]
    [InlineData("BeatTime", 15)]
    [InlineData("DeviceName", "")]
    [InlineData("LockPassword", "")]
    [InlineData("IdleTime", 5)]
    [InlineData("PivotX", 65535)]
    [InlineData("PivotY", -65535)]
    [InlineData("Width", 1)]
    [InlineData("Height", 65535)]
    [InlineData("WebHost", "")]
    [InlineData("WebPort", 0)]
    [InlineData("WebScheme", "ftp")]
    [InlineData("StorageLocation", "")]
    public void A_settings_request_fails_on_the_property_that_breaks_its_rule(string property, object value)
    {
        var settings = ValidSettings();
        // The property is set by name through reflection, so each InlineData value must have the
        // property's own type. An int given for a string property makes SetValue throw.
        typeof(UpdateSettingsRequest).GetProperty(property)!.SetValue(settings, value);

        var result = new UpdateSettingsCommandValidator().Validate(new UpdateSettingsCommand(settings));

        Assert.False(result.IsValid);
        // Distinct lets one property fail several rules. The single remaining name proves that no
        // other property failed.
        Assert.Equal([property], result.Errors.Select(error => error.PropertyName).Distinct());
    }

    [Fact]
    public void Restrictions_report_as_supported_exactly_the_tasks_that_have_a_registered_strategy()
    {
        // Only keyed ITaskStrategy registrations count, and their keys are cast to string. A key
        // of another type throws InvalidCastException here.
        var strategyKeys = new ServiceCollection().AddApplicationServices()
            .Where(descriptor => descriptor.ServiceType == typeof(ITaskStrategy) && descriptor.IsKeyedService)
            .Select(descriptor => (string)descriptor.ServiceKey!);

        var supportedTasks = RestrictionsBuilder.Build().Where(restriction => restriction is { Type: "task", Supported: true });

        // Both sides are ordered, so the order of registration does not matter. Duplicate names
        // still count.
        Assert.Equal(strategyKeys.Order(), supportedTasks.Select(restriction => restriction.Name).Order());
    }

    [Fact]
    public void Notification_requests_carry_the_class_name_the_constructor_values_and_the_event_date()
    {
        // The one-second margins on both ends cover the clock's resolution and the digits beyond
        // four that the format drops.
        var before = DateTimeOffset.UtcNow.AddSeconds(-1);
        var upgrade = new UpgradeInstallingNotification("1.0", "2.0").BuildRequest();
        var started = new AppStartedNotification().BuildRequest();
        var lastActivity = new DateTime(2024, 5, 6, 7, 8, 9, 123, DateTimeKind.Utc);
        var finished = new AppFinishedNotification(lastActivity).BuildRequest();

        Assert.Equal("UpgradeInstalling", upgrade.EventId);
        Assert.Equal(new Dictionary<string, string> { ["currentVersion"] = "1.0", ["newVersion"] = "2.0" }, upgrade.EventParams);
        Assert.Equal("AppStarted", started.EventId);
        Assert.Null(started.EventParams);
        // Each request gets its own notification id.
        Assert.NotEqual(upgrade.NotificationId, started.NotificationId);
        var eventDate = DateTimeOffset.ParseExact(upgrade.EventDate, EventDateFormat, CultureInfo.InvariantCulture);
        Assert.InRange(eventDate, before, DateTimeOffset.UtcNow.AddSeconds(1));
        // The last activity is written in the event date format and keeps its instant.
        Assert.Equal(lastActivity, DateTimeOffset.ParseExact(finished.EventParams!["lastActivity"], EventDateFormat, CultureInfo.InvariantCulture).UtcDateTime);
    }

    [Theory]
    [InlineData("{\"duration\":12}", 12)]
    [InlineData("{\"duration\":\"abc\"}", 7)]
    [InlineData("{\"duration\":null}", 7)]
    [InlineData("{}", 7)]
    public void Task_parameters_give_an_int_or_the_default_for_a_non_numeric_or_missing_value(string? json, int expected)
    {
        // As the scheduled task handler reads them: JSON text to a dictionary, then the strategy's lookup.
        Assert.Equal(expected, (json?.ToDictionary()).TryGetIntOrDefault("duration", 7));
    }

    [Fact]
    public void A_missing_parameter_dictionary_gives_the_default_value()
    {
        Assert.Equal("none", ((Dictionary<string, string>?)null).TryGetValueOrDefault("TaskId", "none"));
    }

    [Fact]
    public void CombineUri_joins_with_exactly_one_slash()
    {
        // The trailing and leading slashes collapse into one.
        Assert.Equal("api/v2/devices", "api/v2/".CombineUri("/devices"));
    }
}
