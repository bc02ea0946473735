using System.Windows.Forms;
using Daldavex.Player.Application.Services.Presentation;

namespace Daldavex.Player.Services;

/// <summary>
/// Directory picker over the WinForms folder dialog.
/// </summary>
public class FormsService : IFormsService
{
    /// <summary>
    /// Returns the chosen folder, or the starting folder when the dialog is cancelled.
    /// </summary>
    public string SelectDirectory(string baseDirectoryPath)
    {
        using var dialog = new FolderBrowserDialog { SelectedPath = baseDirectoryPath };
        return dialog.ShowDialog() == DialogResult.OK ? dialog.SelectedPath : baseDirectoryPath;
    }
}
