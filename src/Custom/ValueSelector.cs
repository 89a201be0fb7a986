/*
 * A row docked to the bottom that shows a description, a shortened registry value path, and a
 * current value with minus and plus buttons for stepping through a fixed list. The choices come
 * from a '|'-separated string, and Index tracks the position of Value in that list. The left arrow
 * or the minus button moves it down, and the right arrow or the plus button moves it up, stopping
 * at the ends.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

namespace Custom
{
  public class ValueSelector : UserControl
  {
    public string Value;
    string desc, path;
    int Index = 0;   
    //----------------------
    string[] tokens;
    //--------------------------------------------
    public ValueSelector(string Description, string ValuePath, string Values, string StartValue)
    {
      Value = StartValue;
      desc = Description;
      path = ValuePath;
      tokens = Mtd.tokens(Values, '|');
      // If the start value is not among the choices, Index falls to the middle item (5 choices
      // give 2), while Value keeps the start text until the first step.
      Index = Mtd.findItem(Value, tokens);
      if (Index == -1) Index = tokens.Length / 2;
      //----------------
      Size = new Size(1, 58);
      Dock = DockStyle.Bottom;
    }
    //--------------------------------------------
    protected override void OnPaint(PaintEventArgs e)
    {
      int W = ClientSize.Width - 1;
      //--------
      Graphics g = e.Graphics;
      Pen p = new Pen(Color.Black, 2);
      SolidBrush sb = new SolidBrush(Color.Red);
      //------
      using (Font f = new Font("Tahoma", 8, FontStyle.Bold)) g.DrawString(desc, f, sb, W/2-232, 8);      
      //------
      sb.Color = Color.Black;
      // A long path keeps its first segment, then "\...\", then the trailing segments left after
      // dropping leading ones while more than 18 characters remain;
      // HKEY_LOCAL_MACHINE\SOFTWARE\Classes\Foo becomes HKEY_LOCAL_MACHINE\...\Classes\Foo.
      if (path.Length > 25 && path.Contains('\\'))
      {
        string header = path.Substring(0, path.IndexOf('\\'));
        while (path.Length > 18 && path.Contains('\\')) //16-17 is the max
        {
          path = path.Substring(path.IndexOf('\\') + 1);
        }
        path = header + "\\...\\" + path;
      }
      using (Font f = new Font("Tahoma", 7, FontStyle.Bold)) g.DrawString(path, f, sb, W/2-232, 34);
      //------
      g.DrawRectangle(p, W / 2+100, 16, 130, 30);
      
      // The box from W/2+100 to W/2+230 is split into a minus button 30 pixels wide on the left, a
      // white value field, and a plus button on the right. OnMouseDown tests the same x ranges.
      sb.Color = Color.FromArgb(75,145,195);
      g.FillRectangle(sb, W / 2 + 101, 16, 30, 28);
      g.FillRectangle(sb, W / 2 + 200, 16, 29, 28);
      sb.Color = Color.White;
      g.FillRectangle(sb, W/2+132, 19, 67, 28);
      //------
      g.DrawLine(p, W / 2+110, 30, W / 2+121, 30);
      g.DrawLine(p, W / 2+209, 30, W / 2+220, 30);
      g.DrawLine(p, W / 2+215, 25, W / 2+215, 35);
      //------
      sb.Color = Color.Black;
      using (Font f = new Font("Tahoma", 8, FontStyle.Regular)) g.DrawString(Value, f, sb, W / 2+140, 20);
      p.Dispose(); sb.Dispose();
      //------
    }
    //--------------------------------------------
    protected override void OnGotFocus(EventArgs e)
    {
      BackColor = Color.FromArgb(225, 245, 255);
    }
    //--------------------------------------------
    protected override void OnLostFocus(EventArgs e)
    {
      BackColor = SystemColors.Control;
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
      switch (e.KeyCode)
      {
        case Keys.Left: ValueDown(); break;
        case Keys.Right: ValueUp(); break;
      }
    }
    //--------------------------------------------
    protected override void OnMouseDown(MouseEventArgs e)
    {
      // The hit ranges match the painted buttons: x between W/2+100 and W/2+130 steps down, and x
      // between W/2+200 and W/2+230 steps up, for y between 22 and 50.
      int W = ClientSize.Width - 1;
      //--------
      if (e.X > W / 2 + 100 && e.X < W / 2 + 130 && e.Y > 22 && e.Y < 50) ValueDown();
      if (e.X > W / 2 + 200 && e.X < W / 2 + 230 && e.Y > 22 && e.Y < 50) ValueUp();
    }
    //--------------------------------------------
    private void ValueDown()
    {
      // At the first choice nothing changes. Otherwise Value takes the neighbouring token and the
      // control repaints.
      if (Index == 0) return;
      //------    
      Index--;
      Value = tokens[Index];
      //------
      Refresh();
    }
    //--------------------------------------------
    private void ValueUp()
    {
      // Works like ValueDown but stops at the last token.
      if (Index == tokens.Length - 1) return;
      //------    
      Index++;
      Value = tokens[Index];
      //------
      Refresh();
    }
    //--------------------------------------------
  }//class ValueSelector
}//namespace Custom
