namespace Cyvovo.Beldalio.Core.Server.UI.QuadriCloudExplorer
{
    partial class QuadriCloudExplorerControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuadriCloudExplorerControl));
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions1 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("Quadri DCM Projects");
            this.m_CloudContainerNode = new System.Windows.Forms.TreeNode();
            this.m_schemaFilterLabel = new System.Windows.Forms.Label();
            this.m_schemaCombo = new DevExpress.XtraEditors.ComboBoxEdit();
            this.m_schemaAddButton = new DevExpress.XtraEditors.SimpleButton();
            this.m_imageList = new System.Windows.Forms.ImageList(this.components);
            this.m_statusLabel = new DevExpress.XtraEditors.LabelControl();
            this.m_toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.m_TreeList)).BeginInit();
            this.m_pnlTaskTree.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_schemaCombo.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // m_TreeList
            // 
            this.m_TreeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumn1});
            this.m_TreeList.Location = new System.Drawing.Point(0, 81);
            this.m_TreeList.OptionsBehavior.AllowRecursiveNodeChecking = true;
            this.m_TreeList.OptionsBehavior.AllowRecursiveNodeSelecting = true;
            this.m_TreeList.OptionsBehavior.AllowTreeVirtualization = true;
            this.m_TreeList.OptionsView.ShowHorzLines = false;
            this.m_TreeList.OptionsView.ShowIndentAsRowStyle = true;
            this.m_TreeList.OptionsView.ShowRoot = false;
            this.m_TreeList.OptionsView.ShowVertLines = false;
            this.m_TreeList.Size = new System.Drawing.Size(538, 588);
            this.m_TreeList.StateImageList = this.m_imageList;
            this.m_TreeList.BeforeFilterNode += new DevExpress.XtraTreeList.GetCustomNodeCheckStateEventHandler(this.TreeList_BeforeFilterNode);
            // 
            // m_pnlTaskTree
            // 
            this.m_pnlTaskTree.Controls.Add(this.m_schemaFilterLabel);
            this.m_pnlTaskTree.Controls.Add(this.m_schemaCombo);
            this.m_pnlTaskTree.Controls.Add(this.m_schemaAddButton);
            this.m_pnlTaskTree.Controls.Add(this.groupControl1);
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.m_statusLabel);
            this.groupControl1.Size = new System.Drawing.Size(538, 60);
            // 
            // m_schemaFilterLabel
            // 
            this.m_schemaFilterLabel.AutoSize = true;
            this.m_schemaFilterLabel.Location = new System.Drawing.Point(7, 32);
            this.m_schemaFilterLabel.Name = "m_schemaFilterLabel";
            this.m_schemaFilterLabel.Size = new System.Drawing.Size(78, 13);
            this.m_schemaFilterLabel.TabIndex = 7;
            this.m_schemaFilterLabel.Text = "Schema Filter:";
            // 
            // m_schemaCombo
            // 
            this.m_schemaCombo.Location = new System.Drawing.Point(91, 29);
            this.m_schemaCombo.Name = "m_schemaCombo";
            this.m_schemaCombo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", 40, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, ((System.Drawing.Image)(resources.GetObject("m_schemaCombo.Properties.Buttons"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), DevExpress.Utils.SerializableAppearanceObject.EmptyAppearance, null, null, editorButtonImageOptions1, DevExpress.Utils.ToolTipAnchor.Default)});
            this.m_schemaCombo.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.m_schemaCombo.Size = new System.Drawing.Size(370, 20);
            this.m_schemaCombo.TabIndex = 8;
            // 
            // m_schemaAddButton
            // 
            this.m_schemaAddButton.Location = new System.Drawing.Point(472, 29);
            this.m_schemaAddButton.Name = "m_schemaAddButton";
            this.m_schemaAddButton.Size = new System.Drawing.Size(57, 20);
            this.m_schemaAddButton.TabIndex = 9;
            this.m_schemaAddButton.Text = "ADD";
            this.m_schemaAddButton.Click += new System.EventHandler(this.OnAddFilterClicked);
            // 
            // m_statusLabel
            // 
            this.m_statusLabel.AutoEllipsis = true;
            this.m_statusLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.m_statusLabel.LineLocation = DevExpress.XtraEditors.LineLocation.Bottom;
            this.m_statusLabel.LineStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            this.m_statusLabel.LineVisible = true;
            this.m_statusLabel.Location = new System.Drawing.Point(0, 0);
            this.m_statusLabel.Name = "m_statusLabel";
            this.m_statusLabel.Padding = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.m_statusLabel.Size = new System.Drawing.Size(32, 15);
            this.m_statusLabel.TabIndex = 0;
            // 
            // QuadriCloudExplorerControl
            // 
            this.Name = "QuadriCloudExplorerControl";
            ((System.ComponentModel.ISupportInitialize)(this.m_TreeList)).EndInit();
            this.m_pnlTaskTree.ResumeLayout(false);
            this.m_pnlTaskTree.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_schemaCombo.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TreeNode m_CloudContainerNode;
        private System.Windows.Forms.ImageList m_imageList;
        private DevExpress.XtraEditors.LabelControl m_statusLabel;
        private System.Windows.Forms.Label m_schemaFilterLabel;
        private DevExpress.XtraEditors.ComboBoxEdit m_schemaCombo;
        private DevExpress.XtraEditors.SimpleButton m_schemaAddButton;
        private System.Windows.Forms.ToolTip m_toolTip;
    }
}
