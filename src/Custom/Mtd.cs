/*
 * Static helpers used by the controls: string and array utilities, file and dialog wrappers, image
 * cropping and saving, URL navigation, shortening of registry key names, and painting of gradient
 * bars. The array helpers treat an object array as a list that ends at its first null. getLength
 * counts up to that null, deleteItem shifts the items after the removed one to the left, and
 * listboxDel builds such a list from a ListBox, deletes through it and refills the box.
 */
using System;
using System.Net;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Drawing.Imaging;
using System.IO;


namespace Custom
{
  class Mtd
  {
    //-------------------------------------------------
    public static string[] tokens(string items, char separator)
    {
      // The result always has one item more than the separators, empty ones kept, so "a||b" gives
      // three and "a b" one.
      return items.Split(separator);
    }
    //-------------------------------------------------
    public static string[] concatStringArrays(string[] array1, string[] array2)
    {      
      // The result holds array1's items and then array2's, each in its own order, so {a,b} and {c}
      // give {a,b,c}.
      string[] sum = new string[array1.Length + array2.Length];
      array1.CopyTo(sum, 0);
      array2.CopyTo(sum, array1.Length);
      //------
      return sum;
    }
    //-------------------------------------------------
    public static bool DownloadFile(string url, string name)
    {
      // Any failure in the request, the read or the write is caught and reported as false. The
      // request times out after 5000 ms.
      try
      {
        HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
        req.Timeout = 5000;
        //------
        HttpWebResponse res = (HttpWebResponse)req.GetResponse();
        Stream str = res.GetResponseStream();
        byte[] b = new byte[1048000]; //1MB
        //------
        int L = b.Length;
        int start = 0;
        // Read can return fewer bytes than asked for, so the loop keeps reading into the next free
        // slot until the stream ends (Read returns 0) or the buffer is full. start ends as the
        // number of bytes written to the file.
        while (L > 0)
        {
          int i = str.Read(b, start, L);
          if (i == 0) break;
          //-----
          L -= i;
          start += i;
        }
        //------
        FileStream fs = new FileStream(name, FileMode.Create, FileAccess.Write);
        fs.Write(b, 0, start);
        //------
        str.Close();
        fs.Close();
      }
      catch (Exception)
      {
        return false;
      }
      return true;
    }
    //-------------------------------------------------
    public static void setURL(WebBrowser web, string url)
    {
      if (url == "") return;
      //------
      url = url.Trim();
      //-----------
      for (int i = 0; i < url.Length; i++)
        if (url[i] == ' ') url = url.Remove(i--, 1);
      //------
      if (!url.Contains("http://") && !url.Contains("https://")) url = url.Insert(0, "http://");
      //------
      web.Url = new Uri(url);
    }
    //-------------------------------------------------
    public static string shortenRegKeyName(RegistryKey Key)
    { //shortens key names like HKEY_LOCAL_MACHINE or HKEY_CLASSES_ROOT
      // Takes the sixth character and the one after the hive name's last underscore:
      // HKEY_LOCAL_MACHINE gives "HKLM", HKEY_CLASSES_ROOT "HKCR".
      string modName = "HK" + Key.Name[5] + Key.Name[Key.Name.Split('\\')[0].LastIndexOf('_') + 1];
      //------
      if (Key.Name[5] == 'U') modName = modName.Substring(0, 3);
      //------
      int i = Key.Name.IndexOf('\\');
      // The rest of the path is appended unchanged, starting with its backslash, so
      // HKEY_CURRENT_USER\Software becomes HKCU\Software. For HKEY_USERS both picked characters
      // are U, and the cut to three letters gives HKU.
      if (i > 0) modName = modName + Key.Name.Substring(i);
      //------
      return modName;
    }    
    //-------------------------------------------------
    public static void SaveBitmap(Bitmap bmp, string file)
    {
      // An empty result means the dialog was cancelled, and then nothing is saved.
      string source = saveDialog(file, "Bitmap|*.bmp|Jpeg|*.jpg|Gif|*.gif|Png|*.png");
      //------
      if (source == "") return;
      //------
      string ftype = source.Substring(source.LastIndexOf('.') + 1);
      // The format follows the extension after the last dot and is case-sensitive, so anything
      // other than jpg, jpeg, gif or png saves as a bitmap.
      ImageFormat imgformat = ImageFormat.Bmp;
      //------
      if (ftype == "jpg" || ftype == "jpeg") imgformat = ImageFormat.Jpeg;
      else if (ftype == "gif") imgformat = ImageFormat.Gif;
      else if (ftype == "png") imgformat = ImageFormat.Png;
      //------
      bmp.Save(source, imgformat);
    }
    //-------------------------------------------------
    public static Image CropImage(Image img, int left, int top, int width, int height)
    { //left&top usually 0,0
      // The new bitmap is width by height, and the source rectangle of the same size is copied to
      // its top left; left 10, top 20, width 50 takes source columns 10 to 59 starting at row 20.
      Image croppedImage = new Bitmap(width, height);
      Graphics g = System.Drawing.Graphics.FromImage(croppedImage);
      g.DrawImage(img, 0, 0, new Rectangle(left, top, width, height), GraphicsUnit.Pixel);
      //------
      g.Dispose();
      return croppedImage;
    }
    //-------------------------------------------------
    public static Image ScrollPboxImage(PictureBox Pbox, int rectLeft, int rectTop)
    {       
      // Copies a window the size of the PictureBox from its image, starting at rectLeft, rectTop,
      // so changing those offsets scrolls the visible part.
      Image croppedImage = new Bitmap(Pbox.Width, Pbox.Height);
      Graphics g = System.Drawing.Graphics.FromImage(croppedImage);
      //------
      g.DrawImage(Pbox.Image, 0, 0, new Rectangle(rectLeft, rectTop, Pbox.Width, Pbox.Height), GraphicsUnit.Pixel);
      //------
      g.Dispose();
      return croppedImage;
    }
    //-------------------------------------------------
    public static void listboxDel(object item, ListBox listbox)
    {
      // The extra slot holds the null that ends the list for getLength and for the refill loop.
      // deleteItem compares references, so item must be the object held in the ListBox.
      string[] SourceList = new string[listbox.Items.Count + 1];
      int i = listbox.Items.Count;
      //------
      for (int j = 0; j < i; j++) SourceList[j] = (string)listbox.Items[j];
      SourceList[i] = null;
      deleteItem((string)item, SourceList);
      listbox.Items.Clear();
      //------
      for (i = 0; SourceList[i] != null; i++) listbox.Items.Add(SourceList[i]);
    }
    //-------------------------------------------------
    public static void paintBarBackground(Graphics g, int x, int w, bool shade)
    {
      // Each fill starts at the given y and uses the given height, and later fills paint over
      // earlier ones where they overlap, so the visible bands depend on this order.
      if (!shade) //Registry Branch
      {
        g.FillRectangle(new SolidBrush(Color.White), x, 0, w, 3);
        g.FillRectangle(new SolidBrush(Color.Aquamarine), x, 3, w, 6);
        g.FillRectangle(new SolidBrush(SystemColors.Control), x, 6, w, 20);
        g.FillRectangle(new SolidBrush(Color.SkyBlue), x, 20, w, 38);
        g.FillRectangle(new SolidBrush(Color.CadetBlue), x, 38, w, 40);
      }
      //------
      else //Edit
      {
        g.FillRectangle(new SolidBrush(Color.FromArgb(205, 255, 255)), x, 0, w, 5);
        g.FillRectangle(new SolidBrush(Color.FromArgb(190, 240, 255)), x, 5, w, 10);
        g.FillRectangle(new SolidBrush(Color.FromArgb(175, 225, 255)), x, 15, w, 10);
        g.FillRectangle(new SolidBrush(Color.FromArgb(160, 210, 255)), x, 25, w, 10);
        g.FillRectangle(new SolidBrush(Color.FromArgb(145, 195, 255)), x, 35, w, 5);
      }
    }
    //-------------------------------------------------
    public static void paintBarStyleUp(Graphics g, int x, int w)
    {
      // Uses the same bands as the shaded background, with the colours of the 5-15 and 25-35 bands
      // swapped.
      g.FillRectangle(new SolidBrush(Color.FromArgb(205, 255, 255)), x, 0, w, 5);
      g.FillRectangle(new SolidBrush(Color.FromArgb(160, 210, 255)), x, 5, w, 10);
      g.FillRectangle(new SolidBrush(Color.FromArgb(175, 225, 255)), x, 15, w, 10);
      g.FillRectangle(new SolidBrush(Color.FromArgb(190, 240, 255)), x, 25, w, 10);
      g.FillRectangle(new SolidBrush(Color.FromArgb(145, 195, 255)), x, 35, w, 5);
    }
    //-------------------------------------------------
    public static void paintBarStylePush(Graphics g, int x, int w)
    {
      // One light fill covers the top 38 pixels, with a 2 pixel darker line below it.
      g.FillRectangle(new SolidBrush(Color.FromArgb(205, 255, 255)), x, 0, w, 38);
      g.FillRectangle(new SolidBrush(Color.FromArgb(145, 195, 255)), x, 38, w, 2);
    }
    //-------------------------------------------------
    public static string getAppDir()
    {
      // CodeBase gives the assembly's location as a URI string, and GetDirectoryName removes the
      // file name from it.
      return System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
    }
    //-------------------------------------------------
    public static string getdir(string filefullpath)
    {
      return System.IO.Path.GetDirectoryName(filefullpath);
    }
    //-------------------------------------------------
    public static string getname(string filefullpath)
    {
      return System.IO.Path.GetFileName(filefullpath);
    }
    //-------------------------------------------------
    public static string openDialog(string cwd, string filter)
    {
      OpenFileDialog OD = new OpenFileDialog();
      //-------
      if (cwd != "") OD.InitialDirectory = cwd;
      if (filter != "") OD.Filter = filter;
      //-------
      OD.ShowDialog();
      // The dialog result is not checked, so a cancelled dialog returns whatever FileName held,
      // normally empty.
      return OD.FileName;
    }
    //-------------------------------------------------
    public static string saveDialog(string target, string filter)
    {
      SaveFileDialog OD = new SaveFileDialog();
      //-------
      if (target != "") OD.FileName = target;
      if (filter != "") OD.Filter = filter;
      //-------
      // Cancel returns "", so a preset name is not taken as chosen.
      if (OD.ShowDialog() != DialogResult.OK) return "";
      return OD.FileName;
    }
    //-------------------------------------------------
    public static byte[] fileRead(string filename)
    {
      // OpenOrCreate means a missing file is created empty, and the result is then an empty array.
      FileStream Read = System.IO.File.Open(filename, FileMode.OpenOrCreate);
      //-------
      byte[] content = new byte[Read.Length];
      Read.Read(content,0,(int)Read.Length);
      //-------
      Read.Close();
      return content;
    }
    //-------------------------------------------------
    public static void fileWrite(string filename, byte[] content)
    {
      // FileMode.Create replaces any existing file, so the file ends up holding exactly content.
      FileStream Write = System.IO.File.Open(filename, FileMode.Create);
      Write.Write(content,0,content.Length);
      //-------
      Write.Close();      
    }
    //------------------------------------------------- 
    public static int getLength(object[] list)
    { int i=0; while(list[i]!=null) i++; return i; }
    //-------------------------------------------------
    public static int findItem(object target, object[] list)
    {
      // Elements are compared with Equals, so strings match by value. Every element checked before
      // a match must be non-null.
      int L = list.Length;
      //------------
      for (int i = 0; i < L; i++)
        if (list[i].Equals(target)) return i;
      //------------
      return -1;
    }
    //-------------------------------------------------
    public static bool deleteItem(object target, object[] list)
    {
      // Only the first element that is the same object as target is removed. Later items shift
      // left and the old last slot becomes null, so {a,b,c,null} without b gives {a,c,null,null}.
      int L = getLength(list);
      //------------
      for (int i = 0; i < L; i++)                
        if (list[i] == target)
        {
          for (; i < L - 1; i++) list[i] = list[i + 1];
          list[i] = null;
          return true;
        }
      //------------
      return false;
    }    
    //-------------------------------------------------
  }//Class mtd
}//namespace
