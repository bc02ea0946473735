/*
 * Lets only one launcher run at a time by holding a named mutex while the process lives.
 */
using System;
using System.Threading;
using System.Windows;

namespace Daldavex.Player.Launcher;

/// <summary>
/// Interaction logic for App.xaml
/// </summary>
public partial class App : Application
{
    private static readonly Mutex Singleton = new(true, "Daldavex.Player.Launcher");
        
    public App()
    {
        // A zero timeout returns at once, and false means another process holds the mutex.
        if (!Singleton.WaitOne(TimeSpan.Zero, true))
            Current.Shutdown();
    }
}
