/*
 * Reads the shared settings when the dialog loads, fills the boxes from their registration details
 * and allows continuing the trial only while the demo end date lies ahead. Activate and Continue
 * Trial first copy every box back into those same details and serialize the settings. Only then is
 * the dialog result decided, so typed entries are kept even when activation fails. Activate closes
 * with OK only when the key checks out for the typed company name; Cancel closes with
 * DialogResult.Cancel through the form's CancelButton.
 */
namespace TalmeTix.OnTime.UserInterface
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using TalmeTix.Common.Utilities;
	using TalmeTix.OnTime.Settings;

	/// <summary>
	/// Shows the trial's days left and takes the product key and contact details; at startup
	/// Cancel ends the program.
	/// </summary>
	public class RegistrationForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage activationTabPage;
		private System.Windows.Forms.TabPage contactTabPage;
		private System.Windows.Forms.Label trialLabel;
		private System.Windows.Forms.Label companyLabel;
		private System.Windows.Forms.TextBox companyTextBox;
		private System.Windows.Forms.Label keyLabel;
		private System.Windows.Forms.TextBox keyTextBox;
		private System.Windows.Forms.Label firstNameLabel;
		private System.Windows.Forms.TextBox firstNameTextBox;
		private System.Windows.Forms.Label lastNameLabel;
		private System.Windows.Forms.TextBox lastNameTextBox;
		private System.Windows.Forms.Label emailLabel;
		private System.Windows.Forms.TextBox emailTextBox;
		private System.Windows.Forms.Label usersLabel;
		private System.Windows.Forms.TextBox usersTextBox;
		private System.Windows.Forms.Label commentsLabel;
		private System.Windows.Forms.TextBox commentsTextBox;
		private System.Windows.Forms.Button activateButton;
		private System.Windows.Forms.Button trialButton;
		private System.Windows.Forms.Button cancelButton;

		/// <summary>
		/// Set in RegistrationForm_Load; SaveEntries relies on it, so the button handlers work only
		/// after the form has loaded.
		/// </summary>
		private AppSettings settings;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public RegistrationForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// The tab shown first: 0 activation, 1 contact details.
		/// </summary>
		public int SelectedTabIndex
		{
			set{tabControl.SelectedIndex = value;}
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
			this.tabControl = new System.Windows.Forms.TabControl();
			this.activationTabPage = new System.Windows.Forms.TabPage();
			this.contactTabPage = new System.Windows.Forms.TabPage();
			this.trialLabel = new System.Windows.Forms.Label();
			this.companyLabel = new System.Windows.Forms.Label();
			this.companyTextBox = new System.Windows.Forms.TextBox();
			this.keyLabel = new System.Windows.Forms.Label();
			this.keyTextBox = new System.Windows.Forms.TextBox();
			this.firstNameLabel = new System.Windows.Forms.Label();
			this.firstNameTextBox = new System.Windows.Forms.TextBox();
			this.lastNameLabel = new System.Windows.Forms.Label();
			this.lastNameTextBox = new System.Windows.Forms.TextBox();
			this.emailLabel = new System.Windows.Forms.Label();
			this.emailTextBox = new System.Windows.Forms.TextBox();
			this.usersLabel = new System.Windows.Forms.Label();
			this.usersTextBox = new System.Windows.Forms.TextBox();
			this.commentsLabel = new System.Windows.Forms.Label();
			this.commentsTextBox = new System.Windows.Forms.TextBox();
			this.activateButton = new System.Windows.Forms.Button();
			this.trialButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.tabControl.SuspendLayout();
			this.activationTabPage.SuspendLayout();
			this.contactTabPage.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.activationTabPage);
			this.tabControl.Controls.Add(this.contactTabPage);
			this.tabControl.Location = new System.Drawing.Point(8, 8);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(384, 244);
			this.tabControl.TabIndex = 0;
			// 
			// activationTabPage
			// 
			this.activationTabPage.Controls.Add(this.trialLabel);
			this.activationTabPage.Controls.Add(this.companyLabel);
			this.activationTabPage.Controls.Add(this.companyTextBox);
			this.activationTabPage.Controls.Add(this.keyLabel);
			this.activationTabPage.Controls.Add(this.keyTextBox);
			this.activationTabPage.Name = "activationTabPage";
			this.activationTabPage.TabIndex = 0;
			this.activationTabPage.Text = "Activation";
			// 
			// trialLabel
			// 
			this.trialLabel.Location = new System.Drawing.Point(8, 8);
			this.trialLabel.Name = "trialLabel";
			this.trialLabel.Size = new System.Drawing.Size(360, 40);
			this.trialLabel.TabIndex = 0;
			// 
			// companyLabel
			// 
			this.companyLabel.Location = new System.Drawing.Point(8, 58);
			this.companyLabel.Name = "companyLabel";
			this.companyLabel.Size = new System.Drawing.Size(100, 20);
			this.companyLabel.TabIndex = 1;
			this.companyLabel.Text = "Company name:";
			// 
			// companyTextBox
			// 
			this.companyTextBox.Location = new System.Drawing.Point(112, 56);
			this.companyTextBox.Name = "companyTextBox";
			this.companyTextBox.Size = new System.Drawing.Size(248, 20);
			this.companyTextBox.TabIndex = 2;
			// 
			// keyLabel
			// 
			this.keyLabel.Location = new System.Drawing.Point(8, 86);
			this.keyLabel.Name = "keyLabel";
			this.keyLabel.Size = new System.Drawing.Size(100, 20);
			this.keyLabel.TabIndex = 3;
			this.keyLabel.Text = "Product key:";
			// 
			// keyTextBox
			// 
			this.keyTextBox.Location = new System.Drawing.Point(112, 84);
			this.keyTextBox.Name = "keyTextBox";
			this.keyTextBox.Size = new System.Drawing.Size(248, 20);
			this.keyTextBox.TabIndex = 4;
			// 
			// contactTabPage
			// 
			this.contactTabPage.Controls.Add(this.firstNameLabel);
			this.contactTabPage.Controls.Add(this.firstNameTextBox);
			this.contactTabPage.Controls.Add(this.lastNameLabel);
			this.contactTabPage.Controls.Add(this.lastNameTextBox);
			this.contactTabPage.Controls.Add(this.emailLabel);
			this.contactTabPage.Controls.Add(this.emailTextBox);
			this.contactTabPage.Controls.Add(this.usersLabel);
			this.contactTabPage.Controls.Add(this.usersTextBox);
			this.contactTabPage.Controls.Add(this.commentsLabel);
			this.contactTabPage.Controls.Add(this.commentsTextBox);
			this.contactTabPage.Name = "contactTabPage";
			this.contactTabPage.TabIndex = 1;
			this.contactTabPage.Text = "Contact";
			// 
			// firstNameLabel
			// 
			this.firstNameLabel.Location = new System.Drawing.Point(8, 12);
			this.firstNameLabel.Name = "firstNameLabel";
			this.firstNameLabel.Size = new System.Drawing.Size(100, 20);
			this.firstNameLabel.TabIndex = 0;
			this.firstNameLabel.Text = "First name:";
			// 
			// firstNameTextBox
			// 
			this.firstNameTextBox.Location = new System.Drawing.Point(112, 10);
			this.firstNameTextBox.Name = "firstNameTextBox";
			this.firstNameTextBox.Size = new System.Drawing.Size(248, 20);
			this.firstNameTextBox.TabIndex = 1;
			// 
			// lastNameLabel
			// 
			this.lastNameLabel.Location = new System.Drawing.Point(8, 40);
			this.lastNameLabel.Name = "lastNameLabel";
			this.lastNameLabel.Size = new System.Drawing.Size(100, 20);
			this.lastNameLabel.TabIndex = 2;
			this.lastNameLabel.Text = "Last name:";
			// 
			// lastNameTextBox
			// 
			this.lastNameTextBox.Location = new System.Drawing.Point(112, 38);
			this.lastNameTextBox.Name = "lastNameTextBox";
			this.lastNameTextBox.Size = new System.Drawing.Size(248, 20);
			this.lastNameTextBox.TabIndex = 3;
			// 
			// emailLabel
			// 
			this.emailLabel.Location = new System.Drawing.Point(8, 68);
			this.emailLabel.Name = "emailLabel";
			this.emailLabel.Size = new System.Drawing.Size(100, 20);
			this.emailLabel.TabIndex = 4;
			this.emailLabel.Text = "E-mail:";
			// 
			// emailTextBox
			// 
			this.emailTextBox.Location = new System.Drawing.Point(112, 66);
			this.emailTextBox.Name = "emailTextBox";
			this.emailTextBox.Size = new System.Drawing.Size(248, 20);
			this.emailTextBox.TabIndex = 5;
			// 
			// usersLabel
			// 
			this.usersLabel.Location = new System.Drawing.Point(8, 96);
			this.usersLabel.Name = "usersLabel";
			this.usersLabel.Size = new System.Drawing.Size(100, 20);
			this.usersLabel.TabIndex = 6;
			this.usersLabel.Text = "Number of users:";
			// 
			// usersTextBox
			// 
			this.usersTextBox.Location = new System.Drawing.Point(112, 94);
			this.usersTextBox.Name = "usersTextBox";
			this.usersTextBox.Size = new System.Drawing.Size(248, 20);
			this.usersTextBox.TabIndex = 7;
			// 
			// commentsLabel
			// 
			this.commentsLabel.Location = new System.Drawing.Point(8, 124);
			this.commentsLabel.Name = "commentsLabel";
			this.commentsLabel.Size = new System.Drawing.Size(100, 20);
			this.commentsLabel.TabIndex = 8;
			this.commentsLabel.Text = "Comments:";
			// 
			// commentsTextBox
			// 
			this.commentsTextBox.Location = new System.Drawing.Point(112, 122);
			this.commentsTextBox.Multiline = true;
			this.commentsTextBox.Name = "commentsTextBox";
			this.commentsTextBox.Size = new System.Drawing.Size(248, 84);
			this.commentsTextBox.TabIndex = 9;
			// 
			// activateButton
			// 
			this.activateButton.Location = new System.Drawing.Point(128, 264);
			this.activateButton.Name = "activateButton";
			this.activateButton.TabIndex = 1;
			this.activateButton.Text = "&Activate";
			this.activateButton.Click += new System.EventHandler(this.activateButton_Click);
			// 
			// trialButton
			// 
			this.trialButton.Location = new System.Drawing.Point(209, 264);
			this.trialButton.Name = "trialButton";
			this.trialButton.Size = new System.Drawing.Size(100, 23);
			this.trialButton.TabIndex = 2;
			this.trialButton.Text = "Continue &Trial";
			this.trialButton.Click += new System.EventHandler(this.trialButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(315, 264);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 3;
			this.cancelButton.Text = "&Cancel";
			// 
			// RegistrationForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(400, 298);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.trialButton);
			this.Controls.Add(this.activateButton);
			this.Controls.Add(this.tabControl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RegistrationForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "OnTime Activation";
			this.Load += new System.EventHandler(this.RegistrationForm_Load);
			this.tabControl.ResumeLayout(false);
			this.activationTabPage.ResumeLayout(false);
			this.contactTabPage.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void RegistrationForm_Load(object sender, System.EventArgs e)
		{
			// The app domain slot named AppSettings must already hold the program's AppSettings
			// before this form loads.
			settings = (AppSettings)AppDomain.CurrentDomain.GetData("AppSettings");
			RegistrationInfo info = settings.RegistrationInfo;
			companyTextBox.Text = info.CompanyName;
			keyTextBox.Text = info.ProductKey;
			firstNameTextBox.Text = info.ContactFirst;
			lastNameTextBox.Text = info.ContactLast;
			emailTextBox.Text = info.ContactEmail;
			usersTextBox.Text = info.NumOfUsers;
			commentsTextBox.Text = info.Comments;

			// The trial lets the user go on only while it has days left.
			int daysLeft = (settings.DemoExpireDate - DateTime.Today).Days;
			// Days counts whole days, so an expire date equal to today gives 0: the trial button
			// is disabled and the expired text shown; one day ahead gives 1.
			trialButton.Enabled = daysLeft > 0;
			if (daysLeft > 0)
				trialLabel.Text = "Your trial has " + daysLeft + " days left. Enter your company name and product key to activate OnTime.";
			else
				trialLabel.Text = "Your trial has expired. Enter your company name and product key to go on using OnTime.";
		}

		/// <summary>
		/// Writes all seven boxes into the settings' registration details, then persists them with
		/// Serialize.
		/// </summary>
		private void SaveEntries()
		{
			RegistrationInfo info = settings.RegistrationInfo;
			info.CompanyName = companyTextBox.Text;
			info.ProductKey = keyTextBox.Text;
			info.ContactFirst = firstNameTextBox.Text;
			info.ContactLast = lastNameTextBox.Text;
			info.ContactEmail = emailTextBox.Text;
			info.NumOfUsers = usersTextBox.Text;
			info.Comments = commentsTextBox.Text;
			settings.Serialize();
		}

		private void activateButton_Click(object sender, System.EventArgs e)
		{
			// Saving comes before the check, so a rejected key and company name are still stored
			// and shown again next time.
			SaveEntries();
			// The key is checked against the typed company name, the WinWebPro product and the key
			// version this build accepts.
			if (KeyValidator.IsProductRegistered(keyTextBox.Text, companyTextBox.Text, ValidProducts.WinWebPro, OnTimeConstants.CurrentWinKeyVersion))
				this.DialogResult = DialogResult.OK;
			else
				MessageBox.Show("The product key is not valid for this company name.", "Activation Failed");
		}

		private void trialButton_Click(object sender, System.EventArgs e)
		{
			SaveEntries();
			// This button is enabled only while trial days remain, so OK here means the user goes
			// on with the trial.
			this.DialogResult = DialogResult.OK;
		}
	}
}
