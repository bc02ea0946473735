using Daldavex.Player.Application.Commands.Pns;
using Daldavex.Player.Application.Commands.Player;
using Daldavex.Player.Application.Commands.Tasks;
using Daldavex.Player.Application.Extensions;
using Daldavex.Player.Application.Services.Infrastructure;
using Mediator;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using PushNotification = Daldavex.Player.Application.DTOs.Pns.Notification;

namespace Daldavex.Player.Tests.Application;

public class ProcessNotificationDispatchTests
{
    private readonly List<object?> _sent = [];
    private readonly List<object?> _warnings = [];

    private async Task Process(string action, string parameters)
    {
        // The provider is rebuilt for each call. _sent records the first argument of every
        // IMediator call, and _warnings the first argument of every Warn call.
        var provider = new ServiceCollection().AddApplicationServices()
            .AddSingleton(Fake<IMediator>.Of((_, args) => { _sent.Add(args[0]); return null; }))
            .AddSingleton(Fake<ILoggerService>.Of((method, args) =>
            {
                if (method.Name == nameof(ILoggerService.Warn)) _warnings.Add(args[0]);
                return null;
            }))
            .BuildServiceProvider();
        var handler = provider.GetRequiredService<IRequestHandler<ProcessNotificationCommand, Unit>>();
        var notification = new PushNotification { Data = new() { Action = action, Params = parameters } };

        await handler.Handle(new ProcessNotificationCommand(notification), CancellationToken.None);
    }

    [Theory]
    [InlineData("UpdateContent", "{\"ContentVersion\":\"c7\"}", typeof(UpdateContentCommand), "{\"ContentVersion\":\"c7\"}")]
    [InlineData("UpdateScheduledContent", "{\"ScheduledContentVersion\":\"s7\"}", typeof(UpdateScheduledContentCommand), "{\"ScheduledContentVersion\":\"s7\"}")]
    [InlineData("UpdateScheduledAudio", "{\"ScheduledAudioVersion\":\"a7\"}", typeof(UpdateScheduledAudioCommand), "{\"ScheduledAudioVersion\":\"a7\"}")]
    [InlineData("UpdateSettings", "{\"SettingsVersion\":7}", typeof(UpdateSettingsCommand), "{\"SettingsVersion\":7}")]
    [InlineData("Task", "{\"TaskId\":\"t7\",\"Operation\":\"FindDevice\",\"Params\":\"{\\\"duration\\\":\\\"5\\\"}\"}",
        typeof(ProcessTaskCommand), "{\"TaskId\":\"t7\",\"Operation\":\"FindDevice\",\"Params\":{\"duration\":\"5\"}}")]
    public async Task Each_push_action_sends_its_command_with_the_values_of_its_params(string action, string parameters, Type command, string values)
    {
        await Process(action, parameters);

        var sent = Assert.Single(_sent);
        Assert.IsType(command, sent);
        // Comparing serialized JSON checks both the values and the property order.
        Assert.Equal(values, JsonConvert.SerializeObject(sent));
        Assert.Empty(_warnings);
    }

    /// <summary>
    /// A missing version or a missing Operation counts as unreadable. Each case must log exactly
    /// one warning.
    /// </summary>
    [Theory]
    [InlineData("Reboot", "{}")]
    [InlineData("UpdateSettings", "not json")]
    [InlineData("UpdateScheduledContent", "{}")]
    [InlineData("Task", "{\"TaskId\":\"t7\"}")]
    public async Task An_unknown_action_or_unreadable_params_send_nothing_and_are_logged(string action, string parameters)
    {
        await Process(action, parameters);

        Assert.Empty(_sent);
        Assert.Single(_warnings);
    }
}
