using System.Windows;

namespace Daldavex.Player;

/// <summary>
/// Interaction logic for App.xaml.
/// </summary>
public partial class App : System.Windows.Application
{
#pragma warning disable IDE0052
    /// <summary>
    /// Static so the named mutex stays alive, and owned, for the whole process lifetime.
    /// </summary>
    static readonly System.Threading.Mutex Singleton = new(true, "Daldavex.Player");

#pragma warning restore IDE0052

    public App()
    {
        // Zero timeout: a second instance fails immediately and shuts down instead of waiting.
        if (!Singleton.WaitOne(TimeSpan.Zero, true))
        {
            OtherInstanceRunning = true;
            Current.Shutdown();
        }

        // Loads App.xaml and its Exit handler; Startup.Main stands in for the generated Main that
        // would call it.
        InitializeComponent();
    }

    /// <summary>
    /// Set when another player holds the mutex; Startup.Main then ends before building any window.
    /// </summary>
    internal bool OtherInstanceRunning { get; }

    protected override void OnStartup(StartupEventArgs e)
    {
        base.OnStartup(e);
        if (MainWindow?.IsVisible == true)
        {
            if (MainWindow.WindowState == WindowState.Minimized)
            {
                MainWindow.WindowState = WindowState.Normal;
            }

            MainWindow.Activate();
        }
        else
        {
            MainWindow?.Show();
        }
    }

    void Application_Exit(object sender, ExitEventArgs e)
    {}
}
