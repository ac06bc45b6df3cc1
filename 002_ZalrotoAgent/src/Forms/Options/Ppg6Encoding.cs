/*
 * Shows one check box per hardware encoder option, loaded from Program.Config. Any box change
 * marks the page modified, and the owning dialog listens to ModifiedChanged to update its Apply
 * button. OnApply writes each changed box back to the config, reports it with TrackEvent, pushes
 * it to ZalrotoAgentApi, and then clears the flag.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using Zalroto.Common.Config;
using Zalroto.Common.Interop;

#endregion

namespace Zalroto.Agent.Forms.Options
{
    public partial class Ppg6Encoding : UserControl, IPropertyPage
    {
        public Ppg6Encoding()
        {
            InitializeComponent();

            _enableAmfCheckBox.Checked = Program.Config.EnableAmf;
            _enableHevcCheckBox.Checked = Program.Config.EnableHevc;
            _enableNvencCheckBox.Checked = Program.Config.EnableNvenc;
            _enableQuickSyncCheckBox.Checked = Program.Config.EnableQuickSync;
            Modified = false;
        }

        public event EventHandler ModifiedChanged;

        /// <summary>
        /// ModifiedChanged fires only when the value actually flips, so several check box edits
        /// raise it once, and applying an unmodified page raises nothing.
        /// </summary>
        public bool Modified
        {
            get
            {
                return _modified;
            }
            private set
            {
                if (_modified != value)
                {
                    _modified = value;
                    ModifiedChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Each box is compared with its config value, so an unchanged box causes no config write,
        /// event or API call. It always returns true, so this page never stops the dialog's apply
        /// loop.
        /// </summary>
        public bool OnApply()
        {
            bool valueChanged = false;

            if (Program.Config.EnableAmf != _enableAmfCheckBox.Checked)
            {
                Program.Config.EnableAmf = _enableAmfCheckBox.Checked;
                valueChanged = true;

                // A bool interpolates as True or False, so checking the box yields
                // {"isEnabled":"True" }, with the flag sent as a quoted string.
                var enableAmfJson = $"{{\"isEnabled\":\"{_enableAmfCheckBox.Checked}\" }}";
                ZalrotoAgentApi.TrackEvent("enableAmf", enableAmfJson);
            }

            if (Program.Config.EnableHevc != _enableHevcCheckBox.Checked)
            {
                Program.Config.EnableHevc = _enableHevcCheckBox.Checked;

                // HEVC is pushed on its own through SetEnableHevc and leaves valueChanged alone,
                // so toggling only HEVC does not call SetEnableHwEncodings.
                ZalrotoAgentApi.SetEnableHevc(_enableHevcCheckBox.Checked);

                var enableHevcJson = $"{{\"isEnabled\":\"{_enableHevcCheckBox.Checked}\" }}";
                ZalrotoAgentApi.TrackEvent("enableHevc", enableHevcJson);
            }

            if (Program.Config.EnableNvenc != _enableNvencCheckBox.Checked)
            {
                Program.Config.EnableNvenc = _enableNvencCheckBox.Checked;
                valueChanged = true;

                var enableNvencJson = $"{{\"isEnabled\":\"{_enableNvencCheckBox.Checked}\" }}";
                ZalrotoAgentApi.TrackEvent("enableNvenc", enableNvencJson);
            }

            if (Program.Config.EnableQuickSync != _enableQuickSyncCheckBox.Checked)
            {
                Program.Config.EnableQuickSync = _enableQuickSyncCheckBox.Checked;
                valueChanged = true;

                var enableQuickSyncJson = $"{{\"isEnabled\":\"{_enableQuickSyncCheckBox.Checked}\" }}";
                ZalrotoAgentApi.TrackEvent("enableQuickSync", enableQuickSyncJson);
            }

            // SetEnableHwEncodings takes all three current box states in one call, so a change to
            // any one of AMF, NVENC or QuickSync resends the full set.
            if (valueChanged)
            {
                ZalrotoAgentApi.SetEnableHwEncodings(
                    _enableNvencCheckBox.Checked,
                    _enableQuickSyncCheckBox.Checked,
                    _enableAmfCheckBox.Checked);
            }

            Modified = false;
            return true;
        }

        #region Private - Member Data

        private bool _modified;

        #endregion

        #region Event Handlers

        private void EncodingCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            Modified = true;
        }

        private void EncoderOptionsDefaultsButton_Click(object sender, EventArgs e)
        {
            _enableAmfCheckBox.Checked = true;
            _enableHevcCheckBox.Checked = true;
            _enableNvencCheckBox.Checked = true;
            _enableQuickSyncCheckBox.Checked = true;

            // Needed when every box was already checked: setting Checked to its current value
            // raises no CheckedChanged, so without this the page would stay unmodified.
            Modified = true;
        }

        #endregion
    }
}
