/*
 * Runs a dialog that edits the saved hotspot name, passphrase and auto-start flag, and starts,
 * stops or re-reads the hotspot through WlanHostedNetworkHelper. Form_Load copies the three values
 * from Program.Config into the controls, and Form_FormClosing copies them back, writing the text
 * fields only if the user edited them. Start and Stop check input and clear the status area. They
 * swap it for a marquee bar while the helper call is awaited, then map the returned status to one
 * of four status setters that share one picture box, one label and one ToolTip. Every path ends in
 * UpdateControlStates, which re-reads the live hotspot state to lock or unlock the inputs and
 * choose the AcceptButton.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using Zalroto.Agent.Properties;
using Zalroto.Common.Interop;
using Windows.Networking.NetworkOperators;

namespace Zalroto.Agent.Forms.WiFiDirect
{
    /// <summary>
    /// Implements IBusyForm through OnEnterBusy and OnExitBusy, which disable the whole form and
    /// switch the wait cursor on and off.
    /// </summary>
    [SuppressMessage("Microsoft.Naming",
        "CA1707:IdentifiersShouldNotContainUnderscores")]
    internal sealed class WifiDirectForm : Form, IBusyForm
    {
        /// <summary>
        /// Minimum SSID length after trimming. With the MaxLength of 32 on the SSID box, an
        /// accepted SSID has 1 to 32 characters, so a name made only of spaces is rejected.
        /// </summary>
        private const int MinSsidLength = 1;
        /// <summary>
        /// Minimum passphrase length after trimming. With the MaxLength of 63 on the passphrase
        /// box, the accepted range is 8 to 63 characters; " 1234567 " is 9 characters long but
        /// trims to 7, so it fails.
        /// </summary>
        private const int MinPassphraseLength = 8;

        /// <summary>
        /// Status icons as bitmaps sized for the current DPI. They are built in the constructor,
        /// rebuilt in OnDpiChangedAfterParent, and assigned to _statusImage by the SetStatus
        /// methods.
        /// </summary>
        private Image _imageError;
        private Image _imageExclamation;
        private Image _imageInfo;
        private Image _imageSuccess;

        /// <summary>
        /// Validation messages formatted once with the minimum lengths, then shown by ShowSsidError
        /// and ShowPassphraseError.
        /// </summary>
        private readonly string _errorPassphraseIsTooShort;
        private readonly string _errorSsidIsTooShort;

        /// <summary>
        /// Button that becomes AcceptButton while the hotspot is running. It starts as _stopButton
        /// and becomes _closeButton after a start succeeds in this dialog; UpdateControlStates
        /// reads it.
        /// </summary>
        private IButtonControl _acceptButtonWhenStarted;

        public WifiDirectForm(Form owner)
        {
            // The owner is required: a null owner throws ArgumentNullException before
            // InitializeComponent creates any control.
            Owner = owner ?? throw new ArgumentNullException("owner");

            //The InitializeComponent() call is required for Windows Forms designer support.
            InitializeComponent();

            // Cache my resource strings.
            _errorSsidIsTooShort =
                string.Format(Resources.DlgWiFiDirect_ErrorSsidIsTooShort,
                    MinSsidLength);
            _errorPassphraseIsTooShort =
                string.Format(
                    Resources.DlgWiFiDirect_ErrorPassphraseIsTooShort,
                    MinPassphraseLength);

            // Manually update icon bitmaps to match for initial DPI.
            (Bitmap error, Bitmap warning, Bitmap information, Bitmap success)
                = GetScaledStatusBitmaps(_statusImage.Size);
            // The tuple is unpacked in error, warning, information, success order, matching the
            // return order of GetScaledStatusBitmaps; swapping the names here would put the wrong
            // icon on a status.
            _imageError = error;
            _imageExclamation = warning;
            _imageInfo = information;
            _imageSuccess = success;

            // At some point, we'll need to swap the AcceptButton between
            // _startButton and _closeButton, as appropriate. To simplify,
            // just pre-calculate what to set the AcceptButton to when started.
            _acceptButtonWhenStarted = _stopButton;
        }

        #region IBusyForm Implementation

        /// <summary>
        ///     Disable the form before performing lengthy operations.
        /// </summary>
        public void OnEnterBusy()
        {
            // While the form is disabled, none of its controls takes user input, so the Start,
            // Stop and Refresh buttons cannot be pressed again.
            Enabled = false;
            ShowWaitCursor(true);
        }

        /// <summary>
        ///     Re-enable the form.
        /// </summary>
        public void OnExitBusy()
        {
            // Reverses OnEnterBusy; ShowWaitCursor returns early if the cursor is already off.
            Enabled = true;
            ShowWaitCursor(false);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Writes settings back to Program.Config whenever the form closes, by any route. SSID and
        /// passphrase are written only if they changed after Form_Load cleared Modified. They are
        /// saved as typed, without the trim used by the length checks, even when they fail those
        /// checks. The auto-start flag is always written.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_ssidTextBox.Modified)
            {
                Program.Config.WfdSsid = _ssidTextBox.Text;
            }
            if (_passphraseTextBox.Modified)
            {
                Program.Config.WfdPassphrase = _passphraseTextBox.Text;
            }
            Program.Config.WfdAutoEnable = _startAutomaticallyCheckbox.Checked;
        }

        /// <summary>
        /// Fills the controls from Program.Config, shows the current hotspot state, focuses the
        /// button that fits that state and clears the validation errors.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void Form_Load(object sender, EventArgs e)
        {
            _ssidTextBox.Text = Program.Config.WfdSsid;
            // Modified is cleared after each assignment so that Form_FormClosing sees only the
            // user's edits, not this load.
            _ssidTextBox.Modified = false;
            _passphraseTextBox.Text = Program.Config.WfdPassphrase;
            _passphraseTextBox.Modified = false;
            _startAutomaticallyCheckbox.Checked = Program.Config.WfdAutoEnable;

            // The status text uses the Success resource with Started or Stopped as its argument. A
            // stopped hotspot gets the info icon rather than the success icon.
            if (WlanHostedNetworkHelper.IsWiFiDirectOperational())
            {
                SetStatusSuccess(
                    string.Format(Resources.DlgWiFiDirect_Tos_Success,
                        Resources.DlgWiFiDirect_ArgStarted));
            }
            else
            {
                SetStatusInfo(
                    string.Format(Resources.DlgWiFiDirect_Tos_Success,
                        Resources.DlgWiFiDirect_ArgStopped));
            }

            //Set the focus
            ActiveControl = WlanHostedNetworkHelper.IsWiFiDirectOperational()
                ? _stopButton
                : _startButton;

            //Just to make sure
            ShowSsidError(false);
            // InitializeComponent sets error text on both providers; these calls replace it with
            // empty strings, which clear the error icons.
            ShowPassphraseError(false);

            //Ensure the progressbar is hidden
            HideProgressBar();

            // Update control states
            UpdateControlStates();
        }

        /// <summary>
        /// Inverts the checkbox: checked shows the passphrase as plain text, and unchecked masks it
        /// with the system password character.
        /// </summary>
        private void ShowPassphraseButton_CheckedChanged(object sender,
            EventArgs e) => _passphraseTextBox.UseSystemPasswordChar =
            !_showPassphraseCheckbox.Checked;

        #endregion

        #region Event Handlers

        #region Passphrase & SSID

        /// <summary>
        /// Entering a box clears its error so the icon does not stay while the user types; the
        /// check runs again on Leave.
        /// </summary>
        private void Passphrase_Enter(object sender, EventArgs e) =>
            ShowPassphraseError(false);

        private void Passphrase_Leave(object sender, EventArgs e)
        {
            //Ensure the length of the passphrase is within range
            bool tooShort = _passphraseTextBox.Text.Trim().Length <
                            MinPassphraseLength;
            // The check uses the trimmed length, so eight spaces count as zero characters and show
            // the error.
            ShowPassphraseError(tooShort);
        }

        private void Ssid_Enter(object sender, EventArgs e) =>
            ShowSsidError(false);

        private void Ssid_Leave(object sender, EventArgs e)
        {
            //Ensure the length of the ssid is within range
            bool tooShort =
                _ssidTextBox.Text.Trim().Length < MinSsidLength;
            // An SSID made only of spaces trims to length zero, which is below the minimum of one,
            // so the error shows.
            ShowSsidError(tooShort);
        }

        #endregion

        #region Start

        /// <summary>
        /// Validates both fields, asks the helper to start the hotspot with the text as typed, and
        /// turns the result into a status line. Because the method is async void, exceptions cannot
        /// reach the caller, so the catch below logs them and shows the failure instead.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private async void StartButton_Click(object sender, EventArgs e)
        {
            //Ensure the length of the ssid is within range
            bool ssidTooShort = _ssidTextBox.Text.Trim().Length <
                                MinSsidLength;
            ShowSsidError(ssidTooShort);

            //Ensure the length of the passphrase is within range
            bool passphraseTooShort =
                _passphraseTextBox.Text.Trim().Length <
                MinPassphraseLength;
            ShowPassphraseError(passphraseTooShort);

            // Both checks run before this return, so both error icons can show at once. Nothing is
            // started, and UpdateControlStates is skipped because the state has not changed.
            if (ssidTooShort || passphraseTooShort)
            {
                return;
            }

            try
            {
                // Captured before the call so that a null result can be judged against the state
                // the hotspot was in when the button was clicked.
                bool isAlreadyStarted =
                    WlanHostedNetworkHelper.IsWiFiDirectOperational();

                ClearStatus();

                NetworkOperatorTetheringOperationResult result;
                // The form stays disabled, and the status row stays replaced by the marquee bar,
                // only while the helper call is awaited.
                using (new AutoBusy(this))
                {
                    ShowProgressBar();

                    // The untrimmed text is passed on, so leading or trailing spaces become part
                    // of the network name and the passphrase.
                    result =
                        await WlanHostedNetworkHelper.StartWiFiDirectAsync(
                            _ssidTextBox.Text, _passphraseTextBox.Text);

                    HideProgressBar();
                }

                // A null result carries no status. If the hotspot was running at the click, it is
                // reported as started; otherwise the start is reported as failed. For example,
                // pressing Start while it runs, with a null result, shows the success icon and the
                // Started text.
                if (result == null)
                {
                    if (isAlreadyStarted)
                    {
                        SetStatusSuccess(
                            string.Format(Resources.DlgWiFiDirect_Tos_Success,
                                Resources.DlgWiFiDirect_ArgStarted));
                    }
                    else
                    {
                        SetStatusError(
                            string.Format(
                                Resources
                                    .DlgWiFiDirect_UnableToStartOrStop,
                                Resources.DlgWiFiDirect_ArgStart));
                    }
                }
                else
                {
                    switch (result.Status)
                    {
                        // Only a successful start moves the started-state AcceptButton from Stop
                        // to Close. AdditionalErrorMessage is still passed on and, if it is not
                        // empty, becomes the status tooltip.
                        case TetheringOperationStatus.Success:
                        {
                            //We can stop as soon as we're started
                            _acceptButtonWhenStarted = _closeButton;

                            SetStatusSuccess(
                                string.Format(
                                    Resources.DlgWiFiDirect_Tos_Success,
                                    Resources.DlgWiFiDirect_ArgStarted),
                                result.AdditionalErrorMessage);
                            break;
                        }

                        // UnknownError shows a warning, not an error, with Started as its
                        // argument.
                        case TetheringOperationStatus.UnknownError:
                        {
                            SetStatusWarning(
                                string.Format(
                                    Resources.DlgWiFiDirect_Tos_Unknown,
                                    Resources.DlgWiFiDirect_ArgStarted),
                                result.AdditionalErrorMessage);

                            break;
                        }

                        // This message and the OperationInProgress message are formatted with no
                        // argument. If their resource text held a {0}, string.Format would throw
                        // FormatException, which the catch below would take.
                        case TetheringOperationStatus.MobileBroadbandDeviceOff:
                        {
                            SetStatusError(
                                string.Format(
                                    Resources
                                        .DlgWiFiDirect_Tos_MobileBroadbandDeviceOff),
                                result.AdditionalErrorMessage);

                            break;
                        }

                        case TetheringOperationStatus.WiFiDeviceOff:
                        {
                            SetStatusError(
                                string.Format(
                                    Resources
                                        .DlgWiFiDirect_Tos_WiFiDeviceOff,
                                    Resources.DlgWiFiDirect_ArgStart),
                                result.AdditionalErrorMessage);

                            break;
                        }

                        case TetheringOperationStatus
                            .EntitlementCheckTimeout:
                        {
                            SetStatusError(
                                string.Format(
                                    Resources
                                        .DlgWiFiDirect_Tos_EntitlementCheckTimeout,
                                    Resources.DlgWiFiDirect_ArgStart),
                                result.AdditionalErrorMessage);

                            break;
                        }

                        case TetheringOperationStatus
                            .EntitlementCheckFailure:
                        {
                            SetStatusError(
                                string.Format(
                                    Resources
                                        .DlgWiFiDirect_Tos_EntitlementCheckFailure,
                                    Resources.DlgWiFiDirect_ArgStart),
                                result.AdditionalErrorMessage);

                            break;
                        }

                        case TetheringOperationStatus
                            .OperationInProgress:
                        {
                            SetStatusWarning(
                                string.Format(
                                    Resources
                                        .DlgWiFiDirect_Tos_OperationInProgress),
                                result.AdditionalErrorMessage);

                            break;
                        }

                        case TetheringOperationStatus.BluetoothDeviceOff:
                        {
                            SetStatusError(
                                string.Format(
                                    Resources
                                        .DlgWiFiDirect_Tos_BluetoothDeviceOff,
                                    Resources.DlgWiFiDirect_ArgStart),
                                result.AdditionalErrorMessage);

                            break;
                        }

                        case TetheringOperationStatus
                            .NetworkLimitedConnectivity:
                        {
                            SetStatusError(
                                string.Format(
                                    Resources
                                        .DlgWiFiDirect_Tos_NetworkLimitedConnectivity,
                                    Resources.DlgWiFiDirect_ArgStart),
                                result.AdditionalErrorMessage);

                            break;
                        }

                        // A status not listed here throws inside the try, so it ends in the catch
                        // below rather than leaving the method, and UpdateControlStates still runs
                        // afterwards.
                        default:
                        {
                            throw new ArgumentOutOfRangeException("Status",
                                result.Status, result.AdditionalErrorMessage);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // The exception is written to the trace under the ERROR category, the status row
                // comes back with the failure, and a break into an attached debugger is requested; the
                // method then goes on to UpdateControlStates.
                Trace.WriteLine(
                    "Unexpected exception in WifiDirectForm.StartButton_Click:",
                    "ERROR");
                Trace.WriteLine(exception, "ERROR");
                HideProgressBar();
                SetStatusError(string.Format(Resources.DlgWiFiDirect_UnableToStartOrStop, Resources.DlgWiFiDirect_ArgStart));

                if (Debugger.IsAttached) Debugger.Break();
            }

            //Update control states
            UpdateControlStates();
        }

        #endregion

        #region Stop

        /// <summary>
        /// Works like StartButton_Click but stops the hotspot, with no input checks. A successful
        /// stop gets the info icon, and the started-state AcceptButton is left as it is.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private async void StopButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Captured before the call: a null result counts as success only if the hotspot
                // was already stopped at the click.
                bool isAlreadyStopped =
                    WlanHostedNetworkHelper.IsWiFiDirectOperational() ==
                    false;

                // Clear out the old message
                ClearStatus();

                NetworkOperatorTetheringOperationResult result;
                using (new AutoBusy(this))
                {
                    ShowProgressBar();

                    result = await WlanHostedNetworkHelper.StopWiFiDirectAsync();

                    HideProgressBar();
                }

                if (result == null)
                {
                    if (isAlreadyStopped)
                    {
                        SetStatusSuccess(
                            string.Format(Resources.DlgWiFiDirect_Tos_Success,
                                Resources.DlgWiFiDirect_ArgStopped));
                    }
                    else
                    {
                        SetStatusError(
                            string.Format(
                                Resources
                                    .DlgWiFiDirect_UnableToStartOrStop,
                                Resources.DlgWiFiDirect_ArgStop));
                    }
                }
                else
                {
                    switch (result.Status)
                    {
                        // Success uses SetStatusInfo, matching how Form_Load and Refresh show a
                        // stopped hotspot.
                        case TetheringOperationStatus.Success:
                        {
                            SetStatusInfo(
                                string.Format(
                                    Resources.DlgWiFiDirect_Tos_Success,
                                    Resources.DlgWiFiDirect_ArgStopped),
                                result.AdditionalErrorMessage);
                            break;
                        }

                        case TetheringOperationStatus.UnknownError:
                        {
                            SetStatusWarning(
                                string.Format(
                                    Resources.DlgWiFiDirect_Tos_Unknown,
                                    Resources.DlgWiFiDirect_ArgStopped),
                                result.AdditionalErrorMessage);

                            break;
                        }

                        case TetheringOperationStatus.MobileBroadbandDeviceOff:
                        {
                            SetStatusError(
                                string.Format(
                                    Resources
                                        .DlgWiFiDirect_Tos_MobileBroadbandDeviceOff),
                                result.AdditionalErrorMessage);

                            break;
                        }

                        case TetheringOperationStatus.WiFiDeviceOff:
                        {
                            SetStatusError(
                                string.Format(
                                    Resources
                                        .DlgWiFiDirect_Tos_WiFiDeviceOff,
                                    Resources.DlgWiFiDirect_ArgStop),
                                result.AdditionalErrorMessage);

                            break;
                        }

                        case TetheringOperationStatus
                            .EntitlementCheckTimeout:
                        {
                            SetStatusError(
                                string.Format(
                                    Resources
                                        .DlgWiFiDirect_Tos_EntitlementCheckTimeout,
                                    Resources.DlgWiFiDirect_ArgStop),
                                result.AdditionalErrorMessage);

                            break;
                        }

                        case TetheringOperationStatus
                            .EntitlementCheckFailure:
                        {
                            SetStatusError(
                                string.Format(
                                    Resources
                                        .DlgWiFiDirect_Tos_EntitlementCheckFailure,
                                    Resources.DlgWiFiDirect_ArgStop),
                                result.AdditionalErrorMessage);

                            break;
                        }

                        case TetheringOperationStatus
                            .OperationInProgress:
                        {
                            SetStatusWarning(
                                string.Format(
                                    Resources
                                        .DlgWiFiDirect_Tos_OperationInProgress),
                                result.AdditionalErrorMessage);

                            break;
                        }

                        case TetheringOperationStatus.BluetoothDeviceOff:
                        {
                            SetStatusError(
                                string.Format(
                                    Resources
                                        .DlgWiFiDirect_Tos_BluetoothDeviceOff,
                                    Resources.DlgWiFiDirect_ArgStop),
                                result.AdditionalErrorMessage);

                            break;
                        }

                        case TetheringOperationStatus
                            .NetworkLimitedConnectivity:
                        {
                            SetStatusError(
                                string.Format(
                                    Resources
                                        .DlgWiFiDirect_Tos_NetworkLimitedConnectivity,
                                    Resources.DlgWiFiDirect_ArgStop),
                                result.AdditionalErrorMessage);

                            break;
                        }

                        default:
                        {
                            throw new ArgumentOutOfRangeException("Status",
                                result.Status, result.AdditionalErrorMessage);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Trace.WriteLine(
                    "Unexpected exception in WifiDirectForm.StopButton_Click:",
                    "ERROR");
                Trace.WriteLine(exception, "ERROR");
                HideProgressBar();
                SetStatusError(string.Format(Resources.DlgWiFiDirect_UnableToStartOrStop, Resources.DlgWiFiDirect_ArgStop));

                if (Debugger.IsAttached) Debugger.Break();
            }

            //Update control states
            UpdateControlStates();
        }

        #endregion

        #region Refresh Button

        /// <summary>
        /// Re-reads the live state without starting or stopping anything, and shows it with the
        /// same texts and icons as Form_Load. No additional info is passed, so any tooltip from an
        /// earlier result is cleared.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void RefreshButton_Click(object sender, EventArgs e)
        {
            if (WlanHostedNetworkHelper.IsWiFiDirectOperational())
            {
                SetStatusSuccess(
                    string.Format(Resources.DlgWiFiDirect_Tos_Success,
                        Resources.DlgWiFiDirect_ArgStarted));
            }
            else
            {
                SetStatusInfo(
                    string.Format(Resources.DlgWiFiDirect_Tos_Success,
                        Resources.DlgWiFiDirect_ArgStopped));
            }
            UpdateControlStates();
        }

        #endregion

        /// <summary>
        /// Rebuilds the cached bitmaps at the new DPI from the logical size of _statusImage. Only
        /// the fields change: the bitmap already in _statusImage stays until the next SetStatus
        /// call assigns a new one, and the other old ones are disposed.
        /// </summary>
        protected override void OnDpiChangedAfterParent(EventArgs e)
        {
            base.OnDpiChangedAfterParent(e);

            foreach (Image image in new[] { _imageError, _imageExclamation, _imageInfo, _imageSuccess })
            {
                if (image != _statusImage.Image)
                {
                    image.Dispose();
                }
            }

            // Manually update icon bitmaps to match for new DPI.
            (Bitmap error, Bitmap warning, Bitmap information, Bitmap success)
                = GetScaledStatusBitmaps(_statusImage.Size);
            _imageError = error;
            _imageExclamation = warning;
            _imageInfo = information;
            _imageSuccess = success;
        }

        #endregion

        /// <summary>
        /// Empties the icon, the text and the label tooltip before an operation. ToolTipIcon and
        /// ToolTipTitle belong to the ToolTip component as a whole, so they are reset too. The
        /// tooltip on _statusImage keeps whatever the last SetStatus call set.
        /// </summary>
        private void ClearStatus()
        {
            _statusImage.Image = null;
            _statusLabel.Text = string.Empty;

            _toolTip.SetToolTip(_statusLabel, null);
            _toolTip.ToolTipIcon = ToolTipIcon.None;
            _toolTip.ToolTipTitle = null;
        }

        /// <summary>
        /// Takes the smaller side so the icons stay square, converts it to device pixels and asks
        /// each icon resource for that size. For example, 18 by 18 at 144 DPI gives
        /// LogicalToDeviceUnits(18) = 27, so each icon is loaded at 27 by 27.
        /// </summary>
        private (Bitmap, Bitmap, Bitmap, Bitmap) GetScaledStatusBitmaps(Size logicalSize)
        {
            int pixels = DeviceUnits.FromLogical(
                Math.Min(logicalSize.Width, logicalSize.Height));
            Size deviceSize = new Size(pixels, pixels);

            using Icon resourceError = Resources.Ico_Mbi_Error, iconError = new Icon(resourceError, deviceSize);
            Bitmap error = iconError.ToBitmap();

            using Icon resourceWarning = Resources.Ico_Mbi_Warning, iconWarning = new Icon(resourceWarning, deviceSize);
            Bitmap warning = iconWarning.ToBitmap();

            using Icon resourceInfo = Resources.Ico_Mbi_Information, iconInfo = new Icon(resourceInfo, deviceSize);
            Bitmap information = iconInfo.ToBitmap();

            using Icon resourceSuccess = Resources.Ico_Wfd_Success, iconSuccess = new Icon(resourceSuccess, deviceSize);
            Bitmap success = iconSuccess.ToBitmap();

            return (error, warning, information, success);
        }

        /// <summary>
        /// The same additionalInfo becomes the tooltip on both the picture and the label. When it
        /// is present, the shared ToolTip gets the error icon and the AdditionalInfo title; when it
        /// is null or empty, both are cleared.
        /// </summary>
        private void SetStatusError(string caption, string additionalInfo = null)
        {
            _statusImage.Image = _imageError;
            _statusLabel.Text = caption;

            _toolTip.SetToolTip(_statusImage, additionalInfo);
            if (string.IsNullOrEmpty(additionalInfo))
            {
                _toolTip.SetToolTip(_statusLabel, additionalInfo);
                _toolTip.ToolTipIcon = ToolTipIcon.None;
                _toolTip.ToolTipTitle = null;
            }
            else
            {
                _toolTip.SetToolTip(_statusLabel, additionalInfo);
                _toolTip.ToolTipIcon = ToolTipIcon.Error;
                _toolTip.ToolTipTitle = Resources.DlgWiFiDirect_AdditionalInfo;
            }
        }

        /// <summary>
        /// Unlike the error and warning setters, this one always sets the tooltip icon to None;
        /// only the title depends on whether additionalInfo is present.
        /// </summary>
        private void SetStatusInfo(string caption, string additionalInfo = null)
        {
            _statusImage.Image = _imageInfo;
            _statusLabel.Text = caption;

            _toolTip.SetToolTip(_statusImage, additionalInfo);
            _toolTip.ToolTipIcon = ToolTipIcon.None;

            if (string.IsNullOrEmpty(additionalInfo))
            {
                _toolTip.SetToolTip(_statusLabel, additionalInfo);
                _toolTip.ToolTipTitle = null;
            }
            else
            {
                _toolTip.SetToolTip(_statusLabel, additionalInfo);
                _toolTip.ToolTipTitle = Resources.DlgWiFiDirect_AdditionalInfo;
            }
        }

        /// <summary>
        /// Handles the tooltip the same way as SetStatusInfo, but shows the success bitmap.
        /// </summary>
        private void SetStatusSuccess(string caption,
            string additionalInfo = null)
        {
            _statusImage.Image = _imageSuccess;
            _statusLabel.Text = caption;

            _toolTip.SetToolTip(_statusImage, additionalInfo);
            _toolTip.ToolTipIcon = ToolTipIcon.None;

            if (string.IsNullOrEmpty(additionalInfo))
            {
                _toolTip.SetToolTip(_statusLabel, additionalInfo);
                _toolTip.ToolTipTitle = null;
            }
            else
            {
                _toolTip.SetToolTip(_statusLabel, additionalInfo);
                _toolTip.ToolTipTitle = Resources.DlgWiFiDirect_AdditionalInfo;
            }
        }

        /// <summary>
        /// Follows the same pattern as SetStatusError, but with the exclamation bitmap and the
        /// warning tooltip icon.
        /// </summary>
        private void SetStatusWarning(string caption, string additionalInfo = null)
        {
            _statusImage.Image = _imageExclamation;

            _toolTip.SetToolTip(_statusImage, additionalInfo);

            _statusLabel.Text = caption;

            if (string.IsNullOrEmpty(additionalInfo))
            {
                _toolTip.SetToolTip(_statusLabel, additionalInfo);
                _toolTip.ToolTipIcon = ToolTipIcon.None;
                _toolTip.ToolTipTitle = null;
            }
            else
            {
                _toolTip.SetToolTip(_statusLabel, additionalInfo);
                _toolTip.ToolTipIcon = ToolTipIcon.Warning;
                _toolTip.ToolTipTitle = Resources.DlgWiFiDirect_AdditionalInfo;
            }
        }

        /// <summary>
        /// The bar covers the same area of the group box as the icon, the label and Refresh, so the
        /// two are shown in turn. HideProgressBar undoes this.
        /// </summary>
        private void ShowProgressBar()
        {
            _statusImage.Visible = false;
            _statusLabel.Visible = false;
            _refreshButton.Visible = false;

            _progressBar.Visible = true;
        }

        private void HideProgressBar()
        {
            _progressBar.Visible = false;

            _statusImage.Visible = true;
            _statusLabel.Visible = true;
            _refreshButton.Visible = true;
        }

        /// <summary>
        /// An empty string clears the provider's icon for the box, and the cached message sets it.
        /// </summary>
        private void ShowSsidError(bool show)
        {
            _ssidErrorProvider.SetError(_ssidTextBox,
                show ? _errorSsidIsTooShort : string.Empty);
        }

        private void ShowPassphraseError(bool show)
        {
            _passphraseErrorProvider.SetError(_passphraseTextBox,
                show ? _errorPassphraseIsTooShort : string.Empty);
        }

        /// <summary>
        /// Static because Application.UseWaitCursor is process-wide and affects every open form.
        /// The early return skips the message when nothing changes. Sending the message makes the
        /// active form update its cursor at once instead of on the next mouse move.
        /// </summary>
        private static void ShowWaitCursor(bool show)
        {
            if (Application.UseWaitCursor == show)
            {
                // Nothing to do.
                return;
            }

            Application.UseWaitCursor = show;
            // ActiveForm is null when none of the application's forms is active, so the message is
            // sent only when there is one.
            if (Form.ActiveForm != null)
            {
                // WM_SETCURSOR with HTCLIENT
                User32Dll.SendMessage(Form.ActiveForm.Handle, User32Dll.WM_SETCURSOR,
                    Form.ActiveForm.Handle, (IntPtr) User32Dll.HTCLIENT);
            }
        }

        /// <summary>
        /// Queries the live state rather than the last result, so a failed start leaves the inputs
        /// editable. While the hotspot runs, the SSID and passphrase boxes are read-only and their
        /// labels dimmed; the auto-start checkbox stays editable. AcceptButton is _startButton when
        /// stopped and _acceptButtonWhenStarted when running.
        /// </summary>
        private void UpdateControlStates()
        {
            bool isStarted =
                WlanHostedNetworkHelper.IsWiFiDirectOperational();

            _instructionLabel.Enabled = !isStarted;
            _ssidLabel.Enabled = !isStarted;
            _ssidTextBox.ReadOnly = isStarted;
            _passphraseLabel.Enabled = !isStarted;
            _passphraseTextBox.ReadOnly = isStarted;

            AcceptButton = isStarted ? _acceptButtonWhenStarted : _startButton;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Holds the ToolTip and the two ErrorProviders, which are created with it as their
        /// container and are disposed through it in Dispose.
        /// </summary>
        private IContainer components;
        private PictureBox _headerPictureBox;
        private Label _headerLabel;
        private Label _instructionLabel;
        private Label _ssidLabel;
        private TextBox _ssidTextBox;
        private Label _passphraseLabel;
        private TextBox _passphraseTextBox;
        private CheckBox _showPassphraseCheckbox;
        private CheckBox _startAutomaticallyCheckbox;
        private Label _statusLabel;
        private Button _startButton;
        private Button _stopButton;
        private Button _closeButton;
        private Button _refreshButton;
        private GroupBox _statusGroup;
        private PictureBox _statusImage;
        /// <summary>
        /// One ToolTip serves both the status picture and the status label, so its icon and title
        /// are shared between them.
        /// </summary>
        private ToolTip _toolTip;
        private ProgressBar _progressBar;
        private Panel _panel;
        /// <summary>
        /// Each text box has its own provider with its own blink rate, so one field's error can be
        /// set or cleared without touching the other.
        /// </summary>
        private ErrorProvider _ssidErrorProvider;
        private ErrorProvider _passphraseErrorProvider;

        /// <summary>
        /// The base Form disposes the child controls; only the components container is disposed
        /// here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and gives the text boxes their maximum lengths of 32 and 63. It also
        /// sets initial texts and error messages, which Form_Load and the first SetStatus call
        /// replace. CancelButton is _closeButton, whose DialogResult is Cancel, so Escape and Close
        /// both end the dialog through Form_FormClosing.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources =
                new ComponentResourceManager(typeof(WifiDirectForm));
            _headerPictureBox = new PictureBox();
            _headerLabel = new Label();
            _instructionLabel = new Label();
            _ssidLabel = new Label();
            _ssidTextBox = new TextBox();
            _passphraseLabel = new Label();
            _passphraseTextBox = new TextBox();
            _showPassphraseCheckbox = new CheckBox();
            _startAutomaticallyCheckbox = new CheckBox();
            _statusLabel = new Label();
            _startButton = new Button();
            _stopButton = new Button();
            _closeButton = new Button();
            _refreshButton = new Button();
            _statusGroup = new GroupBox();
            _progressBar = new ProgressBar();
            _statusImage = new PictureBox();
            _toolTip = new ToolTip(components);
            _panel = new Panel();
            _ssidErrorProvider = new ErrorProvider(components);
            _passphraseErrorProvider = new ErrorProvider(components);
            ((ISupportInitialize) _headerPictureBox).BeginInit();
            _statusGroup.SuspendLayout();
            ((ISupportInitialize) _statusImage).BeginInit();
            _panel.SuspendLayout();
            ((ISupportInitialize) _ssidErrorProvider).BeginInit();
            ((ISupportInitialize) _passphraseErrorProvider).BeginInit();
            SuspendLayout();
            //
            // _headerPictureBox
            //
            _headerPictureBox.Image = Resources.img_wfd_logo;
            _headerPictureBox.Location = new Point(9, 11);
            _headerPictureBox.Name = "_headerPictureBox";
            _headerPictureBox.Size = new Size(80, 80);
            _headerPictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            _headerPictureBox.TabIndex = 16;
            _headerPictureBox.TabStop = false;
            //
            // _headerLabel
            //
            _headerLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _headerLabel.AutoEllipsis = true;
            _headerLabel.Font = new Font("Segoe UI", 8.25F);
            _headerLabel.ForeColor = SystemColors.ControlText;
            _headerLabel.Location = new Point(98, 11);
            _headerLabel.Name = "_headerLabel";
            _headerLabel.Size = new Size(306, 80);
            _headerLabel.TabIndex = 0;
            _headerLabel.Text = resources.GetString("_headerLabel.Text");
            _headerLabel.TextAlign = ContentAlignment.MiddleLeft;
            _headerLabel.UseMnemonic = false;
            //
            // _instructionLabel
            //
            _instructionLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _instructionLabel.AutoEllipsis = true;
            _instructionLabel.Location = new Point(12, 116);
            _instructionLabel.Name = "_instructionLabel";
            _instructionLabel.Size = new Size(390, 39);
            _instructionLabel.TabIndex = 1;
            _instructionLabel.Text = "Enter the Wireless Network Name (SSID) and WPA key used by your VR headset for authentication when connecting to Wi-Fi Direct.";
            _instructionLabel.TextAlign = ContentAlignment.MiddleLeft;
            _instructionLabel.UseMnemonic = false;
            //
            // _ssidLabel
            //
            _ssidLabel.Location = new Point(15, 170);
            _ssidLabel.Margin = new Padding(2, 0, 2, 0);
            _ssidLabel.Name = "_ssidLabel";
            _ssidLabel.Size = new Size(69, 13);
            _ssidLabel.TabIndex = 2;
            _ssidLabel.Text = "&SSID";
            _ssidLabel.TextAlign = ContentAlignment.MiddleRight;
            //
            // _ssidTextBox
            //
            _ssidTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _ssidErrorProvider.SetError(_ssidTextBox, "SSID must not be blank.");
            _ssidErrorProvider.SetIconPadding(_ssidTextBox, 2);
            _ssidTextBox.Location = new Point(90, 166);
            _ssidTextBox.Margin = new Padding(0);
            _ssidTextBox.MaxLength = 32;
            _ssidTextBox.Name = "_ssidTextBox";
            _ssidTextBox.Size = new Size(116, 22);
            _ssidTextBox.TabIndex = 3;
            _ssidTextBox.Text = "Zalroto-Wifi";
            _ssidTextBox.Enter += Ssid_Enter;
            _ssidTextBox.Leave += Ssid_Leave;
            //
            // _passphraseLabel
            //
            _passphraseLabel.Location = new Point(15, 198);
            _passphraseLabel.Margin = new Padding(45, 0, 2, 0);
            _passphraseLabel.Name = "_passphraseLabel";
            _passphraseLabel.Size = new Size(69, 13);
            _passphraseLabel.TabIndex = 4;
            _passphraseLabel.Text = "&Passphrase";
            _passphraseLabel.TextAlign = ContentAlignment.MiddleRight;
            //
            // _passphraseTextBox
            //
            _passphraseTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _passphraseErrorProvider.SetError(_passphraseTextBox, "Passphrase must not be blank.");
            _passphraseErrorProvider.SetIconPadding(_passphraseTextBox, 2);
            _passphraseTextBox.Location = new Point(90, 195);
            _passphraseTextBox.Margin = new Padding(2);
            _passphraseTextBox.MaxLength = 63;
            _passphraseTextBox.Name = "_passphraseTextBox";
            _passphraseTextBox.Size = new Size(157, 22);
            _passphraseTextBox.TabIndex = 5;
            _passphraseTextBox.Text = "ThisIsAVerySecureSSID";
            _passphraseTextBox.UseSystemPasswordChar = true;
            _passphraseTextBox.Enter += Passphrase_Enter;
            _passphraseTextBox.Leave += Passphrase_Leave;
            //
            // _showPassphraseCheckbox
            //
            _showPassphraseCheckbox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _showPassphraseCheckbox.AutoSize = true;
            _showPassphraseCheckbox.Location = new Point(271, 198);
            _showPassphraseCheckbox.Margin = new Padding(2);
            _showPassphraseCheckbox.Name = "_showPassphraseCheckbox";
            _showPassphraseCheckbox.Size = new Size(55, 17);
            _showPassphraseCheckbox.TabIndex = 6;
            _showPassphraseCheckbox.Text = "S&how";
            _showPassphraseCheckbox.UseVisualStyleBackColor = true;
            _showPassphraseCheckbox.CheckedChanged += ShowPassphraseButton_CheckedChanged;
            //
            // _startAutomaticallyCheckbox
            //
            _startAutomaticallyCheckbox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _startAutomaticallyCheckbox.AutoSize = true;
            _startAutomaticallyCheckbox.Location = new Point(90, 225);
            _startAutomaticallyCheckbox.Margin = new Padding(2);
            _startAutomaticallyCheckbox.Name = "_startAutomaticallyCheckbox";
            _startAutomaticallyCheckbox.Size = new Size(172, 17);
            _startAutomaticallyCheckbox.TabIndex = 7;
            _startAutomaticallyCheckbox.Text = "Start &automatically at launch";
            _startAutomaticallyCheckbox.UseVisualStyleBackColor = true;
            //
            // _statusLabel
            //
            _statusLabel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _statusLabel.AutoEllipsis = true;
            _statusLabel.Location = new Point(32, 19);
            _statusLabel.Name = "_statusLabel";
            _statusLabel.Size = new Size(275, 23);
            _statusLabel.TabIndex = 1;
            _statusLabel.Text = "The operation did not complete because the mobile operator could not be contacted to confirm tethering capabilities are provided for this account.";
            _statusLabel.TextAlign = ContentAlignment.MiddleLeft;
            _statusLabel.UseMnemonic = false;
            //
            // _startButton
            //
            _startButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _startButton.Location = new Point(344, 166);
            _startButton.Margin = new Padding(2);
            _startButton.Name = "_startButton";
            _startButton.Size = new Size(58, 27);
            _startButton.TabIndex = 8;
            _startButton.Text = "S&tart";
            _startButton.UseVisualStyleBackColor = true;
            _startButton.Click += StartButton_Click;
            //
            // _stopButton
            //
            _stopButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _stopButton.Location = new Point(344, 204);
            _stopButton.Margin = new Padding(2);
            _stopButton.Name = "_stopButton";
            _stopButton.Size = new Size(58, 27);
            _stopButton.TabIndex = 9;
            _stopButton.Text = "St&op";
            _stopButton.UseVisualStyleBackColor = true;
            _stopButton.Click += StopButton_Click;
            //
            // _closeButton
            //
            _closeButton.Anchor = AnchorStyles.Bottom;
            _closeButton.DialogResult = DialogResult.Cancel;
            _closeButton.Location = new Point(177, 318);
            _closeButton.Margin = new Padding(2);
            _closeButton.Name = "_closeButton";
            _closeButton.Size = new Size(60, 23);
            _closeButton.TabIndex = 11;
            _closeButton.Text = "Close";
            _closeButton.UseVisualStyleBackColor = true;
            //
            // _refreshButton
            //
            _refreshButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _refreshButton.Location = new Point(315, 19);
            _refreshButton.Margin = new Padding(2);
            _refreshButton.Name = "_refreshButton";
            _refreshButton.Size = new Size(66, 23);
            _refreshButton.TabIndex = 2;
            _refreshButton.Text = "&Refresh";
            _refreshButton.UseVisualStyleBackColor = true;
            _refreshButton.Click += RefreshButton_Click;
            //
            // _statusGroup
            //
            _statusGroup.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _statusGroup.Controls.Add(_progressBar);
            _statusGroup.Controls.Add(_statusImage);
            _statusGroup.Controls.Add(_statusLabel);
            _statusGroup.Controls.Add(_refreshButton);
            _statusGroup.Location = new Point(12, 254);
            _statusGroup.Name = "_statusGroup";
            _statusGroup.Size = new Size(390, 51);
            _statusGroup.TabIndex = 10;
            _statusGroup.TabStop = false;
            _statusGroup.Text = "Wi-Fi Direct status";
            //
            // _progressBar
            //
            _progressBar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _progressBar.Location = new Point(13, 24);
            _progressBar.Margin = new Padding(2);
            _progressBar.MarqueeAnimationSpeed = 10;
            _progressBar.Maximum = 7;
            _progressBar.Name = "_progressBar";
            _progressBar.Size = new Size(363, 13);
            _progressBar.Step = 1;
            _progressBar.Style = ProgressBarStyle.Marquee;
            _progressBar.TabIndex = 0;
            _progressBar.Value = 7;
            //
            // _statusImage
            //
            _statusImage.Anchor = AnchorStyles.Left;
            _statusImage.Location = new Point(9, 21);
            _statusImage.Name = "_statusImage";
            _statusImage.Size = new Size(18, 18);
            _statusImage.SizeMode = PictureBoxSizeMode.Zoom;
            _statusImage.TabIndex = 17;
            _statusImage.TabStop = false;
            //
            // _panel
            //
            _panel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _panel.BackColor = SystemColors.Info;
            _panel.Controls.Add(_headerLabel);
            _panel.Controls.Add(_headerPictureBox);
            _panel.Location = new Point(0, 0);
            _panel.Name = "_panel";
            _panel.Size = new Size(414, 103);
            _panel.TabIndex = 0;
            //
            // _ssidErrorProvider
            //
            _ssidErrorProvider.BlinkRate = 500;
            _ssidErrorProvider.ContainerControl = this;
            //
            // _passphraseErrorProvider
            //
            _passphraseErrorProvider.BlinkRate = 333;
            _passphraseErrorProvider.ContainerControl = this;
            //
            // WifiDirectForm
            //
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            CancelButton = _closeButton;
            ClientSize = new Size(414, 350);
            Controls.Add(_passphraseTextBox);
            Controls.Add(_ssidTextBox);
            Controls.Add(_panel);
            Controls.Add(_statusGroup);
            Controls.Add(_instructionLabel);
            Controls.Add(_ssidLabel);
            Controls.Add(_passphraseLabel);
            Controls.Add(_showPassphraseCheckbox);
            Controls.Add(_startAutomaticallyCheckbox);
            Controls.Add(_startButton);
            Controls.Add(_stopButton);
            Controls.Add(_closeButton);
            Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Margin = new Padding(2);
            MaximizeBox = false;
            MaximumSize = new Size(650, 450);
            MinimizeBox = false;
            MinimumSize = new Size(430, 389);
            Name = "WifiDirectForm";
            Padding = new Padding(7);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Zalroto - Wi-Fi Direct";
            FormClosing += Form_FormClosing;
            Load += Form_Load;
            ((ISupportInitialize) _headerPictureBox).EndInit();
            _statusGroup.ResumeLayout(false);
            ((ISupportInitialize) _statusImage).EndInit();
            _panel.ResumeLayout(false);
            ((ISupportInitialize) _ssidErrorProvider).EndInit();
            ((ISupportInitialize) _passphraseErrorProvider).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
