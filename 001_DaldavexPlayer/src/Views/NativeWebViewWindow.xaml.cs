/*
 * Shows one URL in a WebView2 control. The caller calls Initialize before the window loads, and
 * OnLoaded then creates the browser core with the stored environment, wires the navigation and
 * context-menu handlers, and navigates. After each completed navigation, a zoom script runs,
 * followed by the optional after-load script. Context menus go to PlayerContextMenuHelper. Closing
 * unhooks both handlers and disposes the control, and any errors are logged through the view
 * model.
 */
using System.Windows;
using Microsoft.Web.WebView2.Core;
using System.Windows.Interop;
using Daldavex.Player.Application.DTOs.Logging;
using Daldavex.Player.Extensions;
using Daldavex.Player.ViewModel;
using Daldavex.Player.Views.Helpers;
using Screen = System.Windows.Forms.Screen;

namespace Daldavex.Player.Views;

/// <summary>
/// Interaction logic for NativeWebViewWindow.xaml
/// </summary>
public partial class NativeWebViewWindow : Window
{
    /// <summary>
    /// If Initialize is never called, new Uri("") throws in OnLoaded, and the exception is caught
    /// and logged.
    /// </summary>
    private string _url = string.Empty;
    private string? _afterLoadScript;
    /// <summary>
    /// A percentage: 100 is scale 1, and 150 becomes scale(1.5).
    /// </summary>
    private double _zoom;
    private bool _zoomControl;
    /// <summary>
    /// Null lets EnsureCoreWebView2Async use the default WebView2 environment.
    /// </summary>
    private CoreWebView2Environment? _environment;
    private PlayerControlViewModel? _playerControlViewModel;

    public NativeWebViewWindow()
    {
        InitializeComponent();
        Loaded += OnLoaded;
    }

    /// <summary>
    /// Requires DataContext to be a NativeWebViewWindowViewModel; it is used only for logging.
    /// </summary>
    private NativeWebViewWindowViewModel ViewModel => (NativeWebViewWindowViewModel)DataContext;

    /// <summary>
    /// Must run before Loaded fires, because OnLoaded and the navigation script read these fields.
    /// </summary>
    public void Initialize(string url, string? afterLoadScript, double zoom, bool zoomControl, CoreWebView2Environment? environment, PlayerControlViewModel? playerControlViewModel)
    {
        _url = url;
        _afterLoadScript = afterLoadScript;
        _zoom = zoom;
        _zoomControl = zoomControl;
        _environment = environment;
        _playerControlViewModel = playerControlViewModel;
    }

    private async void OnLoaded(object sender, RoutedEventArgs e)
    {          
        try
        {
            // CoreWebView2 is null until this completes, so the handlers can only be attached
            // afterwards.
            await NativeWebView.EnsureCoreWebView2Async(_environment);

            NativeWebView.CoreWebView2.NavigationCompleted += OnNavigationCompleted;
            NativeWebView.CoreWebView2.ContextMenuRequested += OnContextMenuRequested;
            // Subscribed only after the core is created; if creation throws, OnClosed never runs.
            Closed += OnClosed;

            // Source is set last, so the first NavigationCompleted already reaches the handler.
            NativeWebView.Source = new Uri(_url);
        }
        catch (Exception ex)
        {
            ViewModel.LogError("Error loading NativeWebViewWindow", ex);
        }
    }

    private void OnClosed(object? sender, EventArgs e)
    {
        Closed -= OnClosed;

        if (NativeWebView.CoreWebView2 == null)
        {
            return;
        }

        NativeWebView.CoreWebView2.NavigationCompleted -= OnNavigationCompleted;
        NativeWebView.CoreWebView2.ContextMenuRequested -= OnContextMenuRequested;

        // Disposed only after the handlers are detached from the core.
        NativeWebView.Dispose();
    }

    private void OnContextMenuRequested(object? sender, CoreWebView2ContextMenuRequestedEventArgs args)
    {
        // The window tag tells the helper which window the menu request came from.
        PlayerContextMenuHelper.Handle(args, _playerControlViewModel, UserActionWindow.NativeWebViewWindow);
    }

    private async void OnNavigationCompleted(object? sender, CoreWebView2NavigationCompletedEventArgs e)
    {
        try
        {
            // Runs after every completed navigation: the zoom script first, then the caller's
            // script.
            await NativeWebView.CoreWebView2.ExecuteScriptAsync(BuildNavigationScript());

            if (!string.IsNullOrEmpty(_afterLoadScript))
            {
                await NativeWebView.CoreWebView2.ExecuteScriptAsync(_afterLoadScript);
            }
        }
        catch (Exception ex)
        {
            ViewModel.LogError("Error executing navigation script on NativeWebViewWindow", ex);
        }
    }

    /// <summary>
    /// With _zoomControl false, only body gets scaled. Otherwise an immediately invoked function
    /// scales body and adds a fixed +/- panel in which each click moves the zoom by 10, clamped to
    /// 10–500, so 100 becomes 110. If the panel id already exists, the zoom is reapplied but no
    /// second panel is added.
    /// </summary>
    private string BuildNavigationScript()
    {
        // Invariant culture keeps a dot decimal separator for JavaScript; 12.5 could otherwise
        // become "12,5".
        var zoom = _zoom.ToString(System.Globalization.CultureInfo.InvariantCulture);

        if (!_zoomControl)
        {
            // Fixed zoom: apply scale once, no user controls
            var scale = (_zoom / 100.0).ToString(System.Globalization.CultureInfo.InvariantCulture);
            // Origin 0 0 keeps the scaled page anchored at the top-left.
            return $"document.body.style.transform='scale({scale})';document.body.style.transformOrigin='0 0';";
        }

        // Dynamic zoom: apply scale and add +/- buttons at the top-left corner
        return "(function() {\r\n" +
               "  let zoom = " + zoom + ";\r\n" +
               "  function applyZoom() {\r\n" +
               "    document.body.style.transform = 'scale(' + (zoom / 100) + ')';\r\n" +
               "    document.body.style.transformOrigin = '0 0';\r\n" +
               "  }\r\n" +
               "  applyZoom();\r\n" +
               "  if (document.getElementById('__ark_zoom_controls__')) return;\r\n" +
               "  var panel = document.createElement('div');\r\n" +
               "  panel.id = '__ark_zoom_controls__';\r\n" +
               "  panel.style.cssText = 'position:fixed;top:0;left:0;z-index:2147483647;display:flex;flex-direction:row;';\r\n" +
               "  function makeBtn(label, fn) {\r\n" +
               "    var btn = document.createElement('button');\r\n" +
               "    btn.textContent = label;\r\n" +
               "    btn.style.cssText = 'width:24px;height:24px;font-size:14px;font-weight:bold;cursor:pointer;background:#fff;border:1px solid #ccc;border-radius:0;flex-shrink:0;margin:0;padding:0;';\r\n" +
               "    btn.addEventListener('click', fn);\r\n" +
               "    return btn;\r\n" +
               "  }\r\n" +
               "  panel.appendChild(makeBtn('+', function() { zoom = Math.min(zoom + 10, 500); applyZoom(); }));\r\n" +
               "  panel.appendChild(makeBtn('-', function() { zoom = Math.max(zoom - 10, 10); applyZoom(); }));\r\n" +
               "  document.documentElement.appendChild(panel);\r\n" +
               "})();";
    }
}
