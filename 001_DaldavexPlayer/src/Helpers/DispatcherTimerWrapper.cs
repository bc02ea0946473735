using System.Windows.Threading;

namespace Daldavex.Player.Helpers;

/// <summary>
/// IDispatcherTimer over a WPF DispatcherTimer of the thread that creates it.
/// </summary>
public class DispatcherTimerWrapper : IDispatcherTimer
{
    private readonly DispatcherTimer _timer = new();

    public event EventHandler Tick
    {
        add => _timer.Tick += value;
        remove => _timer.Tick -= value;
    }

    public TimeSpan Interval
    {
        get => _timer.Interval;
        set => _timer.Interval = value;
    }

    public bool IsEnabled => _timer.IsEnabled;

    public void Start() => _timer.Start();

    public void Stop() => _timer.Stop();
}
