using System.Linq;
using System.Windows.Forms;
using Custom;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RegEditOne.Tests
{
    public class EditorTests
    {
        [Fact]
        public void StartListsTheFourHivesAndTheAboutText()
        {
            using (var re = new RegEditor())
            {
                var list = re.Controls.OfType<ListBox>().Single();
                var label = re.Controls.OfType<CustomLabel>().Single();
                Assert.Equal(new[] { "HKEY_CLASSES_ROOT", "HKEY_CURRENT_USER", "HKEY_LOCAL_MACHINE", "HKEY_USERS" },
                    list.Items.Cast<string>());
                Assert.Contains("Registry Editor and system tuning in One tool!", label.Text);
            }
        }
    }
}
