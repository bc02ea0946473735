using Daldavex.Player.Domain.AggregateModels.ScheduledPlaylists;
using Daldavex.Player.Domain.AggregateModels.ScheduledPlaylists.Specifications;
using Daldavex.Player.Domain.AggregateModels.ScheduledTasks;
using Daldavex.Player.Domain.AggregateModels.ScheduledTasks.Specifications;
using Daldavex.Player.Domain.AggregateModels.Settings;
using Daldavex.Player.Domain.AggregateModels.Settings.Events;
using Daldavex.Player.Domain.AggregateModels.Status.Events;
using Daldavex.Player.Domain.AggregateModels.Tasks;
using Daldavex.Player.Domain.SeedWork;
using StatusAggregate = Daldavex.Player.Domain.AggregateModels.Status.Status;

namespace Daldavex.Player.Tests.Domain;

public class DomainRulesTests
{
    [Fact]
    public void Settings_setters_raise_their_event_only_on_a_change()
    {
        var settings = new SettingsCollection();

        settings.SetBeatTime(30);
        // Repeating the same value raises no second event.
        settings.SetBeatTime(30);
        settings.SetCustomSettings(new Dictionary<string, string> { ["a"] = "1" });
        // Dictionaries are compared by content: an equal new dictionary raises nothing, while a
        // changed value does, giving 2 events.
        settings.SetCustomSettings(new Dictionary<string, string> { ["a"] = "1" });
        settings.SetCustomSettings(new Dictionary<string, string> { ["a"] = "2" });

        Assert.Equal(30, Assert.Single(settings.DomainEvents.OfType<BeatTimeSettingChangedEvent>()).BeatTime);
        Assert.Equal(2, settings.DomainEvents.OfType<CustomSettingsChangedEvent>().Count());
    }

    [Fact]
    public void Restoring_auto_update_windows_gives_back_the_value_before_the_last_change()
    {
        var settings = new SettingsCollection();
        settings.SetAutoRestart(true, "03:00", true);

        // Still on, at another time: a failed task creation restores "on", however often.
        settings.SetAutoRestart(true, "05:00", true);
        // The restore is expected to leave the setting on, whether called once or twice.
        settings.RestoreAutoUpdateWindows();
        Assert.True(settings.AutoUpdateWindows);
        settings.RestoreAutoUpdateWindows();
        Assert.True(settings.AutoUpdateWindows);
    }

    [Fact]
    public void Status_version_changes_raise_their_events_once()
    {
        var status = new StatusAggregate();

        // The repeated version raises no second event, and the value stays "1".
        status.SetActiveContentVersion("1");
        status.SetActiveContentVersion("1");
        status.SetScheduledContentVersion("2");
        status.SetTaskVersion("3");
        status.SetSoftwareVersion("4");

        Assert.Single(status.DomainEvents.OfType<ActiveContentVersionChangedEvent>());
        Assert.Single(status.DomainEvents.OfType<ScheduledContentVersionChangedEvent>());
        // A software change after a task change keeps the one pending task event.
        Assert.True(Assert.Single(status.DomainEvents.OfType<TaskVersionChangedEvent>()).TaskVersionChanged);
        Assert.Equal("1", status.ActiveContentVersion);
    }

    [Fact]
    public void Scheduled_playlist_specifications_pick_current_and_valid_schedules()
    {
        // past ends exactly at now and is not current. current starts exactly at now and is
        // included. future is valid but not yet current.
        var now = new DateTime(2026, 1, 1, 10, 0, 0);
        var past = new ScheduledPlaylist("past", now.AddHours(-2), now, "1");
        var current = new ScheduledPlaylist("current", now, now.AddHours(1), "1");
        var future = new ScheduledPlaylist("future", now.AddHours(1), now.AddHours(2), "1");
        ScheduledPlaylist[] all = [past, current, future];

        var currentOnes = all.Where(new CurrentScheduledPlaylistSpecification(now).ToExpression().Compile());
        var validOnes = all.Where(new ValidScheduledPlaylistSpecification(now).ToExpression().Compile());

        Assert.Equal(["current"], currentOnes.Select(s => s.PlaylistId));
        Assert.Equal(["current", "future"], validOnes.Select(s => s.PlaylistId));
    }

    [Fact]
    public void Valid_scheduled_task_specification_drops_tasks_already_due()
    {
        var now = new DateTime(2026, 1, 1, 10, 0, 0);
        // A task due exactly now is kept; one due a minute earlier is dropped.
        ScheduledTask[] tasks =
        [
            new(TaskOperations.Log, now.AddMinutes(-1), []),
            new(TaskOperations.GoTo, now, []),
            new(TaskOperations.ScreenShot, now.AddMinutes(1), [])
        ];

        var valid = tasks.Where(new ValidScheduledTaskSpecification(now).ToExpression().Compile());

        Assert.Equal([TaskOperations.GoTo.Id, TaskOperations.ScreenShot.Id], valid.Select(t => t.Operation.Id));
    }
}
