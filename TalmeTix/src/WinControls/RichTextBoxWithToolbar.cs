/*
 * A user control that pairs a ToolBar with a RichTextBox docked below it. Each button's Tag string
 * selects a formatting action: bold, italic, underline, alignment, bullets or indent, applied to
 * the editor's current selection. UpdateToolbar then copies the selection's formatting back into
 * the buttons' Pushed states, both after every toolbar click and on every SelectionChanged. The
 * editor starts read-only with the toolbar disabled, and the ReadOnly property switches the two
 * together. Clicked links are parsed into absolute URIs and started through the shell only for a
 * fixed set of schemes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
namespace TalmeTix.WinControls
{
  public class RichTextBoxWithToolbar : System.Windows.Forms.UserControl
  {
    /// <summary>
    /// Holds the button glyphs loaded from the resource stream; the buttons' ImageIndex values 0 to
    /// 8 point into it in toolbar order.
    /// </summary>
    private System.Windows.Forms.ImageList imageList;
    private System.Windows.Forms.ToolBar mainToolBar;
    private System.Windows.Forms.RichTextBox richTextBox;
    /// <summary>
    /// toolBarButton1, toolBarButton2 and toolBarButton3 are separators that split the toolbar into
    /// style, alignment and list groups.
    /// </summary>
    private System.Windows.Forms.ToolBarButton toolBarButton1;
    
    private System.Windows.Forms.ToolBarButton boldToolBarButton;
    private System.Windows.Forms.ToolBarButton italicToolBarButton;
    private System.Windows.Forms.ToolBarButton underlineToolBarButton;
    
    private System.Windows.Forms.ToolBarButton leftJustifyToolBarButton;
    private System.Windows.Forms.ToolBarButton centerJustifyToolBarButton;
    private System.Windows.Forms.ToolBarButton rightJustifyToolBarButton;
    
    private System.Windows.Forms.ToolBarButton toolBarButton2;
    
    private System.Windows.Forms.ToolBarButton toolBarButton3;
    private System.Windows.Forms.ToolBarButton bulletListToolBarButton;
    private System.Windows.Forms.ToolBarButton decreaseIndentToolBarButton;
    private System.Windows.Forms.ToolBarButton increaseIndentToolBarButton;

    /// <summary>
    /// Owns the imageList, which is created with this container and released through it in Dispose.
    /// </summary>
    private System.ComponentModel.IContainer components;

    public RichTextBoxWithToolbar()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      // Managed components are released only on the Dispose(true) path; the base class is called
      // in both cases.
      if( disposing )
      {
        if( components != null )
          components.Dispose();
      }
      base.Dispose( disposing );
    }

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(RichTextBoxWithToolbar));
      this.mainToolBar = new System.Windows.Forms.ToolBar();
      this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
      this.boldToolBarButton = new System.Windows.Forms.ToolBarButton();
      this.italicToolBarButton = new System.Windows.Forms.ToolBarButton();
      this.underlineToolBarButton = new System.Windows.Forms.ToolBarButton();
      this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
      this.leftJustifyToolBarButton = new System.Windows.Forms.ToolBarButton();
      this.centerJustifyToolBarButton = new System.Windows.Forms.ToolBarButton();
      this.rightJustifyToolBarButton = new System.Windows.Forms.ToolBarButton();
      this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
      this.bulletListToolBarButton = new System.Windows.Forms.ToolBarButton();
      this.decreaseIndentToolBarButton = new System.Windows.Forms.ToolBarButton();
      this.increaseIndentToolBarButton = new System.Windows.Forms.ToolBarButton();
      this.imageList = new System.Windows.Forms.ImageList(this.components);
      this.richTextBox = new System.Windows.Forms.RichTextBox();
      this.SuspendLayout();
      // 
      // mainToolBar
      // 
      this.mainToolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
                                                                                   this.toolBarButton1,
                                                                                   this.boldToolBarButton,
                                                                                   this.italicToolBarButton,
                                                                                   this.underlineToolBarButton,
                                                                                   this.toolBarButton2,
                                                                                   this.leftJustifyToolBarButton,
                                                                                   this.centerJustifyToolBarButton,
                                                                                   this.rightJustifyToolBarButton,
                                                                                   this.toolBarButton3,
                                                                                   this.bulletListToolBarButton,
                                                                                   this.decreaseIndentToolBarButton,
                                                                                   this.increaseIndentToolBarButton});
      this.mainToolBar.DropDownArrows = true;
      this.mainToolBar.Enabled = false;
      this.mainToolBar.ImageList = this.imageList;
      this.mainToolBar.Name = "mainToolBar";
      this.mainToolBar.ShowToolTips = true;
      this.mainToolBar.Size = new System.Drawing.Size(304, 24);
      this.mainToolBar.TabIndex = 0;
      this.mainToolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.mainToolBar_ButtonClick);
      // 
      // toolBarButton1
      // 
      this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
      // 
      // boldToolBarButton
      // 
      this.boldToolBarButton.ImageIndex = 0;
      this.boldToolBarButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
      this.boldToolBarButton.Tag = "Bold";
      this.boldToolBarButton.ToolTipText = "Bold";
      // 
      // italicToolBarButton
      // 
      this.italicToolBarButton.ImageIndex = 1;
      this.italicToolBarButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
      this.italicToolBarButton.Tag = "Italic";
      this.italicToolBarButton.ToolTipText = "Italic";
      // 
      // underlineToolBarButton
      // 
      this.underlineToolBarButton.ImageIndex = 2;
      this.underlineToolBarButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
      this.underlineToolBarButton.Tag = "Underline";
      this.underlineToolBarButton.ToolTipText = "Underline";
      // 
      // toolBarButton2
      // 
      this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
      // 
      // leftJustifyToolBarButton
      // 
      this.leftJustifyToolBarButton.ImageIndex = 3;
      this.leftJustifyToolBarButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
      this.leftJustifyToolBarButton.Tag = "LeftJustify";
      this.leftJustifyToolBarButton.ToolTipText = "Left Justify";
      // 
      // centerJustifyToolBarButton
      // 
      this.centerJustifyToolBarButton.ImageIndex = 4;
      this.centerJustifyToolBarButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
      this.centerJustifyToolBarButton.Tag = "CenterJustify";
      this.centerJustifyToolBarButton.ToolTipText = "Center Justify";
      // 
      // rightJustifyToolBarButton
      // 
      this.rightJustifyToolBarButton.ImageIndex = 5;
      this.rightJustifyToolBarButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
      this.rightJustifyToolBarButton.Tag = "RightJustify";
      this.rightJustifyToolBarButton.ToolTipText = "Right Justify";
      // 
      // toolBarButton3
      // 
      this.toolBarButton3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
      // 
      // bulletListToolBarButton
      // 
      this.bulletListToolBarButton.ImageIndex = 6;
      this.bulletListToolBarButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
      this.bulletListToolBarButton.Tag = "BulletList";
      this.bulletListToolBarButton.ToolTipText = "Bullet List";
      // 
      // decreaseIndentToolBarButton
      // 
      this.decreaseIndentToolBarButton.ImageIndex = 7;
      this.decreaseIndentToolBarButton.Tag = "DecreaseIndent";
      this.decreaseIndentToolBarButton.ToolTipText = "Decrease Indent";
      // 
      // increaseIndentToolBarButton
      // 
      this.increaseIndentToolBarButton.ImageIndex = 8;
      this.increaseIndentToolBarButton.Tag = "IncreaseIndent";
      this.increaseIndentToolBarButton.ToolTipText = "Increase Indent";
      // 
      // imageList
      // 
      this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
      this.imageList.ImageSize = new System.Drawing.Size(16, 15);
      this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
      this.imageList.TransparentColor = System.Drawing.Color.Transparent;
      // 
      // richTextBox
      // 
      this.richTextBox.AcceptsTab = true;
      this.richTextBox.AutoWordSelection = true;
      this.richTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.richTextBox.Location = new System.Drawing.Point(0, 24);
      this.richTextBox.Name = "richTextBox";
      this.richTextBox.ReadOnly = true;
      this.richTextBox.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedVertical;
      this.richTextBox.Size = new System.Drawing.Size(304, 92);
      this.richTextBox.TabIndex = 1;
      this.richTextBox.Text = "";
      this.richTextBox.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.richTextBox_LinkClicked);
      this.richTextBox.SelectionChanged += new System.EventHandler(this.richTextBox_SelectionChanged);
      // 
      // RichTextBoxWithToolbar
      // 
      this.Controls.Add(this.richTextBox);
      this.Controls.Add(this.mainToolBar);
      this.Name = "RichTextBoxWithToolbar";
      this.Size = new System.Drawing.Size(304, 116);
      this.ResumeLayout(false);
    }
    #endregion

    private void mainToolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
    {
      // Buttons are matched by their Tag text, so a Tag changed in InitializeComponent without a
      // matching case label makes that button do nothing but resync the toolbar.
      switch(e.Button.Tag.ToString()) {
      
        case "Bold":
          // SelectionFont is null when the selection spans more than one font, so the toggle is
          // skipped. XOR flips only the bold flag and keeps the other styles.
          if (richTextBox.SelectionFont != null) richTextBox.SelectionFont = new Font(richTextBox.SelectionFont, richTextBox.SelectionFont.Style ^ FontStyle.Bold);
          break;
          
        case "Italic":
          if (richTextBox.SelectionFont != null) richTextBox.SelectionFont = new Font(richTextBox.SelectionFont, richTextBox.SelectionFont.Style ^ FontStyle.Italic);
          break;
          
        case "Underline":
          if (richTextBox.SelectionFont != null) richTextBox.SelectionFont = new Font(richTextBox.SelectionFont, richTextBox.SelectionFont.Style ^ FontStyle.Underline);
          break;


        // Alignment is set no matter what the button's Pushed state was, so clicking an already
        // pushed alignment button keeps that alignment, and UpdateToolbar pushes it again.
        case "LeftJustify": richTextBox.SelectionAlignment = HorizontalAlignment.Left; break;
        case "CenterJustify": richTextBox.SelectionAlignment = HorizontalAlignment.Center; break;
        case "RightJustify": richTextBox.SelectionAlignment = HorizontalAlignment.Right; break;


        // Bullets follow the button's Pushed state, which the click has just flipped from the
        // selection's own state (UpdateToolbar).
        case "BulletList": richTextBox.SelectionBullet = bulletListToolBarButton.Pushed; break;
        // Each step moves the indent by 30 pixels; for example, two increases from 0 give 60.
        case "DecreaseIndent": richTextBox.SelectionIndent -= 30; break;
        case "IncreaseIndent": richTextBox.SelectionIndent += 30; break;
      }

      // Resyncs the buttons after each change so that their state matches the selection again.
      UpdateToolbar();
    }

    /// <summary>
    /// Fires on caret moves as well as on selection edits, so the buttons follow the formatting
    /// wherever the user navigates.
    /// </summary>
    private void richTextBox_SelectionChanged(object sender, System.EventArgs e)
    {
      UpdateToolbar();
    }

    /// <summary>
    /// Reads formatting at the current selection; when SelectionFont is null because of mixed
    /// fonts, the bold, italic and underline buttons all show unpushed.
    /// </summary>
    private void UpdateToolbar()
    {
      boldToolBarButton.Pushed = richTextBox.SelectionFont != null && richTextBox.SelectionFont.Bold;
      italicToolBarButton.Pushed = richTextBox.SelectionFont != null && richTextBox.SelectionFont.Italic;
      underlineToolBarButton.Pushed = richTextBox.SelectionFont != null && richTextBox.SelectionFont.Underline;

      // At most one alignment button stays pushed, so the three toggles act as a group.
      leftJustifyToolBarButton.Pushed = richTextBox.SelectionAlignment == HorizontalAlignment.Left;
      centerJustifyToolBarButton.Pushed = richTextBox.SelectionAlignment == HorizontalAlignment.Center;
      rightJustifyToolBarButton.Pushed = richTextBox.SelectionAlignment == HorizontalAlignment.Right;
      bulletListToolBarButton.Pushed = richTextBox.SelectionBullet;
    }

    
    private void richTextBox_LinkClicked(object sender, System.Windows.Forms.LinkClickedEventArgs e)
    {
      Uri uri;
      if (!Uri.TryCreate(e.LinkText, UriKind.Absolute, out uri))
      {
        if (!Uri.TryCreate(Uri.UriSchemeHttp + Uri.SchemeDelimiter + e.LinkText, UriKind.Absolute, out uri))
          return;
      }
      // Only web, mail and news schemes are passed to the shell; any other scheme is dropped.
      if (!IsWebOrMailScheme(uri.Scheme))
        return;
      Process.Start(uri.AbsoluteUri);
    }

    private static bool IsWebOrMailScheme(string scheme)
    {
      return scheme == Uri.UriSchemeHttp || scheme == Uri.UriSchemeHttps ||
             scheme == Uri.UriSchemeFtp || scheme == Uri.UriSchemeMailto ||
             scheme == Uri.UriSchemeNews || scheme == Uri.UriSchemeNntp;
    }

    /// <summary>
    /// Makes the editor read-only or editable and keeps the toolbar's enabled state in step with
    /// it.
    /// </summary>
    public bool ReadOnly 
    {
      get { return richTextBox.ReadOnly;}
      set 
      {
        richTextBox.ReadOnly = value;
        // The toolbar is enabled only while the text is editable. Both start locked.
        mainToolBar.Enabled = !value;
      }
    }

    /// <summary>
    /// Gets or replaces the whole document as RTF markup, so setting it discards the current
    /// content and formatting.
    /// </summary>
    public string Rtf 
    {
      get { return richTextBox.Rtf;}
      set { richTextBox.Rtf = value;}
    }

    /// <summary>
    /// Overrides Control.Text so that it reads and writes the editor's plain text rather than the
    /// user control's own caption.
    /// </summary>
    public override string Text 
    {
      get { return richTextBox.Text; }
      set { richTextBox.Text = value; }
    }

    public bool DetectUrls 
    {
      get { return richTextBox.DetectUrls; }
      set { richTextBox.DetectUrls = value; }
    }
    
    public void PasteAtEnd()
    {
      // Moves the caret to the end so the paste appends instead of replacing a selection.
      richTextBox.SelectionStart = richTextBox.Text.Length;

      // get pasted font
      Font fnt = new Font(richTextBox.SelectionFont, richTextBox.SelectionFont.Style);
      // After Paste the caret sits after the pasted content, where the font captured at the end is
      // reapplied.
      richTextBox.Paste();

      // make same as font
      richTextBox.SelectionFont = new Font(fnt, fnt.Style);
      // The font already assigned to SelectionFont is a separate instance built from fnt, so only
      // the temporary copy is disposed here.
      fnt.Dispose();
    }

    /// <summary>
    /// Hides Control.Focus so callers focus the inner editor.
    /// </summary>
    public bool Focus() 
    {
      // Returns the result of the inner editor's Focus call, which tells whether the editor took
      // focus.
      return richTextBox.Focus();
    }
  }
}
