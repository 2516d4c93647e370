using GarriVel.Tools;
using Xunit;

namespace GalraLix.Tests.WpfTools
{
    /// <summary>The parts of the shared WPF tools (GarriVelTools) that hold no WPF types.</summary>
    public class WpfToolsTests
    {
        [Fact]
        public void MessageBoxAnswerYesCountsAsOk()
        {
            // The editor asks Yes/No/Cancel questions and tests the answer for Ok.
            Assert.Equal(MsgBoxResult.Ok, MsgBoxAnswer.FromCode(6));
            Assert.Equal(MsgBoxResult.Yes, MsgBoxAnswer.FromCode(1));
            Assert.Equal(MsgBoxResult.No, MsgBoxAnswer.FromCode(7));
            Assert.Equal(MsgBoxResult.Cancel, MsgBoxAnswer.FromCode(2));
            Assert.Equal(MsgBoxResult.None, MsgBoxAnswer.FromCode(0));
        }

        [Fact]
        public void ThemeOpenDialogFilterListsEntriesInOrder()
        {
            var dialog = new CommonDialog();
            dialog.Filter.Add(new FilterEntry("GalraLix Theme (*.ath)", "*.ath"));
            dialog.Filter.Add(new FilterEntry("GalraLix Predifined Theme(*.apt)", "*.apt"));

            Assert.Equal("GalraLix Theme (*.ath)|*.ath|GalraLix Predifined Theme(*.apt)|*.apt", FilterEntry.Join(dialog.Filter));
        }
    }
}
