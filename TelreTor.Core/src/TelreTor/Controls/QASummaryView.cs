/*
 * Shows a question-and-answer summary as a tree, with a panel that covers the tree with a message
 * while loading or after an error. SyncModels drives the work: it raises SyncBegin, creates and
 * clears the tree model, waits up to about a second for an active PowerPoint, asks QAService to
 * reorder the slides, and on success passes the database's question rows to RefreshTree, which
 * builds question nodes with answer children. On failure the panel stays up with a Refresh link
 * that reruns SyncModels, and _onSync stops that rerun from overlapping a running sync.
 * SyncFinished is raised at the end, and resizing the tree stretches its first column.
 */
namespace TelreTor.Controls
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using TelreTor.Services;
	using TelreTor.Domains;
	using TelreTor.Resources.DesignTimes;
	using SysLib.Reflection;
	using SysLib.Controls.Utils;
	using SysLib.Controls.AdvanceTreeView;
	using SysLib.Office.PowerPoint;

	public class QASummaryView : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Raised when the mouse enters the tree, the info panel or the Refresh link.
		/// </summary>
		public event EventHandler RequiredFocus;
		/// <summary>
		/// Raised through DelegateInvoker at the start of SyncModels, after the re-entry check, so
		/// a skipped rerun raises neither this nor SyncFinished.
		/// </summary>
		public event EventHandler SyncBegin;
		/// <summary>
		/// Raised after the tree is unlocked and _onSync is reset, so handlers see OnSync as false.
		/// </summary>
		public event EventHandler SyncFinished;
		/// <summary>
		/// Stays null until the first SyncModels call, and InitModel then creates it once.
		/// ClearModel does nothing while it is null.
		/// </summary>
		private TreeModel _treemodel = null;
		/// <summary>
		/// True only while SyncModels is running. It is read by the re-entry check and exposed
		/// through OnSync.
		/// </summary>
		private bool _onSync = false;
		private System.ComponentModel.IContainer components;

		public QASummaryView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Runs on every sync but binds a model to the tree only on the first call. Later syncs
		/// reuse the same model and only clear its nodes.
		/// </summary>
		private void InitModel()
		{
			if (_treemodel == null)
			{
				_treemodel = new TreeModel();
				this.tree.Model = _treemodel;
				this.tree.AllowDrop = true;
			}
		}

		/// <summary>
		/// Expects _treemodel to exist, which SyncModels ensures by calling InitModel first. A null
		/// list empties the tree through ClearModel. Its BeginUpdate/EndUpdate pair then nests
		/// inside the lock SyncModels already holds.
		/// </summary>
		private void RefreshTree(List<QuestionView> views)
		{
			if (views == null)
			{
				ClearModel();

				return;
			}

			string pptFileName = string.Empty;
			if (PowerPointService.Instance.Status != null)
				if (PowerPointService.Instance.Status.Slide != null)
					if (PowerPointService.Instance.Status.Slide.FileName != null)
						pptFileName = PowerPointService.Instance.Status.Slide.FileName;


			// When there is no current presentation, currentFile stays empty, so match is false
			// and the tree is emptied.
			string currentFile = (ProjectService.Instance.CurrentPresentation != null ? ProjectService.Instance.CurrentPresentation.PPTFullFileName : string.Empty);

			// The tree is filled only when the slide file PowerPoint reports and the project's
			// presentation path are both non-empty and identical. Otherwise it is emptied.
			bool match = ((pptFileName != string.Empty && currentFile != string.Empty) && (pptFileName == currentFile));
			if (views == null || views.Count <= 0 || match == false)
			{
				_treemodel.Nodes.Clear();

				return;
			}

			Node questionNode = null;
			Node answerNode = null;

			foreach (QuestionView qv in views)
			{
				// A row whose QText is "Q" starts a new question. Later rows become answers of the
				// most recent question, and answer rows that come before any question are dropped.
				if (qv.QText.Trim() == "Q")
				{
					// By the column bindings in InitializeComponent, Text goes to the Text column,
					// Text2 to Value, Text3 to Time and NodeImage2 to the last, unnamed column.
					questionNode = new Node(qv.AutoNumberText);
					questionNode.Text = qv.AutoNumberText;
					questionNode.Text2 = Convert.ToInt32(qv.ChoiceValue).ToString();

					if (qv.TimerType == 0)
					{
						questionNode.Text3 = string.Empty;
						questionNode.Text4 = string.Empty;
					}
					else
					{
						// Splits the seconds for display. For example, 125 seconds becomes
						// "02:05".
						int minute = Convert.ToInt32(qv.TimeInSecond / 60);
						int second = qv.TimeInSecond % 60;

						questionNode.Text3 = String.Format("{0:d2}:{1:d2}", minute, second);
						// TimerType 0 shows no time, 2 shows the count-up icon, and any other
						// value shows the count-down icon.
						if (qv.TimerType == 2)
							questionNode.NodeImage2 = TreeImages.CountUp.ToBitmap();
						else
							questionNode.NodeImage2 = TreeImages.CountDown.ToBitmap();
					}

					questionNode.NodeImage = TreeImages.Question;

					_treemodel.Nodes.Add(questionNode);
				}
				else if (questionNode != null)
				{
					// Answers show their number and value but leave the Time column blank and the
					// icon column empty.
					answerNode = new Node(qv.AutoNumberText);
					answerNode.Text = qv.AutoNumberText;
					answerNode.Text2 = Convert.ToInt32(qv.ChoiceValue).ToString();
					answerNode.Text3 = string.Empty;
					answerNode.NodeImage2 = null;

					// An answer with non-blank AText gets the Answer icon; otherwise it gets the
					// Choice icon.
					if (qv.AText.Trim() != string.Empty)
						answerNode.NodeImage = TreeImages.Answer;
					else
						answerNode.NodeImage = TreeImages.Choice;

					questionNode.Nodes.Add(answerNode);
				}
			}

			// Expands every question so that all of its answers show without clicking.
			tree.ExpandAll();
		}

		/// <summary>
		/// Must be balanced by UnlockTree. SyncModels locks once at the start of the load and
		/// unlocks once at the end.
		/// </summary>
		private void LockTree()
		{
			tree.BeginUpdate();
		}

		private void UnlockTree()
		{
			tree.EndUpdate();
		}

		/// <summary>
		/// Can be called before any sync. It does nothing until InitModel has created the model.
		/// </summary>
		public void ClearModel()
		{
			if (_treemodel != null)
			{
				LockTree();
				_treemodel.Nodes.Clear();
				UnlockTree();
			}
		}

		#region Public Properties and Methods
		/// <summary>
		/// Lets callers check whether a sync is under way. It is hidden from the designer's
		/// property grid.
		/// </summary>
		[Browsable(false)]
		public bool OnSync
		{
			get { return _onSync; }
		}

		#endregion

		#region Methods
		public void SyncModels()
		{
			// Guards against re-entry. Application.DoEvents below can dispatch a Refresh click,
			// which calls SyncModels again while this run is still in progress.
			if (_onSync)
				return;

			_onSync = true;

			if (this.SyncBegin != null)
				DelegateInvoker.Invoke(this.SyncBegin, this, EventArgs.Empty);

			// The model must exist before it is cleared. ClearModel locks and unlocks on its own,
			// then the tree is locked again for the rest of the sync.
			InitModel();
			ClearModel();
			LockTree();

			Presentation presentation = ProjectService.Instance.CurrentPresentation;
			if (presentation != null)
			{
				// paInfo is docked Fill in front of the tree, so while it is visible it hides the
				// tree and shows the message instead.
				paInfo.Visible = true;
				lbRefresh.Visible = false;
				lbInfo.Text = "Please wait for loading summary information.";
				// Lets the wait message paint before the blocking PowerPoint work starts.
				Application.DoEvents();

				PPTActive pptActive = null;

				// pDuration starts near zero, so the loop always tries at least once.
				DateTime pStart = DateTime.Now;
				TimeSpan pDuration = DateTime.Now - pStart;
				// Polls for an active PowerPoint instance for about one second and stops as soon
				// as one is found.
				while (pptActive == null && pDuration.TotalMilliseconds <= 1000)
				{
					pptActive = PPTApplication.Instance.Current;
					pDuration = DateTime.Now - pStart;
				}

				if (pptActive != null && pptActive.Presentation != null)
				{
					// ReorderSlides must assign the out value, so the initial true is always
					// overwritten. The tree is filled only when it reports no error.
					bool hasError = true;
					QAService.Instance.ReorderSlides(presentation, out hasError);
					if (hasError == false)
					{
						RefreshTree(TelreTorDatabase.Instance.GetQuestionView());

						// Hiding the panel uncovers the tree that RefreshTree just filled.
						paInfo.Visible = false;
					}
					else
					{
						lbInfo.Text = "PowerPoint slides access error." + Environment.NewLine + "Click Refresh link below to retry to load review page.";
						lbRefresh.Visible = true;
					}
				}
				else
				{
					lbInfo.Text = "PowerPoint is not opened or busy." + Environment.NewLine + "Click Refresh link below to retry to load review page.";
					lbRefresh.Visible = true;
				}
			}
			else
			{
				// With no presentation the panel is hidden and the tree stays empty after the
				// earlier ClearModel.
				paInfo.Visible = false;
			}

			// There is no return between LockTree and this line, so every path through the sync
			// reaches this unlock.
			UnlockTree();
			_onSync = false;

			if (SyncFinished != null)
				DelegateInvoker.Invoke(this.SyncFinished, this, EventArgs.Empty);

		}
		#endregion

		private void QAReview_Load(object sender, EventArgs e)
		{
			GUI.Boost(this.tree);
		}

		public void Init()
		{
		}

		public void Release()
		{
		}

		private void tree_MouseEnter(object sender, EventArgs e)
		{
			if (RequiredFocus != null)
				DelegateInvoker.Invoke(this.RequiredFocus, this, EventArgs.Empty);
		}

		private void paInfo_MouseEnter(object sender, EventArgs e)
		{
			if (RequiredFocus != null)
				DelegateInvoker.Invoke(this.RequiredFocus, this, EventArgs.Empty);
		}

		private void lbRefresh_MouseEnter(object sender, EventArgs e)
		{
			if (RequiredFocus != null)
				DelegateInvoker.Invoke(this.RequiredFocus, this, EventArgs.Empty);
		}

		/// <summary>
		/// Wired to the tree's SizeChanged event. Any exception while resizing is caught and
		/// discarded, so the resize itself never throws.
		/// </summary>
		private void tree_SizeChanged(object sender, EventArgs e)
		{
			try
			{
				// Columns 1 to 3 are read, so at least four columns are required.
				if (tree.Columns.Count >= 4)
				{
					// Column 0 takes the width left over after the other columns and a 24-pixel
					// allowance, with a minimum of 100. For example, 491 - 50 - 50 - 20 - 24 =
					// 347.
					int w = this.tree.Width - tree.Columns[1].Width - tree.Columns[2].Width - tree.Columns[3].Width - 24;
					if (w > 100)
						this.tree.Columns[0].Width = w;
					else
						this.tree.Columns[0].Width = 100;
				}
			}
			catch { }
		}

		/// <summary>
		/// The link is shown only after a failed load. Clicking it reruns the whole sync, including
		/// clearing the tree.
		/// </summary>
		private void lbRefresh_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			SyncModels();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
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
            this.tree = new SysLib.Controls.AdvanceTreeView.TreeViewAdv();
            this.treeColumn1 = new SysLib.Controls.AdvanceTreeView.TreeColumn();
            this.treeColumn2 = new SysLib.Controls.AdvanceTreeView.TreeColumn();
            this.treeColumn3 = new SysLib.Controls.AdvanceTreeView.TreeColumn();
            this.treeColumn4 = new SysLib.Controls.AdvanceTreeView.TreeColumn();
            this.nodeStateIcon1 = new SysLib.Controls.AdvanceTreeView.NodeStateIcon();
            this.nodeIntegerTextBox1 = new SysLib.Controls.AdvanceTreeView.NodeIntegerTextBox();
            this.nodeIntegerTextBox2 = new SysLib.Controls.AdvanceTreeView.NodeIntegerTextBox();
            this.nodeTextBox1 = new SysLib.Controls.AdvanceTreeView.NodeTextBox();
            this.nodeIcon1 = new SysLib.Controls.AdvanceTreeView.NodeIcon();
            this.paInfo = new System.Windows.Forms.Panel();
            this.lbRefresh = new System.Windows.Forms.LinkLabel();
            this.lbInfo = new System.Windows.Forms.Label();
            this.paInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // tree
            // 
            this.tree.AutoRowHeight = true;
            this.tree.BackColor = System.Drawing.Color.White;
            this.tree.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tree.Columns.Add(this.treeColumn1);
            this.tree.Columns.Add(this.treeColumn2);
            this.tree.Columns.Add(this.treeColumn3);
            this.tree.Columns.Add(this.treeColumn4);
            this.tree.Cursor = System.Windows.Forms.Cursors.Default;
            this.tree.DefaultToolTipProvider = null;
            this.tree.DisplayDraggingNodes = true;
            this.tree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tree.DragDropMarkColor = System.Drawing.Color.Black;
            this.tree.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(222)));
            this.tree.FullRowSelect = true;
            this.tree.LineColor = System.Drawing.SystemColors.ControlDark;
            this.tree.Location = new System.Drawing.Point(0, 0);
            this.tree.Margin = new System.Windows.Forms.Padding(4);
            this.tree.Model = null;
            this.tree.Name = "tree";
            this.tree.NodeControls.Add(this.nodeStateIcon1);
            this.tree.NodeControls.Add(this.nodeIntegerTextBox1);
            this.tree.NodeControls.Add(this.nodeIntegerTextBox2);
            this.tree.NodeControls.Add(this.nodeTextBox1);
            this.tree.NodeControls.Add(this.nodeIcon1);
            this.tree.RowHeight = 18;
            this.tree.SelectedNode = null;
            this.tree.ShowLines = false;
            this.tree.Size = new System.Drawing.Size(491, 441);
            this.tree.TabIndex = 15;
            this.tree.UseColumns = true;
            this.tree.SizeChanged += new System.EventHandler(this.tree_SizeChanged);
            this.tree.MouseEnter += new System.EventHandler(this.tree_MouseEnter);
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
            // treeColumn3
            // 
            this.treeColumn3.Header = "Time";
            this.treeColumn3.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumn3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.treeColumn3.TooltipText = null;
            // 
            // treeColumn4
            // 
            this.treeColumn4.Header = "";
            this.treeColumn4.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumn4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.treeColumn4.TooltipText = null;
            this.treeColumn4.Width = 20;
            // 
            // nodeStateIcon1
            // 
            this.nodeStateIcon1.DataPropertyName = "NodeImage";
            this.nodeStateIcon1.LeftMargin = 1;
            this.nodeStateIcon1.ParentColumn = this.treeColumn1;
            this.nodeStateIcon1.ScaleMode = SysLib.Controls.AdvanceTreeView.ImageScaleMode.Clip;
            // 
            // nodeIntegerTextBox1
            // 
            this.nodeIntegerTextBox1.DataPropertyName = "Text";
            this.nodeIntegerTextBox1.IncrementalSearchEnabled = true;
            this.nodeIntegerTextBox1.LeftMargin = 3;
            this.nodeIntegerTextBox1.ParentColumn = this.treeColumn1;
            // 
            // nodeIntegerTextBox2
            // 
            this.nodeIntegerTextBox2.DataPropertyName = "Text2";
            this.nodeIntegerTextBox2.IncrementalSearchEnabled = true;
            this.nodeIntegerTextBox2.LeftMargin = 3;
            this.nodeIntegerTextBox2.ParentColumn = this.treeColumn2;
            this.nodeIntegerTextBox2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // nodeTextBox1
            // 
            this.nodeTextBox1.DataPropertyName = "Text3";
            this.nodeTextBox1.IncrementalSearchEnabled = true;
            this.nodeTextBox1.LeftMargin = 3;
            this.nodeTextBox1.ParentColumn = this.treeColumn3;
            this.nodeTextBox1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // nodeIcon1
            // 
            this.nodeIcon1.DataPropertyName = "NodeImage2";
            this.nodeIcon1.LeftMargin = 1;
            this.nodeIcon1.ParentColumn = this.treeColumn4;
            this.nodeIcon1.ScaleMode = SysLib.Controls.AdvanceTreeView.ImageScaleMode.ShrinkOnly;
            // 
            // paInfo
            // 
            this.paInfo.BackColor = System.Drawing.Color.White;
            this.paInfo.Controls.Add(this.lbRefresh);
            this.paInfo.Controls.Add(this.lbInfo);
            this.paInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.paInfo.Location = new System.Drawing.Point(0, 0);
            this.paInfo.Margin = new System.Windows.Forms.Padding(4);
            this.paInfo.Name = "paInfo";
            this.paInfo.Size = new System.Drawing.Size(491, 441);
            this.paInfo.TabIndex = 16;
            this.paInfo.MouseEnter += new System.EventHandler(this.paInfo_MouseEnter);
            // 
            // lbRefresh
            // 
            this.lbRefresh.AutoSize = true;
            this.lbRefresh.Location = new System.Drawing.Point(3, 57);
            this.lbRefresh.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbRefresh.Name = "lbRefresh";
            this.lbRefresh.Size = new System.Drawing.Size(58, 17);
            this.lbRefresh.TabIndex = 1;
            this.lbRefresh.TabStop = true;
            this.lbRefresh.Text = "Refresh";
            this.lbRefresh.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lbRefresh_LinkClicked);
            this.lbRefresh.MouseEnter += new System.EventHandler(this.lbRefresh_MouseEnter);
            // 
            // lbInfo
            // 
            this.lbInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(222)));
            this.lbInfo.ForeColor = System.Drawing.Color.Gray;
            this.lbInfo.Location = new System.Drawing.Point(4, 10);
            this.lbInfo.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbInfo.Name = "lbInfo";
            this.lbInfo.Size = new System.Drawing.Size(483, 44);
            this.lbInfo.TabIndex = 0;
            this.lbInfo.Text = "-";
            // 
            // QASummaryView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.paInfo);
            this.Controls.Add(this.tree);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "QASummaryView";
            this.Size = new System.Drawing.Size(491, 441);
            this.Load += new System.EventHandler(this.QAReview_Load);
            this.paInfo.ResumeLayout(false);
            this.paInfo.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Docked Fill under paInfo. It has four columns: Text, Value, Time and an unnamed icon
		/// column.
		/// </summary>
		private SysLib.Controls.AdvanceTreeView.TreeViewAdv tree;
		private SysLib.Controls.AdvanceTreeView.TreeColumn treeColumn1;
		private SysLib.Controls.AdvanceTreeView.TreeColumn treeColumn2;
		private SysLib.Controls.AdvanceTreeView.NodeStateIcon nodeStateIcon1;
		/// <summary>
		/// Shows the node's Text in the first column.
		/// </summary>
		private SysLib.Controls.AdvanceTreeView.NodeIntegerTextBox nodeIntegerTextBox1;
		/// <summary>
		/// Shows the node's Text2 in the Value column.
		/// </summary>
		private SysLib.Controls.AdvanceTreeView.NodeIntegerTextBox nodeIntegerTextBox2;
		/// <summary>
		/// Added to the control's Controls before the tree, which places it in front. It holds
		/// lbInfo and lbRefresh.
		/// </summary>
		private System.Windows.Forms.Panel paInfo;
		private System.Windows.Forms.Label lbInfo;
		private System.Windows.Forms.LinkLabel lbRefresh;
		private SysLib.Controls.AdvanceTreeView.TreeColumn treeColumn3;
		private SysLib.Controls.AdvanceTreeView.TreeColumn treeColumn4;
		/// <summary>
		/// Shows Text3, the mm:ss time, in the Time column.
		/// </summary>
		private SysLib.Controls.AdvanceTreeView.NodeTextBox nodeTextBox1;
		/// <summary>
		/// Shows NodeImage2, the count-up or count-down icon, in the last column.
		/// </summary>
		private SysLib.Controls.AdvanceTreeView.NodeIcon nodeIcon1;
	}
}
