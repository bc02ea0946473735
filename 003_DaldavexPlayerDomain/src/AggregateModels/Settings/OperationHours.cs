/*
 * Weekly opening hours: each weekday holds a collection of Daytime intervals, so a day can have
 * several, with start and stop kept as raw strings; Daytime's setters are private, so
 * System.Text.Json fills them through the constructor marked JsonConstructor.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Daldavex.Player.Domain.AggregateModels.Settings;

public class Daytime
{
    [JsonConstructor]
    public Daytime(string startTime, string stopTime)
    {
        StartTime = startTime;
        StopTime = stopTime;
    }
    public string StartTime { get; private set; }
    public string StopTime { get; private set; }
}

public class OperationHours
{
    public ICollection<Daytime> Monday { get; set; }
    public ICollection<Daytime> Tuesday { get; set; }
    public ICollection<Daytime> Wednesday { get; set; }
    public ICollection<Daytime> Thursday { get; set; }
    public ICollection<Daytime> Friday { get; set; }
    public ICollection<Daytime> Saturday { get; set; }
    public ICollection<Daytime> Sunday { get; set; }
}
