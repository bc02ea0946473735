using System.Windows.Controls;
using Daldavex.Player.Application.DTOs.Logging;
using Daldavex.Player.ViewModel;
using Microsoft.Web.WebView2.Core;

namespace Daldavex.Player.Views.Helpers;

/// <summary>
/// Replaces the web view's context menu with a WPF one: the page's own items, then the player's
/// Settings, Full screen, About and Exit. No menu opens while the settings hide the context menu.
/// </summary>
public static class PlayerContextMenuHelper
{
    public static void Handle(CoreWebView2ContextMenuRequestedEventArgs args, PlayerControlViewModel? viewModel, UserActionWindow window)
    {
        // Handled without a menu of our own means no menu at all.
        args.Handled = true;
        if (viewModel is not { ShowContextMenu: true })
        {
            return;
        }

        viewModel.LogContextMenuOpened(window);

        // The web view waits for the deferral, so a page item picked in the WPF menu is carried out
        // through SelectedCommandId when the menu closes.
        var deferral = args.GetDeferral();
        var contextMenu = new ContextMenu();
        contextMenu.Closed += (_, _) => deferral.Complete();
        AddWebViewItems(args, args.MenuItems, contextMenu.Items, viewModel, window);

        if (contextMenu.Items.Count > 0)
        {
            contextMenu.Items.Add(new Separator());
        }

        var origin = new UserActionOrigin { Source = UserActionSource.Mouse, Window = window };
        contextMenu.Items.Add(new MenuItem { Header = "Settings", Command = viewModel.ShowSettingsCommand, CommandParameter = origin });
        contextMenu.Items.Add(new MenuItem { Header = "Full screen", Command = viewModel.SwitchFullScreenCommand, CommandParameter = origin });
        contextMenu.Items.Add(new MenuItem { Header = "About", Command = viewModel.ShowAboutInfoCommand, CommandParameter = origin });
        contextMenu.Items.Add(new MenuItem { Header = "Exit", Command = viewModel.ExitCommand, CommandParameter = origin });
        contextMenu.IsOpen = true;
    }

    private static void AddWebViewItems(CoreWebView2ContextMenuRequestedEventArgs args, IList<CoreWebView2ContextMenuItem> webViewItems,
        ItemCollection items, PlayerControlViewModel viewModel, UserActionWindow window)
    {
        foreach (var webViewItem in webViewItems)
        {
            if (webViewItem.Kind == CoreWebView2ContextMenuItemKind.Separator)
            {
                items.Add(new Separator());
                continue;
            }

            // WebView2 marks access keys with '&', WPF with '_'.
            var item = new MenuItem
            {
                Header = webViewItem.Label.Replace('&', '_'),
                IsEnabled = webViewItem.IsEnabled,
                IsCheckable = webViewItem.Kind is CoreWebView2ContextMenuItemKind.CheckBox or CoreWebView2ContextMenuItemKind.Radio,
                IsChecked = webViewItem.IsChecked
            };

            if (webViewItem.Kind == CoreWebView2ContextMenuItemKind.Submenu)
            {
                AddWebViewItems(args, webViewItem.Children, item.Items, viewModel, window);
            }
            else
            {
                item.Click += (_, _) =>
                {
                    viewModel.LogWebViewMenuItemSelected(window, webViewItem.CommandId, webViewItem.Label);
                    args.SelectedCommandId = webViewItem.CommandId;
                };
            }

            items.Add(item);
        }
    }
}
