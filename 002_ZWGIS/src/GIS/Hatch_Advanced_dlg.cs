/*
 * Subclasses supply the colour picker, the pattern list and the labels; the base lays out the
 * controls and moves values between them and Options. Options must be set before the form loads,
 * because Load reads each of its fields. FormClosing writes them back only on OK, so Cancel leaves
 * the object as it was. Between picking and closing, the colour button's own background holds the
 * picked colour.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GIS
{
    /// <summary>
    /// The fill options of imported polygons: pattern, scale, transparency and colour. Options is
    /// shown when the dialog loads and only changed when it is closed with OK.
    /// </summary>
    public abstract class Hatch_Advanced_dlg : Form
    {
        protected Label pattern_label = new Label { Name = "pattern_label", Location = new Point(10, 13), AutoSize = true };
        protected ComboBox pattern_list = new ComboBox { Name = "pattern_list", Location = new Point(120, 10), Width = 150, DropDownStyle = ComboBoxStyle.DropDownList };
        protected Label scale_label = new Label { Name = "scale_label", Location = new Point(10, 43), AutoSize = true };
        /// <summary>
        /// Scale runs from 0.01 to 10000 with two decimals; on Load, an Options.Scale outside this
        /// range throws ArgumentOutOfRangeException when it is set as Value.
        /// </summary>
        protected NumericUpDown scale_box = new NumericUpDown { Name = "scale_box", Location = new Point(120, 40), Width = 150, DecimalPlaces = 2, Minimum = 0.01M, Maximum = 10000 };
        protected Label transparency_label = new Label { Name = "transparency_label", Location = new Point(10, 73), AutoSize = true };
        /// <summary>
        /// Transparency is a whole number from 0 (the default Minimum) to 100; a stored value
        /// outside this range throws on Load in the same way.
        /// </summary>
        protected NumericUpDown transparency_box = new NumericUpDown { Name = "transparency_box", Location = new Point(120, 70), Width = 150, Maximum = 100 };
        protected Label color_label = new Label { Name = "color_label", Location = new Point(10, 103), AutoSize = true };
        protected Button color_button = new Button { Name = "color_button", Location = new Point(120, 100), Width = 150 };
        protected Button OK_button = new Button { Name = "OK_button", Location = new Point(110, 140), DialogResult = DialogResult.OK };
        protected Button cancel_button = new Button { Name = "cancel_button", Location = new Point(195, 140), DialogResult = DialogResult.Cancel };

        protected Hatch_Advanced_dlg()
        {
            Controls.AddRange(new Control[] { pattern_label, pattern_list, scale_label, scale_box, transparency_label, transparency_box, color_label, color_button, OK_button, cancel_button });
            ClientSize = new Size(280, 175);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            AcceptButton = OK_button;
            CancelButton = cancel_button;
            color_button.Click += (s, e) =>
            {
                // A new selector is made on each click, and its colour is taken only on OK, so a
                // cancelled pick keeps the button's colour.
                ColorSelector selector = newColorSelector();
                if (selector.Select() == DialogResult.OK) color_button.BackColor = selector.Color();
            };
            Load += (s, e) =>
            {
                initLabels();
                initHatchesList();
                // A pattern not in the list leaves nothing selected; the closing step then keeps
                // the old pattern instead of writing null.
                pattern_list.SelectedItem = Options.Pattern;
                // The double becomes a decimal shown with two places, so a scale of 2.5 reads
                // 2.50.
                scale_box.Value = (decimal)Options.Scale;
                transparency_box.Value = Options.Transparency;
                color_button.BackColor = Options.color;
            };
            FormClosing += (s, e) =>
            {
                if (DialogResult != DialogResult.OK) return;
                Options.Pattern = pattern_list.SelectedItem as string ?? Options.Pattern;
                Options.Scale = (double)scale_box.Value;
                Options.Transparency = (int)transparency_box.Value;
                Options.color = color_button.BackColor;
            };
        }

        public Hatch_Options Options { get; set; }

        protected abstract ColorSelector newColorSelector();

        protected abstract void Print(string msg);

        protected virtual void initLabels()
        {
        }

        /// <summary>
        /// Runs before the stored pattern is selected, so pattern_list must already hold its items
        /// when this returns.
        /// </summary>
        protected abstract void initHatchesList();
    }
}
