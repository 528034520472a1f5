/*
 * Adds a user or edits the one passed in, and saves it. On Load the role list is bound and, when a
 * user was given, its fields are copied into the controls. On OK the input is checked, copied back
 * into the user and saved: added when its UserId is 0, updated otherwise. The `user` field links
 * the two handlers. When the saved user is the signed-in one, the "CurrentUser" entry in the
 * AppDomain is replaced, so the rest of the program sees the changes.
 */
namespace TalmeTix.OnTime.UserInterface
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using TalmeTix.Common.Utilities;
	using TalmeTix.OnTime.DataLayer;

	/// <summary>
	/// Adds a user, or edits the one given. The password is kept as its hash and changes only
	/// when it is typed again.
	/// </summary>
	public class AddEditUserForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox firstNameTextBox;
		private System.Windows.Forms.TextBox lastNameTextBox;
		private System.Windows.Forms.TextBox emailTextBox;
		private System.Windows.Forms.TextBox loginIdTextBox;
		private System.Windows.Forms.TextBox passwordTextBox;
		private System.Windows.Forms.TextBox confirmPasswordTextBox;
		private System.Windows.Forms.TextBox windowsIdTextBox;
		private System.Windows.Forms.CheckBox useWindowsAuthCheckBox;
		private System.Windows.Forms.CheckBox isActiveCheckBox;
		private System.Windows.Forms.ComboBox securityRoleComboBox;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		/// <summary>
		/// Null means add mode. On OK it is filled in or created, and after saving it holds the
		/// database id.
		/// </summary>
		private User user;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public AddEditUserForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Only stores the user; the controls are filled later by Load.
		/// </summary>
		public AddEditUserForm(User user) : this()
		{
			this.user = user;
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
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.firstNameTextBox = new System.Windows.Forms.TextBox();
			this.lastNameTextBox = new System.Windows.Forms.TextBox();
			this.emailTextBox = new System.Windows.Forms.TextBox();
			this.loginIdTextBox = new System.Windows.Forms.TextBox();
			this.passwordTextBox = new System.Windows.Forms.TextBox();
			this.confirmPasswordTextBox = new System.Windows.Forms.TextBox();
			this.windowsIdTextBox = new System.Windows.Forms.TextBox();
			this.useWindowsAuthCheckBox = new System.Windows.Forms.CheckBox();
			this.isActiveCheckBox = new System.Windows.Forms.CheckBox();
			this.securityRoleComboBox = new System.Windows.Forms.ComboBox();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(12, 15);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(104, 16);
			this.label1.Text = "First name:";
			// 
			// firstNameTextBox
			// 
			this.firstNameTextBox.Location = new System.Drawing.Point(120, 12);
			this.firstNameTextBox.Name = "firstNameTextBox";
			this.firstNameTextBox.Size = new System.Drawing.Size(200, 20);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(12, 41);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(104, 16);
			this.label2.Text = "Last name:";
			// 
			// lastNameTextBox
			// 
			this.lastNameTextBox.Location = new System.Drawing.Point(120, 38);
			this.lastNameTextBox.Name = "lastNameTextBox";
			this.lastNameTextBox.Size = new System.Drawing.Size(200, 20);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(12, 67);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(104, 16);
			this.label3.Text = "E-mail:";
			// 
			// emailTextBox
			// 
			this.emailTextBox.Location = new System.Drawing.Point(120, 64);
			this.emailTextBox.Name = "emailTextBox";
			this.emailTextBox.Size = new System.Drawing.Size(200, 20);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(12, 93);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(104, 16);
			this.label4.Text = "Login id:";
			// 
			// loginIdTextBox
			// 
			this.loginIdTextBox.Location = new System.Drawing.Point(120, 90);
			this.loginIdTextBox.Name = "loginIdTextBox";
			this.loginIdTextBox.Size = new System.Drawing.Size(200, 20);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(12, 119);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(104, 16);
			this.label5.Text = "Password:";
			// 
			// passwordTextBox
			// 
			this.passwordTextBox.Location = new System.Drawing.Point(120, 116);
			this.passwordTextBox.Name = "passwordTextBox";
			this.passwordTextBox.PasswordChar = '*';
			this.passwordTextBox.Size = new System.Drawing.Size(200, 20);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(12, 145);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(104, 16);
			this.label6.Text = "Confirm password:";
			// 
			// confirmPasswordTextBox
			// 
			this.confirmPasswordTextBox.Location = new System.Drawing.Point(120, 142);
			this.confirmPasswordTextBox.Name = "confirmPasswordTextBox";
			this.confirmPasswordTextBox.PasswordChar = '*';
			this.confirmPasswordTextBox.Size = new System.Drawing.Size(200, 20);
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(12, 171);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(104, 16);
			this.label7.Text = "Windows id:";
			// 
			// windowsIdTextBox
			// 
			this.windowsIdTextBox.Location = new System.Drawing.Point(120, 168);
			this.windowsIdTextBox.Name = "windowsIdTextBox";
			this.windowsIdTextBox.Size = new System.Drawing.Size(200, 20);

			// 
			// useWindowsAuthCheckBox
			// 
			this.useWindowsAuthCheckBox.Location = new System.Drawing.Point(120, 192);
			this.useWindowsAuthCheckBox.Name = "useWindowsAuthCheckBox";
			this.useWindowsAuthCheckBox.Size = new System.Drawing.Size(200, 20);
			this.useWindowsAuthCheckBox.Text = "Use Windows login";
			// 
			// isActiveCheckBox
			// 
			this.isActiveCheckBox.Checked = true;
			this.isActiveCheckBox.Location = new System.Drawing.Point(120, 216);
			this.isActiveCheckBox.Name = "isActiveCheckBox";
			this.isActiveCheckBox.Size = new System.Drawing.Size(200, 20);
			this.isActiveCheckBox.Text = "Active";
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(12, 245);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(104, 16);
			this.label8.Text = "Security role:";
			// 
			// securityRoleComboBox
			// 
			this.securityRoleComboBox.DisplayMember = "RoleName";
			this.securityRoleComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.securityRoleComboBox.Location = new System.Drawing.Point(120, 242);
			this.securityRoleComboBox.Name = "securityRoleComboBox";
			this.securityRoleComboBox.Size = new System.Drawing.Size(200, 21);
			this.securityRoleComboBox.ValueMember = "SecurityRoleId";
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(164, 280);
			this.okButton.Name = "okButton";
			this.okButton.Text = "&OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(245, 280);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Text = "&Cancel";
			// 
			// AddEditUserForm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(332, 315);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.label1, this.firstNameTextBox, this.label2, this.lastNameTextBox,
				this.label3, this.emailTextBox, this.label4, this.loginIdTextBox,
				this.label5, this.passwordTextBox, this.label6, this.confirmPasswordTextBox,
				this.label7, this.windowsIdTextBox, this.useWindowsAuthCheckBox, this.isActiveCheckBox,
				this.label8, this.securityRoleComboBox, this.okButton, this.cancelButton});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AddEditUserForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Add User";
			this.Load += new System.EventHandler(this.AddEditUserForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void AddEditUserForm_Load(object sender, System.EventArgs e)
		{
			// Admin roles come last, so a new user does not start as an administrator.
			DataTable roles = new SecurityRoles().GetAllDataSet(true);
			// IsAdmin sorts false before true. Binding then selects row 0, so a new user starts on
			// a non-admin role.
			roles.DefaultView.Sort = "IsAdmin, RoleName";
			securityRoleComboBox.DataSource = roles.DefaultView;
			// In add mode the empty boxes, the checked Active box and the first role stay as they
			// are.
			if (user == null)
				return;

			Text = "Edit User";
			firstNameTextBox.Text = user.FirstName;
			lastNameTextBox.Text = user.LastName;
			emailTextBox.Text = user.Email;
			loginIdTextBox.Text = user.LoginId;
			windowsIdTextBox.Text = user.WindowsId;
			useWindowsAuthCheckBox.Checked = user.UseWindowsAuth;
			isActiveCheckBox.Checked = user.IsActive;
			// Matched against the list's ValueMember, SecurityRoleId.
			securityRoleComboBox.SelectedValue = user.SecurityRoleId;
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			// A login id is required only when Windows login is off. A value of only spaces counts
			// as empty.
			if (!useWindowsAuthCheckBox.Checked && loginIdTextBox.Text.Trim() == "")
			{
				MessageBox.Show("Please enter a login id.", "Login Id Required");
				return;
			}
			// When editing, both boxes may be left empty. They then match, and the stored hash is
			// kept.
			if (passwordTextBox.Text != confirmPasswordTextBox.Text)
			{
				MessageBox.Show("The password and its confirmation differ.", "Passwords Differ");
				return;
			}

			// A new User has UserId 0, which later selects AddUser.
			if (user == null)
				user = new User();
			user.FirstName = firstNameTextBox.Text;
			user.LastName = lastNameTextBox.Text;
			user.Email = emailTextBox.Text;
			user.LoginId = loginIdTextBox.Text;
			// A new user always gets a hash, of the empty password if none was typed.
			if (passwordTextBox.Text != "" || user.Password == null)
				user.Password = Security.ComputeHash(passwordTextBox.Text);
			user.WindowsId = windowsIdTextBox.Text;
			user.UseWindowsAuth = useWindowsAuthCheckBox.Checked;
			user.IsActive = isActiveCheckBox.Checked;
			// SelectedValue is the SecurityRoleId of the chosen row in the DataView.
			user.SecurityRoleId = (int)securityRoleComboBox.SelectedValue;

			// The signed-in user keeps this session's settings, and the main window, which saves
			// the user again on exit, gets the saved record and its new permissions.
			User currentUser = (User)AppDomain.CurrentDomain.GetData("CurrentUser");
			// An unsaved user (id 0) can never match. Editing user 7 while signed in as 7 gives
			// true.
			bool isCurrentUser = user.UserId != 0 && user.UserId == currentUser.UserId;
			if (isCurrentUser)
				user.Settings = currentUser.Settings;

			Users users = new Users();
			// AddUser returns the new id, so a second save through this object would update, not
			// add.
			if (user.UserId == 0)
				user.UserId = users.AddUser(user);
			else
				users.UpdateUser(user);

			if (isCurrentUser)
			{
				// Rebuilt after saving, because the role may have changed.
				user.Permissions = new SecurityPermissions(user.SecurityRoleId);
				AppDomain.CurrentDomain.SetData("CurrentUser", user);
			}
			// This closes the modal dialog. Each failed check returns earlier and leaves it open.
			DialogResult = DialogResult.OK;
		}
	}
}
