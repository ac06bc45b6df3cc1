/*
 * Wraps a native virtual display adapter library. Three exports that fill caller buffers get
 * managed wrappers returning (success, value) tuples, with a null value on failure; the other
 * exports are called directly. Boolean results and arguments are marshaled as one byte (U1),
 * matching one-byte bools on the native side.
 */
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;

namespace Zalroto.Common.Interop
{
  [SuppressUnmanagedCodeSecurity]
  public static class ZalrotoDisplayApi
  {
    private const string DllPath = "zalroto-display-dll.dll";

    /// <summary>
    /// Caps both the size of the array allocated and the maxCount the native call may fill.
    /// </summary>
    private const int MaxResolutionCount = 64;

    public static (bool, string) GetVdaItfInstancePath()
    {
      // Capacity 260 is passed as the buffer size in UTF-16 characters, the unit CharSet.Unicode
      // uses for the StringBuilder.
      var buffer = new StringBuilder(260);
      var success = GetVdaItfInstancePathExtern(buffer, buffer.Capacity);
      return (success, success ? buffer.ToString() : null);
    }

    public static (bool, Size[]) VdaGetResolutions(string devicePath)
    {
      // Holds up to 64 width, height pairs; for a returned count of 2 and pairs 1920, 1080, 1280,
      // 720, the loop yields 1920x1080 and 1280x720.
      var widthHeightPairs = new int[2 * MaxResolutionCount];
      var count = VdaGetResolutionsExtern(devicePath, widthHeightPairs, MaxResolutionCount);
      // A count of 0 is not a failure and gives (true, an empty array).
      if (count < 0)
        return (false, null);

      var resolutions = new Size[count];
      for (var i = 0; i < count; i++)
        resolutions[i] = new Size(widthHeightPairs[2 * i], widthHeightPairs[2 * i + 1]);
      return (true, resolutions);
    }

    public static (bool, string) GdiGetDevName(string devicePath, int vdIndex)
    {
      // 32 characters, the same size as DEVMODE.dmDeviceName.
      var buffer = new StringBuilder(32);
      var success = GdiGetDevNameExtern(devicePath, vdIndex, buffer, buffer.Capacity);
      return (success, success ? buffer.ToString() : null);
    }

    [DllImport(DllPath)]
    public static extern void DevLegacyCleanup();

    /// <summary>
    /// Creates the virtual display adapter; a null hardware id means the driver's own.
    /// </summary>
    [DllImport(DllPath, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool AdpInitialize(string hardwareId);

    [DllImport(DllPath, EntryPoint = "GetVdaItfInstancePath", CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    private static extern bool GetVdaItfInstancePathExtern(StringBuilder bufferOut, int sizeInWords);

    /// <summary>
    /// Fills width, height pairs; returns the number of resolutions written, or -1 for an unknown device path.
    /// </summary>
    [DllImport(DllPath, EntryPoint = "VdaGetResolutions", CharSet = CharSet.Unicode)]
    private static extern int VdaGetResolutionsExtern(string devicePath, [Out] int[] widthHeightPairs, int maxCount);

    [DllImport(DllPath, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool VdaReset(string devicePath);

    [DllImport(DllPath, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool VdaConnectMonitor(string devicePath, int vdIndex);

    [DllImport(DllPath, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool VdaDisconnectMonitor(string devicePath, int vdIndex);

    [DllImport(DllPath, EntryPoint = "GdiGetDevName", CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    private static extern bool GdiGetDevNameExtern(string devicePath, int vdIndex, StringBuilder bufferOut, int sizeInWords);

    [DllImport(DllPath)]
    public static extern void GdiDetachSecondaries([MarshalAs(UnmanagedType.U1)] bool detachOne);

    [DllImport(DllPath)]
    public static extern void GdiReAttachSecondaries();
  }
}
