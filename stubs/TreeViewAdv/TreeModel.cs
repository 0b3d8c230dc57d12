// Stand-in for the TreeViewAdv library's model classes TreeModel and Node (namespace
// SysLib.Controls.AdvanceTreeView), written from the calls in TelreTor.Core's QASummaryView, OpenedMode's OpenedDesigner
// and PiorityMode's QATree. Node carries the extra Tag2, Text2..Text4, NodeImage and NodeImage2 those files use.
using System;
using System.Collections.ObjectModel;
using System.Drawing;

namespace SysLib.Controls.AdvanceTreeView
{
    /// <summary>
    /// The nodes a TreeViewAdv shows. Its Nodes are the top-level nodes; any change below them
    /// raises Changed.
    /// </summary>
    public class TreeModel
    {
        private readonly Node _root;

        public TreeModel()
        {
            _root = new Node();
            _root.Model = this;
        }

        /// <summary>The hidden node whose children are the top-level nodes.</summary>
        public Node Root
        {
            get { return _root; }
        }

        /// <summary>The top-level nodes.</summary>
        public Collection<Node> Nodes
        {
            get { return _root.Nodes; }
        }

        /// <summary>Raised when a node is added, removed, moved or changes what it shows.</summary>
        public event EventHandler Changed;

        internal void OnChanged()
        {
            EventHandler handler = Changed;
            if (handler != null) handler(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// A node of a TreeModel, with the texts and images the tree's node controls show through their
    /// DataPropertyName.
    /// </summary>
    public class Node
    {
        private readonly NodeCollection _nodes;
        private Node _parent;
        private string _text;
        private string _text2;
        private string _text3;
        private string _text4;
        private Image _nodeImage;
        private Image _nodeImage2;

        public Node() : this(string.Empty)
        {
        }

        public Node(string text)
        {
            _text = text;
            _nodes = new NodeCollection(this);
        }

        /// <summary>Set only on a model's root.</summary>
        internal TreeModel Model { get; set; }

        /// <summary>The child nodes.</summary>
        public Collection<Node> Nodes
        {
            get { return _nodes; }
        }

        /// <summary>The parent node; setting it moves the node, null takes it out of the tree.</summary>
        public Node Parent
        {
            get { return _parent; }
            set
            {
                if (value == _parent) return;
                if (_parent != null) _parent.Nodes.Remove(this);
                if (value != null) value.Nodes.Add(this);
            }
        }

        public object Tag { get; set; }
        public object Tag2 { get; set; }

        public string Text
        {
            get { return _text; }
            set { _text = value; NotifyModel(); }
        }

        public string Text2
        {
            get { return _text2; }
            set { _text2 = value; NotifyModel(); }
        }

        public string Text3
        {
            get { return _text3; }
            set { _text3 = value; NotifyModel(); }
        }

        public string Text4
        {
            get { return _text4; }
            set { _text4 = value; NotifyModel(); }
        }

        public Image NodeImage
        {
            get { return _nodeImage; }
            set { _nodeImage = value; NotifyModel(); }
        }

        public Image NodeImage2
        {
            get { return _nodeImage2; }
            set { _nodeImage2 = value; NotifyModel(); }
        }

        /// <summary>The model this node is in, or null when it is in none.</summary>
        internal TreeModel FindModel()
        {
            Node node = this;
            while (node._parent != null) node = node._parent;
            return node.Model;
        }

        internal void NotifyModel()
        {
            TreeModel model = FindModel();
            if (model != null) model.OnChanged();
        }

        public override string ToString()
        {
            return _text;
        }

        /// <summary>Child list that keeps each child's Parent in step.</summary>
        private class NodeCollection : Collection<Node>
        {
            private readonly Node _owner;

            public NodeCollection(Node owner)
            {
                _owner = owner;
            }

            protected override void InsertItem(int index, Node item)
            {
                if (item == null) throw new ArgumentNullException("item");
                if (item._parent != null)
                {
                    if (item._parent == _owner)
                    {
                        int old = IndexOf(item);
                        base.RemoveItem(old);
                        if (old < index) index--;
                    }
                    else
                    {
                        item._parent.Nodes.Remove(item);
                    }
                }
                item._parent = _owner;
                base.InsertItem(index, item);
                _owner.NotifyModel();
            }

            protected override void RemoveItem(int index)
            {
                Node item = this[index];
                base.RemoveItem(index);
                item._parent = null;
                _owner.NotifyModel();
            }

            protected override void SetItem(int index, Node item)
            {
                this[index]._parent = null;
                if (item._parent != null && item._parent != _owner) item._parent.Nodes.Remove(item);
                item._parent = _owner;
                base.SetItem(index, item);
                _owner.NotifyModel();
            }

            protected override void ClearItems()
            {
                foreach (Node node in this) node._parent = null;
                base.ClearItems();
                _owner.NotifyModel();
            }
        }
    }
}
