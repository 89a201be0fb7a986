/*
 * Browses and edits the registry as a list of entries. At the root the list shows the four hive
 * names; inside a key it shows "[Key] name" subkeys followed by "[Val] name" values, each group
 * sorted. The current position is the single key field, null at the root. Each navigation helper
 * receives it and returns the new position, which callers store back. Command bar buttons, typed
 * paths, list keys and selection changes drive navigation, while the bottom label summarises the
 * selected key or value. The value editor and wizard take over the panel area, so their open and
 * close events hide and restore the list, bar and label.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Drawing;

namespace Custom
{
    public class RegEditor : Panel
    {
        #region UserControl Declarations

        /// <summary>
        /// Key whose contents are listed, opened writable; null while the hive list is shown.
        /// </summary>
        private RegistryKey key = null;

        private ListBox entrylist = new ListBox();
        private CustomLabel infolabel = new CustomLabel();
        public RegeditBar cmdbar = new RegeditBar();
        public RegValueEditor ValEditor = new RegValueEditor();
        public RegWizard ValWizard = new RegWizard();
        private LoadingPopup loading = new LoadingPopup();

        #endregion UserControl Declarations


        /// <summary>
        /// Set by Left/Right in the list's key handler; the next selection change with a real index
        /// consumes it and clears the selection instead of loading that entry.
        /// </summary>
        Boolean selReset = false;
        private int vgaAdjust = 2; //*2
        
        //Constructor
        public RegEditor()
        {
            this.AutoScroll = true;  
           
            this.BackColor = System.Drawing.Color.SkyBlue;
            
            this.Name = "RegEditor";

            this.Controls.Add(this.loading);
            this.Controls.Add(this.entrylist);
            this.Controls.Add(this.cmdbar);
            this.Controls.Add(this.infolabel);
            this.Controls.Add(this.ValEditor);
            this.Controls.Add(this.ValWizard);

            //resize and set positions of controls
            this.infolabel.Size = new System.Drawing.Size(0, 40*vgaAdjust);
            this.infolabel.Dock = DockStyle.Bottom;
            this.infolabel.BackColor = System.Drawing.Color.SkyBlue;
            this.infolabel.ForeColor = System.Drawing.Color.Black;
            this.infolabel.DrawTop = false;
            this.infolabel.DrawBottom = false;
            this.infolabel.Font = new System.Drawing.Font("Tahoma", 7, System.Drawing.FontStyle.Bold);

            this.cmdbar.Size = new System.Drawing.Size(0, 20*vgaAdjust);
            this.cmdbar.Dock = DockStyle.Top;
            //events
            this.cmdbar.ButtonIndex += new EventHandler(cmdbar_ButtonIndex);
            this.cmdbar.TextEntered += new EventHandler(cmdbar_TextEntered);

            this.ValEditor.EditorOpened += new EventHandler(ValEditor_EditorOpened);
            this.ValEditor.EditorClosed += new EventHandler(ValEditor_EditorClosed);

            this.ValWizard.WizardOpened += new EventHandler(ValWizard_WizardOpened);
            this.ValWizard.WizardClosed += new EventHandler(ValWizard_WizardClosed);

            //resize and set positions of controls, continues here -------------
            this.entrylist.Size = new System.Drawing.Size(1, 1); //so resize event is fired later on
            this.entrylist.Dock = DockStyle.Top;
            this.entrylist.BackColor = System.Drawing.Color.FromArgb(255, 255, 245);
            this.entrylist.ForeColor = System.Drawing.Color.Navy;
            this.entrylist.Font = new System.Drawing.Font("Tahoma", 8, System.Drawing.FontStyle.Bold);
            //events
            this.entrylist.SelectedIndexChanged += new EventHandler(entrylist_SelectedIndexChanged);
            this.entrylist.KeyDown += new KeyEventHandler(entrylist_KeyDown);

            this.entrylist.Focus();
            // Starts at the hive list with key left null, so the first open resolves a hive name.
            loadRoot(entrylist, infolabel);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            int width = this.ClientSize.Width;
            int height = this.ClientSize.Height;
            // Draws a 2 px black frame just inside the client area, leaving about one pixel of
            // margin on the left and right.
            using(Pen pen = new Pen(Color.Black,2))
                e.Graphics.DrawRectangle(pen, 1, 0, width-3, height-1);
        }


        //Resize funcion to adjust components
        protected override void OnResize(EventArgs e)
        {
            // Leaves 120 px for the 40 px bar and 80 px label; the value editor fills everything
            // above the label. loadKeyToList may later grow the list past this height.
            this.entrylist.Height = this.Height - 60 * vgaAdjust;
            this.ValEditor.Height = this.Height - this.infolabel.Height;
        }

        #region Event handlers for child controls

        private void cmdbar_ButtonIndex(object sender, EventArgs e)
        {
            // Button 0 goes up a level, 1 opens the selected entry, 2 opens the value wizard;
            // other indexes do nothing.
            switch(this.cmdbar.Index)
            {
                case 0: //[<]
                    key = closeCurrentEntry(key, entrylist, infolabel);
                    break;
                case 1: //[v]
                    key = openSelectedEntry(key, entrylist, infolabel);
                    break;
                case 2: //[+]
                    ValWizard.Open();
                    break;
            }
        }


        private void cmdbar_TextEntered(object sender, EventArgs e)
        {
            // Detaches the selection handler while findEntry runs, because findEntry may set
            // SelectedItem after already filling the label, and the handler would otherwise reload
            // it or clear the selection via selReset.
            entrylist.SelectedIndexChanged -= new EventHandler(entrylist_SelectedIndexChanged);
            key = findEntry(cmdbar.Target, key, entrylist, infolabel);
            entrylist.SelectedIndexChanged += new EventHandler(entrylist_SelectedIndexChanged);
        }

        private void entrylist_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter and Right both open the selected entry and Left goes up; only the arrow cases
            // set selReset, because the list's own arrow handling can select an item in the
            // freshly loaded list.
            switch(e.KeyCode)
            {         
                case Keys.Enter:
                    key = openSelectedEntry(key, entrylist, infolabel);
                    break;
                case Keys.Left:
                    key = closeCurrentEntry(key, entrylist, infolabel);
                    selReset = true;
                    break;
                case Keys.Right:
                    key = openSelectedEntry(key, entrylist, infolabel);
                    selReset = true;
                    break;
                case Keys.Up:
                    break;
            }
        }

        private void entrylist_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The index is -1 after the list is cleared and refilled, or after closeCurrentEntry
            // deselects.
            if(entrylist.SelectedIndex == -1) //stops this from reloading when a key is opened/closed
                return;
            //refer to cmdbarTextEntered() if this is moved out of here.
            if(selReset) //stops listbox-up just-deselected item from re-selecting after key_closing
            {
                selReset = false;
                entrylist.SelectedIndex = -1;
                return;
            }

            // Every row starts with a five-character tag: "HKEY_" for hives at the root, "[Key]"
            // or "[Val]" inside a key.
            string selType = ((string)entrylist.SelectedItem).Substring(0, 5);
            if(selType == "HKEY_")
            {
                loadKeyToLabel(getHKeyFromSelected(entrylist), infolabel);
            }
            if(selType == "[Key]")
            {
                 // Opens the subkey only to describe it and disposes it afterwards; navigation
                 // opens its own handle.
                 using(RegistryKey sub = getKeyFromSelected(key, entrylist))
                     loadKeyToLabel(sub, infolabel);
            }
            if(selType == "[Val]")
            {
                loadValueToLabel(key, getSelectedEntry(entrylist), infolabel);
            }
        }

        //Respond to child controls' events
        private void ValEditor_EditorOpened(object sender, EventArgs e)
        {
            // The editor keeps the info label visible; the wizard hides the label too.
            cmdbar.Visible = false;
            entrylist.Visible = false;
        }
        private void ValEditor_EditorClosed(object sender, EventArgs e)
        {
            cmdbar.Visible = true;
            entrylist.Visible = true;

            // Reloads the label from the selected row so an edited value shows its new content.
            if(entrylist.SelectedIndex >= 0)
                loadValueToLabel(key, getSelectedEntry(entrylist), infolabel);
        }
        private void ValWizard_WizardOpened(object sender, EventArgs e)
        {
            cmdbar.Visible = false;
            entrylist.Visible = false;
            infolabel.Visible = false;
        }
        private void ValWizard_WizardClosed(object sender, EventArgs e)
        {
            cmdbar.Visible = true;
            entrylist.Visible = true;
            infolabel.Visible = true;

            if(entrylist.SelectedIndex >= 0) //repopulate the Label incase something changed
            {
                // Refreshes only when the selected name still resolves to a value under the
                // current key, since the wizard may have changed entries.
                if(getEntryType(getSelectedEntry(entrylist), this.key)=="Val")
                    loadValueToLabel(key, getSelectedEntry(entrylist), infolabel);
            }
        }


        #endregion Event handlers for child controls

        #region Registry navigation

        /// <summary>
        /// Does nothing without a selection. At the root the selected hive becomes the current key,
        /// with the loading popup shown while the list fills. Inside a key, a "[Key]" row opens
        /// that subkey writable and lists it, and a "[Val]" row shows the value and opens the
        /// editor while the key stays the same.
        /// </summary>
        private RegistryKey openSelectedEntry(RegistryKey Key, ListBox EntryList, CustomLabel InfoLabel)
        {
            if(EntryList.SelectedIndex == -1)
                return Key;

            if(Key == null)
            {
                loading.Start();
                Key = getHKeyFromSelected(EntryList);
                loadKeyToList(Key, EntryList);
                loadKeyToLabel(Key, InfoLabel);
                loading.Stop();
                return Key;
            }

            string selType = ((string)EntryList.SelectedItem).Substring(0, 5);
            if(selType == "[Key]")
            {
                RegistryKey parent = Key;
                Key = getKeyFromSelected(Key, EntryList);
                // The child handle is opened before the parent is closed and is used from then on.
                parent.Close();
                loadKeyToList(Key, EntryList);
                loadKeyToLabel(Key, InfoLabel);
            }
            if(selType == "[Val]")
            {
                string valueName = getSelectedEntry(EntryList);
                loadValueToLabel(Key, valueName, InfoLabel);
                ValEditor.Open(Key, valueName);
            }
            return Key;
        }

        /// <summary>
        /// Goes up one level by parsing Key.Name. "HKEY_LOCAL_MACHINE" has no backslash and returns
        /// to the root with null. "HKEY_LOCAL_MACHINE\Software" has first == last and returns the
        /// hive. For "HKEY_LOCAL_MACHINE\Software\Foo", first = 18 and last = 27, so Substring(19,
        /// 8) gives "Software", which is reopened under the hive.
        /// </summary>
        private RegistryKey closeCurrentEntry(RegistryKey Key, ListBox EntryList, CustomLabel InfoLabel)
        {
            if(Key == null)
                return Key;

            // Deselects first so the list refill raises no selection load; the handler returns
            // early on -1.
            EntryList.SelectedIndex = -1;
            int first = Key.Name.IndexOf('\\');
            if(first == -1)
            {
                Key = null;
                loadRoot(EntryList, InfoLabel);
                return Key;
            }

            int last = Key.Name.LastIndexOf('\\');
            if(last == first)
            {
                // Resets the popup's progress before showing it for the hive reload.
                loading.percentage = 0;
                loading.Start();
                Key = getHKey(Key.Name);
                loadKeyToList(Key, EntryList);
                loadKeyToLabel(Key, InfoLabel);
                loading.Stop();
                return Key;
            }

            string parentPath = Key.Name.Substring(first + 1, last - first - 1);
            Key = getHKey(Key.Name).OpenSubKey(parentPath, true);
            loadKeyToList(Key, EntryList);
            loadKeyToLabel(Key, InfoLabel);
            return Key;
        }

        /// <summary>
        /// Resolves a typed entry. An empty entry leaves the position unchanged. Text starting with
        /// a hive name, or any text at the root, is absolute; otherwise it is relative to the
        /// current key. The path is tried as a subkey first, then its last segment as a value name.
        /// For example, "HKEY_CURRENT_USER\Software\X" opens "Software" under the hive and looks
        /// for value "X" if no subkey X exists. Failures show a message and return StartKey.
        /// </summary>
        private RegistryKey findEntry(string EntryName, RegistryKey StartKey, ListBox EntryList, CustomLabel InfoLabel)
        {
            if(EntryName == "")
                return StartKey;

            string path = EntryName;
            RegistryKey current = StartKey;

            // getHKey looks only at the text before the first backslash, so a relative path counts
            // as absolute only when it begins with a hive name.
            if(StartKey == null || getHKey(path) != null)
            {
                current = getHKey(path);
                if(current == null)
                {
                    MessageBox.Show("Invalid Entry");
                    return StartKey;
                }
                int start = path.IndexOf('\\') + 1;
                if(start == 0)
                {
                    loadKeyToList(current, EntryList);
                    loadKeyToLabel(current, InfoLabel);
                    return current;
                }
                path = path.Substring(start);
            }

            RegistryKey sub = current.OpenSubKey(path, true);
            if(sub != null)
            {
                current = sub;
                loadKeyToList(current, EntryList);
                loadKeyToLabel(current, InfoLabel);
                return current;
            }

            int split = path.LastIndexOf('\\');
            if(split > 0)
            {
                // A split at index 0 or none means the value is looked up directly in current;
                // OpenSubKey can return null, which the next check covers.
                current = current.OpenSubKey(path.Substring(0, split), true);
                path = path.Substring(split + 1);
            }
            if(current != null && current.GetValue(path) != null)
            {
                loadKeyToList(current, EntryList);
                loadValueToLabel(current, path, InfoLabel);
                // Selects the matching value row; the caller has detached the selection handler
                // during this call.
                EntryList.SelectedItem = "[Val] " + path;
                return current;
            }

            MessageBox.Show("Entry not found in the current path");
            return StartKey;
        }

        /// <summary>
        /// Classifies a name with the same resolution rules as findEntry, but opens read-only and
        /// touches no controls. It returns "HKey", "Key", "Val" or "NoRegEntry".
        /// </summary>
        private string getEntryType(string EntryName, RegistryKey StartKey)
        {
            string path = EntryName;
            RegistryKey current = StartKey;

            if(current == null || getHKey(path) != null)
            {
                current = getHKey(path);
                if(current == null)
                    return "NoRegEntry";
                int start = path.IndexOf('\\') + 1;
                if(start == 0)
                    return "HKey";
                path = path.Substring(start);
            }

            using(RegistryKey sub = current.OpenSubKey(path))
                if(sub != null)
                    return "Key";

            int split = path.LastIndexOf('\\');
            if(split > 0)
            {
                current = current.OpenSubKey(path.Substring(0, split));
                path = path.Substring(split + 1);
            }
            if(current != null && current.GetValue(path) != null)
                return "Val";

            return "NoRegEntry";
        }

        private void loadRoot(ListBox EntryList, CustomLabel InfoLabel)
        {
            // The label gets fixed banner text here, and the key field is left for the caller to
            // reset.
            EntryList.Items.Clear();
            EntryList.Items.Add("HKEY_CLASSES_ROOT");
            EntryList.Items.Add("HKEY_CURRENT_USER");
            EntryList.Items.Add("HKEY_LOCAL_MACHINE");
            EntryList.Items.Add("HKEY_USERS");
            InfoLabel.Text = " ~ RegEditOne for WM devices. SylaLor 2010 ~\n Registry Editor and system tuning in One tool!";
        }

        private string getSelectedEntry(ListBox EntryList)
        {
            // Strips the five-character tag and its space, so "[Val] Foo" gives "Foo"; meant only
            // for "[Key]" and "[Val]" rows.
            return ((string)EntryList.SelectedItem).Substring(6);
        }

        private RegistryKey getHKey(string KeyName)
        {
            // Only a backslash after position 0 trims the name, so "HKEY_USERS\Foo" maps to
            // Registry.Users. The match is exact and case-sensitive, and anything else returns
            // null.
            int split = KeyName.IndexOf('\\');
            if(split > 0)
                KeyName = KeyName.Substring(0, split);

            if(KeyName == "HKEY_CLASSES_ROOT")
                return Registry.ClassesRoot;
            if(KeyName == "HKEY_CURRENT_USER")
                return Registry.CurrentUser;
            if(KeyName == "HKEY_LOCAL_MACHINE")
                return Registry.LocalMachine;
            if(KeyName == "HKEY_USERS")
                return Registry.Users;
            return null;
        }

        private RegistryKey getHKeyFromSelected(ListBox EntryList)
        {
            return getHKey((string)EntryList.SelectedItem);
        }

        private RegistryKey getKeyFromSelected(RegistryKey Key, ListBox EntryList)
        {
            // Opens writable; returns null if the subkey no longer exists.
            return Key.OpenSubKey(((string)EntryList.SelectedItem).Substring(6), true);
        }

        private void loadKeyToList(RegistryKey Key, ListBox EntryList)
        {
            string[] subKeys = Key.GetSubKeyNames();
            string[] values = Key.GetValueNames();
            Array.Sort<string>(subKeys);
            Array.Sort<string>(values);

            int count = subKeys.Length + values.Length;
            // Grows the list to 22 px per row plus two spare rows and never shrinks it here. For
            // example, 10 subkeys and 5 values give 17 * 22 = 374 px.
            if((count + 2) * 22 > EntryList.Height)
                EntryList.Height = 22 * (count + 2);

            EntryList.Items.Clear();
            for(int i = 0; i < subKeys.Length; i++)
                EntryList.Items.Add("[Key] " + subKeys[i]);
            for(int i = 0; i < values.Length; i++)
                EntryList.Items.Add("[Val] " + values[i]);
        }

        private void loadKeyToLabel(RegistryKey Key, CustomLabel InfoLabel)
        {
            // With 3 subkeys and 2 values this reads "5 items:  3 subkeys, 2 values.".
            string summary = Convert.ToString(Key.SubKeyCount + Key.ValueCount) + " items:  "
                + Convert.ToString(Key.SubKeyCount) + " subkeys, "
                + Convert.ToString(Key.ValueCount) + " values.";
            InfoLabel.Text = " " + Mtd.shortenRegKeyName(Key) + "\n " + summary;
        }

        private void loadValueToLabel(RegistryKey Key, string ValueName, CustomLabel InfoLabel)
        {
            RegistryValueKind kind = Key.GetValueKind(ValueName);
            // Binary and multi-string content is joined by ',' and '|', as RegValueEditor.Open
            // shows it.
            string content = Key.GetValue(ValueName)?.ToString();
            // Tags the content with its kind; binary bytes print as decimals, so {1, 2, 255} shows
            // "[Bin] 1,2,255". Any kind not listed keeps the plain ToString text.
            switch(kind)
            {
                case RegistryValueKind.Binary:
                    content = "[Bin] " + string.Join(",", (byte[])Key.GetValue(ValueName));
                    break;
                case RegistryValueKind.DWord:
                    content = "[DWord] " + content;
                    break;
                case RegistryValueKind.QWord:
                    content = "[QWord] " + content;
                    break;
                case RegistryValueKind.String:
                    content = "[String] " + content;
                    break;
                case RegistryValueKind.ExpandString:
                    content = "[ExpandString] " + content;
                    break;
                case RegistryValueKind.MultiString:
                    content = "[MultiString] " + string.Join("|", (string[])Key.GetValue(ValueName));
                    break;
                case RegistryValueKind.Unknown:
                    content = "[Unknown] " + content;
                    break;
            }
            InfoLabel.Text = " Key:        " + Mtd.shortenRegKeyName(Key)
                + "\n Value:     " + ValueName
                + "\n Content: " + content;
        }

        #endregion Registry navigation
    }
}
