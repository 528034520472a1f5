namespace TalmeTix.OnTime.UserInterface
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// Shows what startup is doing until the main window opens.
	/// </summary>
	public class SplashScreenForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label titleLabel;
		private System.Windows.Forms.Label messageLabel;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SplashScreenForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// The startup step shown; it appears on the next Refresh().
		/// </summary>
		public string CurrentMessage
		{
			set{messageLabel.Text = value;}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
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
			this.titleLabel = new System.Windows.Forms.Label();
			this.messageLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// titleLabel
			// 
			this.titleLabel.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 20F, System.Drawing.FontStyle.Bold);
			this.titleLabel.Location = new System.Drawing.Point(16, 24);
			this.titleLabel.Name = "titleLabel";
			this.titleLabel.Size = new System.Drawing.Size(328, 40);
			this.titleLabel.TabIndex = 0;
			this.titleLabel.Text = "OnTime";
			this.titleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// messageLabel
			// 
			this.messageLabel.Location = new System.Drawing.Point(16, 88);
			this.messageLabel.Name = "messageLabel";
			this.messageLabel.Size = new System.Drawing.Size(328, 20);
			this.messageLabel.TabIndex = 1;
			this.messageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// SplashScreenForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(360, 128);
			this.Controls.Add(this.messageLabel);
			this.Controls.Add(this.titleLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.ControlBox = false;
			this.Name = "SplashScreenForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "OnTime";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
