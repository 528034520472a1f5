namespace TalmeTix.OnTime.UserInterface
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using TalmeTix.OnTime.DataLayer;

	/// <summary>
	/// After an upgrade from before security roles, picks the role given to the existing
	/// non-admin users.
	/// </summary>
	public class UpgradeInfoForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label infoLabel;
		private System.Windows.Forms.ComboBox rolesComboBox;
		private System.Windows.Forms.Button okButton;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public UpgradeInfoForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// The SecurityRoleId of the role picked.
		/// </summary>
		public int SelectedSecurityRoleId
		{
			get{return (int)rolesComboBox.SelectedValue;}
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
			this.rolesComboBox = new System.Windows.Forms.ComboBox();
			this.okButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// infoLabel
			// 
			this.infoLabel.Location = new System.Drawing.Point(12, 12);
			this.infoLabel.Name = "infoLabel";
			this.infoLabel.Size = new System.Drawing.Size(336, 44);
			this.infoLabel.TabIndex = 0;
			this.infoLabel.Text = "This version controls access with security roles. Choose the role to give the existing users other than the built-in administrator:";
			// 
			// rolesComboBox
			// 
			this.rolesComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.rolesComboBox.Location = new System.Drawing.Point(12, 64);
			this.rolesComboBox.Name = "rolesComboBox";
			this.rolesComboBox.Size = new System.Drawing.Size(336, 21);
			this.rolesComboBox.TabIndex = 1;
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(273, 100);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 2;
			this.okButton.Text = "&OK";
			// 
			// UpgradeInfoForm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(360, 135);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.rolesComboBox);
			this.Controls.Add(this.infoLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UpgradeInfoForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Security Role for Existing Users";
			this.Load += new System.EventHandler(this.UpgradeInfoForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void UpgradeInfoForm_Load(object sender, System.EventArgs e)
		{
			rolesComboBox.DisplayMember = "RoleName";
			rolesComboBox.ValueMember = "SecurityRoleId";
			rolesComboBox.DataSource = new SecurityRoles().GetAllDataSet(false);
		}
	}
}
