/*
 * A panel that draws its own text and an optional border whose sides, colour and thickness can be
 * chosen. Text containing tabs is laid out in columns TabValue pixels apart, one row per newline;
 * other text is drawn as a single string at CaretX, CaretY. Setting ForeColor, Font or Text
 * repaints at once.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

namespace Custom
{
  public class CustomLabel : Panel
  {
    //---------------------
    public Color BorderColor;
    //---------------------
    public bool NoBorder=false, DrawLeft=true, DrawTop=true, DrawRight=true, DrawBottom=true;
    /// <summary>
    /// Border pen width in pixels. Whether it is even changes where the right and bottom edges are
    /// drawn in OnPaint.
    /// </summary>
    public int Thickness=2;
    //---------------------
    public int TabValue=50, CaretX=2, CaretY=2;
    //---------------------
    private Font font = new Font("Tahoma", 8, FontStyle.Bold);
    //---------------------
    public CustomLabel()
    {
      // The border takes the fore colour only at construction, so later ForeColor changes leave
      // BorderColor as it was.
      BorderColor = ForeColor;
    }
    //--------------------------------------------
    public CustomLabel(string text)
    {
      Text = text;
      BorderColor = ForeColor;
    }
    //--------------------------------------------
    public override Color ForeColor
    {
      get { return base.ForeColor; }
      set { base.ForeColor = value; Refresh(); }
    }
    //--------------------
    public override Font Font
    {
      // Font is backed by a private field, so it returns Tahoma 8 bold until it is set, whatever
      // font the parent uses.
      get { return font; }
      set { font = value; Refresh(); }
    }
    //--------------------
    public override string Text
    {
      get { return base.Text; }
      set { base.Text = value; Refresh(); }
    }
    //--------------------------------------------
    protected override void OnPaint(PaintEventArgs e)
    {
      Graphics g = e.Graphics;
      int W, H;
      //---------------------
      if (Text.Contains('\t')) TabTextDisplay(g);
      else using (SolidBrush sb = new SolidBrush(ForeColor)) g.DrawString(Text, Font, sb, CaretX, CaretY);
      //-------------
      if (NoBorder) return;
      //-------------
      W = ClientSize.Width - 1;
      H = ClientSize.Height - 1; //at least -1
      //-------------
      if (Thickness % 2 == 0) { W++; H++; } //adjust
      //-------------
      Pen p = new Pen(BorderColor, Thickness);
      // Each side is drawn as a line on the outer edge, so part of the pen falls outside the
      // client area. With Thickness 2 and width 100, W was raised to 100, and the right line sits
      // at x 100 instead of 99.
      if (DrawLeft) g.DrawLine(p, 0, 0, 0, H);
      if (DrawTop) g.DrawLine(p, 0, 0, W, 0);
      if (DrawRight) g.DrawLine(p, W, 0, W, H);
      if (DrawBottom) g.DrawLine(p, 0, H, W, H);
      p.Dispose();
    }
    //--------------------------------------------
    private void TabTextDisplay(Graphics g)
    {
      //NOTE: no support for word wrap
      //-----------------
      string line_breaks = "";
      // Every row is drawn at the same CaretY but carries one more leading newline than the row
      // before, so DrawString pushes it down one line height. Column j starts at CaretX +
      // TabValue*j, which gives 2, 52 and 102 with the defaults.
      string[] lines = Mtd.tokens(Text, '\n');
      int i, j;
      //--------
      for (i = 0; i < lines.Length; i++)
      {
        int Xpos = CaretX;
        string[] items = Mtd.tokens(lines[i], '\t');
        //----
        for (j = 0; j < items.Length; j++)
        {
          Xpos = CaretX + TabValue * j; //adding a tab                                          
          using (SolidBrush sb = new SolidBrush(ForeColor)) g.DrawString(line_breaks + items[j], Font, sb, Xpos, CaretY);
        }           
        //---
        line_breaks += '\n'; //for next line
      }
    }
    //--------------------------------------------
  }//Class CustomLabel


}//Custom
