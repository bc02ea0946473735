/*
 * Covers display handling: initialization, rotation that reports success as a bool, listing
 * available screens, recording interactions and forced activation.
 */
using Daldavex.Player.Application.DTOs.Settings;

namespace Daldavex.Player.Application.Services.Infrastructure;

public interface IDisplayService
{
    bool IsAppVisible { get; }
    void Initialize();
    bool Rotate(int orientation);
    List<AvailableScreen> GetAvailableScreens();
    void InteractionOccurred();
    void ForceActivate();
}
