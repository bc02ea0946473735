/*
 * Tracks whether the app should be shown, based on user interaction and an idle timeout, and
 * handles display changes and rotation of the primary monitor. Initialize must run first: it wires
 * the system display-settings event and creates the one-shot idle timer that ForceActivate and
 * InteractionOccurred later stop and restart. An interaction hides the app and arms the timer, and
 * when the timer fires, or ForceActivate is called, the app becomes visible again. Visibility and
 * display changes are published through the mediator on the WPF UI dispatcher, while rotation goes
 * straight through Win32 display-settings calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Timers;
using Timer = System.Timers.Timer;

using Daldavex.Player.Application.DTOs.Settings;
using Daldavex.Player.Application.Events.System;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Infrastructure;

using Mediator;

namespace Daldavex.Player.Infrastructure.Services
{
    internal class DisplayService : IDisplayService
    {
        private readonly ILoggerService _loggerService;
        private readonly IMediator _mediator;
        private readonly ISettingsProviderService _settingsProviderService;
        /// <summary>
        /// Holds the running debounce task; a new display-change event is ignored while it is
        /// unfinished.
        /// </summary>
        private Task _delayedDisplaySettingsChangedTask;
        /// <summary>
        /// One-shot timer created by Initialize and null before that, so ForceActivate and
        /// InteractionOccurred need Initialize to have run first.
        /// </summary>
        private Timer _idleTimer;

        public DisplayService(ILoggerService loggerService, IMediator mediator, ISettingsProviderService settingsProviderService)
        {
            _loggerService = loggerService;
            _mediator = mediator;
            _settingsProviderService = settingsProviderService;
        }

        /// <summary>
        /// True after Initialize, ForceActivate or an idle timeout; set false by
        /// InteractionOccurred.
        /// </summary>
        public bool IsAppVisible { get; private set; }

        public void Initialize()
        {
            IsAppVisible = true;

            // Removing before adding keeps a repeated Initialize from attaching the handler twice,
            // which would double every notification.
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged -= OnDisplaySettingsChanged;
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += OnDisplaySettingsChanged;

            if (_idleTimer == null)
            {
                // IdleTime is treated as seconds, so 30 gives a 30000 ms interval; a value of 0 or
                // less makes the Timer constructor throw. The timer is built only once, and
                // InteractionOccurred refreshes the interval later.
                _idleTimer = new Timer(_settingsProviderService.Settings.IdleTime * 1000);
            }

            _idleTimer.Elapsed -= IdleTimer_Elapsed;
            _idleTimer.Elapsed += IdleTimer_Elapsed;
            // AutoReset false makes the timer fire once per Start, so visibility returns once
            // after each quiet period.
            _idleTimer.AutoReset = false;
            _idleTimer.Stop();
        }

        /// <summary>
        /// Only 90, 180 and 270 are recognised; any other value, such as 0, 360 or -90, rotates to
        /// 0 degrees. Returns false when the primary display cannot be found or the change is
        /// refused.
        /// </summary>
        public bool Rotate(int orientation) => orientation switch
        {
            180 => Rotate(Orientations.DegreesCw180),
            90 => Rotate(Orientations.DegreesCw90),
            270 => Rotate(Orientations.DegreesCw270),
            _ => Rotate(Orientations.DegreesCw0)
        };

        public List<AvailableScreen> GetAvailableScreens()
        {
            return System.Windows.Forms.Screen.AllScreens
                .Select(screen => new AvailableScreen(screen.DeviceName)
                {
                    Width = screen.Bounds.Width,
                    Height = screen.Bounds.Height,
                    Left = screen.Bounds.Left,
                    Top = screen.Bounds.Top,
                    Right = screen.Bounds.Right,
                    Bottom = screen.Bounds.Bottom
                })
                .ToList();
        }

        public void ForceActivate()
        {
            IsAppVisible = true;
            _idleTimer.Stop();
            NotifyAppVisibilityChanged();
        }

        public void InteractionOccurred()
        {
            // Stopping and restarting resets the countdown, so each interaction pushes the timeout
            // back by a full IdleTime, with the setting re-read in case it changed.
            _idleTimer.Stop();
            _idleTimer.Interval = _settingsProviderService.Settings.IdleTime * 1000;
            _idleTimer.Start();

            // Publishes only on the visible-to-hidden transition; further interactions while
            // hidden just restart the timer.
            if (!IsAppVisible) return;
            IsAppVisible = false;
            NotifyAppVisibilityChanged();
        }

        private void OnDisplaySettingsChanged(object sender, EventArgs eventArgs)
        {
            // If the previous task is still running this task will not run. This happens when the display setting changed event gets fired multiple times
            if (_delayedDisplaySettingsChangedTask != null && !_delayedDisplaySettingsChangedTask.IsCompleted) return;

            // The first event publishes false at once, then true ten seconds later; events
            // arriving inside that window are dropped rather than queued, so subscribers see one
            // settled notification per burst.
            _delayedDisplaySettingsChangedTask = Task.Run(
                async () =>
                {
                    _loggerService.Info("Display settings changing...");

                    await NotifyDisplaySettingChanged(false);
                    // Sometime the display settings got messed up. We will wait for the dust to settle
                    await Task.Delay(TimeSpan.FromSeconds(10));

                    _loggerService.Info("Display settings changed");
                    await NotifyDisplaySettingChanged(true);
                }
            );
        }

        private System.Windows.Threading.DispatcherOperation NotifyDisplaySettingChanged(bool settled)
        {
            // The system event and the delay continuation do not run on the UI thread, so the
            // publish is queued on the WPF dispatcher; awaiting the returned operation waits until
            // the dispatcher has invoked it.
            return System.Windows.Application.Current.Dispatcher.BeginInvoke(async () =>
            {
                await _mediator.Publish(new DisplaySettingsChangedEvent(settled));
            });
        }

        private static bool Rotate(Orientations orientation)
        {
            // Win32 requires cb to hold the structure size before EnumDisplayDevices fills it.
            var displayDevice = new DisplayDevice
            {
                cb = Marshal.SizeOf<DisplayDevice>()
            };
            // Filled with the current mode below and then edited in place; when the parity test
            // swaps the size, 1920×1080 becomes 1080×1920 before the new orientation is written.
            var deviceMode = new DeviceMode();

            // Get the primary display device
            if (GetPrimaryDisplayDevice(ref displayDevice) == false) return false;

            // -1 asks for the current mode (ENUM_CURRENT_SETTINGS); a zero result means the query
            // failed.
            if (NativeMethods.EnumDisplaySettings(displayDevice.DeviceName, -1, ref deviceMode) == 0) return false;

            // Swap width and height if the new orientation is different from the current.
            // Windows can be rotated either clockwise or anticlockwise.
            // The logic to check if windows will be rotated with new orientation is to carry on taking modulus
            if ((deviceMode.dmDisplayOrientation + (int)orientation) % 2 == 1)
            {
                (deviceMode.dmPelsWidth, deviceMode.dmPelsHeight) = (deviceMode.dmPelsHeight, deviceMode.dmPelsWidth);
            }

            // DEVMODE orientation values run counter-clockwise, 1 being 90°, 2 being 180° and 3
            // being 270°, so clockwise 90 becomes 3 and clockwise 270 becomes 1.
            deviceMode.dmDisplayOrientation = orientation switch
            {
                Orientations.DegreesCw90 => 3,
                Orientations.DegreesCw180 => 2,
                Orientations.DegreesCw270 => 1,
                Orientations.DegreesCw0 => 0,
                _ => deviceMode.dmDisplayOrientation
            };

            //Make the changes to currently running OS
            DisplayChange displayChangeResult = NativeMethods.ChangeDisplaySettingsEx(displayDevice.DeviceName, ref deviceMode, IntPtr.Zero, DisplaySettings.CdsUpdateRegistry, IntPtr.Zero);

            // CdsUpdateRegistry applies the mode now and stores it for later sessions; any result
            // other than Successful counts as failure.
            return displayChangeResult == DisplayChange.Successful;
        }

        private static bool GetPrimaryDisplayDevice(ref DisplayDevice displayDevice)
        {
            // To get all display devices, call EnumDisplayDevices in a loop, 
            // starting with iDevNum set to 0, and incrementing iDevNum by 1 until the function fails.
            for (uint deviceId = 0; NativeMethods.EnumDisplayDevices(null, deviceId, ref displayDevice, 0); deviceId++)
            {
                // On the primary device the loop returns with displayDevice still holding its
                // data; if none is primary, false is returned after enumeration stops.
                if ((displayDevice.StateFlags & DisplayDeviceState.PrimaryDevice) == 0) continue;
                return true;
            }
            return false;
        }

        private void IdleTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Runs on a thread-pool thread because the timer has no synchronizing object, hence
            // the dispatcher hop in NotifyAppVisibilityChanged.
            IsAppVisible = true;
            NotifyAppVisibilityChanged();
        }

        private void NotifyAppVisibilityChanged()
        {
            // IsAppVisible is read when the dispatcher runs the delegate, not when it is queued,
            // so a quick later change is what gets published.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(async () =>
            {
                await _mediator.Publish(new AppVisibilityChangedEvent(IsAppVisible));
            });
        }
    }
}
