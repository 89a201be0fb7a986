/*
 * Offers eight numeric system settings (file-system caches, font cache, animations and scroll-bar
 * sizes) as choice controls and writes the chosen numbers back under HKEY_LOCAL_MACHINE. Writable
 * keys are opened when the control is created and held until it is disposed. Open reads the
 * current DWORDs, saves them to a backup file the first time, builds one ValueSelector per setting
 * and shows them with a CheckOrCancel bar. Check runs Proceed, which writes every selection and
 * closes; cancel only closes. Close disposes the selectors, and the next Open rebuilds them from
 * fresh registry reads.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using Microsoft.Win32;

namespace Custom
{
	public class RegWizard:UserControl
	{
		/// <summary>
		/// Last numbers read from or written to the registry, one per setting. Backup writes these,
		/// so they must be loaded first.
		/// </summary>
		int VAL_EnableFileSystemCache;
		int VAL_FileSystemCache;
		int VAL_FileSystemFilterCache;
		int VAL_FontCache;
		int VAL_MenuAnimation;
		int VAL_WindowAnimation;
		int VAL_HScrollbarTickness;
		int VAL_VScrollbarTickness;
		/// <summary>
		/// Opened writable at construction. Two fields share this subkey and three share GWE, each
		/// as its own handle, and each handle is closed in Dispose. LoadValues and Proceed need
		/// every one of these subkeys to exist.
		/// </summary>
		RegistryKey KEY_EnableFileSystemCache=Registry.LocalMachine.OpenSubKey(
			"System\\StorageManager\\FATFS",true);
		RegistryKey KEY_FileSystemCache=Registry.LocalMachine.OpenSubKey(
			"System\\StorageManager\\FATFS",true);
		RegistryKey KEY_FileSystemFilterCache=Registry.LocalMachine.OpenSubKey(
			"System\\StorageManager\\Filters\\fsreplxfilt",true);
		RegistryKey KEY_FontCache=Registry.LocalMachine.OpenSubKey(
			"SYSTEM\\GDI\\GLYPHCACHE",true);
		RegistryKey KEY_MenuAnimation=Registry.LocalMachine.OpenSubKey(
			"SYSTEM\\GWE\\Menu",true);
		RegistryKey KEY_WindowAnimation=Registry.LocalMachine.OpenSubKey(
			"SYSTEM\\GWE",true);
		RegistryKey KEY_HScrollbarTickness=Registry.LocalMachine.OpenSubKey(
			"System\\GWE",true);
		RegistryKey KEY_VScrollbarTickness=Registry.LocalMachine.OpenSubKey(
			"System\\GWE",true);
		ValueSelector EnableFileSystemCache;
		ValueSelector FileSystemCache;
		ValueSelector FileSystemFilterCache;
		ValueSelector FontCache;
		ValueSelector MenuAnimation;
		ValueSelector WindowAnimation;
		ValueSelector HScrollbarTickness;
		ValueSelector VScrollbarTickness;
		/// <summary>
		/// Check-and-cancel bar. Its handlers are hooked once in the constructor and survive
		/// repeated Open and Close, because Close removes it from Controls without disposing it.
		/// </summary>
		CheckOrCancel Cmd=new CheckOrCancel();

		public event EventHandler WizardOpened;

		public event EventHandler WizardClosed;



		public RegWizard()
		{
			Enabled=false;
			Visible=false;
			AutoScroll=true;
			Size=new Size(1,1);
			Dock=DockStyle.Fill;
			Cmd.CheckChosen+=new EventHandler(this.Cmd_CheckChosen);
			Cmd.CancelChosen+=new EventHandler(this.Cmd_CancelChosen);
		}

		/// <summary>
		/// The eight keys are closed with the control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
				foreach(RegistryKey k in new RegistryKey[]{KEY_EnableFileSystemCache,KEY_FileSystemCache,
					KEY_FileSystemFilterCache,KEY_FontCache,KEY_MenuAnimation,KEY_WindowAnimation,
					KEY_HScrollbarTickness,KEY_VScrollbarTickness})
					if(k!=null)k.Close();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Routes the bar's choices: check saves and cancel discards.
		/// </summary>
		private void Cmd_CheckChosen(object sender, EventArgs e)
		{ Proceed(); }
		private void Cmd_CancelChosen(object sender, EventArgs e)
		{ Close(); }



		/// <summary>
		/// Each value must exist as a DWORD, or the unboxing cast throws. Each selector gets a
		/// title, the registry path it shows, a '|'-joined list of choices and the current number
		/// as text; for example, a CacheSize of 4096 is passed as "4096".
		/// </summary>
		void LoadValues()
		{
			VAL_EnableFileSystemCache=	(int)KEY_EnableFileSystemCache.GetValue("EnableCache");
			VAL_FileSystemCache=		(int)KEY_FileSystemCache.GetValue("CacheSize");
			VAL_FileSystemFilterCache=	(int)KEY_FileSystemFilterCache.GetValue("ReplStoreCacheSize");
			VAL_FontCache=				(int)KEY_FontCache.GetValue("limit");
			VAL_MenuAnimation=			(int)KEY_MenuAnimation.GetValue("AniType");
			VAL_WindowAnimation=		(int)KEY_WindowAnimation.GetValue("Animate");
			VAL_HScrollbarTickness=		(int)KEY_HScrollbarTickness.GetValue("cyHScr");
			VAL_VScrollbarTickness=		(int)KEY_VScrollbarTickness.GetValue("cxVScr");

			EnableFileSystemCache=	new ValueSelector("Enable the FileSystem Cache",
				@"HKLM\System\StorageManager\FATFS\EnableCache",
				"0|1",Convert.ToString(VAL_EnableFileSystemCache));
			FileSystemCache=		new ValueSelector("Adjust the FileSystem Cache",
				@"HKLM\System\StorageManager\FATFS\CacheSize",
				"0|512|1024|2048|4096|8192|16384",Convert.ToString(VAL_FileSystemCache));
			FileSystemFilterCache=	new ValueSelector("Adjust FileSystem Filter Cache",
				@"HKLM\System\StorageManager\Filters\fsreplxfilt\ReplStoreCacheSize",
				"0|512|1024|2048|4096|8192|16384",Convert.ToString(VAL_FileSystemFilterCache));
			FontCache=				new ValueSelector("Adjust the Font Cache",
				@"HKLM\SYSTEM\GDI\GLYPHCACHE\limit",
				"2048|4096|8192|16384|32768|65536",Convert.ToString(VAL_FontCache));
			MenuAnimation=			new ValueSelector("Enable Menu Animations",
				@"HKLM\SYSTEM\GWE\Menu\AniType",
				"0|1", Convert.ToString(VAL_MenuAnimation));
			WindowAnimation=		new ValueSelector("Enable Window Animations",
				@"HKLM\SYSTEM\GWE\Animate",
				"0|1",Convert.ToString(VAL_WindowAnimation));
			HScrollbarTickness=		new ValueSelector("Adjust H-Scrollbar Tickness",
				@"HKLM\System\GWE\cyHScr",
				"5|9|13|17|21",Convert.ToString(VAL_HScrollbarTickness));
			VScrollbarTickness=		new ValueSelector("Adjust V-Scrollbar Tickness",
				@"HKLM\System\GWE\cxVScr",
				"5|9|13|17|21",Convert.ToString(VAL_VScrollbarTickness));
		}
		/// <summary>
		/// Writes the eight current numbers, one per line as path\[number], but only when no backup
		/// file exists yet, so later opens never overwrite the first snapshot.
		/// </summary>
		void Backup()
		{
			if(File.Exists(@"\My Documents\SylaLor\RegWiz.bak"))return;
			if(!Directory.Exists(@"\My Documents\SylaLor"))
				Directory.CreateDirectory(@"\My Documents\SylaLor");
			StreamWriter sw=File.CreateText(@"\My Documents\SylaLor\RegWiz.bak");
			sw.WriteLine(@"HKLM\System\StorageManager\FATFS\EnableCache\["+
				Convert.ToString(VAL_EnableFileSystemCache)+"]");
			sw.WriteLine(@"HKLM\System\StorageManager\FATFS\CacheSize\["+
				Convert.ToString(VAL_FileSystemCache)+"]");
			sw.WriteLine(@"HKLM\System\StorageManager\Filters\fsreplxfilt\ReplStoreCacheSize\["+
				Convert.ToString(VAL_FileSystemFilterCache)+"]");
			sw.WriteLine(@"HKLM\SYSTEM\GDI\GLYPHCACHE\limit\["+
				Convert.ToString(VAL_FontCache)+"]");
			sw.WriteLine(@"HKLM\SYSTEM\GWE\Menu\AniType\["+
				Convert.ToString(VAL_MenuAnimation)+"]");
			sw.WriteLine(@"HKLM\SYSTEM\GWE\Animate\["+
				Convert.ToString(VAL_WindowAnimation)+"]");
			sw.WriteLine(@"HKLM\System\GWE\cyHScr\["+
				Convert.ToString(VAL_HScrollbarTickness)+"]");
			sw.WriteLine(@"HKLM\System\GWE\cxVScr\["+
				Convert.ToString(VAL_VScrollbarTickness)+"]");
			sw.Close();
		}
		/// <summary>
		/// Reads each selector's Value as an int, writes it to its key and then closes. All eight
		/// conversions run before any SetValue, so text that is not a number throws before any key
		/// is written.
		/// </summary>
		void Proceed()
		{
			VAL_EnableFileSystemCache=	Convert.ToInt32(EnableFileSystemCache.Value);
			VAL_FileSystemCache=		Convert.ToInt32(FileSystemCache.Value);
			VAL_FileSystemFilterCache=	Convert.ToInt32(FileSystemFilterCache.Value);
			VAL_FontCache=				Convert.ToInt32(FontCache.Value);
			VAL_MenuAnimation=			Convert.ToInt32(MenuAnimation.Value);
			VAL_WindowAnimation=		Convert.ToInt32(WindowAnimation.Value);
			VAL_HScrollbarTickness=		Convert.ToInt32(HScrollbarTickness.Value);
			VAL_VScrollbarTickness=		Convert.ToInt32(VScrollbarTickness.Value);

			KEY_EnableFileSystemCache.	SetValue("EnableCache",VAL_EnableFileSystemCache);
			KEY_FileSystemCache.		SetValue("CacheSize",VAL_FileSystemCache);
			KEY_FileSystemFilterCache.	SetValue("ReplStoreCacheSize",VAL_FileSystemFilterCache);
			KEY_FontCache.				SetValue("limit",VAL_FontCache);
			KEY_MenuAnimation.			SetValue("AniType",VAL_MenuAnimation);
			KEY_WindowAnimation.		SetValue("Animate",VAL_WindowAnimation);
			KEY_HScrollbarTickness.		SetValue("cyHScr",VAL_HScrollbarTickness);
			KEY_VScrollbarTickness.		SetValue("cxVScr",VAL_VScrollbarTickness);
			
			Close();
		}


		/// <summary>
		/// LoadValues must run before Backup, which writes the freshly read numbers, and before the
		/// Controls.Add calls, which need the new selectors.
		/// </summary>
		public void Open()
		{
			LoadValues();
			Backup();
			Controls.Add(Cmd);
			Controls.Add(VScrollbarTickness);
			Controls.Add(HScrollbarTickness);
			Controls.Add(WindowAnimation);
			Controls.Add(MenuAnimation);
			Controls.Add(FontCache);
			Controls.Add(FileSystemFilterCache);
			Controls.Add(FileSystemCache);
			Controls.Add(EnableFileSystemCache);
			Enabled=true;
			Visible=true;
			WizardOpened(this,EventArgs.Empty);
		}
		/// <summary>
		/// Controls.Clear detaches the selectors and Cmd without disposing them, so each selector
		/// is disposed here while Cmd is kept for the next Open. This relies on Open having built
		/// the selectors.
		/// </summary>
		public void Close()
		{
			Controls.Clear();
			EnableFileSystemCache.	Dispose();
			FileSystemCache.		Dispose();
			FileSystemFilterCache.	Dispose();
			FontCache.				Dispose();
			MenuAnimation.			Dispose();
			WindowAnimation.		Dispose();
			HScrollbarTickness.		Dispose();
			VScrollbarTickness.		Dispose();
			Enabled=false;
			Visible=false;
			WizardClosed(this,EventArgs.Empty);
		}
	}
}
