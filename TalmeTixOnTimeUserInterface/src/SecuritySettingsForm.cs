/*
 * Lets an administrator maintain security roles and the features each one grants, writing each
 * change to the database as it is made. Load binds the role list, and every selection change
 * rebuilds the checked feature list for the selected role. Checking or unchecking a feature adds
 * or removes one role-feature link at once. Add, rename and delete go through the role data layer
 * and then rebind the whole role list, which rebuilds the features as well. The fillingFeatures
 * flag is the only shared state, and it must wrap every rebuild of the feature list.
 */
namespace TalmeTix.OnTime.UserInterface
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using TalmeTix.OnTime.DataLayer;

	/// <summary>
	/// Security roles and the secured features each one grants. Changes are written at once; an
	/// admin role grants everything and is shown but not edited.
	/// </summary>
	public class SecuritySettingsForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ListBox rolesListBox;
		private System.Windows.Forms.Button addRoleButton;
		private System.Windows.Forms.Button renameRoleButton;
		private System.Windows.Forms.Button deleteRoleButton;
		private System.Windows.Forms.CheckedListBox featuresCheckedListBox;
		private System.Windows.Forms.Button closeButton;
		// Set while the feature list is filled, so the checks it makes are not written back.
		private bool fillingFeatures;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SecuritySettingsForm()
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
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.rolesListBox = new System.Windows.Forms.ListBox();
			this.addRoleButton = new System.Windows.Forms.Button();
			this.renameRoleButton = new System.Windows.Forms.Button();
			this.deleteRoleButton = new System.Windows.Forms.Button();
			this.featuresCheckedListBox = new System.Windows.Forms.CheckedListBox();
			this.closeButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(12, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(160, 16);
			this.label1.Text = "Security roles:";
			// 
			// rolesListBox
			// 
			this.rolesListBox.DisplayMember = "RoleName";
			this.rolesListBox.Location = new System.Drawing.Point(12, 28);
			this.rolesListBox.Name = "rolesListBox";
			this.rolesListBox.Size = new System.Drawing.Size(160, 264);
			this.rolesListBox.ValueMember = "SecurityRoleId";
			this.rolesListBox.SelectedIndexChanged += new System.EventHandler(this.rolesListBox_SelectedIndexChanged);
			// 
			// addRoleButton
			// 
			this.addRoleButton.Location = new System.Drawing.Point(12, 300);
			this.addRoleButton.Name = "addRoleButton";
			this.addRoleButton.Size = new System.Drawing.Size(50, 23);
			this.addRoleButton.Text = "&Add";
			this.addRoleButton.Click += new System.EventHandler(this.addRoleButton_Click);
			// 
			// renameRoleButton
			// 
			this.renameRoleButton.Location = new System.Drawing.Point(67, 300);
			this.renameRoleButton.Name = "renameRoleButton";
			this.renameRoleButton.Size = new System.Drawing.Size(50, 23);
			this.renameRoleButton.Text = "&Rename";
			this.renameRoleButton.Click += new System.EventHandler(this.renameRoleButton_Click);
			// 
			// deleteRoleButton
			// 
			this.deleteRoleButton.Location = new System.Drawing.Point(122, 300);
			this.deleteRoleButton.Name = "deleteRoleButton";
			this.deleteRoleButton.Size = new System.Drawing.Size(50, 23);
			this.deleteRoleButton.Text = "&Delete";
			this.deleteRoleButton.Click += new System.EventHandler(this.deleteRoleButton_Click);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(184, 9);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(280, 16);
			this.label2.Text = "Features the selected role grants:";
			// 
			// featuresCheckedListBox
			// 
			this.featuresCheckedListBox.CheckOnClick = true;
			this.featuresCheckedListBox.DisplayMember = "FeatureName";
			this.featuresCheckedListBox.Location = new System.Drawing.Point(184, 28);
			this.featuresCheckedListBox.Name = "featuresCheckedListBox";
			this.featuresCheckedListBox.Size = new System.Drawing.Size(280, 294);
			this.featuresCheckedListBox.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.featuresCheckedListBox_ItemCheck);
			// 
			// closeButton
			// 
			this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.closeButton.Location = new System.Drawing.Point(389, 334);
			this.closeButton.Name = "closeButton";
			this.closeButton.Text = "&Close";
			// 
			// SecuritySettingsForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.closeButton;
			this.ClientSize = new System.Drawing.Size(476, 369);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.label1, this.rolesListBox, this.addRoleButton, this.renameRoleButton,
				this.deleteRoleButton, this.label2, this.featuresCheckedListBox, this.closeButton});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SecuritySettingsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Manage Security Roles";
			this.Load += new System.EventHandler(this.SecuritySettingsForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void SecuritySettingsForm_Load(object sender, System.EventArgs e)
		{
			RefreshRoles();
		}

		private void RefreshRoles()
		{
			// Rebinding reloads every role from the database, and the selection then follows the
			// new binding; nothing here reselects a role that was just added or renamed.
			rolesListBox.DataSource = new SecurityRoles().GetAllDataSet(true);
			// Called right after the bind so the buttons, the enabled state and the checks match
			// whatever role the list now selects.
			RefreshFeatures();
		}

		/// <summary>
		/// Items are DataRowView rows of the role data, so columns are read by name; null when the
		/// list has no selection.
		/// </summary>
		private DataRowView SelectedRole
		{
			get{return (DataRowView)rolesListBox.SelectedItem;}
		}

		private void RefreshFeatures()
		{
			// The null test short-circuits the IsAdmin read. An admin role disables rename, delete
			// and the feature list. With no selection, rename and delete are disabled, and the
			// feature list stays enabled but empty.
			bool isAdmin = SelectedRole != null && (bool)SelectedRole["IsAdmin"];
			renameRoleButton.Enabled = SelectedRole != null && !isAdmin;
			deleteRoleButton.Enabled = renameRoleButton.Enabled;
			featuresCheckedListBox.Enabled = !isAdmin;

			fillingFeatures = true;
			featuresCheckedListBox.Items.Clear();
			if (SelectedRole != null)
			{
				DataTable features = new SecurityFeatures().GetAllWithRoleAccessInfo((int)SelectedRole["SecurityRoleId"]).Tables[0];
				foreach (DataRowView feature in features.DefaultView)
				{
					// For an admin role every feature is shown checked whatever its HasAccess
					// says; a feature with HasAccess false still appears ticked. Other roles show
					// HasAccess as stored.
					featuresCheckedListBox.Items.Add(feature, isAdmin || (bool)feature["HasAccess"]);
				}
			}
			fillingFeatures = false;
		}

		private void rolesListBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			RefreshFeatures();
		}

		private void featuresCheckedListBox_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			if (fillingFeatures)
				return;

			// ItemCheck fires before the box changes, so the new state comes from e.NewValue and
			// not from the item. A role is selected here because the list is empty when none is,
			// and disabled for admins.
			int roleId = (int)SelectedRole["SecurityRoleId"];
			int featureId = (int)((DataRowView)featuresCheckedListBox.Items[e.Index])["SecurityFeatureId"];
			SecurityRoleFeatures roleFeatures = new SecurityRoleFeatures();
			if (e.NewValue == CheckState.Checked)
				roleFeatures.AddNewRoleFeature(roleId, featureId);
			else
				roleFeatures.Delete(roleId, featureId);
		}

		private void addRoleButton_Click(object sender, System.EventArgs e)
		{
			string roleName;
			// Cancel leaves the roles untouched; on OK the typed name is saved as a new role and
			// the list reloads.
			if (UIUtils.InputBox("Add Security Role", "Enter the name of the new security role.", "Role name:", "", out roleName) == DialogResult.OK)
			{
				SecurityRole role = new SecurityRole();
				role.RoleName = roleName;
				new SecurityRoles().AddSecurityRole(role);
				RefreshRoles();
			}
		}

		private void renameRoleButton_Click(object sender, System.EventArgs e)
		{
			string roleName;
			// The dialog starts with the current name, and the update sends a new SecurityRole
			// carrying only the selected id and the typed name.
			if (UIUtils.InputBox("Rename Security Role", "Enter the new name of the security role.", "Role name:", SelectedRole["RoleName"].ToString(), out roleName) == DialogResult.OK)
			{
				SecurityRole role = new SecurityRole();
				role.SecurityRoleId = (int)SelectedRole["SecurityRoleId"];
				role.RoleName = roleName;
				new SecurityRoles().UpdateSecurityRole(role);
				RefreshRoles();
			}
		}

		private void deleteRoleButton_Click(object sender, System.EventArgs e)
		{
			int roleId = (int)SelectedRole["SecurityRoleId"];
			SecurityRoles roles = new SecurityRoles();
			// A role still given to users is refused before any confirmation is asked. The same
			// SecurityRoles instance then performs the delete.
			if (roles.IsRoleUsed(roleId))
			{
				MessageBox.Show("This role is given to one or more users and cannot be deleted.", "Role In Use");
			}
			else if (MessageBox.Show("Are you sure you want to delete the role '" + SelectedRole["RoleName"] + "'?", "Confirm Delete", MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				roles.Delete(roleId);
				RefreshRoles();
			}
		}
	}
}
