/*
 * Lets a TextBlock's tooltip open only when its text is wider than the width the block was
 * rendered at, that is, when the text is cut off.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GarriVel.GalraLix.Editor.ResourceDictionaries
{
    public partial class CyberelSandbox : ResourceDictionary
    {
        private void textBlock_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            var textblock = sender as TextBlock;
            if (textblock == null)
            {
                return;
            }

            // Measured with the block's own font, size, direction and current culture so the width
            // compares fairly with RenderSize.
            var formattedText = new FormattedText(textblock.Text,
                               System.Globalization.CultureInfo.CurrentCulture,
                               textblock.FlowDirection,
                               new Typeface(textblock.FontFamily, textblock.FontStyle, textblock.FontWeight, textblock.FontStretch),
                               textblock.FontSize,
                               textblock.Foreground);

            if (formattedText.Width <= textblock.RenderSize.Width)
            {
                // Marking the event handled cancels the tooltip for text that fits.
                e.Handled = true;
            }
        }
    }
}
