/*
 * Keeps a tray-style menu in step with the virtual display state held by VdStateManager and turns
 * the user's clicks on that menu into calls back on the state manager. Each virtual display has
 * one VdMenuItemGroup, and its position in the array is the display index used in every call. The
 * constructor wires the click handlers and builds each group's landscape and portrait resolution
 * submenus. It then subscribes to the state manager's four change events, so later state changes
 * redraw the menu through the Update methods. Dispose removes only those four event subscriptions.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Zalroto.Agent.Controls;
using Zalroto.Agent.Properties;
using Zalroto.Common.Extensions;
using Zalroto.Common.Interop;


namespace Zalroto.Agent.Forms.Main
{
    public sealed class VdMenuManager : IDisposable
    {
        /// <summary>
        /// Menu items for one virtual display; the separator may be null, so code that touches it
        /// checks first.
        /// </summary>
        public struct VdMenuItemGroup
        {
            public ToolStripSeparator separator;
            public ToolStripMenuItem enableItem;
            public ToolStripRadioButtonMenuItem landscapeItem;
            public ToolStripRadioButtonMenuItem portraitItem;
        }


        private readonly VdStateManager _vdStateManager;
        private readonly VdMenuItemGroup[] _vdMenuItemGroups;
        private readonly ToolStripSeparator _vdAdditionalVirtualDisplaysSeparator;
        private readonly ToolStripMenuItem _vdAdditionalVirtualDisplaysItem;

        /// <summary>
        /// The order matters: the dropdowns are built before the events are subscribed, and
        /// UpdateVdMenuItemStates runs last so the first visibility and check marks come from the
        /// current state.
        /// </summary>
        public VdMenuManager(VdStateManager vdStateManager, VdMenuItemGroup[] vdMenuItemGroups, ToolStripSeparator vdAdditionalVirtualDisplaysSeparator, ToolStripMenuItem vdAdditionalVirtualDisplaysItem)
        {
            _vdStateManager = vdStateManager;
            _vdMenuItemGroups = vdMenuItemGroups;
            _vdAdditionalVirtualDisplaysSeparator = vdAdditionalVirtualDisplaysSeparator;
            _vdAdditionalVirtualDisplaysItem = vdAdditionalVirtualDisplaysItem;

            // Every group shares the same three click handlers; each handler finds its display by
            // matching the sender against the array.
            for (var i = 0; i < _vdMenuItemGroups.Length; i++)
            {
                var item = _vdMenuItemGroups[i];
                item.enableItem.Click += ToggleEnableMenuItem_Click;
                item.landscapeItem.Click += LandscapeMenuItem_Click;
                item.portraitItem.Click += PortraitMenuItem_Click;
            }

            UpdateResolutionDropdowns();
            vdStateManager.AuthorizedVdCountChanged += VdStateManager_AuthorizedVdCountChanged;
            vdStateManager.AvailableResolutionsChanged += VdStateManager_AvailableResolutionsChanged;
            vdStateManager.EnableChanged += VdStateManager_EnableChanged;
            vdStateManager.ResolutionChanged += VdStateManager_ResolutionChanged;
            UpdateVdMenuItemStates();
        }

        public void Dispose()
        {
            _vdStateManager.ResolutionChanged -= VdStateManager_ResolutionChanged;
            _vdStateManager.EnableChanged -= VdStateManager_EnableChanged;
            _vdStateManager.AuthorizedVdCountChanged -= VdStateManager_AuthorizedVdCountChanged;
            _vdStateManager.AvailableResolutionsChanged -= VdStateManager_AvailableResolutionsChanged;
        }

        /// <summary>
        /// A change in the authorized count only affects which groups are visible, so only the item
        /// states are refreshed.
        /// </summary>
        private void VdStateManager_AuthorizedVdCountChanged(object sender, VdStateManager.IntChangedArgs e)
        {
            System.Diagnostics.Trace.WriteLine(string.Format("VdStateManager - AuthorizedVdCountChanged(AuthorizedVdCount: {0} => {1}) event", e.OldValue, e.NewValue), "VERBOSE");
            UpdateVdMenuItemStates();
        }

        /// <summary>
        /// The submenus are rebuilt first and then checked against each display's resolution,
        /// because the rebuild replaces every resolution item.
        /// </summary>
        private void VdStateManager_AvailableResolutionsChanged(object sender, VdStateManager.AvailResChangedArgs e)
        {
            System.Diagnostics.Trace.WriteLine(string.Format("VdStateManager - AvailableResolutionsChanged(resolutions: {0} => {1}) event", e.OldValue, e.NewValue), "VERBOSE");
            UpdateResolutionDropdowns();
            UpdateVdResolutionDropdownMenuItems();
        }

        private void VdStateManager_EnableChanged(object sender, VdStateManager.EnableChangedArgs e)
        {
            System.Diagnostics.Trace.WriteLine(string.Format("VdMenuManager - EnableChanged(vdIndex: {0}, Enabled: {1} => {2}) event", e.VdIndex, !e.IsEnabled, e.IsEnabled), "VERBOSE");
            UpdateVdMenuItemStates();
        }

        /// <summary>
        /// A resolution change can flip orientation, so both the landscape/portrait check marks and
        /// the submenu check marks are refreshed.
        /// </summary>
        private void VdStateManager_ResolutionChanged(object sender, VdStateManager.ResolutionChangedArgs e)
        {
            System.Diagnostics.Trace.WriteLine(string.Format("VdMenuManager - ResolutionChanged(vdIndex: {0}, Resolution: {1}x{2} => ", e.VdIndex, e.OldValue.Width, e.OldValue.Height) + string.Format("{0}x{1}) event", e.NewValue.Width, e.NewValue.Height), "VERBOSE");
            UpdateVdMenuItemStates();
            UpdateVdResolutionDropdownMenuItems();
        }

        /// <summary>
        /// The item's Checked value at click time is taken as the requested state: unchecked
        /// disables the display, and checked enables it at its stored resolution.
        /// </summary>
        private void ToggleEnableMenuItem_Click(object sender, EventArgs e)
        {
            int vdIndex = Array.FindIndex(_vdMenuItemGroups, group => ReferenceEquals(group.enableItem, sender));
            bool isEnabled = _vdMenuItemGroups[vdIndex].enableItem.Checked;
            System.Diagnostics.Trace.WriteLine(string.Format("User toggled virtual display {0} 'Enable' menu item to {1}", vdIndex, isEnabled ? "ENABLED" : "DISABLED"), "DEBUG");
            // The resolution is read before Enable or Disable runs, so the tracked event reports
            // the resolution as it was when clicked.
            var resolution = _vdStateManager.GetResolution(vdIndex);
            if (!isEnabled)
            {
                _vdStateManager.Disable(vdIndex);
            }
            else
            {
                _vdStateManager.Enable(vdIndex, resolution);
            }
            // Tracked indexes are 1-based (vdIndex + 1), while the trace lines use the 0-based
            // index.
            ZalrotoAgentApi.TrackEvent("virtual display enable button clicked",
                "{ " +
                    string.Format("\"index\": \"{0}\", ", vdIndex + 1) +
                    string.Format("\"isEnabled\": \"{0}\", ", isEnabled) +
                    string.Format("\"resolution\": \"{0}x{1}\"", resolution.Width, resolution.Height) +
                " }");
        }

        /// <summary>
        /// Clicking the parent item sets orientation only; picking a size goes through
        /// ResolutionSubmenuItem_Click.
        /// </summary>
        private void LandscapeMenuItem_Click(object sender, EventArgs e)
        {
            int vdIndex = Array.FindIndex(_vdMenuItemGroups, group => ReferenceEquals(group.landscapeItem, sender));
            System.Diagnostics.Trace.WriteLine(string.Format("User clicked virtual display {0} 'Landscape' menu item", vdIndex), "DEBUG");
            ZalrotoAgentApi.TrackEvent("setLandscape", string.Format("{{\"index\":\"{0}\" }}", vdIndex + 1));
            _vdStateManager.SetLandscape(vdIndex);
        }

        private void PortraitMenuItem_Click(object sender, EventArgs e)
        {
            int vdIndex = Array.FindIndex(_vdMenuItemGroups, group => ReferenceEquals(group.portraitItem, sender));
            System.Diagnostics.Trace.WriteLine(string.Format("User clicked virtual display {0} 'Portrait' menu item", vdIndex), "DEBUG");
            ZalrotoAgentApi.TrackEvent("setPortrait", string.Format("{{\"index\":\"{0}\" }}", vdIndex + 1));
            _vdStateManager.SetPortrait(vdIndex);
        }

        /// <summary>
        /// The clicked item's Tag holds the exact Size to apply, already oriented: for example, a
        /// portrait item built from 1920x1080 carries the result of ToPortrait().
        /// </summary>
        private void ResolutionSubmenuItem_Click(object sender, EventArgs e)
        {
            var menuItem = (ToolStripRadioButtonMenuItem)sender;
            var resolution = (Size)menuItem.Tag;
            var resolutionSpec = string.Format("{0}x{1}", resolution.Width, resolution.Height);

            // The display is found through the submenu's owner, which may be either the landscape
            // or the portrait parent of a group.
            var vdIndex = Array.FindIndex(_vdMenuItemGroups, group => ReferenceEquals(group.landscapeItem, menuItem.OwnerItem) || ReferenceEquals(group.portraitItem, menuItem.OwnerItem));
            var orientation = resolution.IsLandscape() ? "Landscape" : "Portrait";
            System.Diagnostics.Trace.WriteLine(string.Format("User clicked virtual display {0} '{1}' ({2}) submenu item", vdIndex, resolutionSpec, orientation), "DEBUG");

            ZalrotoAgentApi.TrackEvent("changeResolution", string.Format("{{\"index\":\"{0}\", \"resolution\":\"{1}\" }}", vdIndex + 1, resolutionSpec));
            _vdStateManager.SetResolution(vdIndex, resolution);
        }

        /// <summary>
        /// Produces the Name given to resolution items and the key used to look them up later, for
        /// example 2560x1440 gives "2560x1440".
        /// </summary>
        private static string GetResolutionKey(Size resolution)
        {
            return string.Format("{0}x{1}", resolution.Width, resolution.Height);
        }

        /// <summary>
        /// Rebuilds both resolution submenus of every group from AvailableResolutions, replacing
        /// any earlier resolution items with new ones that have their own click handlers.
        /// </summary>
        private void UpdateResolutionDropdowns()
        {
            for (int i = 0; i < _vdMenuItemGroups.Length; i++)
            {
                var menuItemGroup = _vdMenuItemGroups[i];
                var currentResolution = _vdStateManager.GetResolution(i);

                var landscapeDropDowns = new System.Collections.Generic.List<ToolStripItem>();
                var portraitDropDowns = new System.Collections.Generic.List<ToolStripItem>();

                foreach (var resolution in _vdStateManager.AvailableResolutions)
                {
                    // Both items for a resolution start checked when it matches the display's
                    // current size in either orientation, so 1080x1920 checks the 1920x1080 pair.
                    var resLandscapeItem = new ToolStripRadioButtonMenuItem
                    {
                        Checked = resolution.IsEqualOrientationInsensitive(currentResolution),
                        Name = GetResolutionKey(resolution),
                        Size = new System.Drawing.Size(180, 22),
                        Tag = resolution,
                        Text = string.Format(Resources.Main_VirtualDisplay_ResolutionDropdownItem_f, resolution.Width, resolution.Height)
                    };
                    resLandscapeItem.Click += ResolutionSubmenuItem_Click;
                    landscapeDropDowns.Add(resLandscapeItem);

                    // The portrait item's Name and Tag come from ToPortrait(), and its text swaps
                    // the width and height arguments, so that name lookups in
                    // UpdateVdResolutionDropdownMenuItems find it by the portrait key.
                    var resPortraitItem = new ToolStripRadioButtonMenuItem
                    {
                        Checked = resolution.IsEqualOrientationInsensitive(currentResolution),
                        Name = GetResolutionKey(resolution.ToPortrait()),
                        Size = new System.Drawing.Size(180, 22),
                        Tag = resolution.ToPortrait(),
                        Text = string.Format(Resources.Main_VirtualDisplay_ResolutionDropdownItem_f, resolution.Height, resolution.Width)
                    };
                    resPortraitItem.Click += ResolutionSubmenuItem_Click;
                    portraitDropDowns.Add(resPortraitItem);
                }

                // The first two fixed items of each submenu are shown only when GetAccountType
                // returns "basic", compared case-insensitively.
                bool isBasicAccount = !string.Equals(ZalrotoAgentApi.GetAccountType(), "basic", StringComparison.OrdinalIgnoreCase);

                // Every item after the first two is removed. Those two fixed items must exist, or
                // the index accesses below throw.
                while (menuItemGroup.landscapeItem.DropDownItems.Count > 2)
                {
                    menuItemGroup.landscapeItem.DropDownItems.RemoveAt(2);
                }
                menuItemGroup.landscapeItem.DropDownItems[0].Visible = !isBasicAccount;
                menuItemGroup.landscapeItem.DropDownItems[1].Visible = !isBasicAccount;
                // Sorted by width, then height, both descending: 2560x1440 comes before 1920x1200,
                // which comes before 1920x1080.
                menuItemGroup.landscapeItem.DropDownItems.AddRange(landscapeDropDowns.OrderByDescending(elem => ((Size)elem.Tag).Width).ThenByDescending(elem => ((Size)elem.Tag).Height).ToArray());

                while (menuItemGroup.portraitItem.DropDownItems.Count > 2)
                {
                    menuItemGroup.portraitItem.DropDownItems.RemoveAt(2);
                }
                menuItemGroup.portraitItem.DropDownItems[0].Visible = !isBasicAccount;
                menuItemGroup.portraitItem.DropDownItems[1].Visible = !isBasicAccount;
                // Portrait tags are taller than wide, so here the width being sorted is the short
                // side: 1440x2560 comes before 1080x1920.
                menuItemGroup.portraitItem.DropDownItems.AddRange(portraitDropDowns.OrderByDescending(elem => ((Size)elem.Tag).Width).ThenByDescending(elem => ((Size)elem.Tag).Height).ToArray());
            }
        }

        /// <summary>
        /// Loops to MaxSupportedVdCount rather than the array length, so the group array must hold
        /// at least that many entries.
        /// </summary>
        private void UpdateVdMenuItemStates()
        {
            for (int i = 0; i < VdStateManager.MaxSupportedVdCount; i++)
            {
                VdMenuItemGroup menuItemGroup = _vdMenuItemGroups[i];
                if (menuItemGroup.separator is object)
                {
                    // Groups with an index below AuthorizedVdCount are shown; with a count of 2,
                    // groups 0 and 1 are visible and the rest are hidden.
                    menuItemGroup.separator.Visible = i < _vdStateManager.AuthorizedVdCount;
                }
                menuItemGroup.enableItem.Visible = i < _vdStateManager.AuthorizedVdCount;
                menuItemGroup.enableItem.Checked = _vdStateManager.IsEnabled(i);
                menuItemGroup.landscapeItem.Visible = i < _vdStateManager.AuthorizedVdCount;
                // The orientation items stay visible but become unclickable when the
                // VirtualPortraitMonitors feature is off.
                menuItemGroup.landscapeItem.Enabled = _vdStateManager.FeaturesManager.Features.VirtualPortraitMonitors;
                menuItemGroup.landscapeItem.Checked = _vdStateManager.IsLandscape(i);
                menuItemGroup.portraitItem.Visible = i < _vdStateManager.AuthorizedVdCount;
                menuItemGroup.portraitItem.Enabled = _vdStateManager.FeaturesManager.Features.VirtualPortraitMonitors;
                menuItemGroup.portraitItem.Checked = _vdStateManager.IsPortrait(i);
            }
            // The fixed limit of 4 is compared against the authorized count; at 4 or more, the
            // additional-displays separator and item are hidden.
            _vdAdditionalVirtualDisplaysSeparator.Visible = (_vdStateManager.AuthorizedVdCount < 4);
            _vdAdditionalVirtualDisplaysItem.Visible = (_vdStateManager.AuthorizedVdCount < 4);
        }

        /// <summary>
        /// Checks the submenu item matching each display's resolution by looking it up by Name: the
        /// landscape key in the landscape list and the portrait key in the portrait list.
        /// </summary>
        private void UpdateVdResolutionDropdownMenuItems()
        {
            for (int i = 0; i < _vdMenuItemGroups.Length; i++)
            {
                var menuItemGroup = _vdMenuItemGroups[i];

                var resKey = GetResolutionKey(_vdStateManager.GetResolution(i).ToLandscape());
                // The string indexer returns null when no item has that name, for example when the
                // current size is not among the available resolutions, and in that case nothing is
                // checked.
                var menuItem = (menuItemGroup.landscapeItem.DropDownItems[resKey] as ToolStripRadioButtonMenuItem);
                if (menuItem != null) { menuItem.Checked = true; }

                resKey = GetResolutionKey(_vdStateManager.GetResolution(i).ToPortrait());
                menuItem = (menuItemGroup.portraitItem.DropDownItems[resKey] as ToolStripRadioButtonMenuItem);
                if (menuItem != null) { menuItem.Checked = true; }
            }
        }
    }
}
