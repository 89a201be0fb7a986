/*
 * Edits one registry value in a panel docked at the bottom of its parent. Open reads the value,
 * renders it as text according to its kind and snapshots that text. The drawn check mark calls
 * Proceed, which parses the text back by the same kind, writes it, and appends the snapshot with a
 * timestamp to a log file. The drawn cross calls Close. Both paths end in Close, which clears the
 * shared key and name and hides the panel, so Proceed only has something to write between an Open
 * that succeeded and the next Close.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using Microsoft.Win32;

namespace Custom
{
	public class RegValueEditor:UserControl
	{
		/// <summary>
		/// Holds the value as editable text: binary values appear as comma-separated decimal bytes,
		/// and multi-string values appear joined by '|'.
		/// </summary>
		TextBox valedit=new TextBox();
		RegistryKey key;
		RegistryValueKind kind;
		string valuename;
		string content;
		/// <summary>
		/// Snapshot of the value taken by Open before any edit, in the form key\name\[text]. It is
		/// logged only after a save succeeds, so the log keeps prior values.
		/// </summary>
		string bak;


		public event EventHandler EditorOpened;

		public event EventHandler EditorClosed;



		public RegValueEditor()
		{
			Enabled =false;
			Visible =false;
			Size =new Size(1,300);
			Dock =DockStyle.Bottom;
			Controls.Add(valedit);
			valedit.Multiline =true;
			valedit.Size =new Size(1,200);
			valedit.Dock =DockStyle.Top;
			valedit.BorderStyle =BorderStyle.FixedSingle;
			valedit.BackColor=Color.FromArgb(255,255,225);
		}

		/// <summary>
		/// Draws thin side borders and two buttons: a green check left of centre and a red cross
		/// right of it, both within y 220 to 280. OnMouseDown and OnMouseUp test the same boxes, so
		/// moving a shape here means changing both.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			int Owidth=ClientSize.Width-1;
			int Oheight=ClientSize.Height-1;
			Pen borderpen=new Pen(Color.Black,2);
			Graphics g=e.Graphics;
			g.DrawLine(borderpen,0,0,0,Oheight);
			g.DrawLine(borderpen,Owidth,0,Owidth,Oheight);
			borderpen.Width =20;borderpen.Color=Color.Green;
			g.DrawLine(borderpen,Owidth/2-120,250,Owidth/2-90,280);
			g.DrawLine(borderpen,Owidth/2-103,280,Owidth/2-60,220);
			borderpen.Width =18;borderpen.Color=Color.Red;
			g.DrawLine(borderpen,Owidth/2+60,220,Owidth/2+120,280);
			g.DrawLine(borderpen,Owidth/2+120,220,Owidth/2+60,280);
			borderpen.Dispose();
		}
		/// <summary>
		/// Redraws the pressed button in black straight onto the control as press feedback, where
		/// it stays until the next repaint. Example: with a client width of 241, Owidth is 240, so
		/// a press at x 30, y 250 falls on the check (x 0 to 60).
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			int Owidth=ClientSize.Width-1;
			Pen holdpen=new Pen(Color.Black,20);
			Graphics g=CreateGraphics();
			if(e.X>Owidth/2-120&&e.X<Owidth/2-60&&e.Y>220&&e.Y<280)
			{
				g.DrawLine(holdpen,Owidth/2-120,250,Owidth/2-90,280);
				g.DrawLine(holdpen,Owidth/2-103,280,Owidth/2-60,220);
			}
			else if(e.X>Owidth/2+60&&e.X<Owidth/2+120&&e.Y>220&&e.Y<280)
			{
				holdpen.Width =18;
				g.DrawLine(holdpen,Owidth/2+60,220,Owidth/2+120,280);
				g.DrawLine(holdpen,Owidth/2+120,220,Owidth/2+60,280);
			}
			holdpen.Dispose();g.Dispose();
		}
		/// <summary>
		/// Acts on release, not press: a release over the check saves, and a release over the cross
		/// discards.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			int Owidth=ClientSize.Width-1;
			if(e.X>Owidth/2-120&&e.X<Owidth/2-60&&e.Y>220&&e.Y<280)
				Proceed();
			if(e.X>Owidth/2+60&&e.X<Owidth/2+120&&e.Y>220&&e.Y<280)
				Close();
		}



		/// <summary>
		/// With write false, records the current text as the snapshot. With write true, creates the
		/// log folder if needed and appends two lines, the current time and then the snapshot.
		/// Example: key HKEY_CURRENT_USER\Foo, name Bar and text 5 give
		/// HKEY_CURRENT_USER\Foo\Bar\[5].
		/// </summary>
		void Backup(bool write)
		{
			if(!write)
				bak=key.ToString()+"\\"+valuename+"\\["+valedit.Text+"]";
			else
			{
				if(!Directory.Exists(@"\My Documents\SylaLor"))
					Directory.CreateDirectory(@"\My Documents\SylaLor");
				string fn=@"\My Documents\SylaLor\RegVal.bak";
				StreamWriter sw;
				if(File.Exists(fn))
					sw=File.AppendText(fn);
				else
					sw=File.CreateText(fn);
				sw.WriteLine(DateTime.Now.ToString());
				sw.WriteLine(bak);
				sw.Close();
			}
		}
		public void Proceed()
		{
			#region Write To value
			switch(kind)
			{
				// Each item returned by Mtd.tokens on commas must convert to a byte (0 to 255).
				// The first one that does not aborts the whole write and closes the editor.
				case RegistryValueKind.Binary:
                    string[] ss = Mtd.tokens(valedit.Text, ',');
					byte[] bs=new byte[ss.Length];
					for (int i=0;i<ss.Length&&i!=-1;i++)
					{
						try
						{ bs[i]=Convert.ToByte(ss[i]); }
						catch
						{
							MessageBox.Show("Invalid Format");
							Close();
							return;
						}
					}
					// An access-denied write breaks out before Backup, so nothing is logged for a
					// value that was not changed.
					try{key.SetValue(valuename,bs);}
					catch(UnauthorizedAccessException)
						{MessageBox.Show("Access Denied");break;}
					Backup(true);
					break;
				case RegistryValueKind.DWord:
					// The text is parsed once just to validate, so a bad number reports and skips
					// the write; the editor still closes below.
					try{Convert.ToInt32(valedit.Text);}
					catch
					{
						MessageBox.Show("Invalid Format");
						break;
					}
					try{key.SetValue(valuename,Convert.ToInt32(valedit.Text));}
					catch(UnauthorizedAccessException)
						{MessageBox.Show("Access Denied");break;}
					Backup(true);
					break;
				case RegistryValueKind.QWord:
					try{Convert.ToInt64(valedit.Text);}
					catch
					{
						MessageBox.Show("Invalid Format");
						break;
					}
					try{key.SetValue(valuename,Convert.ToInt64(valedit.Text));}
					catch(UnauthorizedAccessException)
						{MessageBox.Show("Access Denied");break;}
					Backup(true);
					break;
				case RegistryValueKind.ExpandString:
					try{key.SetValue(valuename,valedit.Text);}
					catch(UnauthorizedAccessException)
						{MessageBox.Show("Access Denied");break;}
					Backup(true);
					break;
				case RegistryValueKind.String:
					try{key.SetValue(valuename,valedit.Text);}
					catch(UnauthorizedAccessException)
						{MessageBox.Show("Access Denied");break;}
					Backup(true);
					break;
				case RegistryValueKind.MultiString:
					// Splitting on '|' reverses how Open joined the strings.
					string[] mview=Mtd.tokens(valedit.Text,'|');
					try{key.SetValue(valuename,mview);}
					catch(UnauthorizedAccessException)
						{MessageBox.Show("Access Denied");break;}
					Backup(true);
					break;
				// Unknown gets a message; any kind without a case here, such as None, writes
				// nothing.
				case RegistryValueKind.Unknown:
					MessageBox.Show("Unable to process this value");
					break;
			}
			#endregion

			Close();
		}
		/// <summary>
		/// Returns without showing anything when Key is null or the value cannot be read, since
		/// GetValue yields null for a missing name. Example: bytes 1, 2, 255 are shown as 1,2,255,
		/// and strings a and b are shown as a|b.
		/// </summary>
		public void Open(RegistryKey Key,string ValueName)
		{
			if(Key==null)
				return;

			#region Extract Value
			key=Key;
			valuename=ValueName;
			content=Key.GetValue(ValueName)?.ToString();
			if(content==null)
				return;
			kind=Key.GetValueKind(ValueName);
			Enabled=true;
			Visible=true;
			valedit.Text=content;
			if(kind==RegistryValueKind.Binary)
			{
				byte[] buf=(byte[])Key.GetValue(ValueName);
				if(buf.Length>0)
					valedit.Text=Convert.ToString(buf[0]);
				for(int i=1;i<buf.Length;i++)
					valedit.Text+=","+Convert.ToString(buf[i]);
			}
			if(kind==RegistryValueKind.MultiString)
			{
				string[] mbuf=(string[])Key.GetValue(ValueName);
				if(mbuf.Length>0)
					valedit.Text=mbuf[0];
				for(int i=1;i<mbuf.Length;i++)
					valedit.Text+="|"+mbuf[i];
			}
			// The snapshot is taken after formatting, so the log records the value in the same
			// text form the user edits.
			valedit.BringToFront();valedit.Focus();
			Backup(false);
			#endregion

			EditorOpened(this,EventArgs.Empty);
		}
		/// <summary>
		/// Clears the shared state that Proceed depends on and hides the panel, then raises
		/// EditorClosed.
		/// </summary>
		public void Close()
		{
			key=null;valuename="";content="";
			valedit.Text="";
			Enabled=false;
			Visible=false;

			EditorClosed(this,EventArgs.Empty);
		}

	}
}
