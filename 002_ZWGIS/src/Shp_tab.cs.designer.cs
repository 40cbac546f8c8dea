using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZWGIS;

public partial class Shp_tab
{
    /// <summary>
    ///     Required designer variable.
    /// </summary>
    private IContainer components;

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
        gisEntity_properties = new Shp_Properties();
        SuspendLayout();
        // 
        // gisEntity_properties
        // 
        gisEntity_properties.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        gisEntity_properties.Location = new Point(3, 3);
        gisEntity_properties.Name = "gisEntity_properties";
        gisEntity_properties.PropertySort = PropertySort.Categorized;
        gisEntity_properties.Size = new Size(326, 398);
        gisEntity_properties.TabIndex = 1;
        gisEntity_properties.PropertyValueChanged += new PropertyValueChangedEventHandler(OnValueChanged);
        // 
        // Shp_tab
        // 
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.FromArgb(66, 76, 88);
        Controls.Add(gisEntity_properties);
        Name = "Shp_tab";
        Size = new Size(332, 404);
        ResumeLayout(false);
    }

    #endregion

    private Shp_Properties gisEntity_properties;
}
