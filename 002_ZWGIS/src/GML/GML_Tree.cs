using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace GML
{
    /// <summary>
    /// Shows GML features as a tree of their elements; it stretches horizontally with its parent.
    /// </summary>
    public class GML_Tree : UserControl
    { 
        private System.ComponentModel.IContainer components;
        private TreeView _tree = new TreeView { Dock = DockStyle.Fill };

        public GML_Tree()
        {
            InitializeComponent();
            Controls.Add(_tree);
            // Anchoring to both left and right makes the control resize horizontally with its
            // container. It keeps its height.
            this.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        }

        /// <summary>
        /// The members of the collection, each element as a node; one holding only text shows it
        /// after its name. Null clears the tree.
        /// </summary>
        public void Display(XmlNode collection)
        {
            _tree.Nodes.Clear();
            if (collection != null)
                foreach (XmlNode member in collection.FirstChild.ChildNodes)
                    _tree.Nodes.Add(Node(member));
        }

        private static TreeNode Node(XmlNode element)
        {
            if (element.ChildNodes.Count == 1 && element.FirstChild is XmlText)
                return new TreeNode(element.Name + ": " + element.InnerText.Trim());
            TreeNode node = new TreeNode(element.Name);
            foreach (XmlNode child in element.ChildNodes)
                node.Nodes.Add(Node(child));
            return node;
        }

        /// <summary>
        /// Standard designer dispose pattern. Managed components are released only when disposing
        /// is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.AutoScaleMode = AutoScaleMode.Font;
        }

        #endregion
    }
}
