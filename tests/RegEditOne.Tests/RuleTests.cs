/*
 * Checks helpers that need no open editor: Mtd's splitting on a separator, image saving when its
 * dialog is cancelled, and hive name shortening, plus how a ValueSelector steps through its
 * choices separated by '|'. Keys reach a selector through OnKeyDown directly.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Custom;
using Microsoft.Win32;
using Xunit;
using static RegEditOne.Tests.Ui;

namespace RegEditOne.Tests
{
    public class RuleTests
    {
        [Fact]
        public void TokensGiveOneItemMoreThanSeparatorsAndKeepEmptyOnes()
        {
            // Two separators give three tokens, and the empty one between them is kept.
            Assert.Equal(new[] { "a", "", "b" }, Mtd.tokens("a||b", '|'));
            // An empty string still yields one empty token.
            Assert.Equal(new[] { "" }, Mtd.tokens("", '|'));
            Assert.Equal(new[] { "a b" }, Mtd.tokens("a b", '|'));
        }

        [Fact]
        public void CancellingTheSaveDialogSavesNoImage()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bmp");
            // MessageOf closes the first modal dialog shown, here the save dialog, so no file may
            // appear.
            MessageOf(() => Mtd.SaveBitmap(new Bitmap(1, 1), file));
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void HiveNamesAreShortenedAndTheSubpathKept()
        {
            Assert.Equal("HKLM", Mtd.shortenRegKeyName(Registry.LocalMachine));
            Assert.Equal("HKCR", Mtd.shortenRegKeyName(Registry.ClassesRoot));
            Assert.Equal("HKCU", Mtd.shortenRegKeyName(Registry.CurrentUser));
            using (var t = new TestKey())
            using (RegistryKey sub = t.Key.CreateSubKey("my_app"))
                Assert.Equal(@"HKCU\Software\" + t.Name + @"\my_app", Mtd.shortenRegKeyName(sub), ignoreCase: true);
        }

        [Fact]
        public void ASelectorStopsAtBothEndsOfItsList()
        {
            // With choices 0 and 1 and a start of 1, Right stays at 1, and two Lefts reach 0 and
            // stay there.
            var selector = new ValueSelector("d", "p", "0|1", "1");
            Key(selector, Keys.Right);
            Assert.Equal("1", selector.Value);
            Key(selector, Keys.Left);
            Key(selector, Keys.Left);
            Assert.Equal("0", selector.Value);
        }

        [Fact]
        public void ASelectorStartingOffItsListKeepsTheValueAndStepsFromTheMiddle()
        {
            // The value 7 is not among the choices yet is kept, and one Right gives 3, which fits
            // a step from index 2 of the four choices.
            var selector = new ValueSelector("d", "p", "0|1|2|3", "7");
            Assert.Equal("7", selector.Value);
            Key(selector, Keys.Right);
            Assert.Equal("3", selector.Value);
        }
    }
}
