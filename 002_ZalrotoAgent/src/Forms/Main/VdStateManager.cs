using Zalroto.Common.Config;
using Zalroto.Common.Extensions;
using Zalroto.Common.Interop;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using static Zalroto.Common.Interop.ZalrotoDisplayApi;
using System.Windows.Forms;
namespace Zalroto.Agent.Forms.Main
{
    public sealed class VdStateManager : IDisposable
    {
        public sealed class AvailResChangedArgs : EventArgs
        {
            public AvailResChangedArgs(
                IReadOnlyCollection<Size> oldValue,
                IReadOnlyCollection<Size> newValue)
            {
                this.OldValue = oldValue;
                this.NewValue = newValue;
            }

            public IReadOnlyCollection<Size> OldValue { get; }

            public IReadOnlyCollection<Size> NewValue { get; }

            public override string ToString()
            {
                return "{AuthResChangedArgs: " +
                    "OldValue=['" + string.Join("','", this.OldValue) +
                    "'], NewValue=['" + string.Join("','", this.NewValue) +
                    "']}";
            }
        }

        public sealed class EnableChangedArgs : EventArgs
        {
            public EnableChangedArgs(int vdIndex, bool isEnabled)
            {
                this.VdIndex = vdIndex;
                this.IsEnabled = isEnabled;
            }

            public int VdIndex { get; }

            public bool IsEnabled { get; }


            public override string ToString()
            {
                return $"{{EnableChangedArgs: VdIndex={this.VdIndex}, IsEnabled={this.IsEnabled}}}";
            }
        }

        public sealed class IntChangedArgs : EventArgs
        {
            public IntChangedArgs(int oldValue, int newValue)
            {
                this.OldValue = oldValue;
                this.NewValue = newValue;
            }

            public int OldValue { get; }

            public int NewValue { get; }


            public override string ToString()
            {
                return $"{{IntChangedArgs: OldValue={this.OldValue}, NewValue={this.NewValue}}}";
            }
        }

        public sealed class ResolutionChangedArgs : EventArgs
        {
            public ResolutionChangedArgs(int vdIndex, Size oldValue, Size newValue)
            {
                this.VdIndex = vdIndex;
                this.NewValue = newValue;
                this.OldValue = oldValue;
            }

            public int VdIndex { get; }

            public Size OldValue { get; }

            public Size NewValue { get; }


            public override string ToString()
            {
                return $"{{ResolutionChangedArgs: VdIndex={this.VdIndex}, OldValue={this.OldValue}, NewValue={this.NewValue}}}";
            }
        }


        private sealed class VdState
        {
            public VdState(int index, bool isEnabled, Size currentResolution)
            {
                this.Index = index;
                this.IsEnabled = isEnabled;
                this.CurrentResolution = currentResolution;
            }

            public Size CurrentResolution { get; set; }

            public int Index { get; }

            public bool IsEnabled { get; set; }


            public override string ToString()
            {
                return $"{{VdState: " +
                    $"Index={this.Index}, " +
                    $"IsEnabled={this.IsEnabled}, " +
                    $"CurrentResolution={this.CurrentResolution.Width}x{this.CurrentResolution.Height}}}";
            }
        }


        public const int MinAuthorizedVdCount = 2;
        public const int MaxAuthorizedVdCount = 4;
        public const int MaxSupportedVdCount = 4;
        public static readonly Size DEFAULT_RESOLUTION = SchemaCurrent.VirtualDisplay.Defaults.DEFAULT_RESOLUTION;

        private MainForm _mainForm;
        private int _authorizedVdCount = 2;
        private IReadOnlyCollection<Size> _availableResolutions = new List<Size>() { DEFAULT_RESOLUTION };


        public event EventHandler<AvailResChangedArgs> AvailableResolutionsChanged;

        public event EventHandler<IntChangedArgs> AuthorizedVdCountChanged;

        public event EventHandler<EnableChangedArgs> EnableChanged;

        public event EventHandler<ResolutionChangedArgs> ResolutionChanged;


        public int AuthorizedVdCount
        {
            get
            {
                return this._authorizedVdCount;
            }
            set
            {
                value = Math.Max(2, Math.Min(value, Math.Min(4, VdStateManager.MaxSupportedVdCount)));

                if (value != this._authorizedVdCount)
                {
                    int oldValue = this._authorizedVdCount;
                    this._authorizedVdCount = value;
                    this.AuthorizedVdCountChanged?.Invoke(this, new IntChangedArgs(oldValue, value));
                }
            }
        }

        public IReadOnlyCollection<Size> AvailableResolutions
        {
            get
            {
                return this._availableResolutions;
            }
            set
            {
                if (!VdStateManager.AreCollectionsEqual(value, this._availableResolutions))
                {
                    IReadOnlyCollection<Size> oldValue = this._availableResolutions;
                    this._availableResolutions = value;
                    this.AvailableResolutionsChanged?.Invoke(this, new AvailResChangedArgs(oldValue, this._availableResolutions));
                }
            }
        }

        public string DevicePath { get; }

        public IReadOnlyList<Size> DriverResolutions { get; }

        public FeaturesManager FeaturesManager { get; }

        public bool IsConnected { get; private set; }

        public bool IsLive { get; }

        private VdState[] VirtualDisplayStates { get; }


        internal VdStateManager(FeaturesManager featuresManager, MainForm form)
        {
            this._mainForm = form;
            this.FeaturesManager = featuresManager ?? throw new ArgumentNullException(nameof(featuresManager));
            this.AuthorizedVdCount = this.FeaturesManager.Features.MaxVirtualMonitors;

            try
            {
                // Set up virtual display infrastructure
                DevLegacyCleanup();
                AdpInitialize(null);

                // Get pointer to Virtual Display instance
                (bool success, string devicePath) = GetVdaItfInstancePath();
                this.DevicePath = devicePath;
                if (!success)
                {
                    Trace.WriteLine("VdStateManager - Didn't get DevicePath (virtual display functionality will be unavailable)", "ERROR");
                    if (Debugger.IsAttached) Debugger.Break();
                    return;
                }

                // Get the driver-supported resolutions
                Size[] driverResolutions;
                (success, driverResolutions) = VdaGetResolutions(this.DevicePath);
                if (!success)
                {
                    Trace.WriteLine("VdStateManager - Didn't get driver-supported resolutions; ignoring...", "WARNING");
                    Debugger.Break();
                    driverResolutions = new Size[] { DEFAULT_RESOLUTION };
                }
                this.DriverResolutions = Array.AsReadOnly(driverResolutions);

                // All resolutions are disabled by default until shown
                // to be available by the current license config.
                this.AvailableResolutions = VdStateManager.UpdateAvailableResolutions(
                    this.FeaturesManager.Features.AuthorizedResolutions,
                    this.DriverResolutions);

                // Load cached virtual display states
                this.VirtualDisplayStates = new VdState[VdStateManager.MaxSupportedVdCount];
                for (int vdIndex = 0; vdIndex < this.VirtualDisplayStates.Length; ++vdIndex)
                {
                    // Ensure states are valid
                    bool isEnabled = vdIndex < this.AuthorizedVdCount && Program.Config.GetDisplayEnable(vdIndex, defaultValue: false);
                    Size resolution = Program.Config.DefaultResolution;
                    resolution = resolution.IsValid() ? this.MapToNearestDriverResolution(resolution) : DEFAULT_RESOLUTION;

                    this.VirtualDisplayStates[vdIndex] = new VdState(vdIndex, isEnabled, resolution);
                }

                this.IsLive = true;

                this.FeaturesManager.AuthorizedResolutionsChanged += this.FeaturesManager_AuthorizedResolutionsChanged;
                this.FeaturesManager.MaxVirtualMonitorsChanged += this.FeaturesManager_MaxVirtualMonitorsChanged;
            }
            catch (Exception ex)
            {
                Trace.WriteLine("VdStateManager - Unable to fully initialize (virtual display functionality will be unavailable):", "ERROR");
                Trace.WriteLine(ex, "ERROR");
                Debugger.Break();
            }
        }


        public void Dispose()
        {
            this.FeaturesManager.AuthorizedResolutionsChanged -= this.FeaturesManager_AuthorizedResolutionsChanged;
            this.FeaturesManager.MaxVirtualMonitorsChanged -= this.FeaturesManager_MaxVirtualMonitorsChanged;

            if (this.IsLive)
            {
                VdaReset(this.DevicePath);
            }
        }

        public override string ToString()
        {
            List<string> virtualDisplayStateStrings = new List<string>(this.VirtualDisplayStates.Length);
            virtualDisplayStateStrings.AddRange(from vdState in this.VirtualDisplayStates select vdState.ToString());

            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder
                .Append("{ VdStateManager: ")
                .Append($"AuthorizedVdCount={this.AuthorizedVdCount}, ")
                .Append("DevicePath=" + this.DevicePath + ", ")
                .Append($"DriverResolutions=[{this.DriverResolutions.Count}]{{...}}, ")
                .Append($"IsConnected={this.IsConnected}, ")
                .Append($"IsLive={this.IsLive}, ")
                .Append($"VirtualDisplayStates=[{this.VirtualDisplayStates.Length}]{{{string.Join(", ", virtualDisplayStateStrings)}}}")
                .Append(" }");
            return stringBuilder.ToString();
        }


        public void Connect()
        {
            Trace.WriteLine("VdStateManager::Connect()", "VERBOSE");

            if (this.IsLive && !this.IsConnected)
            {
                this.IsConnected = true;

                // Connect the virtual displays back in or remove them from session as applicable
                bool update = false;
                for (int vdIndex = 0; vdIndex < this.VirtualDisplayStates.Length; ++vdIndex)
                {
                    VdState virtualDisplay = this.VirtualDisplayStates[vdIndex];

                    // Should vdIndex virtual display be connected and enabled?
                    if (vdIndex < this.AuthorizedVdCount && virtualDisplay.IsEnabled)
                    {
                        update |= this.PlugIn(vdIndex);
                    }
                    else
                    {
                        this.Detach(vdIndex, true);
                        update |= this.Unplug(vdIndex);
                    }
                }

                // Update cached virtual display resolutions when necessary
                if (update)
                {
                    CdsResult result = User32Dll.ChangeDisplaySettingsEx(null, IntPtr.Zero, IntPtr.Zero, CdsFlags.CDS_NONE, IntPtr.Zero);
                    if (result != CdsResult.Successful)
                    {
                        Trace.WriteLine($"Connect - Unable to update virtual display resolutions: {result}", "WARNING");
                    }
                }

                // If tower chassis and too many connected monitors, bye to one monitor
                if (this._mainForm.IsTowerChassis() && ZalrotoAgentApi.HasExceededPhysicalScreens())
                {
                    ZalrotoDisplayApi.GdiDetachSecondaries(true);
                }
            }
        }

        public bool Disable(int vdIndex)
        {
            Trace.WriteLine($"VdStateManager::Disable(vdIndex: {vdIndex})", "VERBOSE");
            bool success = false;

            if (this.IsLive && VdStateManager.IsSupported(vdIndex))
            {
                VdState virtualDisplay = this.VirtualDisplayStates[vdIndex];

                // Idempotent
                success = true;

                bool isEnabledWas = virtualDisplay.IsEnabled;
                virtualDisplay.IsEnabled = false;
                if (this.IsConnected)
                {
                    // Take this virtual display out of Windows desktop
                    this.Detach(vdIndex);

                    // Make virtual display unavailable
                    success = this.Unplug(vdIndex);

                    // Restore enabled state if failed to disable virtual display.
                    if (!success)
                    {
                        virtualDisplay.IsEnabled = isEnabledWas;
                    }
                }

                // Cache virtual display now in this state.
                if (isEnabledWas != virtualDisplay.IsEnabled)
                {
                    Program.Config.SetDisplayEnable(vdIndex, value: false);
                    this.EnableChanged?.Invoke(this, new EnableChangedArgs(vdIndex, false));
                }
            }

            return success;
        }

        public void Disconnect()
        {
            Trace.WriteLine("VdStateManager::Disconnect()", "VERBOSE");

            if (this.IsLive && this.IsConnected)
            {
                // Remove all the virtual displays from the session
                for (int vdIndex = 0; vdIndex < this.VirtualDisplayStates.Length; ++vdIndex)
                {
                    this.Unplug(vdIndex);
                }
                this.IsConnected = false;
                if (this._mainForm.IsTowerChassis())
                {
                    ZalrotoDisplayApi.GdiReAttachSecondaries();
                }
            }
        }

        public bool Enable(int vdIndex, Size resolution)
        {
            Trace.WriteLine($"VdStateManager::Enable(vdIndex: {vdIndex}, resolution: {resolution.Width}x{resolution.Height})", "VERBOSE");
            bool success = false;

            if (this.IsLive && VdStateManager.IsSupported(vdIndex))
            {
                VdState virtualDisplay = this.VirtualDisplayStates[vdIndex];

                // Idempotent
                success = true;

                bool isEnabledWas = virtualDisplay.IsEnabled;
                virtualDisplay.IsEnabled = true;
                if (this.IsConnected && this.IsAuthorized(vdIndex))
                {
                    // Make virtual display available
                    success = this.PlugIn(vdIndex);

                    // Restore enabled state if failed to enable virtual display.
                    if (!success)
                    {
                        virtualDisplay.IsEnabled = isEnabledWas;
                    }
                }

                // Cache virtual display now in this state.
                if (isEnabledWas != virtualDisplay.IsEnabled)
                {
                    Program.Config.SetDisplayEnable(vdIndex, value: true);
                    this.EnableChanged?.Invoke(this, new EnableChangedArgs(vdIndex, true));
                }

                // Prepare the virtual display with some resolution.
                if (success)
                {
                    if (!resolution.IsValid())
                    {
                        resolution = virtualDisplay.CurrentResolution;
                    }
                    if (!resolution.IsValid())
                    {
                        resolution = DEFAULT_RESOLUTION;
                    }
                    success = this.SetResolution(vdIndex, resolution);
                }
            }

            return success;
        }

        public Size GetResolution(int vdIndex)
        {
            return this.IsLive && VdStateManager.IsSupported(vdIndex)
                ? this.VirtualDisplayStates[vdIndex].CurrentResolution
                : Size.Empty;
        }

        public bool IsAuthorized(int vdIndex)
        {
            return 0 <= vdIndex && vdIndex < this.AuthorizedVdCount;
        }

        public bool IsEnabled(int vdIndex)
        {
            return this.IsLive && VdStateManager.IsSupported(vdIndex) && this.VirtualDisplayStates[vdIndex].IsEnabled;
        }

        public bool IsLandscape(int vdIndex)
        {
            return this.IsLive && VdStateManager.IsSupported(vdIndex)
                ? this.VirtualDisplayStates[vdIndex].CurrentResolution.IsLandscape()
                : false;
        }

        public bool IsPortrait(int vdIndex)
        {
            return this.IsLive && VdStateManager.IsSupported(vdIndex)
                ? this.VirtualDisplayStates[vdIndex].CurrentResolution.IsPortrait()
                : false;
        }

        public static bool IsSupported(int vdIndex)
        {
            return 0 <= vdIndex && vdIndex < VdStateManager.MaxSupportedVdCount;
        }

        public bool SetLandscape(int vdIndex)
        {
            Trace.WriteLine($"VdStateManager::SetLandscape(vdIndex: {vdIndex})", "VERBOSE");
            return this.SetResolution(vdIndex, this.GetResolution(vdIndex).ToLandscape());
        }

        public bool SetPortrait(int vdIndex)
        {
            Trace.WriteLine($"VdStateManager::SetPortrait(vdIndex: {vdIndex})", "VERBOSE");
            return this.SetResolution(vdIndex, this.GetResolution(vdIndex).ToPortrait());
        }

        /// <summary>
        /// Sets the current resolution of the virtual display.
        /// This method cannot currently effect resolution changes for disabled/unplugged virtual displays.
        /// </summary>
        /// <param name="vdIndex">index of virtual display in 0..3</param>
        /// <param name="resolution">the resolution to set</param>
        /// <returns>true if resolution is set; otherwise, false</returns>
        public bool SetResolution(int vdIndex, Size resolution)
        {
            Trace.WriteLine($"VdStateManager::SetResolution(vdIndex: {vdIndex}, resolution: {resolution.Width}x{resolution.Height})", "VERBOSE");
            bool success = false;

            if (this.IsLive && VdStateManager.IsSupported(vdIndex))
            {
                VdState virtualDisplay = this.VirtualDisplayStates[vdIndex];

                // Idempotency
                success = true;

                Size sizeWas = virtualDisplay.CurrentResolution;
                virtualDisplay.CurrentResolution = resolution;

                // Push updated virtual display resolutions to OS (when needed); keep the old one when that fails.
                if (this.IsConnected && this.IsAuthorized(vdIndex))
                {
                    success = this.PushResolutions();
                    if (!success)
                    {
                        virtualDisplay.CurrentResolution = sizeWas;
                    }
                }

                // Notify listeners of the resolution change
                if (sizeWas != virtualDisplay.CurrentResolution)
                {
                    this.ResolutionChanged?.Invoke(this, new ResolutionChangedArgs(vdIndex, sizeWas, resolution));
                }
            }

            return success;
        }

        /// <summary>
        /// Update our cached resolution for the vdIndex virtual display.
        /// </summary>
        /// <param name="vdIndex">index of the virtual display</param>
        /// <returns>true if succeeded; otherwise, false</returns>
        public bool UpdateResolution(int vdIndex)
        {
            bool success = false;

            if (this.IsConnected && this.IsAuthorized(vdIndex) && this.VirtualDisplayStates[vdIndex].IsEnabled)
            {
                string gdiDevName;
                (success, gdiDevName) = GdiGetDevName(this.DevicePath, vdIndex);
                if (success)
                {
                    var dm = DEVMODE.NewInstance();
                    success = User32Dll.EnumDisplaySettingsEx(gdiDevName, -1, ref dm, 0);
                    if (success)
                    {
                        success =
                            (dm.dmFields.HasFlag(DEVMODE.FieldFlags.DM_PELSWIDTH) &&
                             dm.dmFields.HasFlag(DEVMODE.FieldFlags.DM_PELSHEIGHT));
                        if (success)
                        {
                            VdState virtualDisplay = this.VirtualDisplayStates[vdIndex];
                            var curDisSetSz = new Size((int)dm.dmPelsWidth, (int)dm.dmPelsHeight);
                            success = curDisSetSz.IsValid() && curDisSetSz != virtualDisplay.CurrentResolution;
                            if (success)
                            {
                                Trace.WriteLine($"VdStateManager::{nameof(UpdateResolution)}(vdIndex: {vdIndex}) => " +
                                    $"{virtualDisplay.CurrentResolution.Width}x{virtualDisplay.CurrentResolution.Height} " +
                                    $"--updated to--> " +
                                    $"{curDisSetSz.Width}x{curDisSetSz.Height}", "DEBUG");
                                var args = new ResolutionChangedArgs(vdIndex, virtualDisplay.CurrentResolution, curDisSetSz);
                                virtualDisplay.CurrentResolution = curDisSetSz;
                                this.ResolutionChanged?.Invoke(this, args);
                            }
                        }
                    }
                    else
                    {
                        Trace.WriteLine($"PullResolutions - Unable to get current display settings for virtual display {vdIndex} ({gdiDevName.SafeEnquote()})", "WARNING");
                    }
                }
                else
                {
                    Trace.WriteLine($"PullResolutions - Unable to get GDI device name for virtual display {vdIndex}", "WARNING");
                }
            }

            return success;
        }


        private void FeaturesManager_AuthorizedResolutionsChanged(object sender, FeaturesManager.AuthResChangedArgs e)
        {
            this.AvailableResolutions = VdStateManager.UpdateAvailableResolutions(
                this.FeaturesManager.Features.AuthorizedResolutions,
                this.DriverResolutions
            );
        }

        private void FeaturesManager_MaxVirtualMonitorsChanged(object sender, FeaturesManager.IntChangedArgs e)
        {
            this.AuthorizedVdCount = e.NewValue;
            if (e.OldValue < e.NewValue)
            {
                for (int vdIndex = e.OldValue; vdIndex < e.NewValue; ++vdIndex)
                {
                    if (Program.Config.GetDisplayEnable(vdIndex, false))
                    {
                        this.Enable(vdIndex, Size.Empty /* sentinel: use last-known resolution */);
                    }
                }
            }
            else if (e.NewValue < e.OldValue)
            {
                for (int vdIndex = this.AuthorizedVdCount; vdIndex < this.VirtualDisplayStates.Length; ++vdIndex)
                {
                    // The stored choice outlives a lower count, so a later raise enables the display again.
                    bool isEnabledStored = Program.Config.GetDisplayEnable(vdIndex, false);
                    this.Disable(vdIndex);
                    Program.Config.SetDisplayEnable(vdIndex, isEnabledStored);
                }
            }
        }

        /// <summary>
        /// Returns true iff <paramref name="collection1"/> and <paramref name="collection2"/>
        /// contain the same elements without regard for their list order.
        /// </summary>
        /// <typeparam name="T">Type of list/collection/array/sequence elements.</typeparam>
        /// <param name="collection1">First collection to consider.</param>
        /// <param name="collection2">Second collection to consider.</param>
        public static bool AreCollectionsEqual<T>(IReadOnlyCollection<T> collection1, IReadOnlyCollection<T> collection2)
        {
            var hashSet = new HashSet<T>(collection1);
            if (hashSet.Count != collection2.Count)
            {
                return false;
            }
            foreach (var item in collection2)
            {
                if (!hashSet.Contains(item))
                {
                    return false;
                }
            }
            return true;
        }

        private bool Detach(int vdIndex, bool defer = false)
        {
            (bool success, string gdiDevName) = GdiGetDevName(this.DevicePath, vdIndex);
            if (success)
            {
                DEVMODE dm = DEVMODE.NewInstance();
                dm.dmPelsWidth = dm.dmPelsHeight = 0;
                dm.dmFields = DEVMODE.FieldFlags.DM_POSITION;
                CdsFlags cdsFlags = defer ? CdsFlags.CDS_UPDATEREGISTRY | CdsFlags.CDS_NORESET : CdsFlags.CDS_NONE;
                CdsResult result = User32Dll.ChangeDisplaySettingsEx(gdiDevName, ref dm, IntPtr.Zero, cdsFlags, IntPtr.Zero);
                if (result != CdsResult.Successful)
                {
                    success = false;
                    Trace.WriteLine($"Detach - Unable to detach virtual display {vdIndex}: {result}", "WARNING");
                }
            }
            return success;
        }

        private Size MapToNearestDriverResolution(Size resolution)
        {
            int diff = int.MaxValue;
            var area = resolution.Area();
            var ret = resolution;
            foreach (var sz in this.DriverResolutions)
            {
                if (sz.IsEqualOrientationInsensitive(resolution))
                {
                    /* No work to do. */
                    return resolution;
                }

                var curDiff = Math.Abs(area - sz.Area());
                if (curDiff < diff)
                {
                    diff = curDiff;
                    ret = sz.MatchOrientationOf(resolution);
                }
            }

            Trace.WriteLine($"{nameof(MapToNearestDriverResolution)} - {resolution.Width}x{resolution.Height} => {ret.Width}x{ret.Height}", "VERBOSE");
            return ret;
        }

        private bool PlugIn(int vdIndex)
        {
            bool success = false;

            if (this.IsLive && this.IsConnected && this.IsAuthorized(vdIndex))
            {
                success = VdaConnectMonitor(this.DevicePath, vdIndex);
            }

            return success;
        }

        private bool PushResolutions()
        {
            bool success = false;

            if (this.IsConnected)
            {
                success = true;

                // We will re-use this resolution change data instance until if and when we need to
                // make a call to ChangeDisplaySettingsEx for real rather than for just a resolution
                // update deferral.
                var dm = DEVMODE.NewInstance();

                // Update virtual display OS metadata as necessary
                for (int vdIndex = 0; vdIndex < this.VirtualDisplayStates.Length; ++vdIndex)
                {
                    VdState virtualDisplay = this.VirtualDisplayStates[vdIndex];

                    if (this.IsAuthorized(vdIndex) && virtualDisplay.IsEnabled)
                    {
                        (bool getSuccess, string gdiDevName) = GdiGetDevName(this.DevicePath, vdIndex);
                        if (!getSuccess)
                        {
                            success = false;
                            Trace.WriteLine($"PushResolutions - Unable to get GDI device name for virtual display {vdIndex}", "WARNING");
                            continue;
                        }

                        dm.dmPelsWidth = (uint)virtualDisplay.CurrentResolution.Width;
                        dm.dmPelsHeight = (uint)virtualDisplay.CurrentResolution.Height;
                        dm.dmDisplayOrientation = (dm.dmPelsHeight <= dm.dmPelsWidth)
                            ? ScreenOrientation.Angle0
                            : ScreenOrientation.Angle90;
                        dm.dmFields = DEVMODE.FieldFlags.DM_PELSWIDTH | DEVMODE.FieldFlags.DM_PELSHEIGHT | DEVMODE.FieldFlags.DM_DISPLAYORIENTATION;

                        CdsResult result = User32Dll.ChangeDisplaySettingsEx(gdiDevName, ref dm, IntPtr.Zero, CdsFlags.CDS_UPDATEREGISTRY | CdsFlags.CDS_NORESET, IntPtr.Zero);
                        if (result != CdsResult.Successful)
                        {
                            success = false;
                            Trace.WriteLine($"PushResolutions - Unable change virtual display {vdIndex} resolution: {result}", "WARNING");
                        }

                        dm.dmSize = (ushort)Marshal.SizeOf(typeof(DEVMODE));
                        dm.dmDriverExtra = 0;
                    }
                }

                // Update display metadata
                CdsResult resultEx = User32Dll.ChangeDisplaySettingsEx(null, IntPtr.Zero, IntPtr.Zero, CdsFlags.CDS_NONE, IntPtr.Zero);
                if (resultEx != CdsResult.Successful)
                {
                    success = false;
                    Trace.WriteLine($"PushResolutions - Unable to update virtual display resolutions: {resultEx}", "WARNING");
                }
            }

            return success;
        }

        private bool Unplug(int vdIndex)
        {
            bool success = false;

            if (this.IsLive && VdStateManager.IsSupported(vdIndex))
            {
                success = VdaDisconnectMonitor(this.DevicePath, vdIndex);
            }

            return success;
        }

        private static IReadOnlyCollection<Size> UpdateAvailableResolutions(IReadOnlyCollection<string> authorizedResolutions, IReadOnlyCollection<Size> supportedResolutions)
        {
            var resolutions = new List<Size>();
            resolutions.AddRange(from size in supportedResolutions
                                 where authorizedResolutions.Contains($"{size.Width}x{size.Height}")
                                 select size);
            if (resolutions.Count == 0)
            {
                Trace.WriteLine("Falling back to only the default resolution", "WARNING");
                resolutions.Add(VdStateManager.DEFAULT_RESOLUTION);
            }

            return (from size in resolutions
                    orderby size.Width descending, size.Height descending
                    select size).ToArray();
        }
    }
}
