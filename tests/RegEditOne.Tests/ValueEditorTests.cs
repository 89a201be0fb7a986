/*
 * Edits values in a test key through the RegEditor's value editor and checks the registry and a
 * log file afterwards. The editor opens with Enter on a list item and closes with a click on its
 * tick or its cross. The constructor writes a DWord, a QWord, a binary and a multi-string value
 * and opens the key, so each test starts with those four listed. A tick writes the parsed text
 * back and appends the old content to the log. Text that does not parse for the value's kind gives
 * "Invalid Format" instead.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Custom;
using Xunit;
using static RegEditOne.Tests.Ui;

namespace RegEditOne.Tests
{
    public class ValueEditorTests : IDisposable
    {
        /// <summary>
        /// The path has no drive, so on a desktop it resolves on the current drive's root.
        /// </summary>
        const string Log = @"\My Documents\SylaLor\RegVal.bak";
        readonly TestKey t = new TestKey();
        readonly RegEditor re = new RegEditor();

        public ValueEditorTests()
        {
            t.Key.SetValue("d", 7);
            t.Key.SetValue("q", 7L, Microsoft.Win32.RegistryValueKind.QWord);
            t.Key.SetValue("bin", new byte[] { 0, 1 });
            t.Key.SetValue("multi", new[] { "x" });
            Jump(re, t.Path);
        }

        public void Dispose()
        {
            re.Dispose();
            t.Dispose();
        }

        /// <summary>Opens the value with Enter, types the text and clicks the tick or the cross.</summary>
        void Edit(string value, string text, bool tick)
        {
            List(re).SelectedItem = "[Val] " + value;
            Key(List(re), Keys.Enter);
            Assert.True(re.ValEditor.Visible);
            Child<TextBox>(re.ValEditor).Text = text;
            // The tick is clicked 90 px left of the editor's horizontal centre at y 250, and the
            // cross 90 px right.
            int middle = (re.ValEditor.ClientSize.Width - 1) / 2;
            Click(re.ValEditor, tick ? middle - 90 : middle + 90, 250);
            Assert.False(re.ValEditor.Visible);
        }

        [Fact]
        public void TheTickWritesEachKindBackAndLogsTheOldText()
        {
            Edit("d", "9", true);
            Assert.Equal(9, t.Key.GetValue("d"));
            // Each log line ends with the value name and its old content in brackets: bytes joined
            // by commas, multi strings by '|'.
            Assert.EndsWith(@"\d\[7]" + Environment.NewLine, File.ReadAllText(Log));
            Edit("bin", "1,2,255", true);
            Assert.Equal(new byte[] { 1, 2, 255 }, t.Key.GetValue("bin"));
            Assert.EndsWith(@"\bin\[0,1]" + Environment.NewLine, File.ReadAllText(Log));
            Edit("multi", "a|b", true);
            Assert.Equal(new[] { "a", "b" }, t.Key.GetValue("multi"));
            Assert.EndsWith(@"\multi\[x]" + Environment.NewLine, File.ReadAllText(Log));
        }

        [Fact]
        public void TheCrossWritesNothing()
        {
            // A missing log counts as length 0, so the test also holds when the file never
            // existed.
            long logged = File.Exists(Log) ? new FileInfo(Log).Length : 0;
            Edit("d", "9", false);
            Assert.Equal(7, t.Key.GetValue("d"));
            Assert.Equal(logged, File.Exists(Log) ? new FileInfo(Log).Length : 0);
        }

        [Fact]
        public void AValueRemovedAfterTheListWasLoadedOpensNoEditor()
        {
            // The list still shows d, but Enter on that stale item must leave the editor hidden.
            t.Key.DeleteValue("d");
            List(re).SelectedItem = "[Val] d";
            Key(List(re), Keys.Enter);
            Assert.False(re.ValEditor.Visible);
        }

        [Fact]
        public void TextNotOfTheValuesKindIsRefusedAndLeavesItAsItWas()
        {
            // Each text fails for its own kind: a word for a DWord, a fraction for a QWord, and
            // 256, above a byte's 255, for binary.
            Assert.Equal("Invalid Format", MessageOf(() => Edit("d", "seven", true)));
            Assert.Equal("Invalid Format", MessageOf(() => Edit("q", "1.5", true)));
            Assert.Equal("Invalid Format", MessageOf(() => Edit("bin", "1,256", true)));
            Assert.Equal(7, t.Key.GetValue("d"));
            Assert.Equal(7L, t.Key.GetValue("q"));
            Assert.Equal(new byte[] { 0, 1 }, t.Key.GetValue("bin"));
        }
    }
}
