/*
 * Stands in for Control.LogicalToDeviceUnits(int) (.NET Framework 4.7), which Mono's Windows Forms
 * lacks (calling it there throws MissingMethodException): logical pixels (96 per inch) to device
 * pixels at the screen's DPI.
 */
using System;
using System.Drawing;

namespace Zalroto.Agent.Forms
{
    internal static class DeviceUnits
    {
        internal static int FromLogical(int value)
        {
            using (var graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                return (int)Math.Round(value * graphics.DpiX / 96f);
            }
        }
    }
}
