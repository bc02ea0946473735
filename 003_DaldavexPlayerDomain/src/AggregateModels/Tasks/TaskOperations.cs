/*
 * Smart enumeration of task operations with ids 1 to 21. Each static getter builds a new instance
 * on every read, so instances compare through Enumeration.Equals (same type and Id) rather than by
 * reference. AllTaskOperations is the table behind both lookups: FromName matches names ignoring
 * case and returns null when nothing matches, while From matches ids and throws when nothing
 * matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Domain.AggregateModels.Tasks;

public class TaskOperations : Enumeration<int> {
    private TaskOperations(int id, string name) : base(id, name) { }

    /// <summary>
    /// Ids must stay unique, and a new operation must also be added to AllTaskOperations or neither
    /// lookup will find it.
    /// </summary>
    public static TaskOperations FindDevice => new(1, nameof(FindDevice));
    public static TaskOperations ScreenOn => new(2, nameof(ScreenOn));
    public static TaskOperations RestartNotifications => new(3, nameof(RestartNotifications));
    public static TaskOperations RestartApp => new(4, nameof(RestartApp));
    public static TaskOperations RestartPlayer => new(5, nameof(RestartPlayer));
    public static TaskOperations CleanMedia => new(6, nameof(CleanMedia));
    public static TaskOperations CleanUnusedMedia => new(7, nameof(CleanUnusedMedia));
    public static TaskOperations Log => new(8, nameof(Log));
    public static TaskOperations GoTo => new(9, nameof(GoTo));
    public static TaskOperations ScreenShot => new(10, nameof(ScreenShot));
    public static TaskOperations ScreenOff => new(11, nameof(ScreenOff));
    public static TaskOperations CleanAll => new(12, nameof(CleanAll));
    public static TaskOperations CleanData => new(13, nameof(CleanData));
    public static TaskOperations RequestMedia => new(14, nameof(RequestMedia));
    public static TaskOperations CleanAllMedia => new(15, nameof(CleanAllMedia));
    public static TaskOperations CleanLog => new(16, nameof(CleanLog));
    public static TaskOperations ForceDownload => new(17, nameof(ForceDownload));
    public static TaskOperations CleanTaskQueue => new(18, nameof(CleanTaskQueue));
    public static TaskOperations ExportInformationPlayers => new(19, nameof(ExportInformationPlayers));
    public static TaskOperations UpdateSoftware => new(20, nameof(UpdateSoftware));
    public static TaskOperations ShowApp => new(21, nameof(ShowApp));

    /// <summary>
    /// Filled once at type initialization, so its items are objects distinct from those that later
    /// getter reads return; equality still holds by Id.
    /// </summary>
    public static List<TaskOperations> AllTaskOperations { get; } = [
        FindDevice,
        ScreenOn,
        RestartNotifications,
        RestartApp,
        RestartPlayer,
        CleanMedia,
        CleanUnusedMedia,
        Log,
        GoTo,
        ScreenShot,
        ScreenOff,
        CleanAll,
        CleanData,
        RequestMedia,
        CleanAllMedia,
        CleanLog,
        ForceDownload,
        CleanTaskQueue,
        ExportInformationPlayers,
        UpdateSoftware,
        ShowApp,
    ];

    /// <summary>
    /// Uses invariant culture and ignores case, so "screenon" yields ScreenOn; an unknown or null
    /// name yields null.
    /// </summary>
    public static TaskOperations FromName(string name) {
        return AllTaskOperations.FirstOrDefault(deviceTaskType => deviceTaskType.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase));
    }

    /// <summary>
    /// First throws InvalidOperationException when no operation has the id, for example 22, unlike
    /// FromName.
    /// </summary>
    public static TaskOperations From(int id) {
        return AllTaskOperations.First(taskState => taskState.Id.Equals(id));
    }
}
