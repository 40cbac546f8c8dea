using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GML;

namespace ZWGIS;

public partial class Gml_tab
{
    /// <summary>
    ///     Required designer variable.
    /// </summary>
    private IContainer components;
    private GML_Tree _view;

    /// <summary>
    ///     Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    ///     Required method for Designer support - do not modify
    ///     the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        SuspendLayout();
        // 
        // Gml_tab
        // 
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.FromArgb(66, 76, 88);
        Name = "Gml_tab";
        Size = new Size(264, 417);
        ResumeLayout(false);
    }

    #endregion
}
