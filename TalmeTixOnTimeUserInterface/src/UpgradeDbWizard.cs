namespace TalmeTix.OnTime.UserInterface
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// Asks to upgrade a database made by an earlier version; Upgrade returns DialogResult.Yes.
	/// </summary>
	public class UpgradeDbWizard : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label infoLabel;
		private System.Windows.Forms.Button upgradeButton;
		private System.Windows.Forms.Button cancelButton;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public UpgradeDbWizard()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// The database to upgrade, named in the text.
		/// </summary>
		public string DatabaseName
		{
			set
			{
				infoLabel.Text = "The database " + value + " was made by an earlier version of OnTime and must be upgraded before this version can use it. "
					+ "Back up the database before you upgrade it.\r\n\r\nUpgrade the database now?";
			}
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
			this.infoLabel = new System.Windows.Forms.Label();
			this.upgradeButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// infoLabel
			// 
			this.infoLabel.Location = new System.Drawing.Point(12, 12);
			this.infoLabel.Name = "infoLabel";
			this.infoLabel.Size = new System.Drawing.Size(376, 88);
			this.infoLabel.TabIndex = 0;
			// 
			// upgradeButton
			// 
			this.upgradeButton.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.upgradeButton.Location = new System.Drawing.Point(232, 112);
			this.upgradeButton.Name = "upgradeButton";
			this.upgradeButton.TabIndex = 1;
			this.upgradeButton.Text = "&Upgrade";
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(313, 112);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 2;
			this.cancelButton.Text = "&Cancel";
			// 
			// UpgradeDbWizard
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(400, 147);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.upgradeButton);
			this.Controls.Add(this.infoLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UpgradeDbWizard";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Upgrade Database";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
