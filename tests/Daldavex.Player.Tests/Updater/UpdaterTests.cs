using System.Diagnostics;
using System.IO.Compression;
using System.Reflection;

namespace Daldavex.Player.Tests.Updater;

/// <summary>
/// Runs the built updater as a process on a temporary installation laid out as the player lays it
/// out: the package inside the target's UpdatePackages folder and the updater in UpdaterV3.
/// </summary>
public class UpdaterTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own installation folder.
    /// </summary>
    private readonly string _target = Path.Combine(Path.GetTempPath(), "updater-" + Guid.NewGuid().ToString("N"));
    private readonly string _app;
    private readonly string _package;

    public UpdaterTests()
    {
        // The updater starts this app, so it must be a script the platform can run.
        _app = Path.Combine(_target, OperatingSystem.IsWindows() ? "app.cmd" : "app.sh");
        _package = Path.Combine(_target, "UpdatePackages", "Daldavex.x.zip");

        // old.txt and olddir should be removed. prinovio.db, player.log and UpdaterV3 are each
        // kept by a different kind of exception.
        Write("old.txt", "old");
        Write("prinovio.db", "old db");
        Write("player.log", "old log");
        Write("olddir/o.txt", "old");
        Write("UpdaterV3/u.txt", "old updater");

        string source = Path.Combine(_target, "UpdatePackages", "source");
        Write("UpdatePackages/source/new.txt", "new");
        // The package carries its own prinovio.db, so the test shows that the excepted file is not
        // overwritten.
        Write("UpdatePackages/source/prinovio.db", "new db");
        WriteApp("UpdatePackages/source/" + Path.GetFileName(_app));
        // The entries are relative to source, without the folder itself. Deleting source
        // afterwards leaves only the zip in UpdatePackages.
        ZipFile.CreateFromDirectory(source, _package);
        Directory.Delete(source, true);
    }

    public void Dispose() => Directory.Delete(_target, true);

    [Fact]
    public void Update_replaces_the_installation_keeps_the_exceptions_and_starts_the_app()
    {
        int exitCode = Run("update", "--package", _package, "--target", _target, "--apps", _app,
            "--processes", "Daldavex.Player;Daldavex.Player.Launcher", "--fileExceptions", "prinovio.db",
            "--directoryExceptions", "UpdatePackages;UpdaterV3", "--extensionExceptions", ".log");

        Assert.Equal(0, exitCode);
        Assert.True(AppStarted(_app));
        Assert.False(File.Exists(Path.Combine(_target, "old.txt")));
        Assert.False(Directory.Exists(Path.Combine(_target, "olddir")));
        Assert.Equal("new", Read("new.txt"));
        Assert.Equal("old db", Read("prinovio.db"));
        Assert.Equal("old log", Read("player.log"));
        Assert.Equal("old updater", Read("UpdaterV3/u.txt"));
        // UpdatePackages is listed as excepted, yet it is expected to be gone after a successful
        // update.
        Assert.False(Directory.Exists(Path.Combine(_target, "UpdatePackages")));
    }

    [Fact]
    public void Empty_entries_in_apps_and_processes_are_skipped()
    {
        // The trailing ";" and the lone ";" produce empty entries.
        int exitCode = Run("update", "--package", _package, "--target", _target, "--apps", _app + ";",
            "--processes", ";", "--directoryExceptions", "UpdatePackages");

        Assert.Equal(0, exitCode);
        Assert.True(AppStarted(_app));
    }

    [Fact]
    public void A_missing_required_option_fails_and_touches_nothing()
    {
        // The options that the first test adds after --target are left out.
        int exitCode = Run("update", "--package", _package, "--target", _target);

        Assert.Equal(1, exitCode);
        Assert.Equal("old", Read("old.txt"));
        Assert.True(File.Exists(_package));
    }

    [Fact]
    public void A_missing_package_fails_and_starts_no_app()
    {
        // The app sits in an excepted folder, so it would still be there to start.
        string app = Path.Combine(_target, "UpdaterV3", Path.GetFileName(_app));
        WriteApp(app);

        int exitCode = Run("update", "--package", Path.Combine(_target, "UpdatePackages", "none.zip"),
            "--target", _target, "--apps", app, "--directoryExceptions", "UpdatePackages;UpdaterV3");

        Assert.Equal(1, exitCode);
        // AppStarted polls for about 5 s before giving false, so this test takes at least that
        // long.
        Assert.False(AppStarted(app));
    }

    private int Run(params string[] args)
    {
        // The test assembly and the updater are built with the same configuration.
        string configuration = typeof(UpdaterTests).Assembly.GetCustomAttribute<AssemblyConfigurationAttribute>()!.Configuration;
        var root = new DirectoryInfo(AppContext.BaseDirectory);
        // Walks up from the test output folder. If the updater folder is never found, Parent
        // becomes null at the root and the loop throws.
        while (!Directory.Exists(Path.Combine(root.FullName, "006_DaldavexPlayerUpdater")))
            root = root.Parent!;
        // The framework folder must match the updater's target framework.
        string updater = Path.Combine(root.FullName, "006_DaldavexPlayerUpdater", "bin", configuration, "net10.0");

        // Started from its own folder, as the player does, so that it finds its log4net file.
        var startInfo = new ProcessStartInfo("dotnet") { WorkingDirectory = updater, RedirectStandardOutput = true };
        startInfo.ArgumentList.Add(Path.Combine(updater, "Daldavex.Player.Updater.dll"));
        args.ToList().ForEach(startInfo.ArgumentList.Add);

        using Process process = Process.Start(startInfo)!;
        // Draining stdout before waiting keeps the updater from blocking on a full pipe.
        process.StandardOutput.ReadToEnd();
        Assert.True(process.WaitForExit(60_000));
        return process.ExitCode;
    }

    private static bool AppStarted(string app)
    {
        string marker = Path.Combine(Path.GetDirectoryName(app)!, "marker.txt");
        // Up to 50 polls 100 ms apart, about 5 s, because the app may start after the updater has
        // exited.
        for (int i = 0; i < 50 && !File.Exists(marker); i++)
            Thread.Sleep(100);
        return File.Exists(marker);
    }

    private void Write(string path, string text)
    {
        string fullPath = Path.Combine(_target, path);
        Directory.CreateDirectory(Path.GetDirectoryName(fullPath)!);
        File.WriteAllText(fullPath, text);
    }

    /// <summary>
    /// The app leaves a marker file beside itself when it runs.
    /// </summary>
    private void WriteApp(string path)
    {
        // %~dp0 and $(dirname "$0") both resolve to the script's own folder, whatever the working
        // directory.
        Write(path, OperatingSystem.IsWindows()
            ? "@echo started> \"%~dp0marker.txt\"\r\n"
            : "#!/bin/sh\necho started > \"$(dirname \"$0\")/marker.txt\"\n");
        if (!OperatingSystem.IsWindows())
            File.SetUnixFileMode(Path.Combine(_target, path), (UnixFileMode)0b111_101_101);
    }

    private string Read(string path) => File.ReadAllText(Path.Combine(_target, path));
}
