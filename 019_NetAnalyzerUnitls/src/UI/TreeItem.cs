/*
 * A bindable node for a WPF tree. Each node holds its children, its parent and the owning
 * TreeView. Setting Text, Foreground, Background or Icon raises PropertyChanged so bound UI
 * updates. AddItem links a child to this node and copies this node's Tree reference to it. Index
 * finds the node's position among its siblings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Media;

namespace NetAnalyzer.Unitls.UI
{
    class TreeItem : INotifyPropertyChanged
    {
        /// <summary>
        /// A plain List raises no collection notifications, so items added after binding are not
        /// shown automatically.
        /// </summary>
        public List<TreeItem> Items { get; set; } = new List<TreeItem>();
        public TreeItem Parent { get; set; }
        public TreeView Tree { get; set; }

        private string _text;
        public SolidColorBrush _foreground;
        public SolidColorBrush _background;
        private ImageSource _icon;
        public void AddItem(TreeItem i)
        {
            i.Parent = this;
            // Tree is copied once, when the child is added. Setting this node's Tree later does
            // not update children already added.
            i.Tree = Tree;
            Items.Add(i);
        }
        public void AddItem(string text)
        {
            TreeItem i = new TreeItem();
            i.Text = text;
            i.Tree = Tree;
            i.Parent = this;
            Items.Add(i);
        }
        /// <summary>
        /// A child is looked up in its parent's Items; a root node with no parent is looked up in
        /// the TreeView's Items. IndexOf gives -1 if the node is not there. With neither Parent nor
        /// Tree set, reading Index throws.
        /// </summary>
        public int Index
        {
            get
            {
                if (this.Parent != null)
                {
                    return Parent.Items.IndexOf(this);
                }
                else if (Tree != null)
                {
                    return Tree.Items.IndexOf(this);
                }
                else
                {
                    throw new Exception("没有设置所属位置。");
                }
            }
        }
        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                // Notifies on every set, even when the value is unchanged.
                OnPropertyChanged("Text");
            }
        }
        public SolidColorBrush Foreground
        {
            get { return _foreground; }
            set
            {
                _foreground = value;
                OnPropertyChanged("Foreground");
            }
        }
        public SolidColorBrush Background
        {
            get { return _background; }
            set
            {
                _background = value;
                OnPropertyChanged("Background");
            }
        }
        public ImageSource Icon
        {
            get { return _icon; }
            set
            {
                _icon = value;
                OnPropertyChanged("Icon");
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first means a subscriber removed after the null check cannot
            // leave a null to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

    }
}
