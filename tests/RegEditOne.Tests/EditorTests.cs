/*
 * Drives a RegEditor through its list box, path box and command bar as keys and clicks would, then
 * checks the list items and the label text that result. Each test gets its own registry key under
 * HKCU\Software. The constructor fills it with subkeys b and a\deep, a DWord z of 7 and a string
 * y. Dispose removes the key after disposing the editor. Jump types a path into the box and
 * presses Enter. MessageOf closes the message box a step shows and returns its text.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Custom;
using Xunit;
using static RegEditOne.Tests.Ui;

namespace RegEditOne.Tests
{
    public class EditorTests : IDisposable
    {
        readonly TestKey t = new TestKey();
        readonly RegEditor re = new RegEditor();

        public EditorTests()
        {
            t.Key.CreateSubKey("b");
            // Creating a\deep also creates a, so a holds one subkey and no values, which gives the
            // "1 items: 1 subkeys, 0 values" label checked below.
            t.Key.CreateSubKey(@"a\deep");
            t.Key.SetValue("z", 7);
            t.Key.SetValue("y", "s");
        }

        public void Dispose()
        {
            // The editor is disposed before its key is deleted from the registry.
            re.Dispose();
            t.Dispose();
        }

        [Fact]
        public void StartListsTheFourHivesAndTheAboutText()
        {
            // A new editor starts above the hives and lists them by full name, with no [Key]
            // prefix.
            Assert.Equal(new[] { "HKEY_CLASSES_ROOT", "HKEY_CURRENT_USER", "HKEY_LOCAL_MACHINE", "HKEY_USERS" },
                List(re).Items.Cast<string>());
            Assert.Contains("Registry Editor and system tuning in One tool!", Label(re));
        }

        [Fact]
        public void SelectingAKeyShowsItsCountsAndAValueItsContent()
        {
            // Jump lists the test key's children, and selecting an item then updates the label
            // without Enter.
            Jump(re, t.Path);
            List(re).SelectedItem = "[Key] a";
            // The label is compared ignoring case, so the casing of the path as read back from the
            // registry does not matter.
            Assert.Equal(@" HKCU\Software\" + t.Name + @"\a" + "\n 1 items:  1 subkeys, 0 values.", Label(re), ignoreCase: true);
            List(re).SelectedItem = "[Val] z";
            Assert.Equal(" Key:        HKCU\\Software\\" + t.Name + "\n Value:     z\n Content: [DWord] 7", Label(re), ignoreCase: true);
            // These values are added after the list was loaded, so the second Jump reloads the
            // list before they can be selected.
            t.Key.SetValue("m", new[] { "one", "two" });
            t.Key.SetValue("n", new byte[] { 1, 2, 3 });
            Jump(re, t.Path);
            List(re).SelectedItem = "[Val] m";
            Assert.EndsWith("Content: [MultiString] one|two", Label(re));
            List(re).SelectedItem = "[Val] n";
            Assert.EndsWith("Content: [Bin] 1,2,3", Label(re));
        }

        [Fact]
        public void EnterOpensAHiveThenAKeyListingSortedSubkeysThenValues()
        {
            List(re).SelectedItem = "HKEY_CURRENT_USER";
            Key(List(re), Keys.Enter);
            Assert.StartsWith(" HKCU\n", Label(re));
            List(re).SelectedItem = "[Key] software";
            Key(List(re), Keys.Enter);
            List(re).SelectedItem = "[Key] " + t.Name;
            Key(List(re), Keys.Enter);
            // Subkeys come first, then values, each sorted by name: b was created before a and z
            // before y, yet the order is a, b, y, z.
            Assert.Equal(new[] { "[Key] a", "[Key] b", "[Val] y", "[Val] z" }, List(re).Items.Cast<string>());
        }

        [Fact]
        public void LeftAndTheBackButtonGoUpToTheHiveThenTheFourHives()
        {
            Jump(re, t.Path + @"\a\deep");
            // Left goes up from deep to a, whose only child is deep; the next Left reaches the
            // test key.
            Key(List(re), Keys.Left);
            Assert.Equal(new[] { "[Key] deep" }, List(re).Items.Cast<string>());
            Key(List(re), Keys.Left);
            // The click at (20, 20) on the bar also goes up one level, from the test key to
            // Software, which must list the test key.
            Click(re.cmdbar, 20, 20);
            Assert.Contains("[Key] " + t.Name, List(re).Items.Cast<string>());
            Key(List(re), Keys.Left);
            Assert.StartsWith(" HKCU\n", Label(re));
            Key(List(re), Keys.Left);
            Assert.Equal(4, List(re).Items.Count);
            Assert.Equal("HKEY_CLASSES_ROOT", List(re).Items[0]);
        }

        [Fact]
        public void ThePathBoxOpensAbsoluteKeysSelectsAbsoluteValuesAndOpensRelativeKeys()
        {
            // A path ending in a value name opens the value's key and selects the value in it.
            Jump(re, t.Path + @"\z");
            Assert.Equal("[Val] z", List(re).SelectedItem);
            Assert.EndsWith("Content: [DWord] 7", Label(re));
            Jump(re, t.Path);
            // A path with no hive is resolved under the key that is open, here t.Path\a.
            Jump(re, "a");
            Assert.Equal(new[] { "[Key] deep" }, List(re).Items.Cast<string>());
        }

        [Fact]
        public void TheGoButtonBesideThePathBoxSendsItsText()
        {
            using (var form = new FormRE())
            {
                RegEditor editor = Child<RegEditor>(form);
                TextBox box = editor.cmdbar.box;
                // The click point lies 20 px past the box's client width from its left edge at 92;
                // the next assert keeps the box's right edge more than 10 px short of it.
                int go = 92 + box.ClientSize.Width + 20;
                Assert.Equal(92, box.Left);
                Assert.True(box.Right < go - 10);
                box.Text = t.Path;
                Click(editor.cmdbar, go, 20);
                Assert.Equal(new[] { "[Key] a", "[Key] b", "[Val] y", "[Val] z" }, List(editor).Items.Cast<string>());
            }
        }

        [Fact]
        public void UnknownPathsAreReportedAndLeaveTheListAsItWas()
        {
            // "software" names no hive, so from the top level it is refused and the four hives
            // stay listed.
            Assert.Equal("Invalid Entry", MessageOf(() => Jump(re, "software")));
            Assert.Equal(4, List(re).Items.Count);
            Jump(re, t.Path);
            Assert.Equal("Entry not found in the current path", MessageOf(() => Jump(re, @"a\nothing")));
            // Here 4 counts the test key's items a, b, y and z, left in place after the refused
            // path, not the hives.
            Assert.Equal(4, List(re).Items.Count);
        }
    }
}
