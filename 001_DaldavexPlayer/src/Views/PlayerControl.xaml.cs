using Daldavex.Player.Application.DTOs;
using Daldavex.Player.Application.DTOs.Logging;
using Daldavex.Player.Application.DTOs.WebMessages;
using Daldavex.Player.Application.Extensions;
using Daldavex.Player.ViewModel;
using Daldavex.Player.Views.Helpers;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Daldavex.Player.Views;

/// <summary>
///     Interaction logic for PlayerControl.xaml
/// </summary>
public partial class PlayerControl : UserControl
{
    private const string AllowInsecureLocalhostBrowserArgument = "--allow-insecure-localhost ";
    private const string NoUserGestureRequiredBrowserArgument = "--autoplay-policy=no-user-gesture-required ";
    private const string AllowFileAccessFromFilesBrowserArgument = "--allow-file-access-from-files ";
    private const string DisableWebSecurityBrowserArgument = "--disable-web-security ";
    private const string DisableDirectCompositionBrowserArgument = "--disable-direct-composition ";
    private const string RemoteDebuggingPortBrowserArgument = "--remote-debugging-port=9222 ";
    /// <summary>
    /// Set before the first await so a second Loaded during setup returns early; reset below when
    /// setup leaves no CoreWebView2, so a later Loaded can retry.
    /// </summary>
    private bool _webViewInitializationRequested;
    /// <summary>
    /// Each open native window maps to the message that placed it, so repositioning can reapply its
    /// X/Y offset. An empty map means the owner window events are not hooked.
    /// </summary>
    private readonly Dictionary<NativeWebViewWindow, ShowNativeWebViewMessage> _nativeWebViewWindows = new();

    public PlayerControl()
    {
        InitializeComponent();
        Loaded += PlayerControl_Loaded;
        Dispatcher.ShutdownStarted += Dispatcher_ShutdownStarted;
    }

    /// <summary>
    /// The cast throws if DataContext is another type. A null DataContext yields null, which
    /// callers check.
    /// </summary>
    private PlayerControlViewModel ViewModel => (PlayerControlViewModel)DataContext;

    /// <summary>
    ///     Releases resources created on the UI thread before the dispatcher shuts down.
    /// </summary>
    private void Dispatcher_ShutdownStarted(object sender, EventArgs e)
    {
        // Handlers are unhooked before Dispose so no event reaches a disposed WebView.
        Loaded -= PlayerControl_Loaded;
        Dispatcher.ShutdownStarted -= Dispatcher_ShutdownStarted;

        if (_nativeWebViewWindows.Count > 0)
        {
            var ownerWindow = Window.GetWindow(this);
            if (ownerWindow != null)
            {
                ownerWindow.LocationChanged -= RepositionNativeWebViews;
                ownerWindow.SizeChanged -= RepositionNativeWebViews;
            }

            // The keys are copied first because Close raises Closed, whose handler removes the
            // entry from this dictionary.
            foreach (var nativeWebViewWindow in _nativeWebViewWindows.Keys.ToList()) nativeWebViewWindow.Close();
            _nativeWebViewWindows.Clear();
        }

        if (PlayerWebView.CoreWebView2 != null)
        {
            PlayerWebView.CoreWebView2.WebMessageReceived -= WebMessageReceivedHandler;
            PlayerWebView.CoreWebView2.ContextMenuRequested -= ContextMenuRequested;
            PlayerWebView.CoreWebView2.ProcessFailed -= ProcessFailed;
            PlayerWebView.CoreWebView2.Stop();
        }

        // Dispose comes last, after handlers are removed and navigation is stopped.
        PlayerWebView.Dispose();
    }

    /// <summary>
    ///     Occurs when PlayerControl is initialized
    /// </summary>
    private async void PlayerControl_Loaded(object sender, RoutedEventArgs routedEventArgs)
    {
        try
        {
            if (ViewModel == null) return;

            if (_webViewInitializationRequested)
            {
                ViewModel.LogEventCommand.Execute(new LogEvent
                {
                    Level = "Debug",
                    Message = "PlayerControl>Loaded raised again, WebView control is already configured"
                });
                return;
            }
            _webViewInitializationRequested = true;
            // This method catches its own exceptions, so a failed setup shows up only as a null
            // CoreWebView2 on the next line.
            await ConfigureWebViewControlAsync(ViewModel.TestModeEnabled, ViewModel.WebCacheFolder, ViewModel.BrowserExtensionDirectory);
            if (PlayerWebView.CoreWebView2 == null)
            {
                _webViewInitializationRequested = false;
                return;
            }
            // The commands are assigned only once CoreWebView2 exists, because their handlers
            // dereference it without a check.
            ViewModel.SendWebMessageCommand = new RelayCommand<WebMessage>(WebViewSendMessage);
            ViewModel.ClearWebViewCacheCommand = new AsyncRelayCommand(ClearWebViewCacheAsync);
            ViewModel.ShowNativeWebViewCommand = new RelayCommand<object>(ShowNativeWebView);
            ViewModel.CloseNativeWebViewsCommand = new RelayCommand(CloseNativeWebViews);
            // The commands are set before navigating, so the page's first messages already have a
            // send command to answer with.
            PlayerWebView.CoreWebView2.Navigate(ViewModel.WebPlayerDirectory + "/index.html");
        }
        catch (Exception ex)
        {
            ViewModel?.LogEventCommand.Execute(new LogEvent
            {
                Level = "Fatal",
                Message = "Error processing PlayerControl>Loaded event",
                Exception = ex
            });
        }
    }

    /// <summary>
    ///     Configures WebView control used for rendering HTML content
    /// </summary>
    private async Task ConfigureWebViewControlAsync(bool testModeEnabled, string webCacheFolder, string browserExtensionDirectory)
    {
        try
        {
            // https://learn.microsoft.com/en-us/microsoft-edge/webview2/concepts/webview-features-flags?tabs=dotnetcsharp
            var sbArgs = new StringBuilder();
            // Each argument constant ends with a space, so appended switches stay separated in the
            // single argument string.
            sbArgs.Append(AllowInsecureLocalhostBrowserArgument); // If selected, ignores certificate errors for localhost. Requires WebView2 version 88 or later.
            sbArgs.Append(NoUserGestureRequiredBrowserArgument); // Enables autoplay of sound and video in Edge without user interaction.
            sbArgs.Append(AllowFileAccessFromFilesBrowserArgument); // Allow access to the local file system (file://) for local files.
            if (!ViewModel.WebSecurity) sbArgs.Append(DisableWebSecurityBrowserArgument); // Disables web security such as the Same Origin Policy.
            if (!ViewModel.VideoOverlayCompositing) sbArgs.Append(DisableDirectCompositionBrowserArgument); // Disables DirectComposition usage in the renderer process. This may prevent video overlay composition, but can be used to work around accessibility bugs such as keyboard navigation problems.
            if (testModeEnabled) sbArgs.Append(RemoteDebuggingPortBrowserArgument); // Let you open 'http://localhost:9222' to inspect the current CoreWebView2 instances, https://learn.microsoft.com/en-us/microsoft-edge/webview2/how-to/remote-debugging
            // The language is the two-letter code of the installed OS UI culture (for example
            // "en"), not the current thread culture.
            var options = new CoreWebView2EnvironmentOptions(sbArgs.ToString(), null, null, false)
            {
                Language = CultureInfo.InstalledUICulture.TwoLetterISOLanguageName,
                AreBrowserExtensionsEnabled = true
            };

            // A null browser folder uses the installed WebView2 runtime. webCacheFolder is the
            // user data folder, where cache and profile data live.
            var env = await CoreWebView2Environment.CreateAsync(null, webCacheFolder, options);

            await PlayerWebView.EnsureCoreWebView2Async(env);

            // DevTools are available only in test mode, matching the remote debugging switch
            // above.
            PlayerWebView.CoreWebView2.Settings.AreDevToolsEnabled = testModeEnabled;
            PlayerWebView.CoreWebView2.Settings.AreDefaultContextMenusEnabled = true;
            PlayerWebView.CoreWebView2.WebMessageReceived += WebMessageReceivedHandler;
            PlayerWebView.CoreWebView2.ContextMenuRequested += ContextMenuRequested;
            PlayerWebView.CoreWebView2.FrameCreated += FrameCreated;
            PlayerWebView.CoreWebView2.ProcessFailed += ProcessFailed;
            // The extension is added only when a manifest exists and its short name matches.
            // Otherwise it is skipped without logging. Adding it relies on
            // AreBrowserExtensionsEnabled being set in the options.
            var manifest = Path.Combine(browserExtensionDirectory, "manifest.json");
            if (File.Exists(manifest))
            {
                // The property pattern also rejects a null deserialization result.
                var manifestData = (await File.ReadAllTextAsync(manifest)).DeserializeJson<BrowserManifest>();
                if (manifestData is { ShortName: "RenladorIgnoreXFrameHeaders" })
                    await PlayerWebView.CoreWebView2.Profile.AddBrowserExtensionAsync(browserExtensionDirectory);
            }
            ViewModel?.LogEventCommand.Execute(new LogEvent { Level = "Debug", Message = "WebView control started" });
        }
        catch (Exception ex)
        {
            ViewModel?.LogEventCommand.Execute(new LogEvent { Level = "Fatal", Message = "Configuring WebView control", Exception = ex });
        }
    }

    /// <summary>
    ///     Logs WebView2 process failures and reloads the player when the render process exits or stops responding.
    /// </summary>
    private void ProcessFailed(object sender, CoreWebView2ProcessFailedEventArgs args)
    {
        // Only a browser process exit is Fatal, since it ends the whole WebView. Other failure
        // kinds log as Info.
        var logLevel = args.ProcessFailedKind == CoreWebView2ProcessFailedKind.BrowserProcessExited
            ? "Fatal"
            : "Info";
        ViewModel?.LogEventCommand.Execute(new LogEvent
        {
            Level = logLevel,
            Message = "WebView process failed. " +
                      $"Kind: {args.ProcessFailedKind}, " +
                      $"Reason: {args.Reason}, " +
                      $"Exit code: {args.ExitCode}"
        });

        // Only render process failures reload the player. BeginInvoke runs the navigation after
        // this handler returns.
        if (args.ProcessFailedKind is CoreWebView2ProcessFailedKind.RenderProcessUnresponsive
            or CoreWebView2ProcessFailedKind.RenderProcessExited)
            Dispatcher?.BeginInvoke(new Action(() =>
                {
                    if (ViewModel == null) return;
                    // The null-conditional covers a CoreWebView2 that is gone by the time the
                    // queued action runs.
                    PlayerWebView.CoreWebView2?.Navigate(ViewModel.WebPlayerDirectory + "/index.html");
                }));
    }

    /// <summary>
    ///     Occurs when the CoreWebView2 instance for an iframe is created. Use this event to add handlers specific to iframe
    ///     scenarios.
    /// </summary>
    private static void FrameCreated(object sender, CoreWebView2FrameCreatedEventArgs coreWebView2FrameCreatedEventArgs)
    {
        // https://learn.microsoft.com/en-us/microsoft-edge/webview2/concepts/frames-iframes-windows
        // https://learn.microsoft.com/en-us/microsoft-edge/webview2/how-to/frames-js
        // Add an event handler for when the child frame's content is loaded. ExecuteScriptAsync FrameIterations don't work without it.
        coreWebView2FrameCreatedEventArgs.Frame.DOMContentLoaded += (_, _) =>
        {
            // Add EventListener in the child frame, enabling ExecuteScriptAsync FrameIterations; only
            // messages posted by the player page, the frame's parent, are run.
            _ = coreWebView2FrameCreatedEventArgs.Frame.ExecuteScriptAsync(@"window.addEventListener('message', function (event) {
      if (event.source !== window.parent) return;
      try {
        eval(event.data);
      } catch (e) {
        console.error(e);
      }
  });");
        };
    }

    /// <summary>
    ///     Send message to WebView
    /// </summary>
    /// <param name="message"></param>
    private void WebViewSendMessage(WebMessage message)
    {
        // Callers may be off the UI thread. CoreWebView2 must be used on the UI thread, so the
        // post is queued there without waiting.
        Dispatcher?.BeginInvoke(new Action(() =>
        {
            PlayerWebView.CoreWebView2.PostWebMessageAsJson(JsonConvert.SerializeObject(message));
        }));
    }

    private void ContextMenuRequested(object sender, CoreWebView2ContextMenuRequestedEventArgs args)
    {
        if (ViewModel == null) return;
        PlayerContextMenuHelper.Handle(args, ViewModel, UserActionWindow.PlayerWindow);
    }

    /// <summary>
    ///     Occurs when receive message from WebView
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="event"></param>
    private void WebMessageReceivedHandler(object sender, CoreWebView2WebMessageReceivedEventArgs @event)
    {
        // A message that fails to deserialize is passed on as null.
        ViewModel?.ProcessWebMessagesCommand.Execute(@event.WebMessageAsJson.DeserializeJson<WebMessage>());
    }

    /// <summary>
    ///     Shows a native WPF WebView2 window above the player for secure web content that does not load inside iframes.
    /// </summary>
    /// <param name="messageData"></param>
    private void ShowNativeWebView(object messageData)
    {
        if (messageData == null) return;
        // The JSON round trip turns an arbitrary object, such as a JObject or anonymous type, into
        // the typed message.
        var message = JsonConvert.DeserializeObject<ShowNativeWebViewMessage>(JsonConvert.SerializeObject(messageData));
        if (message == null) return;

        var ownerWindow = Window.GetWindow(this);
        // The owner events are hooked only for the first window, so each handler is subscribed
        // once however many windows open.
        if (_nativeWebViewWindows.Count == 0)
        {
            ownerWindow.LocationChanged += RepositionNativeWebViews;
            ownerWindow.SizeChanged += RepositionNativeWebViews;
        }

        var nativeWebViewWindow = new NativeWebViewWindow
        {
            Owner = ownerWindow,
            Width = message.Width,
            Height = message.Height
        };
        nativeWebViewWindow.Initialize(message.Url, message.AfterLoadScript, message.Zoom, message.ZoomControl, PlayerWebView.CoreWebView2.Environment, ViewModel);
        _nativeWebViewWindows[nativeWebViewWindow] = message;
        // A window closed by the user leaves the list; the last one to go unhooks the owner.
        nativeWebViewWindow.Closed += (_, _) =>
        {
            // The owner is unhooked only when this removal empties the dictionary.
            if (!_nativeWebViewWindows.Remove(nativeWebViewWindow) || _nativeWebViewWindows.Count > 0) return;
            ownerWindow.LocationChanged -= RepositionNativeWebViews;
            ownerWindow.SizeChanged -= RepositionNativeWebViews;
        };
        // The window is positioned before Show so it first appears in place.
        PositionNativeWebView(nativeWebViewWindow, message);
        nativeWebViewWindow.Show();
    }

    /// <summary>
    ///     Positions a native WPF WebView2 window above the player
    /// </summary>
    /// <param name="window"></param>
    /// <param name="message"></param>
    private void PositionNativeWebView(NativeWebViewWindow window, ShowNativeWebViewMessage message)
    {
        var playerWebViewLocation = PlayerWebView.PointToScreen(new Point(0, 0));
        var dpi = VisualTreeHelper.GetDpi(PlayerWebView);
        // PointToScreen returns device pixels, while Left/Top are DIPs. For example, at 150%
        // scaling, a screen X of 300 becomes 200 DIPs, and a message X of 50 gives Left = 250.
        window.Left = (playerWebViewLocation.X / dpi.DpiScaleX) + message.X;
        window.Top = (playerWebViewLocation.Y / dpi.DpiScaleY) + message.Y;
    }

    /// <summary>
    ///     Repositions active native WebView2 windows when the main host window is moved or resized
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void RepositionNativeWebViews(object sender, EventArgs e)
    {
        // Positioning does not change the dictionary, so it can be enumerated directly.
        foreach (var (window, message) in _nativeWebViewWindows)
            PositionNativeWebView(window, message);
    }

    /// <summary>
    ///     Closes active native WPF WebView2 windows above the player.
    /// </summary>
    private void CloseNativeWebViews()
    {
        // Returning early leaves the owner event subscriptions untouched when no window is open.
        if (_nativeWebViewWindows.Count == 0) return;

        var ownerWindow = Window.GetWindow(this);
        if (ownerWindow != null)
        {
            ownerWindow.LocationChanged -= RepositionNativeWebViews;
            ownerWindow.SizeChanged -= RepositionNativeWebViews;
        }

        // The keys are copied because each Close triggers a removal from the dictionary.
        foreach (var window in _nativeWebViewWindows.Keys.ToList())
            window.Close();
        _nativeWebViewWindows.Clear();
    }

    /// <summary>
    ///     Clears WebView2 browsing data and removes its cached resources
    /// </summary>
    /// <returns></returns>
    private async Task ClearWebViewCacheAsync()
    {
        // InvokeAsync yields the inner Task returned on the UI thread. The second await waits for
        // the clearing itself.
        await await Dispatcher.InvokeAsync(() => PlayerWebView.CoreWebView2.Profile.ClearBrowsingDataAsync());
    }
}
