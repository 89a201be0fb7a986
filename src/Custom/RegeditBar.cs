/*
 * Draws a navigation bar with back and forward arrows, an address box, and go and search icons,
 * and turns clicks and the Enter key into events. A click on the go icon or Enter copies the box
 * text to Target and raises TextEntered. A click on one of the other three icons sets Index to 0,
 * 1 or 2 and raises ButtonIndex, so handlers read Target or Index from the bar.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Custom
{
	public class RegeditBar:UserControl
	{
		public event EventHandler ButtonIndex;
		public event EventHandler TextEntered;
		public TextBox box=new TextBox();
		public string Target="";
		public int Index=0;

		
		public RegeditBar()
		{
			InitializeComponent();
		}
		/// <summary>
		/// The box width is taken from ClientSize at construction and recomputed in OnResize,
		/// leaving 200 pixels for the icons around it.
		/// </summary>
		private void InitializeComponent()
		{
			Controls.Add(box);
			box.Anchor=(AnchorStyles.Top|AnchorStyles.Left);
			box.BorderStyle=BorderStyle.Fixed3D;
			box.BackColor=SystemColors.Control;
			box.Location=new Point(92,2);
			box.Size=new Size(ClientSize.Width-200,38);
			box.Font=new Font("tahoma",8,FontStyle.Bold);
			box.KeyDown+=new KeyEventHandler(box_KeyDown);
		}

		protected override void OnResize(EventArgs e)
		{
			box.Size=new Size(ClientSize.Width-200,40);
		}
		/// <summary>
		/// Icon positions right of the box are offsets from bx, which is the box's left edge at 92
		/// plus its client width. Example: a client width of 480 gives a box about 280 wide, so bx
		/// is near 372 and the go icon spans about 382 to 404.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g=e.Graphics;
			int Owidth=ClientSize.Width;
			int Oheight=ClientSize.Height;
			int bx=92+box.ClientSize.Width;
			Mtd.paintBarBackground(g,0, Owidth, true);
			g.DrawRectangle(new Pen(Color.Black,2),1,0,Owidth-3,Oheight-1);
			Point[] starpoints=new Point[7];
			//goback
			starpoints[0]=new Point(15,20);
			starpoints[1]=new Point(27,5);
			starpoints[2]=new Point(27,14);
			starpoints[3]=new Point(37,14);
			starpoints[4]=new Point(37,26);
			starpoints[5]=new Point(27,26);
			starpoints[6]=new Point(27,35);
			g.FillPolygon(new SolidBrush(Color.SkyBlue),starpoints);
			g.DrawPolygon(new Pen(Color.MediumBlue,2),starpoints);
			//goforward
			starpoints[0]=new Point(75,20);
			starpoints[1]=new Point(63,5);
			starpoints[2]=new Point(63,14);
			starpoints[3]=new Point(53,14);
			starpoints[4]=new Point(53,26);
			starpoints[5]=new Point(63,26);
			starpoints[6]=new Point(63,35);
			g.FillPolygon(new SolidBrush(Color.SkyBlue),starpoints);
			g.DrawPolygon(new Pen(Color.MediumBlue,2),starpoints);
			//go
			g.FillEllipse(new SolidBrush(SystemColors.Control),new Rectangle(bx+12,8,16,16));
			g.DrawEllipse(new Pen(Color.Black,3),new Rectangle(bx+10,6,18,18));
			g.DrawLine(new Pen(Color.LightSteelBlue,4),bx+22,26,bx+30,Oheight-5);
			g.DrawLine(new Pen(Color.Black,2),bx+20,24,bx+28,Oheight-5);
			g.DrawLine(new Pen(Color.Black,2),bx+28,Oheight-5,bx+32,Oheight-6);
			g.DrawLine(new Pen(Color.Black,2),bx+32,Oheight-6,bx+24,22);
			//search
			g.FillEllipse(new SolidBrush(Color.SkyBlue),new Rectangle(bx+69,6,26,26));
			g.DrawEllipse(new Pen(Color.MediumBlue,2),new Rectangle(bx+69,6,26,26));
			starpoints[0]=new Point(bx+73,10);
			starpoints[1]=new Point(bx+85,18);
			starpoints[2]=new Point(bx+77,18);
			starpoints[3]=new Point(bx+77,23);
			starpoints[4]=new Point(bx+80,28);
			starpoints[5]=new Point(bx+85,30);
			starpoints[6]=new Point(bx+90,28);
			g.DrawLines(new Pen(Color.MediumBlue,2),starpoints);
			g.DrawLine(new Pen(Color.MediumBlue,2),bx+73,10,bx+65,18);
		}
		/// <summary>
		/// Paints press feedback directly: a red fill on the go icon, or a white frame around
		/// another button with x moved to the frame's left edge. A press anywhere else draws
		/// nothing.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			Graphics g=CreateGraphics();
			int Oheight=ClientSize.Height;
			int bx=92+box.ClientSize.Width;
			int x=e.X;
			if(x>bx+10&&x<bx+32)
				g.FillEllipse(new SolidBrush(Color.Red),new Rectangle(bx+11,7,16,16));
			else
			{
				if(x>14&&x<38)x=6;
				else if(x>52&&x<76)x=44;
				else if(x>bx+64&&x<bx+96)x=bx+62;
				else {g.Dispose();return;}
				g.DrawRectangle(new Pen(Color.White,6),x,3,40,Oheight-6);
			}
			g.Dispose();
		}
		/// <summary>
		/// Refresh first repaints away the press highlight, and the hit ranges match OnMouseDown.
		/// Example: a release at x 60 sets Index to 1.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			Refresh();
			int x=e.X;
			int bx=92+box.ClientSize.Width;
			if(x>bx+10&&x<bx+32)
			{
				Target=box.Text;
				TextEntered(this,e);
			}
			else
			{
				if(x>14&&x<38)Index=0;
				else if(x>52&&x<76)Index=1;
				else if(x>bx+64&&x<bx+96)Index=2;
				else return;
				ButtonIndex(this,e);
			}
		}
		/// <summary>
		/// Enter behaves like clicking the go icon.
		/// </summary>
		void box_KeyDown(object sender, KeyEventArgs e)
		{
			if(e.KeyCode!=Keys.Enter)return;
			Target=box.Text;
			TextEntered(this,e);
		}
	}
}
