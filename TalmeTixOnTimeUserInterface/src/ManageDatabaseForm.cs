/*
 * Creates a new database or opens an existing one, and stores its connection string in the
 * AppDomain's "AppSettings". Load splits any saved connection string back into the four boxes.
 * Create connects without a database and creates the named one. Open connects with the database
 * named and tests the connection. Both check the names first. On success, UseDatabase saves the
 * full string and closes with OK.
 */
namespace TalmeTix.OnTime.UserInterface
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Data.SqlClient;
	using System.Windows.Forms;
	using TalmeTix.OnTime.DataLayer;
	using TalmeTix.OnTime.Settings;

	/// <summary>
	/// Creates a new database or opens an existing one and stores its connection string in the
	/// settings held in the AppDomain.
	/// </summary>
	public class ManageDatabaseForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label serverLabel;
		private System.Windows.Forms.TextBox serverTextBox;
		private System.Windows.Forms.Label databaseLabel;
		private System.Windows.Forms.TextBox databaseTextBox;
		private System.Windows.Forms.Label loginLabel;
		private System.Windows.Forms.TextBox loginTextBox;
		private System.Windows.Forms.Label passwordLabel;
		private System.Windows.Forms.TextBox passwordTextBox;
		private System.Windows.Forms.Button createButton;
		private System.Windows.Forms.Button openButton;
		private System.Windows.Forms.Button cancelButton;

		/// <summary>
		/// Set by Load and changed by UseDatabase.
		/// </summary>
		private AppSettings settings;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ManageDatabaseForm()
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
			this.serverLabel = new System.Windows.Forms.Label();
			this.serverTextBox = new System.Windows.Forms.TextBox();
			this.databaseLabel = new System.Windows.Forms.Label();
			this.databaseTextBox = new System.Windows.Forms.TextBox();
			this.loginLabel = new System.Windows.Forms.Label();
			this.loginTextBox = new System.Windows.Forms.TextBox();
			this.passwordLabel = new System.Windows.Forms.Label();
			this.passwordTextBox = new System.Windows.Forms.TextBox();
			this.createButton = new System.Windows.Forms.Button();
			this.openButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// serverLabel
			// 
			this.serverLabel.Location = new System.Drawing.Point(12, 16);
			this.serverLabel.Name = "serverLabel";
			this.serverLabel.Size = new System.Drawing.Size(100, 20);
			this.serverLabel.TabIndex = 0;
			this.serverLabel.Text = "Server:";
			// 
			// serverTextBox
			// 
			this.serverTextBox.Location = new System.Drawing.Point(116, 14);
			this.serverTextBox.Name = "serverTextBox";
			this.serverTextBox.Size = new System.Drawing.Size(232, 20);
			this.serverTextBox.TabIndex = 1;
			// 
			// databaseLabel
			// 
			this.databaseLabel.Location = new System.Drawing.Point(12, 44);
			this.databaseLabel.Name = "databaseLabel";
			this.databaseLabel.Size = new System.Drawing.Size(100, 20);
			this.databaseLabel.TabIndex = 2;
			this.databaseLabel.Text = "Database name:";
			// 
			// databaseTextBox
			// 
			this.databaseTextBox.Location = new System.Drawing.Point(116, 42);
			this.databaseTextBox.Name = "databaseTextBox";
			this.databaseTextBox.Size = new System.Drawing.Size(232, 20);
			this.databaseTextBox.TabIndex = 3;
			// 
			// loginLabel
			// 
			this.loginLabel.Location = new System.Drawing.Point(12, 72);
			this.loginLabel.Name = "loginLabel";
			this.loginLabel.Size = new System.Drawing.Size(100, 20);
			this.loginLabel.TabIndex = 4;
			this.loginLabel.Text = "Login id:";
			// 
			// loginTextBox
			// 
			this.loginTextBox.Location = new System.Drawing.Point(116, 70);
			this.loginTextBox.Name = "loginTextBox";
			this.loginTextBox.Size = new System.Drawing.Size(232, 20);
			this.loginTextBox.TabIndex = 5;
			// 
			// passwordLabel
			// 
			this.passwordLabel.Location = new System.Drawing.Point(12, 100);
			this.passwordLabel.Name = "passwordLabel";
			this.passwordLabel.Size = new System.Drawing.Size(100, 20);
			this.passwordLabel.TabIndex = 6;
			this.passwordLabel.Text = "Password:";
			// 
			// passwordTextBox
			// 
			this.passwordTextBox.Location = new System.Drawing.Point(116, 98);
			this.passwordTextBox.Name = "passwordTextBox";
			this.passwordTextBox.PasswordChar = '*';
			this.passwordTextBox.Size = new System.Drawing.Size(232, 20);
			this.passwordTextBox.TabIndex = 7;
			// 
			// createButton
			// 
			this.createButton.Location = new System.Drawing.Point(62, 136);
			this.createButton.Name = "createButton";
			this.createButton.Size = new System.Drawing.Size(100, 23);
			this.createButton.TabIndex = 8;
			this.createButton.Text = "C&reate New";
			this.createButton.Click += new System.EventHandler(this.createButton_Click);
			// 
			// openButton
			// 
			this.openButton.Location = new System.Drawing.Point(168, 136);
			this.openButton.Name = "openButton";
			this.openButton.Size = new System.Drawing.Size(100, 23);
			this.openButton.TabIndex = 9;
			this.openButton.Text = "&Open Existing";
			this.openButton.Click += new System.EventHandler(this.openButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(274, 136);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 10;
			this.cancelButton.Text = "&Cancel";
			// 
			// ManageDatabaseForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(360, 172);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.openButton);
			this.Controls.Add(this.createButton);
			this.Controls.Add(this.passwordTextBox);
			this.Controls.Add(this.passwordLabel);
			this.Controls.Add(this.loginTextBox);
			this.Controls.Add(this.loginLabel);
			this.Controls.Add(this.databaseTextBox);
			this.Controls.Add(this.databaseLabel);
			this.Controls.Add(this.serverTextBox);
			this.Controls.Add(this.serverLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ManageDatabaseForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Manage Database (Create or Open)";
			this.Load += new System.EventHandler(this.ManageDatabaseForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void ManageDatabaseForm_Load(object sender, System.EventArgs e)
		{
			settings = (AppSettings)AppDomain.CurrentDomain.GetData("AppSettings");
			// An empty string means none is saved yet, and the boxes stay blank.
			if (settings.ConString != "")
			{
				// The builder reads the server, database, uid and pwd keys that BuildConString
				// writes.
				SqlConnectionStringBuilder current = new SqlConnectionStringBuilder(settings.ConString);
				serverTextBox.Text = current.DataSource;
				databaseTextBox.Text = current.InitialCatalog;
				loginTextBox.Text = current.UserID;
				passwordTextBox.Text = current.Password;
			}
		}

		/// <summary>
		/// The connection string, with or without the database; OnTimeDatabase.GetDatabaseName
		/// reads a lower-case "database=".
		/// </summary>
		private string BuildConString(bool withDatabase)
		{
			// For server "S1", database "Db", login "u" and password "p", true gives
			// "server=S1;database=Db;uid=u;pwd=p" and false gives "server=S1;uid=u;pwd=p".
			return "server=" + serverTextBox.Text + (withDatabase ? ";database=" + databaseTextBox.Text : "")
				+ ";uid=" + loginTextBox.Text + ";pwd=" + passwordTextBox.Text;
		}

		private bool NamesEntered()
		{
			// The database name is needed even for Create, since it names the new database. Login
			// and password may be empty.
			if (serverTextBox.Text.Trim() != "" && databaseTextBox.Text.Trim() != "")
				return true;
			MessageBox.Show("Enter the server and the database name.", "Manage Database");
			return false;
		}

		private void UseDatabase()
		{
			// Always stored with the database, even after Create.
			settings.ConString = BuildConString(true);
			settings.Serialize();
			this.DialogResult = DialogResult.OK;
		}

		private void createButton_Click(object sender, System.EventArgs e)
		{
			if (!NamesEntered())
				return;
			try
			{
				// Connects without the database because it does not exist yet; its name is passed
				// separately.
				new OnTimeDatabase(BuildConString(false)).CreateNewDatabase(databaseTextBox.Text);
			}
			catch (Exception ex)
			{
				// On failure the settings are unchanged and the form stays open.
				MessageBox.Show("The database could not be created: " + ex.Message, "Manage Database");
				return;
			}
			UseDatabase();
		}

		private void openButton_Click(object sender, System.EventArgs e)
		{
			if (!NamesEntered())
				return;
			// A false result leaves the settings unchanged.
			if (!new OnTimeDatabase(BuildConString(true)).CanConnect())
			{
				MessageBox.Show("The database " + databaseTextBox.Text + " on " + serverTextBox.Text + " could not be opened.", "Manage Database");
				return;
			}
			UseDatabase();
		}
	}
}
