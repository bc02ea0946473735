/*
 * Mediator notification that carries the previous and new application version strings; FromVersion
 * and ToVersion build a new System.Version from them on every read.
 */
using Mediator;
using System;

namespace Daldavex.Player.Domain.AggregateModels.Settings.Events;

public class ApplicationVersionChangedEvent : INotification
{
    public ApplicationVersionChangedEvent(string fromVersion, string toVersion)
    {
        From = fromVersion;
        To = toVersion;
    }
    public string From { get; set; }
    public string To { get; set; }
    public Version FromVersion { get { return new Version(From); } }
    public Version ToVersion { get { return new Version(To); } }
}
