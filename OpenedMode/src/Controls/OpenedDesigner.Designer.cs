namespace TelreTor.Controls
{
  partial class OpenedDesigner
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.treeColumn1 = new SysLib.Controls.AdvanceTreeView.TreeColumn();
      this.treeColumn2 = new SysLib.Controls.AdvanceTreeView.TreeColumn();
      this.treeMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.unmarkAsQuestionSlideToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
      this.markAnswerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.unmarkAnswerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
      this.setTimerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.setChoiceValueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.setStatisticParametersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
      this.tsApplyDefaultRule = new System.Windows.Forms.ToolStripMenuItem();
      this.tsApplyChoiceListRule = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
      this.questionOptionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.nodeStateIcon1 = new SysLib.Controls.AdvanceTreeView.NodeStateIcon();
      this.nodeTextBox1 = new SysLib.Controls.AdvanceTreeView.NodeTextBox();
      this.nodeTextBox2 = new SysLib.Controls.AdvanceTreeView.NodeTextBox();
      this.tree = new SysLib.Controls.AdvanceTreeView.TreeViewAdv();
      this.lbUnmarked = new System.Windows.Forms.Label();
      this.treeMenu.SuspendLayout();
      this.SuspendLayout();
      // 
      // treeColumn1
      // 
      this.treeColumn1.Header = "Text";
      this.treeColumn1.SortOrder = System.Windows.Forms.SortOrder.None;
      this.treeColumn1.TooltipText = null;
      this.treeColumn1.Width = 100;
      // 
      // treeColumn2
      // 
      this.treeColumn2.Header = "Value";
      this.treeColumn2.SortOrder = System.Windows.Forms.SortOrder.None;
      this.treeColumn2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.treeColumn2.TooltipText = null;
      // 
      // treeMenu
      // 
      this.treeMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.unmarkAsQuestionSlideToolStripMenuItem,
            this.toolStripMenuItem1,
            this.markAnswerToolStripMenuItem,
            this.unmarkAnswerToolStripMenuItem,
            this.toolStripMenuItem2,
            this.setTimerToolStripMenuItem,
            this.setChoiceValueToolStripMenuItem,
            this.setStatisticParametersToolStripMenuItem,
            this.toolStripMenuItem3,
            this.tsApplyDefaultRule,
            this.tsApplyChoiceListRule,
            this.toolStripMenuItem4,
            this.questionOptionsToolStripMenuItem});
      this.treeMenu.Name = "treeMenu";
      this.treeMenu.Size = new System.Drawing.Size(234, 248);
      // 
      // unmarkAsQuestionSlideToolStripMenuItem
      // 
      this.unmarkAsQuestionSlideToolStripMenuItem.Name = "unmarkAsQuestionSlideToolStripMenuItem";
      this.unmarkAsQuestionSlideToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.U)));
      this.unmarkAsQuestionSlideToolStripMenuItem.Size = new System.Drawing.Size(233, 22);
      this.unmarkAsQuestionSlideToolStripMenuItem.Text = "Unmark Question Slide";
      this.unmarkAsQuestionSlideToolStripMenuItem.Click += new System.EventHandler(this.unmarkAsQuestionSlideToolStripMenuItem_Click);
      // 
      // toolStripMenuItem1
      // 
      this.toolStripMenuItem1.Name = "toolStripMenuItem1";
      this.toolStripMenuItem1.Size = new System.Drawing.Size(230, 6);
      // 
      // markAnswerToolStripMenuItem
      // 
      this.markAnswerToolStripMenuItem.Name = "markAnswerToolStripMenuItem";
      this.markAnswerToolStripMenuItem.Size = new System.Drawing.Size(233, 22);
      this.markAnswerToolStripMenuItem.Text = "Mark as Answer";
      this.markAnswerToolStripMenuItem.Click += new System.EventHandler(this.markAnswerToolStripMenuItem_Click);
      // 
      // unmarkAnswerToolStripMenuItem
      // 
      this.unmarkAnswerToolStripMenuItem.Name = "unmarkAnswerToolStripMenuItem";
      this.unmarkAnswerToolStripMenuItem.Size = new System.Drawing.Size(233, 22);
      this.unmarkAnswerToolStripMenuItem.Text = "Unmark Answer";
      this.unmarkAnswerToolStripMenuItem.Click += new System.EventHandler(this.unmarkAnswerToolStripMenuItem_Click);
      // 
      // toolStripMenuItem2
      // 
      this.toolStripMenuItem2.Name = "toolStripMenuItem2";
      this.toolStripMenuItem2.Size = new System.Drawing.Size(230, 6);
      // 
      // setTimerToolStripMenuItem
      // 
      this.setTimerToolStripMenuItem.Name = "setTimerToolStripMenuItem";
      this.setTimerToolStripMenuItem.Size = new System.Drawing.Size(233, 22);
      this.setTimerToolStripMenuItem.Text = "Set Timer";
      this.setTimerToolStripMenuItem.Click += new System.EventHandler(this.setTimerToolStripMenuItem_Click);
      // 
      // setChoiceValueToolStripMenuItem
      // 
      this.setChoiceValueToolStripMenuItem.Name = "setChoiceValueToolStripMenuItem";
      this.setChoiceValueToolStripMenuItem.Size = new System.Drawing.Size(233, 22);
      this.setChoiceValueToolStripMenuItem.Text = "Set Choice Value";
      this.setChoiceValueToolStripMenuItem.Click += new System.EventHandler(this.setChoiceValueToolStripMenuItem_Click);
      // 
      // setStatisticParametersToolStripMenuItem
      // 
      this.setStatisticParametersToolStripMenuItem.Name = "setStatisticParametersToolStripMenuItem";
      this.setStatisticParametersToolStripMenuItem.Size = new System.Drawing.Size(233, 22);
      this.setStatisticParametersToolStripMenuItem.Text = "Set Statistic parameters";
      this.setStatisticParametersToolStripMenuItem.Click += new System.EventHandler(this.setStatisticParametersToolStripMenuItem_Click);
      // 
      // toolStripMenuItem3
      // 
      this.toolStripMenuItem3.Name = "toolStripMenuItem3";
      this.toolStripMenuItem3.Size = new System.Drawing.Size(230, 6);
      // 
      // tsApplyDefaultRule
      // 
      this.tsApplyDefaultRule.Name = "tsApplyDefaultRule";
      this.tsApplyDefaultRule.Size = new System.Drawing.Size(233, 22);
      this.tsApplyDefaultRule.Text = "Use Answer Point Setting";
      this.tsApplyDefaultRule.Click += new System.EventHandler(this.tsApplyDefaultRule_Click);
      // 
      // tsApplyChoiceListRule
      // 
      this.tsApplyChoiceListRule.Name = "tsApplyChoiceListRule";
      this.tsApplyChoiceListRule.Size = new System.Drawing.Size(233, 22);
      this.tsApplyChoiceListRule.Text = "Use Choice Weight Setting";
      this.tsApplyChoiceListRule.Click += new System.EventHandler(this.tsApplyChoiceListRule_Click);
      // 
      // toolStripMenuItem4
      // 
      this.toolStripMenuItem4.Name = "toolStripMenuItem4";
      this.toolStripMenuItem4.Size = new System.Drawing.Size(230, 6);
      this.toolStripMenuItem4.Visible = false;
      // 
      // questionOptionsToolStripMenuItem
      // 
      this.questionOptionsToolStripMenuItem.Name = "questionOptionsToolStripMenuItem";
      this.questionOptionsToolStripMenuItem.Size = new System.Drawing.Size(233, 22);
      this.questionOptionsToolStripMenuItem.Text = "Question Options";
      this.questionOptionsToolStripMenuItem.Visible = false;
      this.questionOptionsToolStripMenuItem.Click += new System.EventHandler(this.questionOptionsToolStripMenuItem_Click);
      // 
      // nodeStateIcon1
      // 
      this.nodeStateIcon1.DataPropertyName = "NodeImage";
      this.nodeStateIcon1.LeftMargin = 1;
      this.nodeStateIcon1.ParentColumn = this.treeColumn1;
      this.nodeStateIcon1.ScaleMode = SysLib.Controls.AdvanceTreeView.ImageScaleMode.Clip;
      // 
      // nodeTextBox1
      // 
      this.nodeTextBox1.DataPropertyName = "Text";
      this.nodeTextBox1.IncrementalSearchEnabled = true;
      this.nodeTextBox1.LeftMargin = 3;
      this.nodeTextBox1.ParentColumn = this.treeColumn1;
      this.nodeTextBox1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
      // 
      // nodeTextBox2
      // 
      this.nodeTextBox2.DataPropertyName = "Text2";
      this.nodeTextBox2.IncrementalSearchEnabled = true;
      this.nodeTextBox2.LeftMargin = 3;
      this.nodeTextBox2.ParentColumn = this.treeColumn2;
      this.nodeTextBox2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      // 
      // tree
      // 
      this.tree.AutoRowHeight = true;
      this.tree.BackColor = System.Drawing.SystemColors.Control;
      this.tree.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.tree.Columns.Add(this.treeColumn1);
      this.tree.Columns.Add(this.treeColumn2);
      this.tree.ContextMenuStrip = this.treeMenu;
      this.tree.Cursor = System.Windows.Forms.Cursors.Default;
      this.tree.DefaultToolTipProvider = null;
      this.tree.DisplayDraggingNodes = true;
      this.tree.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tree.DragDropMarkColor = System.Drawing.Color.Black;
      this.tree.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(222)));
      this.tree.FullRowSelect = true;
      this.tree.LineColor = System.Drawing.SystemColors.ControlDark;
      this.tree.Location = new System.Drawing.Point(0, 0);
      this.tree.Model = null;
      this.tree.Name = "tree";
      this.tree.NodeControls.Add(this.nodeStateIcon1);
      this.tree.NodeControls.Add(this.nodeTextBox1);
      this.tree.NodeControls.Add(this.nodeTextBox2);
      this.tree.RowHeight = 18;
      this.tree.SelectedNode = null;
      this.tree.ShowLines = false;
      this.tree.ShowPlusMinus = false;
      this.tree.Size = new System.Drawing.Size(298, 241);
      this.tree.TabIndex = 14;
      this.tree.UseColumns = true;
      this.tree.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.tree_ItemDrag);
      this.tree.SizeChanged += new System.EventHandler(this.tree_SizeChanged);
      this.tree.DragDrop += new System.Windows.Forms.DragEventHandler(this.tree_DragDrop);
      this.tree.DragOver += new System.Windows.Forms.DragEventHandler(this.tree_DragOver);
      this.tree.DoubleClick += new System.EventHandler(this.tree_DoubleClick);
      this.tree.MouseEnter += new System.EventHandler(this.tree_MouseEnter);
      // 
      // lbUnmarked
      // 
      this.lbUnmarked.BackColor = System.Drawing.Color.Transparent;
      this.lbUnmarked.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.lbUnmarked.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lbUnmarked.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(222)));
      this.lbUnmarked.ForeColor = System.Drawing.SystemColors.GrayText;
      this.lbUnmarked.Location = new System.Drawing.Point(0, 0);
      this.lbUnmarked.Name = "lbUnmarked";
      this.lbUnmarked.Size = new System.Drawing.Size(298, 241);
      this.lbUnmarked.TabIndex = 15;
      this.lbUnmarked.Text = "Slide is not marked as question slide";
      this.lbUnmarked.TextAlign = System.Drawing.ContentAlignment.BottomRight;
      this.lbUnmarked.Visible = false;
      // 
      // OpenedDesigner
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.lbUnmarked);
      this.Controls.Add(this.tree);
      this.Name = "OpenedDesigner";
      this.Size = new System.Drawing.Size(298, 241);
      this.Load += new System.EventHandler(this.QASetupPane_Load);
      this.treeMenu.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    private System.Windows.Forms.ContextMenuStrip treeMenu;
    private System.Windows.Forms.ToolStripMenuItem unmarkAsQuestionSlideToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
    private System.Windows.Forms.ToolStripMenuItem markAnswerToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem unmarkAnswerToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
    private System.Windows.Forms.ToolStripMenuItem setTimerToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem setChoiceValueToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem setStatisticParametersToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
    private System.Windows.Forms.ToolStripMenuItem tsApplyDefaultRule;
    private System.Windows.Forms.ToolStripMenuItem tsApplyChoiceListRule;
    private SysLib.Controls.AdvanceTreeView.NodeStateIcon nodeStateIcon1;
    private SysLib.Controls.AdvanceTreeView.NodeTextBox nodeTextBox1;
    private SysLib.Controls.AdvanceTreeView.NodeTextBox nodeTextBox2;
    private SysLib.Controls.AdvanceTreeView.TreeViewAdv tree;
    private SysLib.Controls.AdvanceTreeView.TreeColumn treeColumn1;
    private SysLib.Controls.AdvanceTreeView.TreeColumn treeColumn2;
    private System.Windows.Forms.Label lbUnmarked;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
    private System.Windows.Forms.ToolStripMenuItem questionOptionsToolStripMenuItem;
  }
}
