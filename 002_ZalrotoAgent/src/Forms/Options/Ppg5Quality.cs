/*
 * Lets the user pick one of five encode quality levels on a slider and applies the choice through
 * ZalrotoAgentApi. Two lookup methods convert between slider steps 0 to 4 and quality values 0.15
 * to 0.85. The constructor and OnApply read the live value from the API. Slider moves update the
 * label and set Modified. The warning icon is rescaled whenever the DPI changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zalroto.Common.Interop;
using Zalroto.Agent.Properties;

namespace Zalroto.Agent.Forms.Options
{
  public partial class Ppg5Quality : UserControl, IPropertyPage
  {
    /// <summary>
    /// This matches step 2 in both lookup tables.
    /// </summary>
    private const double DefaultEncodeQuality = 0.5;

    public Ppg5Quality()
    {
      InitializeComponent();

      _warningPictureBox.Image = GetScaledBitmap(Resources.Ico_Mbi_Warning, _warningPictureBox.Size);

      // Setting Value raises ValueChanged, which fills the label, but only when the step differs
      // from the designer value of 2.
      _encodeQualityTrackBar.Value = EncodeQualityToTrackBarValue(ZalrotoAgentApi.GetEncodeQuality());
      Modified = false;
    }

    public event EventHandler ModifiedChanged;

    private bool _modified;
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


    public bool OnApply()
    {
      double encodeQuality = TrackBarValueToEncodeQuality(_encodeQualityTrackBar.Value);
      // The comparison is exact, which works because both sides come from the same table of
      // constants.
      if (ZalrotoAgentApi.GetEncodeQuality() != encodeQuality)
      {
        ZalrotoAgentApi.SetEncodeQuality(encodeQuality);
      }

      Modified = false;
      return true;
    }

    /// <summary>
    /// Step 3, for example, maps to 0.70, and the label shows "High" followed by that number in
    /// brackets.
    /// </summary>
    private void EncodeQualityTrackBar_ValueChanged(object sender, EventArgs e)
    {
      double encodeQuality = TrackBarValueToEncodeQuality(_encodeQualityTrackBar.Value);
      string encodeQualityText = "";
      switch (_encodeQualityTrackBar.Value)
      {
        case 0: encodeQualityText = String.Format("Lowest [{0}]", encodeQuality); break;
        case 1: encodeQualityText = String.Format("Low [{0}]", encodeQuality); break;
        case 2: encodeQualityText = String.Format("Medium [{0}]", encodeQuality); break;
        case 3: encodeQualityText = String.Format("High [{0}]", encodeQuality); break;
        case 4: encodeQualityText = String.Format("Highest [{0}]", encodeQuality); break;
      }
      _encodeQualityLabel.Text = encodeQualityText;

      Modified = true;
    }

    private void EncodeQualityDefaultButton_Click(object sender, EventArgs e)
    {
      _encodeQualityTrackBar.Value = EncodeQualityToTrackBarValue(DefaultEncodeQuality);
      // This is set directly because a slider already at step 2 raises no ValueChanged.
      Modified = true;
    }

    protected override void OnDpiChangedAfterParent(EventArgs e)
    {
      base.OnDpiChangedAfterParent(e);

      _warningPictureBox.Image?.Dispose();
      _warningPictureBox.Image = GetScaledBitmap(Resources.Ico_Mbi_Warning, _warningPictureBox.Size);
    }

    private Bitmap GetScaledBitmap(Icon icon, Size logicalSize)
    {
      // The shorter side is converted to device pixels, so a 32x32 box at 144 DPI gives a 48x48
      // icon.
      int length = DeviceUnits.FromLogical(Math.Min(logicalSize.Width, logicalSize.Height));
      using (icon)
      using (Icon scaledIcon = new Icon(icon, new Size(length, length)))
      {
        return scaledIcon.ToBitmap();
      }
    }

    /// <summary>
    /// Matching is exact, so any value that is not in the table, such as 0.6, falls back to step 2.
    /// </summary>
    private int EncodeQualityToTrackBarValue(double encodeQuality)
    {
      switch (encodeQuality)
      {
        case 0.15: return 0;
        case 0.30: return 1;
        case 0.50: return 2;
        case 0.70: return 3;
        case 0.85: return 4;
        default: return 2;
      }
    }

    /// <summary>
    /// Steps outside 0 to 4 fall back to 0.50.
    /// </summary>
    private double TrackBarValueToEncodeQuality(int trackBarValue)
    {
      switch (trackBarValue)
      {
        case 0: return 0.15;
        case 1: return 0.30;
        case 2: return 0.50;
        case 3: return 0.70;
        case 4: return 0.85;
        default: return 0.50;
      }
    }

  }
}
