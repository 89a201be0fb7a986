// Stand-in for the device: the Compact Framework's Microsoft.WindowsCE.Forms, of which FormRE uses
// only the hardware buttons. A desktop has no such buttons, so application buttons 2 and 3 are
// the keyboard's F2 and F3, which FormRE's key preview compares with e.KeyCode.
using System.Windows.Forms;

namespace Microsoft.WindowsCE.Forms
{
    public enum HardwareKeys
    {
        ApplicationKey2 = Keys.F2,
        ApplicationKey3 = Keys.F3
    }

    public class HardwareButton
    {
        public Control AssociatedControl;
        public HardwareKeys HardwareKey;
    }
}
