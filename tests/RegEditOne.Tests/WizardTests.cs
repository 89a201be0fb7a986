/*
 * Tests the value wizard, which shows eight values under HKEY_LOCAL_MACHINE as selectors and
 * writes them back when the tick is clicked. The tests write to that hive, so they need write
 * access to it. The field initializers take a snapshot of the eight values and of the backup file
 * before each test, and Dispose puts both back.
 */
using System;
using System.IO;
using System.Linq;
using Custom;
using Microsoft.Win32;
using Xunit;
using static RegEditOne.Tests.Ui;

namespace RegEditOne.Tests
{
    public class WizardTests : IDisposable
    {
        const string Backup = @"\My Documents\SylaLor\RegWiz.bak";
        // The eight values in the order of the wizard's selectors, from the top one.
        static readonly string[][] Values =
        {
            new[] { @"System\StorageManager\FATFS", "EnableCache" },
            new[] { @"System\StorageManager\FATFS", "CacheSize" },
            new[] { @"System\StorageManager\Filters\fsreplxfilt", "ReplStoreCacheSize" },
            new[] { @"SYSTEM\GDI\GLYPHCACHE", "limit" },
            new[] { @"SYSTEM\GWE\Menu", "AniType" },
            new[] { @"SYSTEM\GWE", "Animate" },
            new[] { @"System\GWE", "cyHScr" },
            new[] { @"System\GWE", "cxVScr" },
        };
        /// <summary>
        /// Field initializers run in order for each test instance, so saved and savedBackup hold
        /// the state from before the test.
        /// </summary>
        readonly object[] saved = Values.Select(v => Read(v[1])).ToArray();
        readonly string savedBackup = File.Exists(Backup) ? File.ReadAllText(Backup) : null;
        readonly RegEditor re = new RegEditor();

        /// <summary>
        /// The key is found by the value name, so each name in Values must be unique.
        /// </summary>
        static object Read(string name) =>
            Registry.LocalMachine.OpenSubKey(Values.First(v => v[1] == name)[0]).GetValue(name);

        public void Dispose()
        {
            re.Dispose();
            for (int i = 0; i < Values.Length; i++)
                Registry.LocalMachine.OpenSubKey(Values[i][0], true).SetValue(Values[i][1], saved[i]);
            if (savedBackup != null)
                File.WriteAllText(Backup, savedBackup);
            else
                File.Delete(Backup);
        }

        /// <summary>
        /// The wizard holds its top selector last among its controls, so reversing them puts
        /// Selectors() in the order of Values.
        /// </summary>
        ValueSelector[] Selectors() => re.ValWizard.Controls.OfType<ValueSelector>().Reverse().ToArray();

        CheckOrCancel Cmd => Child<CheckOrCancel>(re.ValWizard);

        /// <summary>
        /// The tick is clicked 90 px left of the command control's centre and the cross 90 px
        /// right.
        /// </summary>
        void Choose(bool tick) => Click(Cmd, (Cmd.ClientSize.Width - 1) / 2 + (tick ? -90 : 90), Cmd.ClientSize.Height - 51);

        [Fact]
        public void OpeningReadsTheEightValuesAndTheTickWritesTheSteppedOnes()
        {
            re.ValWizard.Open();
            // The saved values are turned into strings to compare with each selector's text.
            Assert.Equal(saved.Select(Convert.ToString), Selectors().Select(s => s.Value));
            Key(Selectors()[1], System.Windows.Forms.Keys.Right);
            string stepped = Selectors()[1].Value;
            Assert.NotEqual(saved[1].ToString(), stepped);
            Choose(true);
            Assert.False(re.ValWizard.Visible);
            Assert.Equal(Convert.ToInt32(stepped), Read("CacheSize"));
            // Only the stepped selector's value changes; cxVScr, which was never touched, keeps
            // its saved value.
            Assert.Equal(saved[7], Read("cxVScr"));
        }

        [Fact]
        public void TheCrossWritesNothing()
        {
            re.ValWizard.Open();
            Key(Selectors()[1], System.Windows.Forms.Keys.Right);
            Choose(false);
            Assert.False(re.ValWizard.Visible);
            Assert.Equal(saved[1], Read("CacheSize"));
        }

        [Fact]
        public void TheBackupKeepsTheFirstValuesEverRead()
        {
            // Deleting the backup makes the first Open write it afresh.
            File.Delete(Backup);
            re.ValWizard.Open();
            Key(Selectors()[1], System.Windows.Forms.Keys.Right);
            Choose(true);
            re.ValWizard.Open();
            Choose(false);
            string[] lines = File.ReadAllLines(Backup);
            Assert.Equal(8, lines.Length);
            Assert.Equal(@"HKLM\System\StorageManager\FATFS\CacheSize\[" + saved[1] + "]", lines[1]);
        }
    }
}
