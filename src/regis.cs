/*
 * Shows a small borderless, always-on-top splash window that writes a fixed set of default string
 * values under the current user's StreamDiff registry key and then closes itself. Main runs the
 * message loop with this form. The Load handler starts the spinning progress control, opens or
 * creates the key, writes every value, then releases the key handles and starts the timer in its
 * finally block. Five seconds later, the timer's tick stops the timer and closes the form, which
 * returns from Application.Run and ends the program. Any exception raised while writing is
 * reported in a message box rather than rethrown.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Threading;


namespace Sample
{
	public class regis : System.Windows.Forms.Form
	{
		/// <summary>
		/// Owns timer1, which InitializeComponent creates with this container, so disposing the
		/// container in Dispose also disposes the timer.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Interval is 5000 ms. It is started only from the finally block of regis_Load, so the
		/// countdown begins after the registry writes, or after the error box, has finished.
		/// </summary>
		private System.Windows.Forms.Timer timer1;
		/// <summary>
		/// Started at the very beginning of regis_Load, before the registry work, so it is already
		/// spinning while the values are written.
		/// </summary>
		private OptimizedCircularProgressControl optimizedCircularProgressControl1;

		/// <summary>
		/// Managed components are released only when disposing is true. The base call runs in both
		/// cases so the underlying window handle is still freed.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(regis));
			this.label1 = new System.Windows.Forms.Label();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.optimizedCircularProgressControl1 = new OptimizedCircularProgressControl();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.ForeColor = System.Drawing.Color.White;
			this.label1.Location = new System.Drawing.Point(52, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(176, 37);
			this.label1.TabIndex = 1;
			this.label1.Text = "Fin de l\'installation ...";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.label1.Click += new System.EventHandler(this.label1_Click);
			// 
			// timer1
			// 
			this.timer1.Interval = 5000;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// optimizedCircularProgressControl1
			// 
			this.optimizedCircularProgressControl1.BackColor = System.Drawing.Color.Transparent;
			this.optimizedCircularProgressControl1.ForeColor = System.Drawing.Color.White;
			this.optimizedCircularProgressControl1.Interval = 60;
			this.optimizedCircularProgressControl1.Location = new System.Drawing.Point(8, 12);
			this.optimizedCircularProgressControl1.MinimumSize = new System.Drawing.Size(28, 28);
			this.optimizedCircularProgressControl1.Name = "optimizedCircularProgressControl1";
			this.optimizedCircularProgressControl1.Rotation = Sample.OptimizedCircularProgressControl.Direction.CLOCKWISE;
			this.optimizedCircularProgressControl1.Size = new System.Drawing.Size(38, 37);
			this.optimizedCircularProgressControl1.StartAngle = 30F;
			this.optimizedCircularProgressControl1.TabIndex = 3;
			this.optimizedCircularProgressControl1.TickColor = System.Drawing.Color.White;
			// 
			// regis
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(34)), ((System.Byte)(34)), ((System.Byte)(34)));
			this.ClientSize = new System.Drawing.Size(233, 61);
			this.ControlBox = false;
			this.Controls.Add(this.optimizedCircularProgressControl1);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "regis";
			this.Opacity = 0.9;
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "RegInstall";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.regis_Load);
			this.ResumeLayout(false);

		}
		#endregion

		public regis()
		{
			// Must run before Load fires, because regis_Load uses timer1 and the progress control,
			// which stay null until this call creates them.
			InitializeComponent();
		}

		/// <summary>
		/// Windows Forms needs the UI thread in a single-threaded COM apartment, for example for
		/// dialogs such as the MessageBox shown on error.
		/// </summary>
		[STAThread]
		static void Main()
		{
			// Blocks until the form closes, which happens from timer1_Tick, so process lifetime is
			// the splash lifetime.
			Application.Run(new regis());
		}

		private void regis_Load(object sender, System.EventArgs e)
		{
			optimizedCircularProgressControl1.Start();
			RegistryKey regKey = Registry.CurrentUser;
			RegistryKey regKeys = null;
			try  
			{
				// Passing true opens the key for writing. OpenSubKey returns null when the key
				// does not exist, which is what triggers the create branch below. If the key
				// already exists, values with the same names are overwritten and any others are
				// left in place.
				regKeys = regKey.OpenSubKey("StreamDiff", true);
				if(regKeys == null)  
				{  
					regKeys = regKey.CreateSubKey("StreamDiff");
				}
				// Every value is written as a string, including numeric ones such as ports, kbps
				// and sectitre, so any code reading them back must parse them.
				regKeys.SetValue("regis", "ok");
				regKeys.SetValue("Adresse-serv", "localhost");
				regKeys.SetValue("port-serv", "8000");
				regKeys.SetValue("mdp-serv", "changez-moi");
				regKeys.SetValue("nom", "StreamDiffusion");
				regKeys.SetValue("genre", "/");
				regKeys.SetValue("url", "http://www.radio.example");
				regKeys.SetValue("mount-serv", "/");
				regKeys.SetValue("irc", "IRC");
				regKeys.SetValue("icq", "ICQ");
				regKeys.SetValue("aim", "AIM");
				regKeys.SetValue("kbps", "128");
				regKeys.SetValue("recoauto", "oui");
				regKeys.SetValue("public", "oui");
				regKeys.SetValue("encodage", "mp3");
				regKeys.SetValue("type-serv", "shout");
				// Per-stream settings repeat as groups of fifteen names. The first group has no
				// suffix and the following groups use suffixes 2 through 10, giving ten groups. A
				// new per-stream setting has to be added to each group to keep them aligned.
				regKeys.SetValue("Adresse-serv2", "localhost");
				regKeys.SetValue("port-serv2", "8000");
				regKeys.SetValue("mdp-serv2", "changez-moi");
				regKeys.SetValue("nom2", "StreamDiffusion");
				regKeys.SetValue("genre2", "/");
				regKeys.SetValue("url2", "http://www.radio.example");
				regKeys.SetValue("mount-serv2", "/");
				regKeys.SetValue("irc2", "IRC");
				regKeys.SetValue("icq2", "ICQ");
				regKeys.SetValue("aim2", "AIM");
				regKeys.SetValue("kbps2", "128");
				regKeys.SetValue("recoauto2", "oui");
				regKeys.SetValue("public2", "oui");
				regKeys.SetValue("encodage2", "mp3");
				regKeys.SetValue("type-serv2", "shout");
				regKeys.SetValue("Adresse-serv3", "localhost");
				regKeys.SetValue("port-serv3", "8000");
				regKeys.SetValue("mdp-serv3", "changez-moi");
				regKeys.SetValue("nom3", "StreamDiff Radio");
				regKeys.SetValue("genre3", "/");
				regKeys.SetValue("url3", "http://www.radio.example");
				regKeys.SetValue("mount-serv3", "/");
				regKeys.SetValue("irc3", "IRC");
				regKeys.SetValue("icq3", "ICQ");
				regKeys.SetValue("aim3", "AIM");
				regKeys.SetValue("kbps3", "128");
				regKeys.SetValue("recoauto3", "oui");
				regKeys.SetValue("public3", "oui");
				regKeys.SetValue("encodage3", "mp3");
				regKeys.SetValue("type-serv3", "shout");
				regKeys.SetValue("Adresse-serv4", "localhost");
				regKeys.SetValue("port-serv4", "8000");
				regKeys.SetValue("mdp-serv4", "changez-moi");
				regKeys.SetValue("nom4", "StreamDiffusion");
				regKeys.SetValue("genre4", "/");
				regKeys.SetValue("url4", "http://www.radio.example");
				regKeys.SetValue("mount-serv4", "/");
				regKeys.SetValue("irc4", "IRC");
				regKeys.SetValue("icq4", "ICQ");
				regKeys.SetValue("aim4", "AIM");
				regKeys.SetValue("kbps4", "128");
				regKeys.SetValue("recoauto4", "oui");
				regKeys.SetValue("public4", "oui");
				regKeys.SetValue("encodage4", "mp3");
				regKeys.SetValue("type-serv4", "shout");
				regKeys.SetValue("Adresse-serv5", "localhost");
				regKeys.SetValue("port-serv5", "8000");
				regKeys.SetValue("mdp-serv5", "changez-moi");
				regKeys.SetValue("nom5", "StreamDiffusion");
				regKeys.SetValue("genre5", "/");
				regKeys.SetValue("url5", "http://www.radio.example");
				regKeys.SetValue("mount-serv5", "/");
				regKeys.SetValue("irc5", "IRC");
				regKeys.SetValue("icq5", "ICQ");
				regKeys.SetValue("aim5", "AIM");
				regKeys.SetValue("kbps5", "128");
				regKeys.SetValue("recoauto5", "oui");
				regKeys.SetValue("public5", "oui");
				regKeys.SetValue("encodage5", "mp3");
				regKeys.SetValue("type-serv5", "shout");
				regKeys.SetValue("Adresse-serv6", "localhost");
				regKeys.SetValue("port-serv6", "8000");
				regKeys.SetValue("mdp-serv6", "changez-moi");
				regKeys.SetValue("nom6", "StreamDiffusion");
				regKeys.SetValue("genre6", "/");
				regKeys.SetValue("url6", "http://www.radio.example");
				regKeys.SetValue("mount-serv6", "/");
				regKeys.SetValue("irc6", "IRC");
				regKeys.SetValue("icq6", "ICQ");
				regKeys.SetValue("aim6", "AIM");
				regKeys.SetValue("kbps6", "128");
				regKeys.SetValue("recoauto6", "oui");
				regKeys.SetValue("public6", "oui");
				regKeys.SetValue("encodage6", "mp3");
				regKeys.SetValue("type-serv6", "shout");
				regKeys.SetValue("Adresse-serv7", "localhost");
				regKeys.SetValue("port-serv7", "8000");
				regKeys.SetValue("mdp-serv7", "changez-moi");
				regKeys.SetValue("nom7", "StreamDiffusion");
				regKeys.SetValue("genre7", "/");
				regKeys.SetValue("url7", "http://www.radio.example");
				regKeys.SetValue("mount-serv7", "/");
				regKeys.SetValue("irc7", "IRC");
				regKeys.SetValue("icq7", "ICQ");
				regKeys.SetValue("aim7", "AIM");
				regKeys.SetValue("kbps7", "128");
				regKeys.SetValue("recoauto7", "oui");
				regKeys.SetValue("public7", "oui");
				regKeys.SetValue("encodage7", "mp3");
				regKeys.SetValue("type-serv7", "shout");
				regKeys.SetValue("Adresse-serv8", "localhost");
				regKeys.SetValue("port-serv8", "8000");
				regKeys.SetValue("mdp-serv8", "changez-moi");
				regKeys.SetValue("nom8", "StreamDiffusion");
				regKeys.SetValue("genre8", "/");
				regKeys.SetValue("url8", "http://www.radio.example");
				regKeys.SetValue("mount-serv8", "/");
				regKeys.SetValue("irc8", "IRC");
				regKeys.SetValue("icq8", "ICQ");
				regKeys.SetValue("aim8", "AIM");
				regKeys.SetValue("kbps8", "128");
				regKeys.SetValue("recoauto8", "oui");
				regKeys.SetValue("public8", "oui");
				regKeys.SetValue("encodage8", "mp3");
				regKeys.SetValue("type-serv8", "shout");
				regKeys.SetValue("Adresse-serv9", "localhost");
				regKeys.SetValue("port-serv9", "8000");
				regKeys.SetValue("mdp-serv9", "changez-moi");
				regKeys.SetValue("nom9", "StreamDiffusion");
				regKeys.SetValue("genre9", "/");
				regKeys.SetValue("url9", "http://www.radio.example");
				regKeys.SetValue("mount-serv9", "/");
				regKeys.SetValue("irc9", "IRC");
				regKeys.SetValue("icq9", "ICQ");
				regKeys.SetValue("aim9", "AIM");
				regKeys.SetValue("kbps9", "128");
				regKeys.SetValue("recoauto9", "oui");
				regKeys.SetValue("public9", "oui");
				regKeys.SetValue("encodage9", "mp3");
				regKeys.SetValue("type-serv9", "shout");
				regKeys.SetValue("Adresse-serv10", "localhost");
				regKeys.SetValue("port-serv10", "8000");
				regKeys.SetValue("mdp-serv10", "changez-moi");
				regKeys.SetValue("nom10", "StreamDiffusion");
				regKeys.SetValue("genre10", "/");
				regKeys.SetValue("url10", "http://www.radio.example");
				regKeys.SetValue("mount-serv10", "/");
				regKeys.SetValue("irc10", "IRC");
				regKeys.SetValue("icq10", "ICQ");
				regKeys.SetValue("aim10", "AIM");
				regKeys.SetValue("kbps10", "128");
				regKeys.SetValue("recoauto10", "oui");
				regKeys.SetValue("public10", "oui");
				regKeys.SetValue("encodage10", "mp3");
				regKeys.SetValue("type-serv10", "shout");
				// From here on the values are not per stream: sectitre and sectitre2, five FTP
				// settings, Title1 through Title10 (one per stream group), and EncodeTit.
				regKeys.SetValue("sectitre", "1000");
				regKeys.SetValue("sectitre2", "15000");
				regKeys.SetValue("ftp_adresse", "yourdomain.com");
				regKeys.SetValue("ftp_mdp", "password");
				regKeys.SetValue("ftp_user", "user");
				regKeys.SetValue("ftp_directory", "www");
				regKeys.SetValue("ftp_name", "titre.txt");
				regKeys.SetValue("Title1", "Cliquez ICI ...");
				regKeys.SetValue("Title2", "Flux 2");
				regKeys.SetValue("Title3", "Flux 3");
				regKeys.SetValue("Title4", "Flux 4");
				regKeys.SetValue("Title5", "Flux 5");
				regKeys.SetValue("Title6", "Flux 6");
				regKeys.SetValue("Title7", "Flux 7");
				regKeys.SetValue("Title8", "Flux 8");
				regKeys.SetValue("Title9", "Flux 9");
				regKeys.SetValue("Title10", "Flux 10");
				regKeys.SetValue("EncodeTit", "1");
			}  
			catch(Exception ex)  
			{
				// Writes are not rolled back, so values set before the failing call remain in the
				// registry.
				MessageBox.Show(ex.Message, "StreamDiffusion - ERREUR", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}  
			finally  
			{
				// Runs on both the success and the failure path, after the error message has been
				// acknowledged, so the form closes itself on the first tick either way.
				if(regKeys != null)
					regKeys.Close();
				regKey.Close();
				// Starting the timer is the only thing that makes the form close, which is why it
				// sits in finally rather than at the end of the try block.
				timer1.Start();
			}  
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// Stopped before closing so a second tick cannot call Close on a form that is already
			// closing.
			timer1.Stop();
			Close();
		}

		private void label1_Click(object sender, System.EventArgs e)
		{
		}

	}
}
