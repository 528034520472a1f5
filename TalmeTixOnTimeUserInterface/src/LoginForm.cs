/*
 * Signs a user in. Load takes the AppSettings from the AppDomain and fills in the last login id.
 * OK looks up the user by login id and compares the stored hash with the hash of the typed
 * password. It then rejects inactive users. On success it saves the login id in the settings and
 * stores the user, then closes with OK.
 */
namespace TalmeTix.OnTime.UserInterface
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using TalmeTix.Common.Utilities;
	using TalmeTix.OnTime.DataLayer;
	using TalmeTix.OnTime.Settings;

	/// <summary>
	/// Signs a user in with login id and password; on OK the user is in the AppDomain under
	/// "CurrentUser".
	/// </summary>
	public class LoginForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label loginLabel;
		private System.Windows.Forms.TextBox loginTextBox;
		private System.Windows.Forms.Label passwordLabel;
		private System.Windows.Forms.TextBox passwordTextBox;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;

		/// <summary>
		/// Set by Load and used by OK, so Load must run first.
		/// </summary>
		private AppSettings settings;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public LoginForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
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
			this.loginLabel = new System.Windows.Forms.Label();
			this.loginTextBox = new System.Windows.Forms.TextBox();
			this.passwordLabel = new System.Windows.Forms.Label();
			this.passwordTextBox = new System.Windows.Forms.TextBox();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// loginLabel
			// 
			this.loginLabel.Location = new System.Drawing.Point(12, 16);
			this.loginLabel.Name = "loginLabel";
			this.loginLabel.Size = new System.Drawing.Size(80, 20);
			this.loginLabel.TabIndex = 0;
			this.loginLabel.Text = "Login id:";
			// 
			// loginTextBox
			// 
			this.loginTextBox.Location = new System.Drawing.Point(96, 14);
			this.loginTextBox.Name = "loginTextBox";
			this.loginTextBox.Size = new System.Drawing.Size(192, 20);
			this.loginTextBox.TabIndex = 1;
			// 
			// passwordLabel
			// 
			this.passwordLabel.Location = new System.Drawing.Point(12, 44);
			this.passwordLabel.Name = "passwordLabel";
			this.passwordLabel.Size = new System.Drawing.Size(80, 20);
			this.passwordLabel.TabIndex = 2;
			this.passwordLabel.Text = "Password:";
			// 
			// passwordTextBox
			// 
			this.passwordTextBox.Location = new System.Drawing.Point(96, 42);
			this.passwordTextBox.Name = "passwordTextBox";
			this.passwordTextBox.PasswordChar = '*';
			this.passwordTextBox.Size = new System.Drawing.Size(192, 20);
			this.passwordTextBox.TabIndex = 3;
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(132, 80);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 4;
			this.okButton.Text = "&OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(213, 80);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 5;
			this.cancelButton.Text = "&Cancel";
			// 
			// LoginForm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(300, 115);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.passwordTextBox);
			this.Controls.Add(this.passwordLabel);
			this.Controls.Add(this.loginTextBox);
			this.Controls.Add(this.loginLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LoginForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "OnTime Login";
			this.Load += new System.EventHandler(this.LoginForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void LoginForm_Load(object sender, System.EventArgs e)
		{
			settings = (AppSettings)AppDomain.CurrentDomain.GetData("AppSettings");
			loginTextBox.Text = settings.LastLogginId;
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			// A missing user and a wrong password get the same message.
			User user = new Users().GetByLoginId(loginTextBox.Text);
			// Only the hash of a password is stored.
			if (user == null || user.Password != Security.ComputeHash(passwordTextBox.Text))
			{
				MessageBox.Show("The login id or password is not correct.", "Login Failed");
				return;
			}
			// Checked only once the password matches.
			if (!user.IsActive)
			{
				MessageBox.Show("This user is inactive.", "Login Failed");
				return;
			}
			// Saved only on success, so the next Load offers it again.
			settings.LastLogginId = loginTextBox.Text;
			settings.Serialize();
			// Stored before closing, so the caller can read it once ShowDialog returns.
			AppDomain.CurrentDomain.SetData("CurrentUser", user);
			this.DialogResult = DialogResult.OK;
		}
	}
}
