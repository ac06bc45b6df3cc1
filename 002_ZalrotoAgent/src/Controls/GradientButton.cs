using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Zalroto.Agent.Controls
{
    /// <summary>
    /// A button painted with a horizontal gradient in the colours of UnavailableResForm's
    /// background, turned round so that it stands out from it, with its text centred in ForeColor.
    /// </summary>
    public class GradientButton : Button
    {
        protected override void OnPaint(PaintEventArgs pevent)
        {
            using (var brush = new LinearGradientBrush(ClientRectangle, Color.FromArgb(37, 10, 48), Color.FromArgb(140, 31, 71), LinearGradientMode.Horizontal))
            {
                pevent.Graphics.FillRectangle(brush, ClientRectangle);
            }

            TextFormatFlags flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak;
            if (!UseMnemonic)
            {
                flags |= TextFormatFlags.NoPrefix;
            }
            TextRenderer.DrawText(pevent.Graphics, Text, Font, ClientRectangle, Enabled ? ForeColor : SystemColors.GrayText, flags);
        }
    }
}
