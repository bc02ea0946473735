/*
 * Carries a web app's enabled flag with an optional name, entry point and string-to-string
 * configuration, all of which stay null when omitted.
 */
namespace Daldavex.Player.Application.DTOs.WebApps;

public class WebApp
{
    public WebApp(bool isEnabled, string? name = null, string? entryPoint = null, Dictionary<string, string>? config = null)
    {
        this.IsEnabled = isEnabled;
        this.Name = name;
        this.EntryPoint = entryPoint;
        this.Config = config;
    }

    public bool IsEnabled { get; set; }

    public string? Name { get; set; }

    public string? EntryPoint { get; set; }

    public Dictionary<string, string>? Config { get; set; }
}
