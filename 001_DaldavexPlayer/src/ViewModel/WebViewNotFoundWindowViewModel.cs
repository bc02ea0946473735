/*
 * Gives a window one bound command, DownloadCommand, which passes the address of the WebView2
 * developer page to the system service's OpenUrl.
 */
using System.Windows.Input;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Helpers;
using CommunityToolkit.Mvvm.Input;

namespace Daldavex.Player.ViewModel;

public  class WebViewNotFoundWindowViewModel : BaseViewModel
{
    private readonly ISystemService _systemService;
    
    public WebViewNotFoundWindowViewModel(ISystemService systemService)
    {
        // The command is built before _systemService is assigned; OnOpenUrl reads the field only
        // when the command executes.
        DownloadCommand = new RelayCommand(OnOpenUrl);
        
        _systemService = systemService;
    }

    public ICommand DownloadCommand { get; }

    private void OnOpenUrl()
    {
        _systemService.OpenUrl("https://developer.microsoft.com/es-es/microsoft-edge/webview2");
    }
}
