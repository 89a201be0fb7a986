/*
 * Hosts the registry editor panel in a borderless form and keeps the soft input panel in step with
 * what that panel is showing. The constructor builds the panel and subscribes to its command bar
 * text box focus, text entry, value editor and wizard open/close events. It also binds two
 * hardware application keys to this form. Every handler goes through ShowKeyboard, which shows or
 * hides the input panel and stores the result in the keyboard field; later toggles and OnClosing
 * read that field. Closing is intercepted: when UpperForm is set, the form hides itself and hands
 * focus back instead of closing.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using Microsoft.WindowsCE.Forms;

namespace Custom
{
    public class FormRE : Form
    {
        #region native function imports

        [DllImport("coredll.dll")]
        public static extern bool SipShowIM(int dwFlag);

        [DllImport("coredll.dll")]
        public static extern IntPtr FindWindow(String lpClassName, String lpWindowName);

        [DllImport("coredll.dll")]
        public static extern Boolean MoveWindow(IntPtr hwndRequestor, int x, int y, int nwidth, int nHeight, bool brepoint);

        [DllImport("coredll.dll")]
        public static extern Boolean EnableWindow(IntPtr hWnd, Boolean bEnable);

        #endregion native function imports


        /// <summary>
        /// With AssociatedControl set to this form in the constructor, presses of these buttons
        /// reach OnKeyDown, where their key codes are compared against the HardwareKeys values.
        /// </summary>
        private HardwareButton HB2 = new HardwareButton();
        private HardwareButton HB3 = new HardwareButton();
        /// <summary>
        /// Last requested input panel state; ApplicationKey3 toggles from it and OnClosing only
        /// hides the panel when it is true.
        /// </summary>
        public Boolean keyboard = false;

        private RegEditor re = new RegEditor();
        /// <summary>
        /// Form revealed again when this one is closed; while null, closing goes ahead normally.
        /// </summary>
        public Form UpperForm;
        /// <summary>
        /// Scales the 240x268 base layout; with 2 the client size becomes 480x536.
        /// </summary>
        private int vgaAdjust=2;
        /// <summary>
        /// Index into ValWizard.Controls of the control the arrow keys last focused; -1, set when
        /// the wizard opens, means none has been chosen yet.
        /// </summary>
        private int vwIndex;

        public FormRE()
        {
            Initialize();
            HB2.AssociatedControl = this;
            HB3.AssociatedControl = this;
            HB2.HardwareKey = HardwareKeys.ApplicationKey2;
            HB3.HardwareKey = HardwareKeys.ApplicationKey3;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        private void Initialize()
        {
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240*vgaAdjust, 268*vgaAdjust);
            this.Name = "FormRE";
            this.Text = "RegEd";
            this.Menu = null;
            this.FormBorderStyle = FormBorderStyle.None;
            // Lets OnKeyDown see keys before the focused child control, so hardware buttons and
            // wizard arrow keys work wherever focus sits.
            this.KeyPreview = true;

            this.Controls.Add(this.re);

            // Focus entering the command bar box shows the input panel; leaving it or submitting
            // text hides it again.
            re.cmdbar.box.GotFocus     += new EventHandler(box_GotFocus);
            re.cmdbar.box.LostFocus    += new EventHandler(box_LostFocus);
            re.cmdbar.TextEntered      += new EventHandler(cmdbar_TextEntered);
            re.ValEditor.EditorOpened  += new EventHandler(ValEditor_EditorOpened);
            re.ValEditor.EditorClosed  += new EventHandler(ValEditor_EditorClosed);
            re.ValWizard.WizardOpened  += new EventHandler(ValWizard_WizardOpened);
            re.ValWizard.WizardClosed  += new EventHandler(ValWizard_WizardClosed);
        }

        /// <summary>
        /// Parks the window of class MS_SIPBUTTON at y = form height, just below the form's bottom
        /// edge, and places the input panel window 480x160 centred on the form; for a 480-wide form
        /// x = 240 - 240 = 0 and its top is Height - 108.
        /// </summary>
        public void HideKeyboardIcon()
        {
            IntPtr HW;

            HW = FindWindow("MS_SIPBUTTON", null);

            MoveWindow(HW, 0, this.Height, this.Width, 80, false);

            HW = FindWindow("SipWndClass", null);
            MoveWindow(HW, this.Width/2-240, this.Height-108, 480, 160, false);
        }
        /// <summary>
        /// Sets the keyboard field and returns the same value, so the callers' "keyboard =
        /// ShowKeyboard(...)" assignments repeat what the method already stored.
        /// </summary>
        public bool ShowKeyboard(bool enable)
        {
            if(enable)
            {
                SipShowIM(1);
                HideKeyboardIcon();
            }
            else
            {
                SipShowIM(0);
            }

            return keyboard = enable;
        }

        protected override void OnResize(EventArgs e)
        {
            this.re.Size = this.Size;
            // Any resize stretches the editor panel to the form and hides the input panel.
            keyboard = ShowKeyboard(false);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if((int)e.KeyCode == (int)HardwareKeys.ApplicationKey2)
            {
                if(!this.re.ValWizard.Enabled)
                {
                    // Closes the value editor before opening the wizard, so the two never take
                    // over the panel together.
                    if(this.re.ValEditor.Enabled)
                        this.re.ValEditor.Close();

                    this.re.ValWizard.Open();
                }
            }

            if((int)e.KeyCode == (int)HardwareKeys.ApplicationKey3)
            {
                if(!this.re.ValWizard.Enabled)
                {       
                    // Moves focus to the command bar box when showing the keyboard so typing lands
                    // there; that focus also raises box_GotFocus, which shows the panel once more.
                    keyboard = ShowKeyboard(!keyboard);

                    if(keyboard)
                        re.cmdbar.box.Focus();
                    else
                        re.Focus();
                }
            }
            
            //Wizard shortcut keys
            if(this.re.ValWizard.Enabled)
            {
                // While the wizard is enabled, arrows walk focus over wizard controls 0 to 8. The
                // first Up, Down or Enter jumps to control 8. After that, Down counts down and Up
                // counts up, clamped at 0 and 8: from -1, Down goes to 8, then 7, and so on. Enter
                // acts only on that first jump, and Right is swallowed.
                switch(e.KeyCode)
                {
                    case Keys.Right:
                        return;
                    case Keys.Enter:
                        if(vwIndex == (-1))
                            vwIndex = 8;
                        else
                            return;

                        this.re.ValWizard.Controls[vwIndex].Focus();
                        break;
                    case Keys.Down:
                        if(vwIndex == (-1))
                            vwIndex = 8;
                        else if(vwIndex > 0)
                            vwIndex--;

                        this.re.ValWizard.Controls[vwIndex].Focus();
                        break;
                    case Keys.Up:
                        if(vwIndex == (-1))
                            vwIndex = 8;
                        else if(vwIndex < 8)
                            vwIndex++;

                        this.re.ValWizard.Controls[vwIndex].Focus();
                        break;
                }
            }
        }

        //Text window events
        private void box_GotFocus(object sender, EventArgs e)
        {
            keyboard = ShowKeyboard(true);
        }
        private void box_LostFocus(object sender, EventArgs e)
        {
            keyboard = ShowKeyboard(false);
        }
        private void cmdbar_TextEntered(object sender, EventArgs e)
        {
            keyboard = ShowKeyboard(false);
        }

        //Event handlers for child controls
        private void ValEditor_EditorOpened(object sender, EventArgs e)
        {
            // The value editor needs text input, so opening it shows the keyboard.
            keyboard = ShowKeyboard(true);
        }
        private void ValEditor_EditorClosed(object sender, EventArgs e)
        {
            keyboard = ShowKeyboard(false);
            re.Focus();
        }
        private void ValWizard_WizardOpened(object sender, EventArgs e)
        {
            keyboard = ShowKeyboard(false);
            re.ValWizard.Focus();
            // Restarts wizard navigation so the next arrow or Enter begins at control 8.
            vwIndex = -1;
        }
        private void ValWizard_WizardClosed(object sender, EventArgs e)
        {
            keyboard = ShowKeyboard(false);
            re.Focus();
        }


        //CLOSE-event revised to collapse back to parent form
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Cancels by default; cancellation is cleared again only when there is no UpperForm to
            // return to.
            e.Cancel = true;

            //Move keyboard
            IntPtr HW;
            HW = FindWindow("SipWndClass", null);
            // Returns the input panel to Height - 160 rather than the Height - 108 used by
            // HideKeyboardIcon, before hiding it.
            MoveWindow(HW, this.Width / 2 - 240, this.Height - 160, 480, 160, false);
            //Hide the keyboard
            if(keyboard)
                keyboard = ShowKeyboard(false);

            if(UpperForm == null)
            {
                e.Cancel = false;
                return;
            }

            //Enable and show parent form
            UpperForm.Enabled = true;
            // Swaps visibility instead of closing, so this form object stays alive, disabled and
            // behind, for later reuse by the parent.
            UpperForm.Visible = true;
            this.Enabled = false;
            this.Visible = false;
            this.SendToBack();
            UpperForm.Focus();
        }
    }
}
