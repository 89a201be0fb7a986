using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Custom;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RegEditOne.Tests
{
    /// <summary>Reaches the program's controls and handlers as a user's input does.</summary>
    static class Ui
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static T Child<T>(Control parent) => parent.Controls.OfType<T>().Single();

        public static object Field(object target, string name) => target.GetType().GetField(name, All).GetValue(target);

        public static object Call(object target, string method, params object[] args) =>
            target.GetType().GetMethod(method, All).Invoke(target, args);

        public static void Key(Control control, Keys key) => Call(control, "OnKeyDown", new KeyEventArgs(key));

        /// <summary>Sends a key down as the message loop does, which first offers it as a dialog key.</summary>
        public static void Press(Control control, Keys key)
        {
            Message m = Message.Create(control.Handle, 0x100, (IntPtr)key, IntPtr.Zero);
            if (!control.PreProcessMessage(ref m))
                Call(control, "WndProc", m);
        }

        public static void Click(Control control, int x, int y) =>
            Call(control, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));

        public static ListBox List(RegEditor re) => Child<ListBox>(re);

        public static string Label(RegEditor re) => Child<CustomLabel>(re).Text;

        /// <summary>Types a path into the bar's box and presses Enter.</summary>
        public static void Jump(RegEditor re, string path)
        {
            re.cmdbar.box.Text = path;
            Key(re.cmdbar.box, Keys.Enter);
        }

        /// <summary>Runs the action, cancelling the dialog it shows; gives a message box's text, or null.</summary>
        public static string MessageOf(Action action)
        {
            string text = null;
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                    if (f.Modal)
                    {
                        timer.Stop();
                        if (f.GetType().Name == "MessageBoxForm")
                            text = (string)Field(f, "msgbox_text");
                        f.Close();
                        return;
                    }
            };
            timer.Start();
            action();
            timer.Stop();
            return text;
        }
    }

    /// <summary>A test's own key under HKEY_CURRENT_USER\Software, removed afterwards.</summary>
    public class TestKey : IDisposable
    {
        public readonly string Name = "regeditonetest" + Guid.NewGuid().ToString("N");
        public readonly RegistryKey Key;

        public TestKey() { Key = Registry.CurrentUser.CreateSubKey(@"Software\" + Name); }

        public string Path => @"HKEY_CURRENT_USER\Software\" + Name;

        public void Dispose() => Registry.CurrentUser.DeleteSubKeyTree(@"Software\" + Name);
    }
}
