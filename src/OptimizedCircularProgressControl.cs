using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;


namespace Sample
{
	/// <summary>
	/// Spinner of the splash: twelve ticks around the centre, the leading one strongest, which turn
	/// one step each Interval in the Rotation direction once Start is called.
	/// </summary>
	public class OptimizedCircularProgressControl : System.Windows.Forms.Control
	{
		public enum Direction { CLOCKWISE, ANTICLOCKWISE }

		private const int TickCount = 12;
		private System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
		private int step;

		public Direction Rotation { get; set; }
		public float StartAngle { get; set; }
		public Color TickColor { get; set; }

		public int Interval
		{
			get { return timer.Interval; }
			set { timer.Interval = value; }
		}

		public OptimizedCircularProgressControl()
		{
			SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
			timer.Tick += new System.EventHandler(this.timer_Tick);
		}

		public void Start()
		{
			timer.Start();
		}

		private void timer_Tick(object sender, System.EventArgs e)
		{
			step++;
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
			float radius = Math.Min(Width, Height) / 2F;
			float turn = Rotation == Direction.CLOCKWISE ? 1F : -1F;
			using (Pen pen = new Pen(TickColor, Math.Max(2F, radius / 5)))
			{
				pen.StartCap = pen.EndCap = LineCap.Round;
				// Tick 0 leads; each one behind it is fainter. Angles grow clockwise on screen.
				for (int i = 0; i < TickCount; i++)
				{
					double angle = (StartAngle + turn * (step - i) * 360F / TickCount) * Math.PI / 180;
					float cos = (float)Math.Cos(angle), sin = (float)Math.Sin(angle);
					pen.Color = Color.FromArgb(255 - i * 255 / TickCount, TickColor);
					e.Graphics.DrawLine(pen, Width / 2F + cos * radius / 2, Height / 2F + sin * radius / 2,
						Width / 2F + cos * (radius - pen.Width), Height / 2F + sin * (radius - pen.Width));
				}
			}
			base.OnPaint(e);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
				timer.Dispose();
			base.Dispose( disposing );
		}
	}
}
