using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;

namespace Daldavex.Player.Launcher;

/// <summary>
/// Interaction logic for Launcher.xaml
/// </summary>
public partial class MainWindow : Window
{
    public MainWindow()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The player itself is looked up by process name, separately from the launcher's own mutex.
    /// </summary>
    private void OnInitialized(object sender, EventArgs e)
    {
        // already running?
        if (Process.GetProcessesByName("Daldavex.Player").Length > 0)
        {
            Application.Current.Shutdown();
            return;
        }
            
        // detect location
        var installation = new FileInfo(new Uri(Assembly.GetExecutingAssembly().Location).LocalPath).Directory?.Parent;
        // The player lives one folder above the launcher; a launcher at a drive root has no parent
        // and just exits.
        if (installation == null)
        {
            Application.Current.Shutdown();
            return;
        }
            
        // target exe
        string exe = Path.Combine(installation.FullName, "Daldavex.Player.exe");
        if (!File.Exists(exe))
        {
            Application.Current.Shutdown();
            return;
        }
            
        // start process
        var process = new Process { StartInfo = { FileName = exe, UseShellExecute = false, WorkingDirectory = installation.FullName } };
        // UseShellExecute is false, so the exe path must be a real file, checked above. The player
        // reads its log configuration from its working directory, so it starts in its own folder.
        process.Start();
        process.Dispose();

        // exit
        Application.Current.Shutdown();
    }
}
