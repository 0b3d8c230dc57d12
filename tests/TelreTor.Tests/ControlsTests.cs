using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SysLib.Controls;
using SysLib.Controls.AdvanceTreeView;
using SysLib.Controls.Charts;
using SysLib.Controls.ObjectListView;
using SysLib.Controls.Tabs;
using Xunit;

namespace TelreTor.Tests
{
    public class ControlsTests
    {
        private class Row
        {
            public string Name;
            public int Index;
        }

        [Fact]
        public void DataListViewShowsOneRowPerObjectSortedAndFollowsItsSource()
        {
            BindingList<Row> rows = new BindingList<Row>();
            rows.Add(new Row { Name = "b", Index = 2 });
            rows.Add(new Row { Name = "a", Index = 1 });
            BindingSource source = new BindingSource { DataSource = rows };
            using (DataListView lv = new DataListView())
            {
                lv.View = View.Details;
                lv.CreateControl(); // selection lives in the window, as on screen
                OLVColumn name = new OLVColumn { Text = "Name", AspectGetter = o => ((Row)o).Name, AspectToStringFormat = "<{0}>" };
                OLVColumn index = new OLVColumn { AspectGetter = o => ((Row)o).Index };
                lv.Columns.Add(name);
                lv.PrimarySortColumn = index; // a hidden sort key, as PPTShapeView uses
                lv.PrimarySortOrder = SortOrder.Ascending;
                lv.DataSource = source;

                Assert.Equal(2, lv.Items.Count);
                Assert.Equal("<a>", lv.Items[0].Text);

                rows.Add(new Row { Name = "c", Index = 0 });
                Assert.Equal(3, lv.Items.Count);
                Assert.Equal("<c>", lv.Items[0].Text);

                lv.SelectObjects(new[] { rows[0] });
                Assert.Same(rows[0], Assert.Single(lv.GetSelectedObjects()));
            }
        }

        private class ClickableTree : TreeViewAdv
        {
            public void ClickRow(int row)
            {
                int y = (UseColumns ? RowHeight + 4 : 0) + row * RowHeight + RowHeight / 2;
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 40, y, 0));
            }
        }

        [Fact]
        public void TreeViewAdvShowsTheModelNodesAndSelectsTheClickedOne()
        {
            TreeModel model = new TreeModel();
            Node root = new Node("Q");
            Node a = new Node("A") { Text2 = "1" };
            Node b = new Node("B") { Text2 = "2" };
            model.Nodes.Add(root);
            root.Nodes.Add(a);
            root.Nodes.Add(b);
            using (ClickableTree tree = new ClickableTree { Size = new Size(200, 200), RowHeight = 18, UseColumns = true })
            {
                tree.Model = model;
                Assert.Equal(1, tree.RowCount);
                tree.ExpandAll();
                Assert.Equal(3, tree.RowCount);

                tree.ClickRow(2);
                Assert.Same(b, tree.SelectedNode.Tag);

                // Detaching a node, as QATree does before re-inserting dragged nodes, takes its row away.
                b.Parent = null;
                Assert.Equal(2, tree.RowCount);
                root.Nodes.Insert(0, b);
                Assert.Same(b, root.Nodes[0]);
                Assert.Equal(3, tree.RowCount);
            }
        }

        [Fact]
        public void SourceGridKeepsItsCellsAcrossRedim()
        {
            using (SourceGrid.Grid grid = new SourceGrid.Grid())
            {
                grid.Redim(2, 2);
                grid[0, 0] = new SourceGrid.Cells.ColumnHeader("No.") { RowSpan = 2 };
                grid[1, 1] = new SourceGrid.Cells.Cell("x");
                grid.Redim(3, 4);
                Assert.Equal("No.", grid[0, 0].DisplayText);
                Assert.Equal(2, grid[0, 0].RowSpan);
                Assert.Equal("x", grid[1, 1].Value);
                grid.Rows.Clear();
                Assert.Throws<System.ArgumentOutOfRangeException>(() => grid[0, 0]);
            }
        }

        [Fact]
        public void TabStripSelectsTheClickedTab()
        {
            using (Form form = new Form())
            using (TabStrip strip = new TabStrip())
            {
                TabStripButton design = new TabStripButton(), review = new TabStripButton();
                design.Text = "Design";
                review.Text = "Review";
                strip.Items.AddRange(new ToolStripItem[] { design, review });
                strip.SelectedTab = design;
                form.Controls.Add(strip);
                form.Show();
                Application.DoEvents();
                Assert.True(review.Bounds.Left >= design.Bounds.Right, "the tabs are laid out side by side");
                TabStripButton raised = null;
                strip.SelectedTabChanged += (s, e) => raised = e.SelectedTab;
                review.PerformClick();
                Assert.Same(review, raised);
                Assert.True(review.IsSelected);
                Assert.False(design.IsSelected);
            }
        }

        [Fact]
        public void ChartsComputeSharesFromTheirItems()
        {
            using (BarPercentControl bar = new BarPercentControl())
            using (PieChart pie = new PieChart())
            {
                foreach (uint count in new uint[] { 3, 1, 0 })
                {
                    bar.Items.Add(new BarPercentItem { Count = count });
                    pie.Items.Add(new PieChartItem(count));
                }
                Assert.Equal(0.75, bar.Items[0].Percent, 6);
                Assert.Equal(0.25, pie.Items[1].Percent, 6);
                Assert.Equal(0.0, bar.Items[2].Percent, 6);
                bar.Items.Clear();
                bar.Items.Add(new BarPercentItem());
                Assert.Equal(0.0, bar.Items[0].Percent, 6); // no votes: no share, no division by zero
            }
        }

        [Fact]
        public void FrequencyGraphAndPriorityGraphScaleToTheirData()
        {
            using (FrequencyTableGraphControl freq = new FrequencyTableGraphControl())
            using (PiorityGraphControl xy = new PiorityGraphControl())
            {
                foreach (uint f in new uint[] { 1, 3, 4 })
                    freq.Freqencies.Add(new FreqInterval { MinBound = "0", MaxBound = "9", Frequency = f });
                freq.Calculate();
                Assert.Equal(4u, freq.MaxFrequency);
                Assert.Equal(0.375, freq.Freqencies[1].RelativeFrequency, 6);
                Assert.Equal(8u, freq.Freqencies[2].CumulativeFrequency);

                xy.Samples.Add(new PiorityData(1, 4, 2));
                xy.Samples.Add(new PiorityData(2, 1, 5));
                xy.Calculate();
                Rectangle plot = new Rectangle(0, 0, 100, 100);
                Assert.Equal(new PointF(100, 60), xy.GetPosition(xy.Samples[0], plot));
                Assert.Equal(new PointF(25, 0), xy.GetPosition(xy.Samples[1], plot));
            }
        }
    }
}
