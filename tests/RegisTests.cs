/*
 * Drives the splash form regis and the spinner control through real message loops, using the HKCU
 * StreamDiff key of the user running the tests. The registry tests first delete or seed that key,
 * run regis until it closes, and then read the values back. The error test places a plain file
 * where Mono keeps that key, so the write fails. All these tests share and overwrite one key.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Sample
{
	/// <summary>
	/// Runs the splash as Main does, against HKCU\StreamDiff of the user running the tests.
	/// </summary>
	public class RegisTests
	{
		// Runs the form until it closes; a form that never closes itself is closed after 20 s.
		static TimeSpan RunUntilClosed(Form form)
		{
			Stopwatch watch = Stopwatch.StartNew();
			// The one-shot timer fires on a pool thread, so Close is marshalled to the UI thread
			// through BeginInvoke; disposing the timer after Run returns cancels a pending fire.
			using (new System.Threading.Timer(state => form.BeginInvoke(new MethodInvoker(form.Close)), null, 20000, System.Threading.Timeout.Infinite))
				Application.Run(form);
			return watch.Elapsed;
		}

		static RegistryKey Settings()
		{
			return Registry.CurrentUser.OpenSubKey("StreamDiff");
		}

		[Fact]
		public void WritesTheDefaultsWhenTheKeyIsAbsentThenClosesItself()
		{
			// With false, an already absent key raises no exception.
			Registry.CurrentUser.DeleteSubKeyTree("StreamDiff", false);
			TimeSpan elapsed = RunUntilClosed(new regis());
			// At least 4.5 s means the form stayed up on its own; under 15 s means it closed
			// itself well before the 20 s fallback.
			Assert.InRange(elapsed.TotalSeconds, 4.5, 15);
			using (RegistryKey key = Settings())
			{
				Assert.Equal("ok", key.GetValue("regis"));
				Assert.Equal("8000", key.GetValue("port-serv"));
				Assert.Equal("shout", key.GetValue("type-serv10"));
				Assert.Equal("StreamDiffusion", key.GetValue("nom7"));
				Assert.Equal("Cliquez ICI ...", key.GetValue("Title1"));
				Assert.Equal("1", key.GetValue("EncodeTit"));
			}
		}

		[Fact]
		public void ResetsValuesTheUserChanged()
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey("StreamDiff"))
			{
				// These values differ from the defaults, so the asserts below prove regis
				// overwrites existing values instead of only filling in missing ones.
				key.SetValue("port-serv", "9000");
				key.SetValue("Title10", "Mon flux");
			}
			RunUntilClosed(new regis());
			using (RegistryKey key = Settings())
			{
				Assert.Equal("8000", key.GetValue("port-serv"));
				Assert.Equal("Flux 10", key.GetValue("Title10"));
			}
		}

		[Fact]
		public void ShowsAWriteErrorThenClosesItself()
		{
			Registry.CurrentUser.DeleteSubKeyTree("StreamDiff", false);
			// A plain file where the key's folder belongs makes CreateSubKey throw under Mono.
			string blocker = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".mono/registry/CurrentUser/streamdiff");
			File.WriteAllText(blocker, "");
			string shown = null;
			// A WinForms timer ticks on the UI thread, including inside the modal dialog's own
			// loop, so it can close the error box that would otherwise block regis.
			Timer dismiss = new Timer();
			dismiss.Interval = 500;
			dismiss.Tick += delegate
			{
				foreach (Form open in Application.OpenForms)
					if (open.Modal)
					{
						// The caption is kept before closing so the assert can tell which dialog
						// appeared.
						shown = open.Text;
						open.Close();
						dismiss.Stop();
						break;
					}
			};
			try
			{
				dismiss.Start();
				TimeSpan elapsed = RunUntilClosed(new regis());
				Assert.Equal("StreamDiffusion - ERREUR", shown);
				Assert.InRange(elapsed.TotalSeconds, 5, 15);
			}
			finally
			{
				dismiss.Dispose();
				// Removed in finally so later runs can create the key again.
				File.Delete(blocker);
			}
		}

		static Bitmap Frame(Control control)
		{
			// The caller owns the returned bitmap.
			Bitmap frame = new Bitmap(control.Width, control.Height);
			control.DrawToBitmap(frame, new Rectangle(Point.Empty, control.Size));
			return frame;
		}

		[Fact]
		public void SpinnerTurnsInTickColorOnceStarted()
		{
			using (Form form = new Form())
			using (OptimizedCircularProgressControl spinner = new OptimizedCircularProgressControl())
			{
				spinner.Size = new Size(38, 37);
				spinner.BackColor = Color.Transparent;
				spinner.TickColor = Color.Red;
				spinner.Interval = 60;
				form.Controls.Add(spinner);
				form.Show();
				spinner.Start();
				Bitmap first = Frame(spinner);
				Stopwatch watch = Stopwatch.StartNew();
				// DoEvents pumps messages so the 60 ms spinner timer ticks and repaints several
				// times within 300 ms.
				while (watch.ElapsedMilliseconds < 300)
					Application.DoEvents();
				Bitmap later = Frame(spinner);
				int ticks = 0, changed = 0;
				for (int x = 0; x < first.Width; x++)
					for (int y = 0; y < first.Height; y++)
					{
						// ToArgb compares only the colour value, not the name that a Color also
						// carries.
						if (first.GetPixel(x, y).ToArgb() == Color.Red.ToArgb())
							ticks++;
						if (first.GetPixel(x, y) != later.GetPixel(x, y))
							changed++;
					}
				Assert.NotEqual(0, ticks);
				Assert.NotEqual(0, changed);
			}
		}
	}
}
