/*
 * A 200 by 60 box placed from the primary screen's centre that shows a message and a progress bar.
 * Start clears the bar, shows the control and starts a thread that fills the bar every 100 ms by
 * drawing with CreateGraphics. Stop sets percentage to 100, which ends that thread's loop, then
 * paints the whole bar and hides the control.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;


namespace Custom
{
  public class LoadingPopup : UserControl
  {
    /// <summary>
    /// The bar's pixels run from xposition 20 up to xcomplete 180, and unit is the step in pixels
    /// for each tick.
    /// </summary>
    private int xcomplete=180, xposition=20;
    public int percentage=0, unit=2; 
    public string message="Loading...";
    //--------------------
    public LoadingPopup()
    {      
      InitializeComponent();
    }
    //--------------------
    private void InitializeComponent()
    {      
      int centerX=Screen.PrimaryScreen.Bounds.Width/2-100;
      int centerY=Screen.PrimaryScreen.Bounds.Height/2-30;
      //-------------
      Enabled=false;
      Visible=false;        
      Size=new Size(200,60);
      Anchor=AnchorStyles.Top;
      Location=new Point(centerX,centerY);      
      BorderStyle=BorderStyle.FixedSingle;
      BackColor=SystemColors.Control;
      Font=new Font("Tahoma",9,FontStyle.Bold);
    }
    //----------------------------------------
    protected override void OnResize(EventArgs e)
    {
      // The location is worked out again from the screen on every resize. The offsets 100 and 30
      // are half the 200 by 60 size.
      int centerX=Screen.PrimaryScreen.Bounds.Width/2-100;
      int centerY=Screen.PrimaryScreen.Bounds.Height/2-30;
      Location=new Point(centerX,centerY); 
    }
    //----------------------------------------
    protected override void OnPaint(PaintEventArgs e)
    {
      Graphics g=e.Graphics;
      //----
      g.DrawRectangle(new Pen(Color.Black,2),19,29,161,21);
      g.DrawString(message,Font,new SolidBrush(Color.Black),45,1);
    }
    //----------------------------------------
    //uses thread
    private void progress()
    {
      // Runs on a worker thread and draws straight onto the control; it ends when Stop sets
      // percentage to 100, which this thread never writes.
      Graphics g=CreateGraphics();
      SolidBrush sb=new SolidBrush(Color.Navy);
      //-----------------------
      if(percentage==0) while(xposition<xcomplete&&percentage<100)
      {
        // With percentage at 0, the bar grows by unit pixels every 100 ms, so at 2 pixels a tick
        // the 160 pixels take 80 ticks, about 8 seconds; after that the loop exits.
        g.FillRectangle(sb,xposition,30,unit,20);
        Thread.Sleep(100);
        xposition+=unit;
      }
      else while(percentage<100)
      {
        // In this branch the width follows percentage at 1.6 pixels per percent, so 50 fills 80 of
        // the 160 pixels.
        g.FillRectangle(sb,20,30,(int)(percentage*1.60),20);                
        Thread.Sleep(100);      
      }      
      sb.Dispose(); g.Dispose();
    }
    //----------------------------------------
    public void Start()
    {
      // Both counters are reset before the thread starts, so the first loop begins again at the
      // left edge.
      xposition=20;
      percentage=0;
      //---------
      using(Graphics g=CreateGraphics()) using(SolidBrush sb=new SolidBrush(SystemColors.Control))
        g.FillRectangle(sb,20,30,160,20);
      Enabled=true;
      Visible=true;
      BringToFront();
      Refresh();
      Thread thr=new Thread(progress);
      thr.Start();      
    }
    //----------------------------------------
    public void Stop()
    {
      // Writing percentage 100 ends either worker loop, and xposition is moved to the end as well.
      if(Thread.CurrentThread!=null) 
        { xposition=xcomplete; percentage=100; }
      using(Graphics g=CreateGraphics()) using(SolidBrush sb=new SolidBrush(Color.Navy))
        g.FillRectangle(sb,20,30,160,20);
      Enabled=false;
      Visible=false;
    }
    //----------------------------------------
  }//Class LoadingPopup
}//namespace Custom
