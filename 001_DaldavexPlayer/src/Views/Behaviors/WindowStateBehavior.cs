/*
 * Drives a window's full-screen frame, size, visibility, taskbar entry and topmost state from
 * bound dependency properties. OnAttached gives the window a plain resizable frame in test mode
 * and full screen otherwise. After that, OnPropertyChanged sends each property change to the
 * matching action. For a PlayerWindow, a two-second timer brings the window back to the front
 * whenever TopMost is set and another window holds the foreground. That timer is paused while the
 * PlayerWindowViewModel reports a non-player window open. Enabled OverwriteResolutionSettings
 * replace the maximized full screen with a fixed size and position.
 * PreviewOverwriteResolutionSettings applies such a size without touching the frame.
 */
using Daldavex.Player.Application.DTOs.Settings;
using Daldavex.Player.ViewModel;
using Microsoft.Xaml.Behaviors;
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;

namespace Daldavex.Player.Views.Behaviors
{
    public class WindowStateBehavior : Behavior<Window>
    {
        public static readonly DependencyProperty FullScreenEnabledProperty =
            DependencyProperty.Register(nameof(FullScreenEnabled), typeof(bool), typeof(WindowStateBehavior),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Null means no overwrite; the settings are used only when their OverwriteResolution flag
        /// is true.
        /// </summary>
        public static readonly DependencyProperty OverwriteResolutionSettingsProperty =
            DependencyProperty.Register(nameof(OverwriteResolutionSettings), typeof(OverwriteResolutionSettings), typeof(WindowStateBehavior),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty PreviewOverwriteResolutionSettingsProperty =
            DependencyProperty.Register(nameof(PreviewOverwriteResolutionSettings), typeof(OverwriteResolutionSettings), typeof(WindowStateBehavior),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty TopMostProperty =
            DependencyProperty.Register(nameof(TopMost), typeof(bool), typeof(WindowStateBehavior),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty ShowInTaskbarProperty =
            DependencyProperty.Register(nameof(ShowInTaskbar), typeof(bool), typeof(WindowStateBehavior),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty IsTestModeProperty =
            DependencyProperty.Register(nameof(IsTestMode), typeof(bool), typeof(WindowStateBehavior),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty VisibilityProperty =
            DependencyProperty.Register(nameof(Visibility), typeof(Visibility), typeof(WindowStateBehavior),
                new FrameworkPropertyMetadata(Visibility.Visible, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Tick is handled only when the attached window is exactly a PlayerWindow.
        /// </summary>
        private readonly DispatcherTimer _topMostDispatcherTimer = new DispatcherTimer();
        private WindowInteropHelper _windowInteropHelper;

        /// <summary>
        /// Returns the handle of the desktop's current foreground window, whichever application
        /// owns it; IsActive compares it with this window's handle.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetForegroundWindow")]
        private static extern nint GetForegroundWindow();

        public bool FullScreenEnabled
        {
            get => (bool)GetValue(FullScreenEnabledProperty);
            set => SetValue(FullScreenEnabledProperty, value);
        }

        public OverwriteResolutionSettings OverwriteResolutionSettings
        {
            get => (OverwriteResolutionSettings)GetValue(OverwriteResolutionSettingsProperty);
            set => SetValue(OverwriteResolutionSettingsProperty, value);
        }

        public OverwriteResolutionSettings PreviewOverwriteResolutionSettings
        {
            get => (OverwriteResolutionSettings)GetValue(PreviewOverwriteResolutionSettingsProperty);
            set => SetValue(PreviewOverwriteResolutionSettingsProperty, value);
        }

        public bool IsTestMode
        {
            get => (bool)GetValue(IsTestModeProperty);
            set => SetValue(IsTestModeProperty, value);
        }

        public bool TopMost
        {
            get => (bool)GetValue(TopMostProperty);
            set => SetValue(TopMostProperty, value);
        }

        public bool ShowInTaskbar
        {
            get => (bool)GetValue(ShowInTaskbarProperty);
            set => SetValue(ShowInTaskbarProperty, value);
        }

        public Visibility Visibility
        {
            get => (Visibility)GetValue(VisibilityProperty);
            set => SetValue(VisibilityProperty, value);
        }

        /// <summary>
        /// This runs for every change on the behaviour, including values bound before attachment.
        /// Those earlier values are skipped by the null check, and OnAttached reads the current
        /// values instead.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (AssociatedObject == null)
            {
                return;
            }

            if (e.Property == VisibilityProperty)
            {
                ChangeVisibility();
            }
            else if (e.Property == FullScreenEnabledProperty || (e.Property == OverwriteResolutionSettingsProperty && (!HasAnyNonPlayerWindowOpen() || IsTestMode)))
            {
                ApplyFullScreenBehavior();
            }
            else if (e.Property == PreviewOverwriteResolutionSettingsProperty)
            {
                PreviewOverwriteResolution();
            }
            else if (e.Property == ShowInTaskbarProperty)
            {
                AssociatedObject.ShowInTaskbar = (bool)e.NewValue;
            }
            else if (e.Property == TopMostProperty)
            {
                // TopMost only takes effect in full screen: with FullScreenEnabled false, a
                // TopMost of true still sets Topmost to false.
                AssociatedObject.Topmost = FullScreenEnabled && (bool)e.NewValue;
            }
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            // An exact type comparison, so only PlayerWindow itself gets the re-activation timer.
            if (AssociatedObject.GetType() == typeof(PlayerWindow))
            {
                _topMostDispatcherTimer.Interval = TimeSpan.FromSeconds(2);
                _topMostDispatcherTimer.Tick += TopMostDispatcherTimer_Elapsed;
                _topMostDispatcherTimer.Start();
            }

            // The helper's Handle stays zero until the window's native handle exists, and IsActive
            // reads it on each tick.
            _windowInteropHelper = new WindowInteropHelper(AssociatedObject);

            // IsTestMode is read only here and in later actions, so changing it does not by itself
            // rebuild the frame.
            if (IsTestMode)
            {
                AssociatedObject.WindowState = WindowState.Normal;
                AssociatedObject.WindowStartupLocation = WindowStartupLocation.Manual;
                AssociatedObject.ResizeMode = ResizeMode.CanResize;
                AssociatedObject.WindowStyle = WindowStyle.SingleBorderWindow;
            }
            else
            {
                EnableFullScreen();
            }
        }

        /// <summary>
        /// Restores the window to Normal before changing the style and maximizes it afterwards, so
        /// the maximize is applied to the borderless window.
        /// </summary>
        private void EnableFullScreen()
        {
            AssociatedObject.WindowState = WindowState.Normal;

            if (!IsTestMode && AssociatedObject.GetType() == typeof(PlayerWindow))
            {
                // The pointer is hidden only for a PlayerWindow outside test mode.
                Mouse.OverrideCursor = Cursors.None;
            }

            AssociatedObject.WindowStyle = WindowStyle.None;
            AssociatedObject.ResizeMode = ResizeMode.NoResize;
            AssociatedObject.WindowState = WindowState.Maximized;

            AssociatedObject.Activate();

            // For example, Width 1280, Height 720, PivotX 100 and PivotY 50 give a 1280×720 window
            // with its top-left corner at (100, 50), in WPF device-independent units.
            if (IsOverwriteResolutionEnabled())
            {
                AssociatedObject.WindowState = WindowState.Normal;

                AssociatedObject.Width = OverwriteResolutionSettings.Width;
                AssociatedObject.Height = OverwriteResolutionSettings.Height;
                AssociatedObject.Left = OverwriteResolutionSettings.PivotX;
                AssociatedObject.Top = OverwriteResolutionSettings.PivotY;

                // Setting Topmost to true while it is already true changes nothing, so the value
                // is toggled to push the resized window back above the others.
                if (TopMost)
                {
                    AssociatedObject.Topmost = false;
                    AssociatedObject.Topmost = true;
                }
            }

            AssociatedObject.Focus();
        }

        /// <summary>
        /// Leaves the pointer visible and Topmost off, whatever TopMost holds.
        /// </summary>
        private void DisableFullScreen()
        {
            Mouse.OverrideCursor = Cursors.Arrow;

            AssociatedObject.ResizeMode = ResizeMode.CanMinimize;
            AssociatedObject.WindowStyle = WindowStyle.SingleBorderWindow;
            AssociatedObject.WindowState = WindowState.Normal;
            AssociatedObject.Topmost = false;

            // Only with an overwrite in effect is the window resized to 70% of the work area and
            // centred; for example, a 1920×1040 work area at (0, 0) gives 1344×728 at Left 288,
            // Top 156. Without an overwrite, size and position stay as they are.
            if (IsOverwriteResolutionEnabled())
            {
                AssociatedObject.Width = SystemParameters.WorkArea.Width * 0.7;
                AssociatedObject.Height = SystemParameters.WorkArea.Height * 0.7;
                AssociatedObject.Left = SystemParameters.WorkArea.Left + (SystemParameters.WorkArea.Width - AssociatedObject.Width) / 2;
                AssociatedObject.Top = SystemParameters.WorkArea.Top + (SystemParameters.WorkArea.Height - AssociatedObject.Height) / 2;
            }
        }

        /// <summary>
        /// False when the settings are null or their flag is off.
        /// </summary>
        private bool IsOverwriteResolutionEnabled()
        {
            var overwriteResolutionSetting = OverwriteResolutionSettings;
            return overwriteResolutionSetting != null
                && overwriteResolutionSetting.OverwriteResolution;
        }

        private void ApplyFullScreenBehavior()
        {
            if (FullScreenEnabled)
            {
                EnableFullScreen();
            }
            else
            {
                DisableFullScreen();
            }
        }

        /// <summary>
        /// Applies only an enabled preview; a disabled or null preview leaves the window where it
        /// is. The frame and Topmost are not changed.
        /// </summary>
        private void PreviewOverwriteResolution()
        {
            OverwriteResolutionSettings overwriteResolutionSetting = PreviewOverwriteResolutionSettings;
            if (overwriteResolutionSetting != null
                && overwriteResolutionSetting.OverwriteResolution)
            {
                AssociatedObject.WindowState = WindowState.Normal;

                AssociatedObject.Width = PreviewOverwriteResolutionSettings.Width;
                AssociatedObject.Height = PreviewOverwriteResolutionSettings.Height;
                AssociatedObject.Left = PreviewOverwriteResolutionSettings.PivotX;
                AssociatedObject.Top = PreviewOverwriteResolutionSettings.PivotY;
            }
        }

        /// <summary>
        /// Becoming visible hides the pointer outside test mode for any window type, brings the
        /// window forward and resumes the re-activation timer; Hidden or Collapsed pauses the
        /// timer.
        /// </summary>
        private void ChangeVisibility()
        {
            AssociatedObject.Visibility = Visibility;

            if (Visibility == Visibility.Visible)
            {
                if (!IsTestMode)
                {
                    Mouse.OverrideCursor = Cursors.None;
                }

                Activate();
                _topMostDispatcherTimer.Start();
            }
            else
            {
                _topMostDispatcherTimer.Stop();
            }
        }

        /// <summary>
        /// Shows the window first if it is hidden, then toggles Topmost to lift it above the
        /// others. This leaves Topmost true, whatever the TopMost property holds.
        /// </summary>
        private void Activate()
        {
            if (!AssociatedObject.IsVisible)
            {
                AssociatedObject.Show();
            }

            AssociatedObject.Activate();
            AssociatedObject.Topmost = false;
            AssociatedObject.Topmost = true;
            AssociatedObject.Focus();
        }

        /// <summary>
        /// Every two seconds: nothing happens while a non-player window is open. Otherwise the
        /// pointer is hidden again outside test mode, and the window is re-activated when TopMost
        /// is set and it is not in the foreground.
        /// </summary>
        private void TopMostDispatcherTimer_Elapsed(object sender, EventArgs e)
        {
            if (HasAnyNonPlayerWindowOpen())
            {
                return;
            }

            if (!IsTestMode)
            {
                Mouse.OverrideCursor = Cursors.None;
            }

            if (TopMost && !IsActive())
            {
                Activate();
            }
        }

        private bool IsActive()
        {
            return GetForegroundWindow() == _windowInteropHelper.Handle;
        }

        /// <summary>
        /// False when the data context is not a PlayerWindowViewModel, including when the window is
        /// gone.
        /// </summary>
        private bool HasAnyNonPlayerWindowOpen()
        {
            return AssociatedObject?.DataContext is PlayerWindowViewModel playerWindowViewModel
                   && playerWindowViewModel.HasAnyNonPlayerWindowOpen;
        }
        protected override void OnDetaching()
        {
            base.OnDetaching();

            // Stopped and unhooked, so the dispatcher no longer holds the timer or this behaviour.
            _topMostDispatcherTimer.Stop();
            _topMostDispatcherTimer.Tick -= TopMostDispatcherTimer_Elapsed;
        }
    }
}
