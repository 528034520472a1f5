/*
 * Lets the user build or edit one filter condition and stores it through the data layer. On Load
 * the column list is filled for the filter type, every operator combo box on the type pages is
 * filled, and then, in edit mode, the stored condition is read back into the controls. Picking a
 * column fetches its record, shows only the tab page for its type and, for list and user columns,
 * loads a fresh item set whose IsSelected flags decide which list box shows each item. Saving
 * copies the controls back onto the shared _condition object, checks the type-specific input, and
 * then inserts or updates the row before closing.
 */
namespace TalmeTix.OnTime.UserInterface {
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Data;
    using System.Windows.Forms;

    using TalmeTix.OnTime.DataLayer;

    /// <summary>
    /// This dialog edits one FilterCondition. The AND/OR choice, parentheses and column are common
    /// to all conditions, and the value inputs come from a tab page chosen by the column's type.
    /// </summary>
    public class AddEditConditionForm : System.Windows.Forms.Form {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox columnNameComboBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton andConditionRadioButton;
        private System.Windows.Forms.RadioButton orConditionRadioButton;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox openParenComboBox;
        private System.Windows.Forms.ComboBox closeParenComboBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TabControl conditionsTabControl;
        private System.Windows.Forms.TabPage numberTabPage;
        private System.Windows.Forms.ComboBox numericOperatorsComboBox;
        private System.Windows.Forms.TabPage booleanTabPage;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.RadioButton booleanFalseRadioButton;
        private System.Windows.Forms.RadioButton booleanTrueRadioButton;
        private System.Windows.Forms.TabPage dateTabPage;
        private System.Windows.Forms.TabPage textTabPage;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox numericValue1TextBox;
        private System.Windows.Forms.TextBox numericValue2TextBox;
        private System.Windows.Forms.Label numericAndLabel;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox textValueTextBox;
        private System.Windows.Forms.ComboBox textOperatorsComboBox;
        private System.Windows.Forms.RadioButton dateIsWithinRadioButton;
        private System.Windows.Forms.RadioButton dateIsRadioButton;
        private System.Windows.Forms.RadioButton dateIsWithinLastRadioButton;
        private System.Windows.Forms.ComboBox dateIsWithinComboBox;
        private System.Windows.Forms.Label dateAndLabel;
        private System.Windows.Forms.ComboBox dateIsWithinLastComboBox;
        private System.Windows.Forms.TextBox dateIsWithinLastTextBox;
        private System.Windows.Forms.ComboBox dateOperatorsComboBox;
        private System.Windows.Forms.DateTimePicker dateValue1DateTimePicker;
        private System.Windows.Forms.DateTimePicker dateValue2DateTimePicker;
        /// <summary>
        /// Filter that a new condition belongs to. It is read only in add mode, when
        /// PutIntoAddEditMode creates the condition.
        /// </summary>
        private int _filterId;
        /// <summary>
        /// Decides which filterable columns the Load handler offers in columnNameComboBox.
        /// </summary>
        private TalmeTix.OnTime.DataLayer.FilterTypes _filterType;
        private System.Windows.Forms.TabPage listTabPage;
        private System.Windows.Forms.ComboBox listOperatorsComboBox;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button saveButton;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ListBox listSelectedItemsListBox;
        private System.Windows.Forms.ListBox listAvailableItemsListBox;
        /// <summary>
        /// Items for the current list or user column. The IsSelected column of its first table is
        /// the one record of which items are chosen. Both list boxes are rebuilt from it by
        /// BindListItems after every change.
        /// </summary>
        private System.Data.DataSet _listItemsDs;
        private System.Windows.Forms.Button listSelectAllButton;
        private System.Windows.Forms.Button listSelectOneButton;
        private System.Windows.Forms.Button listDeselectOneButton;
        private System.Windows.Forms.Button listDeselectAllButton;
        /// <summary>
        /// Column chosen in columnNameComboBox, assigned only by that combo's SelectedIndexChanged
        /// handler and null until then. The edit-mode switch and the save switch both branch on its
        /// ColumnType, and the list code reads its ListValueColumn.
        /// </summary>
        private TalmeTix.OnTime.DataLayer.FilterableColumn _selectedColumn;
        /// <summary>
        /// Condition being built. In add mode it is a new object; in edit mode it is the loaded
        /// row. saveButton_Click writes onto it and hands it to the data layer.
        /// </summary>
        private TalmeTix.OnTime.DataLayer.FilterCondition _condition;
        /// <summary>
        /// Position given to a new condition. When editing it is not read, and the loaded condition
        /// keeps its stored order.
        /// </summary>
        private int _conditionOrder;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// 0 puts the form in add mode. Any other value is the id of the condition to load and
        /// edit.
        /// </summary>
        private int _conditionToEditId = 0;

        /// <summary>
        /// Only the controls are built here. Data is loaded in the Load handler, after the caller
        /// has set the setup properties.
        /// </summary>
        public AddEditConditionForm() {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Like FilterType and ConditionOrder, this is write-only and is read during Load, so it
        /// must be set before the form is shown.
        /// </summary>
        public int FilterId {
            set {
                _filterId = value;
            }
        }
        public FilterTypes FilterType {
            set {
                _filterType = value;
            }
        }
        /// <summary>
        /// This is the only setup property that can also be read. saveButton_Click reads the field
        /// again to choose between insert and update.
        /// </summary>
        public int ConditionToEditId {
            get {
                return _conditionToEditId;
            }
            set {
                _conditionToEditId = value;
            }
        }
        public int ConditionOrder {
            set {
                _conditionOrder = value;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AddEditConditionForm));
            this.columnNameComboBox = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.andConditionRadioButton = new System.Windows.Forms.RadioButton();
            this.orConditionRadioButton = new System.Windows.Forms.RadioButton();
            this.label3 = new System.Windows.Forms.Label();
            this.openParenComboBox = new System.Windows.Forms.ComboBox();
            this.closeParenComboBox = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.conditionsTabControl = new System.Windows.Forms.TabControl();
            this.numberTabPage = new System.Windows.Forms.TabPage();
            this.numericAndLabel = new System.Windows.Forms.Label();
            this.numericValue1TextBox = new System.Windows.Forms.TextBox();
            this.numericOperatorsComboBox = new System.Windows.Forms.ComboBox();
            this.numericValue2TextBox = new System.Windows.Forms.TextBox();
            this.booleanTabPage = new System.Windows.Forms.TabPage();
            this.booleanFalseRadioButton = new System.Windows.Forms.RadioButton();
            this.booleanTrueRadioButton = new System.Windows.Forms.RadioButton();
            this.label6 = new System.Windows.Forms.Label();
            this.dateTabPage = new System.Windows.Forms.TabPage();
            this.dateValue1DateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.dateAndLabel = new System.Windows.Forms.Label();
            this.dateOperatorsComboBox = new System.Windows.Forms.ComboBox();
            this.dateIsWithinLastTextBox = new System.Windows.Forms.TextBox();
            this.dateIsWithinRadioButton = new System.Windows.Forms.RadioButton();
            this.dateIsRadioButton = new System.Windows.Forms.RadioButton();
            this.dateIsWithinLastRadioButton = new System.Windows.Forms.RadioButton();
            this.dateIsWithinComboBox = new System.Windows.Forms.ComboBox();
            this.dateIsWithinLastComboBox = new System.Windows.Forms.ComboBox();
            this.dateValue2DateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.textTabPage = new System.Windows.Forms.TabPage();
            this.textValueTextBox = new System.Windows.Forms.TextBox();
            this.textOperatorsComboBox = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.listTabPage = new System.Windows.Forms.TabPage();
            this.listSelectAllButton = new System.Windows.Forms.Button();
            this.listSelectedItemsListBox = new System.Windows.Forms.ListBox();
            this.listOperatorsComboBox = new System.Windows.Forms.ComboBox();
            this.listAvailableItemsListBox = new System.Windows.Forms.ListBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.listSelectOneButton = new System.Windows.Forms.Button();
            this.listDeselectOneButton = new System.Windows.Forms.Button();
            this.listDeselectAllButton = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cancelButton = new System.Windows.Forms.Button();
            this.saveButton = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.conditionsTabControl.SuspendLayout();
            this.numberTabPage.SuspendLayout();
            this.booleanTabPage.SuspendLayout();
            this.dateTabPage.SuspendLayout();
            this.textTabPage.SuspendLayout();
            this.listTabPage.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // columnNameComboBox
            // 
            this.columnNameComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.columnNameComboBox.Location = new System.Drawing.Point(116, 100);
            this.columnNameComboBox.Name = "columnNameComboBox";
            this.columnNameComboBox.Size = new System.Drawing.Size(248, 21);
            this.columnNameComboBox.TabIndex = 0;
            this.columnNameComboBox.SelectedIndexChanged += new System.EventHandler(this.columnNameComboBox_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(24, 104);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(88, 16);
            this.label1.TabIndex = 1;
            this.label1.Text = "Column Name:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.andConditionRadioButton);
            this.groupBox1.Controls.Add(this.columnNameComboBox);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.orConditionRadioButton);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.openParenComboBox);
            this.groupBox1.Controls.Add(this.closeParenComboBox);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Location = new System.Drawing.Point(8, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(372, 132);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Select Filter Column";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(148, 28);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(216, 16);
            this.label2.TabIndex = 3;
            this.label2.Text = "With Previous Condition (if one exists)";
            // 
            // andConditionRadioButton
            // 
            this.andConditionRadioButton.Checked = true;
            this.andConditionRadioButton.Location = new System.Drawing.Point(28, 28);
            this.andConditionRadioButton.Name = "andConditionRadioButton";
            this.andConditionRadioButton.Size = new System.Drawing.Size(48, 16);
            this.andConditionRadioButton.TabIndex = 2;
            this.andConditionRadioButton.TabStop = true;
            this.andConditionRadioButton.Text = "AND";
            // 
            // orConditionRadioButton
            // 
            this.orConditionRadioButton.Location = new System.Drawing.Point(92, 28);
            this.orConditionRadioButton.Name = "orConditionRadioButton";
            this.orConditionRadioButton.Size = new System.Drawing.Size(48, 16);
            this.orConditionRadioButton.TabIndex = 2;
            this.orConditionRadioButton.Text = "OR";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 56);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(104, 16);
            this.label3.TabIndex = 1;
            this.label3.Text = "Open Parenthesis:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // openParenComboBox
            // 
            this.openParenComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.openParenComboBox.Items.AddRange(new object[] {
            "",
            "(",
            "((",
            "(((",
            "(((("});
            this.openParenComboBox.Location = new System.Drawing.Point(116, 52);
            this.openParenComboBox.Name = "openParenComboBox";
            this.openParenComboBox.Size = new System.Drawing.Size(76, 21);
            this.openParenComboBox.TabIndex = 0;
            // 
            // closeParenComboBox
            // 
            this.closeParenComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.closeParenComboBox.Items.AddRange(new object[] {
            "",
            ")",
            "))",
            ")))",
            "))))"});
            this.closeParenComboBox.Location = new System.Drawing.Point(116, 76);
            this.closeParenComboBox.Name = "closeParenComboBox";
            this.closeParenComboBox.Size = new System.Drawing.Size(76, 21);
            this.closeParenComboBox.TabIndex = 0;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(8, 80);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(104, 16);
            this.label4.TabIndex = 1;
            this.label4.Text = "Close Parenthesis:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(196, 56);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(152, 16);
            this.label12.TabIndex = 3;
            this.label12.Text = "(Inserted Before Condition)";
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(196, 80);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(152, 16);
            this.label13.TabIndex = 3;
            this.label13.Text = "(Inserted After Condition)";
            // 
            // conditionsTabControl
            // 
            this.conditionsTabControl.Controls.Add(this.numberTabPage);
            this.conditionsTabControl.Controls.Add(this.booleanTabPage);
            this.conditionsTabControl.Controls.Add(this.dateTabPage);
            this.conditionsTabControl.Controls.Add(this.textTabPage);
            this.conditionsTabControl.Controls.Add(this.listTabPage);
            this.conditionsTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.conditionsTabControl.Location = new System.Drawing.Point(3, 16);
            this.conditionsTabControl.Name = "conditionsTabControl";
            this.conditionsTabControl.SelectedIndex = 0;
            this.conditionsTabControl.Size = new System.Drawing.Size(366, 165);
            this.conditionsTabControl.TabIndex = 3;
            // 
            // numberTabPage
            // 
            this.numberTabPage.Controls.Add(this.numericAndLabel);
            this.numberTabPage.Controls.Add(this.numericValue1TextBox);
            this.numberTabPage.Controls.Add(this.numericOperatorsComboBox);
            this.numberTabPage.Controls.Add(this.numericValue2TextBox);
            this.numberTabPage.Location = new System.Drawing.Point(4, 22);
            this.numberTabPage.Name = "numberTabPage";
            this.numberTabPage.Size = new System.Drawing.Size(358, 139);
            this.numberTabPage.TabIndex = 0;
            this.numberTabPage.Text = "Number";
            // 
            // numericAndLabel
            // 
            this.numericAndLabel.Location = new System.Drawing.Point(196, 24);
            this.numericAndLabel.Name = "numericAndLabel";
            this.numericAndLabel.Size = new System.Drawing.Size(24, 16);
            this.numericAndLabel.TabIndex = 2;
            this.numericAndLabel.Text = "And";
            // 
            // numericValue1TextBox
            // 
            this.numericValue1TextBox.Location = new System.Drawing.Point(124, 20);
            this.numericValue1TextBox.Name = "numericValue1TextBox";
            this.numericValue1TextBox.Size = new System.Drawing.Size(64, 20);
            this.numericValue1TextBox.TabIndex = 1;
            this.numericValue1TextBox.Text = "";
            // 
            // numericOperatorsComboBox
            // 
            this.numericOperatorsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.numericOperatorsComboBox.Location = new System.Drawing.Point(36, 20);
            this.numericOperatorsComboBox.Name = "numericOperatorsComboBox";
            this.numericOperatorsComboBox.Size = new System.Drawing.Size(84, 21);
            this.numericOperatorsComboBox.TabIndex = 0;
            this.numericOperatorsComboBox.SelectedIndexChanged += new System.EventHandler(this.numericOperatorsComboBox_SelectedIndexChanged);
            // 
            // numericValue2TextBox
            // 
            this.numericValue2TextBox.Location = new System.Drawing.Point(228, 20);
            this.numericValue2TextBox.Name = "numericValue2TextBox";
            this.numericValue2TextBox.Size = new System.Drawing.Size(64, 20);
            this.numericValue2TextBox.TabIndex = 1;
            this.numericValue2TextBox.Text = "";
            // 
            // booleanTabPage
            // 
            this.booleanTabPage.Controls.Add(this.booleanFalseRadioButton);
            this.booleanTabPage.Controls.Add(this.booleanTrueRadioButton);
            this.booleanTabPage.Controls.Add(this.label6);
            this.booleanTabPage.Location = new System.Drawing.Point(4, 22);
            this.booleanTabPage.Name = "booleanTabPage";
            this.booleanTabPage.Size = new System.Drawing.Size(358, 139);
            this.booleanTabPage.TabIndex = 1;
            this.booleanTabPage.Text = "Boolean";
            // 
            // booleanFalseRadioButton
            // 
            this.booleanFalseRadioButton.Location = new System.Drawing.Point(212, 20);
            this.booleanFalseRadioButton.Name = "booleanFalseRadioButton";
            this.booleanFalseRadioButton.Size = new System.Drawing.Size(56, 16);
            this.booleanFalseRadioButton.TabIndex = 2;
            this.booleanFalseRadioButton.Text = "False";
            // 
            // booleanTrueRadioButton
            // 
            this.booleanTrueRadioButton.Checked = true;
            this.booleanTrueRadioButton.Location = new System.Drawing.Point(140, 20);
            this.booleanTrueRadioButton.Name = "booleanTrueRadioButton";
            this.booleanTrueRadioButton.Size = new System.Drawing.Size(48, 16);
            this.booleanTrueRadioButton.TabIndex = 2;
            this.booleanTrueRadioButton.TabStop = true;
            this.booleanTrueRadioButton.Text = "True";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(20, 20);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(108, 16);
            this.label6.TabIndex = 3;
            this.label6.Text = "Selected Column Is:";
            // 
            // dateTabPage
            // 
            this.dateTabPage.Controls.Add(this.dateValue1DateTimePicker);
            this.dateTabPage.Controls.Add(this.dateAndLabel);
            this.dateTabPage.Controls.Add(this.dateOperatorsComboBox);
            this.dateTabPage.Controls.Add(this.dateIsWithinLastTextBox);
            this.dateTabPage.Controls.Add(this.dateIsWithinRadioButton);
            this.dateTabPage.Controls.Add(this.dateIsRadioButton);
            this.dateTabPage.Controls.Add(this.dateIsWithinLastRadioButton);
            this.dateTabPage.Controls.Add(this.dateIsWithinComboBox);
            this.dateTabPage.Controls.Add(this.dateIsWithinLastComboBox);
            this.dateTabPage.Controls.Add(this.dateValue2DateTimePicker);
            this.dateTabPage.Location = new System.Drawing.Point(4, 22);
            this.dateTabPage.Name = "dateTabPage";
            this.dateTabPage.Size = new System.Drawing.Size(358, 139);
            this.dateTabPage.TabIndex = 2;
            this.dateTabPage.Text = "Date";
            // 
            // dateValue1DateTimePicker
            // 
            this.dateValue1DateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateValue1DateTimePicker.Location = new System.Drawing.Point(140, 80);
            this.dateValue1DateTimePicker.Name = "dateValue1DateTimePicker";
            this.dateValue1DateTimePicker.Size = new System.Drawing.Size(88, 20);
            this.dateValue1DateTimePicker.TabIndex = 9;
            // 
            // dateAndLabel
            // 
            this.dateAndLabel.Location = new System.Drawing.Point(232, 84);
            this.dateAndLabel.Name = "dateAndLabel";
            this.dateAndLabel.Size = new System.Drawing.Size(24, 16);
            this.dateAndLabel.TabIndex = 8;
            this.dateAndLabel.Text = "And";
            // 
            // dateOperatorsComboBox
            // 
            this.dateOperatorsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dateOperatorsComboBox.Location = new System.Drawing.Point(60, 80);
            this.dateOperatorsComboBox.Name = "dateOperatorsComboBox";
            this.dateOperatorsComboBox.Size = new System.Drawing.Size(76, 21);
            this.dateOperatorsComboBox.TabIndex = 5;
            this.dateOperatorsComboBox.SelectedIndexChanged += new System.EventHandler(this.dateOperatorsComboBox_SelectedIndexChanged);
            // 
            // dateIsWithinLastTextBox
            // 
            this.dateIsWithinLastTextBox.Location = new System.Drawing.Point(120, 48);
            this.dateIsWithinLastTextBox.Name = "dateIsWithinLastTextBox";
            this.dateIsWithinLastTextBox.Size = new System.Drawing.Size(40, 20);
            this.dateIsWithinLastTextBox.TabIndex = 4;
            this.dateIsWithinLastTextBox.Text = "";
            // 
            // dateIsWithinRadioButton
            // 
            this.dateIsWithinRadioButton.Checked = true;
            this.dateIsWithinRadioButton.Location = new System.Drawing.Point(24, 20);
            this.dateIsWithinRadioButton.Name = "dateIsWithinRadioButton";
            this.dateIsWithinRadioButton.Size = new System.Drawing.Size(72, 16);
            this.dateIsWithinRadioButton.TabIndex = 2;
            this.dateIsWithinRadioButton.TabStop = true;
            this.dateIsWithinRadioButton.Text = "Is Within";
            // 
            // dateIsRadioButton
            // 
            this.dateIsRadioButton.Location = new System.Drawing.Point(24, 84);
            this.dateIsRadioButton.Name = "dateIsRadioButton";
            this.dateIsRadioButton.Size = new System.Drawing.Size(36, 16);
            this.dateIsRadioButton.TabIndex = 2;
            this.dateIsRadioButton.Text = "Is";
            // 
            // dateIsWithinLastRadioButton
            // 
            this.dateIsWithinLastRadioButton.Location = new System.Drawing.Point(24, 52);
            this.dateIsWithinLastRadioButton.Name = "dateIsWithinLastRadioButton";
            this.dateIsWithinLastRadioButton.Size = new System.Drawing.Size(92, 16);
            this.dateIsWithinLastRadioButton.TabIndex = 2;
            this.dateIsWithinLastRadioButton.Text = "Is Within Last";
            // 
            // dateIsWithinComboBox
            // 
            this.dateIsWithinComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dateIsWithinComboBox.Location = new System.Drawing.Point(100, 16);
            this.dateIsWithinComboBox.Name = "dateIsWithinComboBox";
            this.dateIsWithinComboBox.Size = new System.Drawing.Size(152, 21);
            this.dateIsWithinComboBox.TabIndex = 0;
            // 
            // dateIsWithinLastComboBox
            // 
            this.dateIsWithinLastComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dateIsWithinLastComboBox.Location = new System.Drawing.Point(164, 48);
            this.dateIsWithinLastComboBox.Name = "dateIsWithinLastComboBox";
            this.dateIsWithinLastComboBox.Size = new System.Drawing.Size(88, 21);
            this.dateIsWithinLastComboBox.TabIndex = 0;
            // 
            // dateValue2DateTimePicker
            // 
            this.dateValue2DateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateValue2DateTimePicker.Location = new System.Drawing.Point(260, 80);
            this.dateValue2DateTimePicker.Name = "dateValue2DateTimePicker";
            this.dateValue2DateTimePicker.Size = new System.Drawing.Size(88, 20);
            this.dateValue2DateTimePicker.TabIndex = 9;
            // 
            // textTabPage
            // 
            this.textTabPage.Controls.Add(this.textValueTextBox);
            this.textTabPage.Controls.Add(this.textOperatorsComboBox);
            this.textTabPage.Controls.Add(this.label7);
            this.textTabPage.Controls.Add(this.label9);
            this.textTabPage.Location = new System.Drawing.Point(4, 22);
            this.textTabPage.Name = "textTabPage";
            this.textTabPage.Size = new System.Drawing.Size(358, 139);
            this.textTabPage.TabIndex = 3;
            this.textTabPage.Text = "Text";
            // 
            // textValueTextBox
            // 
            this.textValueTextBox.Location = new System.Drawing.Point(140, 20);
            this.textValueTextBox.Name = "textValueTextBox";
            this.textValueTextBox.Size = new System.Drawing.Size(192, 20);
            this.textValueTextBox.TabIndex = 0;
            this.textValueTextBox.Text = "";
            // 
            // textOperatorsComboBox
            // 
            this.textOperatorsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.textOperatorsComboBox.Location = new System.Drawing.Point(56, 20);
            this.textOperatorsComboBox.Name = "textOperatorsComboBox";
            this.textOperatorsComboBox.Size = new System.Drawing.Size(76, 21);
            this.textOperatorsComboBox.TabIndex = 0;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(32, 24);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(20, 16);
            this.label7.TabIndex = 3;
            this.label7.Text = "Is:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label9
            // 
            this.label9.BackColor = System.Drawing.SystemColors.Info;
            this.label9.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label9.Location = new System.Drawing.Point(20, 56);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(316, 56);
            this.label9.TabIndex = 3;
            this.label9.Text = "Use the SQL \"Like\" command to do powerful text searches.  The Like command allows" +
                " for the \"%\" operator to be used to match any character.  Example: \"%example%\" w" +
                "ill match any text that contains the word \"example\" in the selected column.";
            // 
            // listTabPage
            // 
            this.listTabPage.Controls.Add(this.listSelectAllButton);
            this.listTabPage.Controls.Add(this.listSelectedItemsListBox);
            this.listTabPage.Controls.Add(this.listOperatorsComboBox);
            this.listTabPage.Controls.Add(this.listAvailableItemsListBox);
            this.listTabPage.Controls.Add(this.label10);
            this.listTabPage.Controls.Add(this.label11);
            this.listTabPage.Controls.Add(this.listSelectOneButton);
            this.listTabPage.Controls.Add(this.listDeselectOneButton);
            this.listTabPage.Controls.Add(this.listDeselectAllButton);
            this.listTabPage.Location = new System.Drawing.Point(4, 22);
            this.listTabPage.Name = "listTabPage";
            this.listTabPage.Size = new System.Drawing.Size(358, 139);
            this.listTabPage.TabIndex = 4;
            this.listTabPage.Text = "List";
            // 
            // listSelectAllButton
            // 
            this.listSelectAllButton.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.listSelectAllButton.Location = new System.Drawing.Point(168, 51);
            this.listSelectAllButton.Name = "listSelectAllButton";
            this.listSelectAllButton.Size = new System.Drawing.Size(25, 20);
            this.listSelectAllButton.TabIndex = 5;
            this.listSelectAllButton.Text = "<<";
            this.listSelectAllButton.Click += new System.EventHandler(this.listSelectAllButton_Click);
            // 
            // listSelectedItemsListBox
            // 
            this.listSelectedItemsListBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listSelectedItemsListBox.Location = new System.Drawing.Point(8, 48);
            this.listSelectedItemsListBox.Name = "listSelectedItemsListBox";
            this.listSelectedItemsListBox.Size = new System.Drawing.Size(156, 82);
            this.listSelectedItemsListBox.TabIndex = 4;
            // 
            // listOperatorsComboBox
            // 
            this.listOperatorsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.listOperatorsComboBox.Location = new System.Drawing.Point(8, 8);
            this.listOperatorsComboBox.Name = "listOperatorsComboBox";
            this.listOperatorsComboBox.Size = new System.Drawing.Size(76, 21);
            this.listOperatorsComboBox.TabIndex = 0;
            // 
            // listAvailableItemsListBox
            // 
            this.listAvailableItemsListBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listAvailableItemsListBox.Location = new System.Drawing.Point(196, 48);
            this.listAvailableItemsListBox.Name = "listAvailableItemsListBox";
            this.listAvailableItemsListBox.Size = new System.Drawing.Size(156, 82);
            this.listAvailableItemsListBox.TabIndex = 4;
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(8, 32);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(88, 16);
            this.label10.TabIndex = 3;
            this.label10.Text = "Selected Items:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(196, 32);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(88, 16);
            this.label11.TabIndex = 3;
            this.label11.Text = "Available Items:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // listSelectOneButton
            // 
            this.listSelectOneButton.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.listSelectOneButton.Location = new System.Drawing.Point(168, 71);
            this.listSelectOneButton.Name = "listSelectOneButton";
            this.listSelectOneButton.Size = new System.Drawing.Size(25, 20);
            this.listSelectOneButton.TabIndex = 5;
            this.listSelectOneButton.Text = "<";
            this.listSelectOneButton.Click += new System.EventHandler(this.listSelectOneButton_Click);
            // 
            // listDeselectOneButton
            // 
            this.listDeselectOneButton.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.listDeselectOneButton.Location = new System.Drawing.Point(168, 91);
            this.listDeselectOneButton.Name = "listDeselectOneButton";
            this.listDeselectOneButton.Size = new System.Drawing.Size(25, 20);
            this.listDeselectOneButton.TabIndex = 5;
            this.listDeselectOneButton.Text = ">";
            this.listDeselectOneButton.Click += new System.EventHandler(this.listDeselectOneButton_Click);
            // 
            // listDeselectAllButton
            // 
            this.listDeselectAllButton.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.listDeselectAllButton.Location = new System.Drawing.Point(168, 111);
            this.listDeselectAllButton.Name = "listDeselectAllButton";
            this.listDeselectAllButton.Size = new System.Drawing.Size(25, 20);
            this.listDeselectAllButton.TabIndex = 5;
            this.listDeselectAllButton.Text = ">>";
            this.listDeselectAllButton.Click += new System.EventHandler(this.listDeselectAllButton_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.conditionsTabControl);
            this.groupBox2.Location = new System.Drawing.Point(8, 152);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(372, 184);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Filter Condition Column Type";
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(202, 344);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(84, 23);
            this.cancelButton.TabIndex = 9;
            this.cancelButton.Text = "&Cancel";
            // 
            // saveButton
            // 
            this.saveButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.saveButton.Location = new System.Drawing.Point(102, 344);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(84, 23);
            this.saveButton.TabIndex = 8;
            this.saveButton.Text = "&Save";
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // AddEditConditionForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(388, 378);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.saveButton);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddEditConditionForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "AddEdit Condition";
            this.Load += new System.EventHandler(this.AddEditCondition_Load);
            this.groupBox1.ResumeLayout(false);
            this.conditionsTabControl.ResumeLayout(false);
            this.numberTabPage.ResumeLayout(false);
            this.booleanTabPage.ResumeLayout(false);
            this.dateTabPage.ResumeLayout(false);
            this.textTabPage.ResumeLayout(false);
            this.listTabPage.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private void AddEditCondition_Load(object sender, System.EventArgs e) {
            // The combo shows ResourceName text and holds FilterableColumnId values. That is why
            // its SelectedValue is later cast to int.
            FilterableColumns filterableColumns = new FilterableColumns();
            DataSet ds = filterableColumns.GetByFilterType(_filterType);
            UIUtils.FillListFromDataSetResource(columnNameComboBox, ds.Tables[0], "ResourceName", "FilterableColumnId", "ResourceName");
            // The operator combo boxes must be filled before PutIntoAddEditMode runs. Otherwise
            // the SelectedValue assignments made in edit mode would find no matching item.
            PopulateConditionTabs();
            PutIntoAddEditMode();
        }

        private void PutIntoAddEditMode() {
            // The id, not whether a condition was loaded, decides the mode, both here and in
            // saveButton_Click. It must therefore not change between Load and save.
            if (_conditionToEditId == 0) {
                // Adding a new condition
                Text = "Add New Condition";
                // A new condition takes its filter and position from FilterId and ConditionOrder.
                // The caller must set both before the form loads.
                _condition = new FilterCondition();
                _condition.FilterId = _filterId;
                _condition.ConditionOrder = _conditionOrder;
            } else {
                Text = "Edit Condition";
                FilterConditions filterConditions = new FilterConditions();
                // Fields that the save never assigns, such as FilterId and ConditionOrder, keep
                // their stored values on this object. The update writes them back unchanged.
                _condition = filterConditions.GetByFilterConditionId(_conditionToEditId);

                // Both buttons are set because the designer leaves AND checked. A stored OR
                // condition must uncheck it.
                andConditionRadioButton.Checked = _condition.IsAnd;
                orConditionRadioButton.Checked = !_condition.IsAnd;
                // FindStringExact returns -1 when the stored text matches no item, and that index
                // clears the selection.
                openParenComboBox.SelectedIndex = openParenComboBox.FindStringExact(_condition.OpenParenthesis);
                closeParenComboBox.SelectedIndex = closeParenComboBox.FindStringExact(_condition.CloseParenthesis);
                // Setting SelectedValue raises columnNameComboBox_SelectedIndexChanged when the
                // index changes. That handler assigns _selectedColumn, picks the tab page and
                // loads the list items, and the switch below and SelectListItem depend on all
                // three.
                columnNameComboBox.SelectedValue = _condition.FilterableColumnId;

                // Pre-select all condition values depending upon their condition type
                switch (_selectedColumn.ColumnType) {
                    case ColumnTypes.BooleanColumn:
                        // Boolean.Parse throws unless FilterValue1 is "True" or "False"
                        // (case-insensitive).
                        booleanTrueRadioButton.Checked = Boolean.Parse(_condition.FilterValue1);
                        booleanFalseRadioButton.Checked = !booleanTrueRadioButton.Checked;
                        break;
                    // A date condition can be stored in three shapes. The stored operator is
                    // fetched to learn which radio button and which inputs to restore.
                    case ColumnTypes.DateColumn:
                        FilterOperators filterOperators = new FilterOperators();
                        FilterOperator filterOperator = filterOperators.GetByFilterOperatorId(_condition.FilterOperatorId);

                        switch (filterOperator.Operator) {
                            // These operator strings must match the ones looked up in
                            // saveButton_Click ("within" and "within last"). Any other operator
                            // falls to the plain date comparison.
                            case Operators.IsWithin:
                                dateIsWithinRadioButton.Checked = true;
                                // FilterValue1 holds the OperatorId string that saving took from
                                // this combo. It must match an item value for the selection to
                                // show.
                                dateIsWithinComboBox.SelectedValue = _condition.FilterValue1;
                                break;
                            case Operators.IsWithinLast:
                                dateIsWithinLastRadioButton.Checked = true;
                                // FilterValue1 is the count as typed, for example "7", and
                                // FilterValue2 is the unit value from the within-last combo.
                                dateIsWithinLastTextBox.Text = _condition.FilterValue1;
                                dateIsWithinLastComboBox.SelectedValue = _condition.FilterValue2;
                                break;
                            default:
                                dateIsRadioButton.Checked = true;
                                // When the index changes, this raises
                                // dateOperatorsComboBox_SelectedIndexChanged. That handler enables
                                // the second picker only when the stored operator is between.
                                dateOperatorsComboBox.SelectedValue = _condition.FilterOperatorId;
                                // Saving always writes both pickers as short date strings, even
                                // when the operator is not "between", so both values parse here.
                                // They read back correctly only under the same culture settings
                                // used to write them.
                                dateValue1DateTimePicker.Value = DateTime.Parse(_condition.FilterValue1);
                                dateValue2DateTimePicker.Value = DateTime.Parse(_condition.FilterValue2);
                                break;
                        }
                        break;
                    case ColumnTypes.IntColumn:
                    case ColumnTypes.DoubleColumn:
                        // When this changes the index,
                        // numericOperatorsComboBox_SelectedIndexChanged enables the second box for
                        // a between operator and disables it otherwise.
                        numericOperatorsComboBox.SelectedValue = _condition.FilterOperatorId;
                        numericValue1TextBox.Text = _condition.FilterValue1;
                        // FilterValue2 is restored even for single-value operators, because saving
                        // stores the second box's text in every case.
                        numericValue2TextBox.Text = _condition.FilterValue2;
                        break;
                    case ColumnTypes.ListColumn:
                    case ColumnTypes.UserColumn:
                        // Selecting the operator first leaves the item restore independent of it.
                        // The items already came from the column change above.
                        listOperatorsComboBox.SelectedValue = _condition.FilterOperatorId;
                        // FilterValue1 holds the comma-joined value ids written by
                        // saveButton_Click, for example "3,7,12". Each id must have a row in
                        // _listItemsDs.
                        string[] selectedItemIds = _condition.FilterValue1.Split(',');
                        foreach (string selectedItemId in selectedItemIds) {
                            SelectListItem(selectedItemId);
                        }
                        // The boxes are rebound so the newly marked items move to the selected
                        // list.
                        BindListItems();
                        break;
                    case ColumnTypes.StringColumn:
                        // Text conditions use only one value, so FilterValue2 is neither read nor
                        // written on this page.
                        textOperatorsComboBox.SelectedValue = _condition.FilterOperatorId;
                        textValueTextBox.Text = _condition.FilterValue1;
                        break;
                }
            }
        }

        private void columnNameComboBox_SelectedIndexChanged(object sender, System.EventArgs e) {
            FilterableColumns filterableColumns = new FilterableColumns();

            // The full column record is fetched again on every selection change. The cast needs
            // the combo's value to be an int FilterableColumnId.
            _selectedColumn = filterableColumns.GetByFilterableColumnId((int) columnNameComboBox.SelectedValue);
            // Only the page for the selected column's type is shown, so the save switch reads just
            // the inputs on that page.
            conditionsTabControl.TabPages.Clear();

            // A column type not listed in this switch leaves the tab control with no pages.
            switch (_selectedColumn.ColumnType) {
                case ColumnTypes.BooleanColumn:
                    conditionsTabControl.TabPages.Add(booleanTabPage);
                    break;
                case ColumnTypes.DateColumn:
                    conditionsTabControl.TabPages.Add(dateTabPage);
                    break;
                case ColumnTypes.IntColumn:
                case ColumnTypes.DoubleColumn:
                    conditionsTabControl.TabPages.Add(numberTabPage);
                    break;
                case ColumnTypes.ListColumn:
                case ColumnTypes.UserColumn:
                    conditionsTabControl.TabPages.Add(listTabPage);
                    // The data sources are cleared before DisplayMember and ValueMember change.
                    // This keeps the new column names from being applied to the previous column's
                    // tables.
                    listAvailableItemsListBox.DataSource = null;
                    listSelectedItemsListBox.DataSource = null;
                    listAvailableItemsListBox.DisplayMember = _selectedColumn.ListDisplayColumn;
                    listAvailableItemsListBox.ValueMember = _selectedColumn.ListValueColumn;
                    listSelectedItemsListBox.DisplayMember = _selectedColumn.ListDisplayColumn;
                    listSelectedItemsListBox.ValueMember = _selectedColumn.ListValueColumn;
                    // Each column change loads a fresh item set, so selections made for an earlier
                    // column are dropped.
                    _listItemsDs = _selectedColumn.GetListItems();
                    BindListItems();
                    break;
                case ColumnTypes.StringColumn:
                    conditionsTabControl.TabPages.Add(textTabPage);
                    break;
            }
        }

        private void BindListItems() {
            // The items are split into two boxes by IsSelected, and both keep the table's current
            // sort. The items table must therefore have an IsSelected column holding 0 or 1.
            listAvailableItemsListBox.DataSource = DataTools.CopySubTable(_listItemsDs.Tables[0], "IsSelected = 0", _listItemsDs.Tables[0].DefaultView.Sort);
            listSelectedItemsListBox.DataSource = DataTools.CopySubTable(_listItemsDs.Tables[0], "IsSelected = 1", _listItemsDs.Tables[0].DefaultView.Sort);
        }

        private void PopulateConditionTabs() {
            FilterOperators filterOperators = new FilterOperators();

            // The Integer operator set serves both Integer and Numeric columns.
            DataSet ds = filterOperators.GetByColumnType(ColumnTypes.IntColumn);
            // Each operator combo holds FilterOperatorId integers as values. The edit code assigns
            // them to SelectedValue and the save code casts them back to int.
            UIUtils.FillListFromDataSetResource(numericOperatorsComboBox, ds.Tables[0], "ResourceName", "FilterOperatorId", "");

            ds = filterOperators.GetByColumnType(ColumnTypes.DateColumn);
            // The "within" operators are chosen through their own radio buttons, so they are kept
            // out of the plain date operator list. Their ids are looked up by name when saving.
            ds.Tables[0].DefaultView.RowFilter = "operator not like 'within%'";
            UIUtils.FillListFromDataSetResource(dateOperatorsComboBox, ds.Tables[0], "ResourceName", "FilterOperatorId", "");
            // The two within combos take their items from WithinDateOperators and
            // WithinLastDateOperators, keyed by OperatorId. That key, turned into a string, is
            // what a condition stores.
            UIUtils.FillListFromDataSetResource(dateIsWithinComboBox, WithinDateOperators.GetOperators(), "ResourceName", "OperatorId", "");
            UIUtils.FillListFromDataSetResource(dateIsWithinLastComboBox, WithinLastDateOperators.GetOperators(), "ResourceName", "OperatorId", "");

            ds = filterOperators.GetByColumnType(ColumnTypes.StringColumn);
            UIUtils.FillListFromDataSetResource(textOperatorsComboBox, ds.Tables[0], "ResourceName", "FilterOperatorId", "");

            // The List operator set serves both List and User columns.
            ds = filterOperators.GetByColumnType(ColumnTypes.ListColumn);
            UIUtils.FillListFromDataSetResource(listOperatorsComboBox, ds.Tables[0], "ResourceName", "FilterOperatorId", "");
        }

        private void SelectListItem(string selectedItemId) {
            // The id is placed unquoted into the Select expression. Select(...)[0] throws
            // IndexOutOfRangeException when no row matches.
            DataRow dr = (_listItemsDs.Tables[0].Select(_selectedColumn.ListValueColumn + " = " + selectedItemId))[0];
            // Only the flag in the data table changes here. Callers must call BindListItems
            // afterwards for the boxes to show the move.
            dr["IsSelected"] = 1;
        }

        private void dateOperatorsComboBox_SelectedIndexChanged(object sender, System.EventArgs e) {
            FilterOperators filterOperators = new FilterOperators();
            // The operator row is fetched by id on each change to read its Operator string. The
            // cast assumes the combo holds an int value.
            FilterOperator filterOperator = filterOperators.GetByFilterOperatorId((int) dateOperatorsComboBox.SelectedValue);
            // Only "between" uses a second value, so the second input is enabled just for it.
            bool isBetween = filterOperator.Operator == Operators.Between;
            dateAndLabel.Enabled = isBetween;
            dateValue2DateTimePicker.Enabled = isBetween;
        }

        /// <summary>
        /// This mirrors the date handler for the number page: the second text box and its label are
        /// usable only for between.
        /// </summary>
        private void numericOperatorsComboBox_SelectedIndexChanged(object sender, System.EventArgs e) {
            FilterOperators filterOperators = new FilterOperators();
            FilterOperator filterOperator = filterOperators.GetByFilterOperatorId((int) numericOperatorsComboBox.SelectedValue);
            bool isBetween = filterOperator.Operator == Operators.Between;
            numericAndLabel.Enabled = isBetween;
            numericValue2TextBox.Enabled = isBetween;
        }

        /// <summary>
        /// Every row is marked and the boxes are rebound, so the available box empties and the
        /// selected box holds all items.
        /// </summary>
        private void listSelectAllButton_Click(object sender, System.EventArgs e) {
            foreach (DataRow dr in _listItemsDs.Tables[0].Rows) {
                dr["IsSelected"] = 1;
            }
            BindListItems();
        }

        private void listSelectOneButton_Click(object sender, System.EventArgs e) {
            // Nothing happens unless an item is selected in the source box.
            if (listAvailableItemsListBox.SelectedIndex >= 0) {
                SelectListItem(listAvailableItemsListBox.SelectedValue.ToString());
                BindListItems();
            }
        }

        private void listDeselectOneButton_Click(object sender, System.EventArgs e) {
            if (listSelectedItemsListBox.SelectedIndex >= 0) {
                // This is the same lookup as SelectListItem, but it clears the flag instead of
                // setting it. The value used is the id bound through ValueMember.
                DataRow dr = (_listItemsDs.Tables[0].Select(_selectedColumn.ListValueColumn + " = " + listSelectedItemsListBox.SelectedValue.ToString()))[0];
                dr["IsSelected"] = 0;
                BindListItems();
            }
        }

        private void listDeselectAllButton_Click(object sender, System.EventArgs e) {
            // Every flag is cleared, so all items return to the available box. A save is then
            // refused until at least one item is selected again.
            foreach (DataRow dr in _listItemsDs.Tables[0].Rows) {
                dr["IsSelected"] = 0;
            }
            BindListItems();
        }

        /// <summary>
        /// Common values are copied onto _condition before validation. A failed check returns
        /// early, leaving the dialog open with those fields already assigned; the next save writes
        /// them again.
        /// </summary>
        private void saveButton_Click(object sender, System.EventArgs e) {
            // The date and numeric branches set this. Each branch shows its own message and
            // returns when it is true, so nothing is stored.
            bool invalidValues = false;

            // Common values
            _condition.IsAnd = andConditionRadioButton.Checked;
            // The combo's text is the selected item, one of the listed parenthesis strings, and it
            // is stored as is.
            _condition.OpenParenthesis = openParenComboBox.Text;
            _condition.CloseParenthesis = closeParenComboBox.Text;
            // The cast needs a column to be selected. The combo is a drop-down list, so its value
            // is always one of the loaded FilterableColumnId values.
            _condition.FilterableColumnId = (int) columnNameComboBox.SelectedValue;

            // Get column and condition type-specific values
            switch (_selectedColumn.ColumnType) {
                case ColumnTypes.BooleanColumn:
                    // This writes "True" or "False", which Boolean.Parse reads back in edit mode.
                    _condition.FilterValue1 = booleanTrueRadioButton.Checked.ToString();
                    break;
                case ColumnTypes.DateColumn:
                    FilterOperators filterOperators = new FilterOperators();
                    FilterOperator filterOperator;

                    // Exactly one of the three date radio buttons is checked, so one of these
                    // branches always runs. Is Within is checked by default.
                    if (dateIsWithinRadioButton.Checked) {
                        // Date "IsWithin" comparison
                        filterOperator = filterOperators.GetByOperator(Operators.IsWithin, ColumnTypes.DateColumn);
                        _condition.FilterOperatorId = filterOperator.FilterOperatorId;
                        _condition.FilterValue1 = dateIsWithinComboBox.SelectedValue.ToString();

                    } else if (dateIsWithinLastRadioButton.Checked) {
                        // Date "IsWithinLast" comparison
                        try {
                            // Zero, negative, non-numeric and overflowing input are all rejected.
                            // For example, "7" passes, while "0", "-3" and "abc" show the error.
                            invalidValues = (int.Parse(dateIsWithinLastTextBox.Text) <= 0);
                        } catch {
                            invalidValues = true;
                        }
                        if (invalidValues) {
                            MessageBox.Show("Invalid number used in date condition.", "Error", MessageBoxButtons.OK);
                            return;
                        }
                        // The within-last operator id is looked up by name and column type only
                        // after the count has passed validation.
                        filterOperator = filterOperators.GetByOperator(Operators.IsWithinLast, ColumnTypes.DateColumn);
                        _condition.FilterOperatorId = filterOperator.FilterOperatorId;
                        // The count is stored as typed, not as the parsed number. For a count of
                        // "7" and a unit chosen in the combo, FilterValue1 becomes "7" and
                        // FilterValue2 becomes the unit's OperatorId as a string.
                        _condition.FilterValue1 = dateIsWithinLastTextBox.Text;
                        _condition.FilterValue2 = dateIsWithinLastComboBox.SelectedValue.ToString();

                    } else {
                        // Date operator comparison
                        _condition.FilterOperatorId = (int) dateOperatorsComboBox.SelectedValue;
                        _condition.FilterValue1 = dateValue1DateTimePicker.Value.ToShortDateString();
                        _condition.FilterValue2 = dateValue2DateTimePicker.Value.ToShortDateString();
                    }
                    break;
                case ColumnTypes.IntColumn:
                case ColumnTypes.DoubleColumn:
                    // The second value is checked only when its box is enabled, which happens only
                    // for "between". Its text is still stored below either way.
                    try {
                        // The parsed results are thrown away. Parsing only confirms that the text
                        // reads as a number in the current culture, for example "12" or "3.5";
                        // empty text fails.
                        double.Parse(numericValue1TextBox.Text);
                        if (numericValue2TextBox.Enabled) {
                            double.Parse(numericValue2TextBox.Text);
                        }
                    } catch {
                        invalidValues = true;
                    }
                    if (invalidValues) {
                        MessageBox.Show("Invalid number used in numeric condition.", "Error", MessageBoxButtons.OK);
                        return;
                    }
                    // The operator is stored after validation, so a rejected entry leaves the
                    // condition's earlier operator in place.
                    _condition.FilterOperatorId = (int) numericOperatorsComboBox.SelectedValue;
                    _condition.FilterValue1 = numericValue1TextBox.Text;
                    _condition.FilterValue2 = numericValue2TextBox.Text;
                    break;
                case ColumnTypes.ListColumn:
                case ColumnTypes.UserColumn:
                    // An empty selection is rejected, so FilterValue1 is never saved as an empty
                    // id list.
                    if (listSelectedItemsListBox.Items.Count <= 0) {
                        MessageBox.Show("Must select at least one item.", "Error", MessageBoxButtons.OK);
                        return;
                    }
                    _condition.FilterOperatorId = (int) listOperatorsComboBox.SelectedValue;
                    // FilterValue1 is reset so an edited condition does not keep its old ids. The
                    // ids follow table row order, not the list box sort.
                    _condition.FilterValue1 = "";
                    foreach (DataRow dr in _listItemsDs.Tables[0].Select("IsSelected = 1")) {
                        if (_condition.FilterValue1.Length > 0) {
                            _condition.FilterValue1 += ",";
                        }
                        // Each value is added in its default string form. For selected ids 3, 7
                        // and 12, the loop builds "3", then "3,7", then "3,7,12".
                        _condition.FilterValue1 += dr[_selectedColumn.ListValueColumn];
                    }
                    break;
                case ColumnTypes.StringColumn:
                    // Any text is accepted for a text condition, empty text included. The Like
                    // help on this page applies to the value typed here.
                    _condition.FilterOperatorId = (int) textOperatorsComboBox.SelectedValue;
                    _condition.FilterValue1 = textValueTextBox.Text;
                    break;
            }

            // Add a new condition or update an existing one
            FilterConditions filterConditions = new FilterConditions();
            // An id of 0 means the condition was created in this dialog and is inserted. Any other
            // id updates the loaded row.
            if (_conditionToEditId == 0) {
                // The new object carries the FilterId and ConditionOrder set at Load, plus every
                // value copied above.
                filterConditions.AddFilterCondition(_condition);
            } else {
                // The loaded object is passed back with its own id. Only the fields assigned in
                // this method have changed.
                filterConditions.UpdateFilterCondition(_condition);
            }

            // Close is reached only after the condition is stored. Every validation failure
            // returns before this point.
            Close();
        }
    }
}
