/*
 * Tests FormRE, the window holding a single RegEditor, for its keyboard flag, its F2 and F3 button
 * keys, keyboard moves inside the wizard, and what closing does. Each test builds a new form,
 * takes its editor child and writes a DWord d of 7 into its own key. Field and Call reach private
 * members such as vwIndex, OnClosing and the focus handlers by reflection, so these tests depend
 * on those names.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Custom;
using Xunit;
using static RegEditOne.Tests.Ui;

namespace RegEditOne.Tests
{
    public class FormTests : IDisposable
    {
        readonly TestKey t = new TestKey();
        readonly FormRE form = new FormRE();
        readonly RegEditor re;

        public FormTests()
        {
            re = Child<RegEditor>(form);
            t.Key.SetValue("d", 7);
        }

        public void Dispose()
        {
            // The wizard is closed only if a test left it enabled, and before the form is
            // disposed.
            if (re.ValWizard.Enabled)
                re.ValWizard.Close();
            form.Dispose();
            t.Dispose();
        }

        [Fact]
        public void ThePathBoxAndTheValueEditorShowTheKeyboardAndButtonThreeTogglesIt()
        {
            Call(re.cmdbar.box, "OnGotFocus", EventArgs.Empty);
            Assert.True(form.keyboard);
            Call(re.cmdbar.box, "OnLostFocus", EventArgs.Empty);
            Assert.False(form.keyboard);
            // F3 is application button three in HardwareKeys, and each press flips the keyboard
            // flag.
            Key(form, Keys.F3);
            Assert.True(form.keyboard);
            Key(form, Keys.F3);
            Assert.False(form.keyboard);
            re.ValEditor.Open(t.Key, "d");
            Assert.True(form.keyboard);
        }

        [Fact]
        public void ButtonTwoClosesAnOpenEditorAndOpensTheWizard()
        {
            re.ValEditor.Open(t.Key, "d");
            Key(form, Keys.F2);
            Assert.False(re.ValEditor.Enabled);
            Assert.True(re.ValWizard.Enabled);
            Assert.False(form.keyboard);
        }

        [Fact]
        public void ArrowKeysReachTheWizardsControlsAndTheForm()
        {
            form.Show();
            Key(form, Keys.F2);
            // Press offers Down through PreProcessMessage as a dialog key, so it reaches the form
            // even from the wizard's command control and sets vwIndex to 8, the top selector.
            Press(Child<CheckOrCancel>(re.ValWizard), Keys.Down);
            Assert.Equal(8, Field(form, "vwIndex"));
            var top = (ValueSelector)re.ValWizard.Controls[8];
            Press(top, Keys.Left);
            Assert.Equal("0", top.Value);
        }

        [Fact]
        public void DownAndUpWalkTheWizardBetweenItsFirstAndLastControl()
        {
            Key(form, Keys.F2);
            Key(form, Keys.Down);
            Assert.Equal(8, Field(form, "vwIndex"));
            // Ten Downs from 8 leave the index at 0, not wrapping below it, and ten Ups from 0
            // stop at 8.
            for (int i = 0; i < 10; i++)
                Key(form, Keys.Down);
            Assert.Equal(0, Field(form, "vwIndex"));
            for (int i = 0; i < 10; i++)
                Key(form, Keys.Up);
            Assert.Equal(8, Field(form, "vwIndex"));
        }

        [Fact]
        public void ClosingReturnsToTheParentFormWhenOneIsSetAndClosesOtherwise()
        {
            var closing = new CancelEventArgs();
            // With no UpperForm set, closing is not cancelled.
            Call(form, "OnClosing", closing);
            Assert.False(closing.Cancel);
            using (var parent = new Form { Enabled = false })
            {
                form.UpperForm = parent;
                form.Show();
                // The same args object is reused, so Cancel being true can only come from this
                // second call.
                Call(form, "OnClosing", closing);
                Assert.True(closing.Cancel);
                Assert.True(parent.Visible && parent.Enabled);
                Assert.False(form.Visible || form.Enabled);
            }
        }
    }
}
