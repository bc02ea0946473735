namespace Daldavex.Player.Common.ThirdParty;

public record ThirdPartyLicense(string Name, string License, string Url);

/// <summary>
/// The third-party packages the player ships with.
/// </summary>
public static class ThirdPartyLicenses
{
    /// <summary>
    /// Kept in alphabetical order by Name; callers see the entries in this order.
    /// </summary>
    public static IReadOnlyList<ThirdPartyLicense> All { get; } =
    [
        new("CommunityToolkit.Mvvm", "MIT", "https://github.com/CommunityToolkit/dotnet"),
        new("FluentValidation", "Apache-2.0", "https://github.com/FluentValidation/FluentValidation"),
        new("H.NotifyIcon.Wpf", "MIT", "https://github.com/HavenDV/H.NotifyIcon"),
        new("LiteDB", "MIT", "https://github.com/litedb-org/LiteDB"),
        new("log4net", "Apache-2.0", "https://github.com/apache/logging-log4net"),
        new("Mediator", "MIT", "https://github.com/martinothamar/Mediator"),
        new("Microsoft.Extensions.Hosting", "MIT", "https://github.com/dotnet/runtime"),
        new("Microsoft.Web.WebView2", "BSD-3-Clause", "https://aka.ms/webview2"),
        new("Newtonsoft.Json", "MIT", "https://github.com/JamesNK/Newtonsoft.Json"),
        new("QRCoder", "MIT", "https://github.com/codebude/QRCoder"),
        new("Quartz.NET", "Apache-2.0", "https://github.com/quartznet/quartznet"),
        new("RestSharp", "Apache-2.0", "https://github.com/restsharp/RestSharp"),
        new("Riok.Mapperly", "Apache-2.0", "https://github.com/riok/mapperly"),
        new("System.CommandLine", "MIT", "https://github.com/dotnet/command-line-api"),
        new("TaskScheduler", "MIT", "https://github.com/dahall/TaskScheduler"),
    ];
}
