using System.Runtime.InteropServices;

namespace Daldavex.Player.Infrastructure.Services
{
    /// <summary>
    /// Values must stay equal to the Win32 CDS_* flags passed to ChangeDisplaySettingsEx.
    /// </summary>
    [Flags]
    internal enum DisplaySettings
    {
        /// <summary>
        /// Use the setting as there isn't
        /// a setting for default
        /// </summary>
        CdsNone = 0,

        /// <summary>
        /// The settings should be written to the registry
        /// </summary>
        CdsUpdateRegistry = 0x00000001,

        /// <summary>
        /// Perform a dry run of the settings
        /// </summary>
        CdsTest = 0x00000002,

        /// <summary>
        /// Display settings are fullscreen,
        /// no GUI will apply the settings
        /// </summary>
        CdsFullscreen = 0x00000004,

        CdsGlobal = 0x00000008,

        CdsSetPrimary = 0x00000010,

        CdsVideoParameters = 0x00000020,

        CdsEnableUnsafeModes = 0x00000100,

        CdsDisableUnsafeModes = 0x00000200,

        CdsReset = 0x40000000,

        CdsResetEx = 0x20000000,

        CdsNoReset = 0x10000000
    }

    /// <summary>
    /// Native Win32 display methods
    /// </summary>
    internal static class NativeMethods
    {
        public const int DmdoDefault = 0; // %DEVMODE_DEFAULT_ORIENTATION

        public const int Dmdo90 = 1; // Portrait %DEVMODE_ROTATED_90

        public const int Dmdo180 = 2; // %DEVMODE_ROTATED_180

        public const int Dmdo270 = 3; // Landscape %DEVMODE_ROTATED_270

        public const int EnumCurrentSettings = -1; // -1 retrieves the current settings

        /// <summary>
        /// Returns a DisplayChange result code; a null deviceName targets the primary display.
        /// </summary>
        [DllImport("user32.dll")]
        internal static extern DisplayChange ChangeDisplaySettingsEx(
            string deviceName,
            ref DeviceMode deviceMode,
            nint handler,
            DisplaySettings displaySettings,
            nint lParam
        );

        /// <summary>
        /// Returns false once iDevNum passes the last device, which ends enumeration.
        /// </summary>
        [DllImport("user32.dll")]
        internal static extern bool EnumDisplayDevices(
            string lpDevice,
            uint iDevNum,
            ref DisplayDevice displayDevice,
            uint dwFlags
        );

                /// <summary>
                /// Ansi charset selects EnumDisplaySettingsA, so DeviceMode string fields must use
                /// the ANSI layout.
                /// </summary>
                [DllImport("user32.dll",
            CharSet = CharSet.Ansi)]
        internal static extern int EnumDisplaySettings(
            string deviceName,
            int iModeNum,
            ref DeviceMode deviceMode
        );
    }

    /// <summary>
    /// DISP_CHANGE_* result of ChangeDisplaySettingsEx.
    /// </summary>
    internal enum DisplayChange
    {
        Successful = 0
    }

    /// <summary>
    /// DISPLAY_DEVICE_* state flags.
    /// </summary>
    [Flags]
    internal enum DisplayDeviceState
    {
        PrimaryDevice = 0x4
    }

    /// <summary>
    /// DISPLAY_DEVICEA; cb must hold the size of the structure before the call.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct DisplayDevice
    {
        public int cb;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)] public string DeviceName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)] public string DeviceString;
        public DisplayDeviceState StateFlags;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)] public string DeviceID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)] public string DeviceKey;
    }

    /// <summary>
    /// DEVMODEA with the display fields of its unions; dmSize is set to the structure's size.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct DeviceMode
    {
        public DeviceMode()
        {
            dmSize = (short)Marshal.SizeOf<DeviceMode>();
        }

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)] public string dmDeviceName;
        public short dmSpecVersion;
        public short dmDriverVersion;
        public short dmSize;
        public short dmDriverExtra;
        public int dmFields;
        public int dmPositionX;
        public int dmPositionY;
        public int dmDisplayOrientation;
        public int dmDisplayFixedOutput;
        public short dmColor;
        public short dmDuplex;
        public short dmYResolution;
        public short dmTTOption;
        public short dmCollate;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)] public string dmFormName;
        public short dmLogPixels;
        public int dmBitsPerPel;
        public int dmPelsWidth;
        public int dmPelsHeight;
        public int dmDisplayFlags;
        public int dmDisplayFrequency;
        public int dmICMMethod;
        public int dmICMIntent;
        public int dmMediaType;
        public int dmDitherType;
        public int dmReserved1;
        public int dmReserved2;
        public int dmPanningWidth;
        public int dmPanningHeight;
    }
}
