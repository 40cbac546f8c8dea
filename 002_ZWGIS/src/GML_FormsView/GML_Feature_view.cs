using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GML_FormsView
{
    /// <summary>
    /// Empty designer control that stretches horizontally with its parent.
    /// </summary>
    public class GML_Feature_view : UserControl
    { 
        private System.ComponentModel.IContainer components;

        public GML_Feature_view()
        {
            InitializeComponent();
            // Anchoring to both left and right makes the control resize horizontally with its
            // container. It keeps its height.
            this.Anchor = AnchorStyles.Left | AnchorStyles.Right;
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
