/*
 * Gives static access to the assembly's resource manager and to a culture that can be set. The
 * manager is created on the first read of ResourceManager and reused afterwards. Culture is only
 * stored here, for callers to read back when they look up resources.
 */
using System.Resources;
using System.ComponentModel;
using System.Globalization;

namespace RegEditNST.Properties
{
  class Resources
  {
    private static System.Resources.ResourceManager _resMgr;
    private static System.Globalization.CultureInfo _resCulture;
    //----------------------
    internal Resources()
    {
    }
    //----------------------
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    public static System.Resources.ResourceManager ResourceManager
    {
      get
      {
        if (_resMgr == null)
        {
          // Lookups through this manager use the base name given here together with this type's
          // assembly.
          _resMgr = new ResourceManager("RegEditOne.Properties.Resources", typeof(Resources).Assembly);
        }
        return _resMgr;
      }
    }
    //----------------------
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    public static System.Globalization.CultureInfo Culture
    {
      get
      {
        return _resCulture;
      }
      set
      {
        _resCulture = value;
      }
    }
    //----------------------
  }//class Resources
}//namespace
