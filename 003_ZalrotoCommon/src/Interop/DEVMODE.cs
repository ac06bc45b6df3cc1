/*
 * Describes the display form of DEVMODEW that User32Dll passes by reference to
 * EnumDisplaySettingsEx and ChangeDisplaySettingsEx. A caller starts from NewInstance so that
 * dmSize is filled. It reads a mode into the struct, changes members, and marks the changed
 * members in dmFields before applying the mode.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Zalroto.Common.Interop
{
    /// <summary>
    /// DEVMODEW as the display functions of user32 use it (220 bytes): the printer-only members of the first
    /// union are left out for the display ones.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct DEVMODE
    {
        [Flags]
        public enum FieldFlags : uint
        {
            DM_POSITION = 0x00000020,
            DM_DISPLAYORIENTATION = 0x00000080,
            DM_PELSWIDTH = 0x00080000,
            DM_PELSHEIGHT = 0x00100000,
        }

        /// <summary>
        /// With CharSet.Unicode, ByValTStr embeds 32 UTF-16 characters (64 bytes) in place rather
        /// than a pointer.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string dmDeviceName;
        public ushort dmSpecVersion;
        public ushort dmDriverVersion;
        public ushort dmSize;
        public ushort dmDriverExtra;
        /// <summary>
        /// A mode change reads only the members whose flag is set here; for example, moving a
        /// display needs DM_POSITION together with dmPositionX and dmPositionY.
        /// </summary>
        public FieldFlags dmFields;
        public int dmPositionX;
        public int dmPositionY;
        public ScreenOrientation dmDisplayOrientation;
        public uint dmDisplayFixedOutput;
        public short dmColor;
        public short dmDuplex;
        public short dmYResolution;
        public short dmTTOption;
        public short dmCollate;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string dmFormName;
        public ushort dmLogPixels;
        public uint dmBitsPerPel;
        public uint dmPelsWidth;
        public uint dmPelsHeight;
        public uint dmDisplayFlags;
        public uint dmDisplayFrequency;
        public uint dmICMMethod;
        public uint dmICMIntent;
        public uint dmMediaType;
        public uint dmDitherType;
        public uint dmReserved1;
        public uint dmReserved2;
        public uint dmPanningWidth;
        public uint dmPanningHeight;

        public static DEVMODE NewInstance()
        {
            // Marshal.SizeOf gives the unmanaged size, 220 bytes, which the API reads from dmSize;
            // dmDriverExtra stays 0, so no driver data follows the struct.
            return new DEVMODE { dmSize = (ushort)Marshal.SizeOf(typeof(DEVMODE)) };
        }
    }
}
