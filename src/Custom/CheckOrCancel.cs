/*
 * Draws a bar docked to the bottom of its parent, with a green check mark left of centre and a red
 * cross right of centre, and raises CheckChosen or CancelChosen when one of them is chosen.
 * OnPaint sets the idle look. Mouse down redraws the pressed mark in black, and mouse up repaints
 * both marks in colour before testing where the button was released. Focus and the arrow keys draw
 * a white square around one mark, and KeyFocus records which one, so that Enter raises the
 * matching event.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace Custom
{
  public class CheckOrCancel : UserControl
  {
    public event EventHandler CheckChosen;
    public event EventHandler CancelChosen;
    //-----------------------
    private int KeyFocus;
    //--------------------------------------------
    public CheckOrCancel()
    {
      // Docking to the bottom stretches the width of 1 across the parent. The height of 120 leaves
      // room for the selection squares drawn from Y-96 to Y-4.
      Size = new Size(1, 120);
      Dock = DockStyle.Bottom;
    }
    //--------------------------------------------
    protected override void OnPaint(PaintEventArgs e)
    {
      // All geometry is relative to the horizontal centre X/2 and the bottom edge Y, so the marks
      // stay centred when the width changes; with a width of 401, X/2 is 200 and the check spans x
      // 80 to 140.
      int X = ClientSize.Width - 1;
      int Y = ClientSize.Height - 1;
      //--------
      Graphics g = e.Graphics;
      Pen p = new Pen(Color.Black, 20);
      p.Color = Color.Green;
      // The check is two strokes, a short one going down-right and a long one going up-right. They
      // overlap between x X/2-103 and X/2-90, so the 20 pixel pen joins them.
      g.DrawLine(p, X / 2 - 120, Y - 50, X / 2 - 90, Y - 20);
      g.DrawLine(p, X / 2 - 103, Y - 20, X / 2 - 60, Y - 80);
      p.Width = 18; 
      p.Color = Color.Red;
      // The cross is the two diagonals of the box X/2+60 to X/2+120 by Y-80 to Y-20, which is also
      // the box the mouse handlers hit-test.
      g.DrawLine(p, X / 2 + 60, Y - 80, X / 2 + 120, Y - 20);
      g.DrawLine(p, X / 2 + 120, Y - 80, X / 2 + 60, Y - 20);
      p.Dispose();
    }
    //--------------------------------------------
    protected override void OnGotFocus(EventArgs e)
    {
      int X = ClientSize.Width - 1;
      int Y = ClientSize.Height - 1;
      Graphics g = CreateGraphics();
      Pen p = new Pen(Color.White, 4);
      // The square from X/2+44 to X/2+136 surrounds the cross. It is drawn once through
      // CreateGraphics, and OnPaint does not draw it again.
      g.DrawRectangle(p, X / 2 + 44, Y - 96, 92, 92);
      KeyFocus = 0;
      p.Dispose(); g.Dispose();
    }
    //--------------------------------------------
    protected override void OnLostFocus(EventArgs e)
    {
      int X = ClientSize.Width - 1;
      int Y = ClientSize.Height - 1;
      Graphics g = CreateGraphics();
      // Both squares are drawn over in SystemColors.Control, so whichever one was showing is
      // covered.
      Pen p = new Pen(SystemColors.Control, 4);
      g.DrawRectangle(p, X / 2 - 136, Y - 96, 92, 92);
      g.DrawRectangle(p, X / 2 + 44, Y - 96, 92, 92);
      p.Dispose(); g.Dispose();
    }
    //--------------------------------------------
    protected override bool IsInputKey(Keys keyData)
    {
      // Arrow keys are taken as input, not as focus moves, so they reach OnKeyDown and the form.
      return (keyData >= Keys.Left && keyData <= Keys.Down) || base.IsInputKey(keyData);
    }
    //--------------------------------------------
    protected override void OnKeyDown(KeyEventArgs e)
    {
      int X = ClientSize.Width - 1;
      int Y = ClientSize.Height - 1;
      Graphics g = CreateGraphics();
      Pen p = new Pen(Color.White, 4);
      // Each arrow key draws the new square in white, then switches the same pen to the control
      // colour to cover the other square.
      switch (e.KeyCode)
      {
        case Keys.Left:
          g.DrawRectangle(p, X / 2 - 136, Y - 96, 92, 92);
          p.Color = SystemColors.Control;
          g.DrawRectangle(p, X / 2 + 44, Y - 96, 92, 92);
          KeyFocus = 1;
          break;
        //------------
        case Keys.Right:
          g.DrawRectangle(p, X / 2 + 44, Y - 96, 92, 92);
          p.Color = SystemColors.Control;
          g.DrawRectangle(p, X / 2 - 136, Y - 96, 92, 92);
          KeyFocus = 0;
          break;
        //------------
        case Keys.Enter:
          // Enter raises the event for the mark that KeyFocus names. Only one test can match,
          // because KeyFocus holds only 0 or 1.
          if (KeyFocus == 1) CheckChosen(this, EventArgs.Empty);
          if (KeyFocus == 0) CancelChosen(this, EventArgs.Empty);
          break;
        //------------
        case Keys.Up:
          break;
      }     
      p.Dispose(); g.Dispose();
    }
    //--------------------------------------------
    protected override void OnMouseDown(MouseEventArgs e)
    {
      int X = ClientSize.Width - 1;
      int Y = ClientSize.Height - 1;
      Graphics g = CreateGraphics();
      Pen p = new Pen(Color.Black, 20);
      //--------------
      if (e.X > X / 2 - 120 && e.X < X / 2 - 60 && e.Y > Y - 80 && e.Y < Y - 20)
      {
        g.DrawLine(p, X / 2 - 120, Y - 50, X / 2 - 90, Y - 20);
        g.DrawLine(p, X / 2 - 103, Y - 20, X / 2 - 60, Y - 80);
      }
      //--------------
      else if (e.X > X / 2 + 60 && e.X < X / 2 + 120 && e.Y > Y - 80 && e.Y < Y - 20)
      {
        p.Width = 18;
        g.DrawLine(p, X / 2 + 60, Y - 80, X / 2 + 120, Y - 20);
        g.DrawLine(p, X / 2 + 120, Y - 80, X / 2 + 60, Y - 20);        
      }
      p.Dispose(); g.Dispose();
    }
    //--------------------------------------------
    protected override void OnMouseUp(MouseEventArgs e)
    {
      // Both marks get back their OnPaint colours before the release point is tested, so the black
      // pressed look lasts only while the button is held.
      int X = ClientSize.Width-1;
      int Y = ClientSize.Height-1;
      Graphics g = CreateGraphics();
      Pen p = new Pen(Color.Green, 20);
      g.DrawLine(p, X / 2 - 120, Y - 50, X / 2 - 90, Y - 20);
      g.DrawLine(p, X / 2 - 103, Y - 20, X / 2 - 60, Y - 80);
      p.Color = Color.Red; 
      p.Width = 18;
      g.DrawLine(p, X / 2 + 60, Y - 80, X / 2 + 120, Y - 20);
      g.DrawLine(p, X / 2 + 120, Y - 80, X / 2 + 60, Y - 20);
      p.Dispose(); g.Dispose();
      //--------
      if (e.X > X / 2 - 120 && e.X < X / 2 - 60 && e.Y > Y - 80 && e.Y < Y - 20)
        CheckChosen(this, EventArgs.Empty);
      //--------
      if (e.X > X / 2 + 60 && e.X < X / 2 + 120 && e.Y > Y - 80 && e.Y < Y - 20)
        CancelChosen(this, EventArgs.Empty);
    }
    //--------------------------------------------    
  }//Class CheckOrCancel
}//namespace Custom
