using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GIS
{
    /// <summary>
    /// Text style, height, attachment and wipeout of labels, and the options of labels on lines.
    /// Attachements and TextStyles fill the lists; Options shows a set of options, and reading it
    /// writes the controls' values back into that set.
    /// </summary>
    public class Labeling_options_ctrl : UserControl
    {
        public Label justify_label = new Label { Name = "justify_label", Location = new Point(0, 3), AutoSize = true };
        public ComboBox justify_list = new ComboBox { Name = "justify_list", Location = new Point(150, 0), Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
        public Label _height_label = new Label { Name = "_height_label", Location = new Point(0, 33), AutoSize = true };
        public NumericUpDown height_box = new NumericUpDown { Name = "height_box", Location = new Point(150, 30), Width = 200, DecimalPlaces = 4, Minimum = 0.0001M, Maximum = 1000000, Increment = 0.001M };
        public Label style_label = new Label { Name = "style_label", Location = new Point(0, 63), AutoSize = true };
        public ComboBox style_list = new ComboBox { Name = "style_list", Location = new Point(150, 60), Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
        public CheckBox wipeout_check = new CheckBox { Name = "wipeout_check", Location = new Point(0, 90), Width = 350 };
        public GroupBox linear_group = new GroupBox { Name = "linear_group", Location = new Point(0, 120), Size = new Size(360, 105) };
        public CheckBox paralellLabel_check = new CheckBox { Name = "paralellLabel_check", Location = new Point(10, 20), Width = 340 };
        public Label position_label = new Label { Name = "position_label", Location = new Point(10, 48), AutoSize = true };
        public ComboBox label_position_list = new ComboBox { Name = "label_position_list", Location = new Point(150, 45), Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
        public CheckBox multilabel_check = new CheckBox { Name = "multilabel_check", Location = new Point(10, 75), Width = 190 };
        public NumericUpDown distance_box = new NumericUpDown { Name = "distance_box", Location = new Point(250, 75), Width = 100, DecimalPlaces = 2, Minimum = 0.01M, Maximum = 1000000 };

        Label_options _options;

        public Labeling_options_ctrl()
        {
            linear_group.Controls.AddRange(new Control[] { paralellLabel_check, position_label, label_position_list, multilabel_check, distance_box });
            Controls.AddRange(new Control[] { justify_label, justify_list, _height_label, height_box, style_label, style_list, wipeout_check, linear_group });
            Size = new Size(360, 230);
        }

        /// <summary>
        /// The nine attachment names, top left to bottom right.
        /// </summary>
        public List<string> Attachements
        {
            set
            {
                justify_list.Items.Clear();
                justify_list.Items.AddRange(value.ToArray());
            }
        }

        public List<string> TextStyles
        {
            set
            {
                style_list.Items.Clear();
                style_list.Items.AddRange(value.ToArray());
            }
        }

        /// <summary>
        /// The line position list holds middle, start and end in that order; a position it does not
        /// hold is shown unselected and kept.
        /// </summary>
        public Label_options Options
        {
            get
            {
                _options.Attachment = justify_list.SelectedIndex + 1;
                _options.TextHeight = (double)height_box.Value;
                _options.StyleName = style_list.SelectedItem as string ?? _options.StyleName;
                _options.Wipeout = wipeout_check.Checked;
                _options.Linear.LabelParalell = paralellLabel_check.Checked;
                if (label_position_list.SelectedIndex >= 0)
                {
                    _options.Linear.Position = (Linear_Label_options.LinearLabelPosition)label_position_list.SelectedIndex;
                }
                _options.Linear.Multilabeling = multilabel_check.Checked;
                _options.Linear.MultilabelingDistance = (double)distance_box.Value;
                return _options;
            }
            set
            {
                _options = value;
                justify_list.SelectedIndex = value.Attachment - 1;
                height_box.Value = (decimal)value.TextHeight;
                style_list.SelectedItem = value.StyleName;
                wipeout_check.Checked = value.Wipeout;
                paralellLabel_check.Checked = value.Linear.LabelParalell;
                int position = (int)value.Linear.Position;
                label_position_list.SelectedIndex = position < label_position_list.Items.Count ? position : -1;
                multilabel_check.Checked = value.Linear.Multilabeling;
                distance_box.Value = (decimal)value.Linear.MultilabelingDistance;
            }
        }
    }
}
