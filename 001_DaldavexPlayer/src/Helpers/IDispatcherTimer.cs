namespace Daldavex.Player.Helpers;

/// <summary>
/// A timer that ticks on the UI thread. Registered transient, so each view model gets its own.
/// </summary>
public interface IDispatcherTimer
{
    event EventHandler Tick;

    TimeSpan Interval { get; set; }

    bool IsEnabled { get; }

    void Start();

    void Stop();
}
