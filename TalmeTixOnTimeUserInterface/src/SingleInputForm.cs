/*
 * Modal dialog that collects one line of text. The caller sets the title, header, label and
 * starting text through write-only properties, shows the dialog, and reads ReturnValue once it
 * closes. OK and Cancel close it with their own DialogResult, and Enter and Escape map to them.
 */
namespace TalmeTix.OnTime.UserInterface
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// Asks for one line of text; UIUtils.InputBox shows it.
	/// </summary>
	public class SingleInputForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label headerLabel;
		private System.Windows.Forms.Label inputLabel;
		private System.Windows.Forms.TextBox inputTextBox;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SingleInputForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public string Title
		{
			set{this.Text = value;}
		}
		public string HeaderLabel
		{
			set{headerLabel.Text = value;}
		}
		public string InputLabel
		{
			set{inputLabel.Text = value;}
		}
		/// <summary>
		/// Sets the text box directly, so it must be set before showing the dialog to appear as the
		/// starting value.
		/// </summary>
		public string DefaultText
		{
			set{inputTextBox.Text = value;}
		}
		/// <summary>
		/// Returns whatever is in the box at the time of the call, whichever button closed the
		/// dialog, so callers check the DialogResult first.
		/// </summary>
		public string ReturnValue
		{
			get{return inputTextBox.Text;}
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
			this.headerLabel = new System.Windows.Forms.Label();
			this.inputLabel = new System.Windows.Forms.Label();
			this.inputTextBox = new System.Windows.Forms.TextBox();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// headerLabel
			// 
			this.headerLabel.Location = new System.Drawing.Point(12, 9);
			this.headerLabel.Name = "headerLabel";
			this.headerLabel.Size = new System.Drawing.Size(336, 32);
			this.headerLabel.TabIndex = 0;
			// 
			// inputLabel
			// 
			this.inputLabel.Location = new System.Drawing.Point(12, 48);
			this.inputLabel.Name = "inputLabel";
			this.inputLabel.Size = new System.Drawing.Size(100, 20);
			this.inputLabel.TabIndex = 1;
			// 
			// inputTextBox
			// 
			this.inputTextBox.Location = new System.Drawing.Point(116, 46);
			this.inputTextBox.Name = "inputTextBox";
			this.inputTextBox.Size = new System.Drawing.Size(232, 20);
			this.inputTextBox.TabIndex = 2;
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(192, 80);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 3;
			this.okButton.Text = "&OK";
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(273, 80);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 4;
			this.cancelButton.Text = "&Cancel";
			// 
			// SingleInputForm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(360, 115);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.inputTextBox);
			this.Controls.Add(this.inputLabel);
			this.Controls.Add(this.headerLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SingleInputForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);

		}
		#endregion
	}
}
