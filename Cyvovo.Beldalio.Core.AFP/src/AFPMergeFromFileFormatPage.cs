/*
 * Edits a merge-from-file format object through three text boxes for start row, separators and
 * column count. The constructor builds the controls, keeps the format and copies its values into
 * the boxes. IsValid checks the box text and shows one error box on failure, and UpdateData writes
 * the text back into the same format object. Call IsValid before UpdateData, since UpdateData does
 * not check its input.
 */
using log4net;
using System.ComponentModel.DataAnnotations;


namespace Cyvovo.Beldalio.Core.AFP
{
  public class AFPMergeFromFileFormatPage : System.Windows.Forms.UserControl
	{
    // Private fields

    private AFPMergeFromFileFormat m_FileFormat = null;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.TextBox m_StartRowTextBox;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.TextBox m_SeparatorTextBox;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.TextBox m_ColumnCountTextBox;

    // Public methods

    public AFPMergeFromFileFormatPage(AFPMergeFromFileFormat format)
		{
			// This call is required by the Windows Form Designer
			InitializeComponent();
      // The format must be stored before ShowUI, which reads all three values from it.
      m_FileFormat = format;
      ShowUI();
		}
    #region Private Methods

    private void ShowUI()
    {
      m_StartRowTextBox.Text = m_FileFormat.StartRow.ToString();
      m_SeparatorTextBox.Text = m_FileFormat.Separators;
      m_ColumnCountTextBox.Text = m_FileFormat.ColumnCount.ToString();
    }
    #endregion

    #region Public Methods

    public bool IsValid()
    {
      bool returnValue = false;

      // The finally block runs on every return, and returnValue is set true only just before the
      // success return, so each early false return shows the error box once.
      try
      {
        int temp = 0;

        if (!int.TryParse(m_StartRowTextBox.Text, out temp))
        {
          return false;
        }

        // Text such as "0" or "-3" parses but is rejected, so the start row must be at least 1.
        if (temp <= 0)
        {
          return false;
        }

        // Only empty text fails here, so a separator of one space passes.
        if (string.IsNullOrEmpty(m_SeparatorTextBox.Text))
        {
          return false;
        }

        if (!int.TryParse(m_ColumnCountTextBox.Text, out temp))
        {
          return false;
        }

        if (temp <= 0)
        {
          return false;
        }

        returnValue = true;

        return true;
      }
      finally
      {
        if (!returnValue)
        {
          System.Windows.Forms.MessageBox.Show(Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFPUI_InvalidInput, Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFPUI_Error, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
        }        
      }
    }

    public void UpdateData()
    {
      int value = 0;

      // On a parse failure TryParse sets value to 0, so invalid text stores 0 rather than keeping
      // the old value.
      int.TryParse(m_StartRowTextBox.Text, out value);
      m_FileFormat.StartRow = value;
      m_FileFormat.Separators = m_SeparatorTextBox.Text;

      int.TryParse(m_ColumnCountTextBox.Text, out value);
      m_FileFormat.ColumnCount = value;
    }

    #endregion

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null) 
        {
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
    private void InitializeComponent()
    {
      label1 = new System.Windows.Forms.Label();
      label2 = new System.Windows.Forms.Label();
      m_StartRowTextBox = new System.Windows.Forms.TextBox();
      label3 = new System.Windows.Forms.Label();
      m_SeparatorTextBox = new System.Windows.Forms.TextBox();
      label4 = new System.Windows.Forms.Label();
      m_ColumnCountTextBox = new System.Windows.Forms.TextBox();
      SuspendLayout();
      // 
      // label1
      // 
      label1.AutoSize = true;
      label1.Location = new System.Drawing.Point(4, 4);
      label1.Name = "label1";
      label1.Size = new System.Drawing.Size(58, 13);
      label1.TabIndex = 0;
      label1.Text = Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFPUI_FileFormat;
      // 
      // label2
      // 
      label2.AutoSize = true;
      label2.Location = new System.Drawing.Point(32, 38);
      label2.Name = "label2";
      label2.Size = new System.Drawing.Size(54, 13);
      label2.TabIndex = 1;
      label2.Text = Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFPUI_StartRow;
      // 
      // m_StartRowTextBox
      // 
      m_StartRowTextBox.Location = new System.Drawing.Point(35, 54);
      m_StartRowTextBox.Name = "StartRowTextBox";
      m_StartRowTextBox.Size = new System.Drawing.Size(100, 20);
      m_StartRowTextBox.TabIndex = 2;
      // 
      // label3
      // 
      label3.AutoSize = true;
      label3.Location = new System.Drawing.Point(32, 90);
      label3.Name = "label3";
      label3.Size = new System.Drawing.Size(53, 13);
      label3.TabIndex = 1;
      label3.Text = Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFPUI_Separator;
      // 
      // m_SeparatorTextBox
      // 
      m_SeparatorTextBox.Location = new System.Drawing.Point(35, 106);
      m_SeparatorTextBox.Name = "SeparatorTextBox";
      m_SeparatorTextBox.Size = new System.Drawing.Size(100, 20);
      m_SeparatorTextBox.TabIndex = 2;
      // 
      // label4
      // 
      label4.AutoSize = true;
      label4.Location = new System.Drawing.Point(32, 152);
      label4.Name = "label4";
      label4.Size = new System.Drawing.Size(79, 13);
      label4.TabIndex = 1;
      label4.Text = Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFPUI_NoOfColumns;
      // 
      // m_ColumnCountTextBox
      // 
      m_ColumnCountTextBox.Location = new System.Drawing.Point(35, 168);
      m_ColumnCountTextBox.Name = "ColumnCountTextBox";
      m_ColumnCountTextBox.Size = new System.Drawing.Size(100, 20);
      m_ColumnCountTextBox.TabIndex = 2;
      // 
      // AFPMergeFromFileFormatPage
      // 
      AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      Controls.Add(m_ColumnCountTextBox);
      Controls.Add(label4);
      Controls.Add(m_SeparatorTextBox);
      Controls.Add(label3);
      Controls.Add(m_StartRowTextBox);
      Controls.Add(label2);
      Controls.Add(label1);
      Name = "AFPMergeFileFormat";
      Size = new System.Drawing.Size(510, 352);
      ResumeLayout(false);
      PerformLayout();
    }
		#endregion

  }
}
