using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Zalroto.Agent.Controls
{
    /// <summary>
    /// A menu item that behaves as a radio item: its group is the run of items between two
    /// separators of the same drop-down, and checking it unchecks the checked radio items of that
    /// group. A checked item shows a radio mark instead of a check mark.
    /// </summary>
    public class ToolStripRadioButtonMenuItem : ToolStripMenuItem
    {
        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);

            if (!Checked || Owner == null)
            {
                return;
            }

            ToolStripItemCollection items = Owner.Items;
            int index = items.IndexOf(this);
            for (int i = index - 1; i >= 0 && !(items[i] is ToolStripSeparator); i--)
            {
                UncheckRadioItem(items[i]);
            }
            for (int i = index + 1; i < items.Count && !(items[i] is ToolStripSeparator); i++)
            {
                UncheckRadioItem(items[i]);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (Checked)
            {
                // The radio mark is drawn over the check mark, in the image margin.
                Size glyphSize = RadioButtonRenderer.GetGlyphSize(e.Graphics, RadioButtonState.CheckedNormal);
                var location = new Point(4, (Height - glyphSize.Height) / 2);
                RadioButtonRenderer.DrawRadioButton(e.Graphics, location,
                    Enabled ? RadioButtonState.CheckedNormal : RadioButtonState.CheckedDisabled);
            }
        }

        private static void UncheckRadioItem(ToolStripItem item)
        {
            if (item is ToolStripRadioButtonMenuItem radioItem && radioItem.Checked)
            {
                radioItem.Checked = false;
            }
        }
    }
}
