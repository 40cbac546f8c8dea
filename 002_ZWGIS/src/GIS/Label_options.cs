using System.Collections.Generic;

namespace GIS
{
    /// <summary>
    /// How labels are drawn: the attribute shown, the text style, height, attachment and wipeout, and
    /// what lines get.
    /// </summary>
    public class Label_options
    {
        public List<string> Attributes { get; set; } = new List<string>();
        public string SelectedAttribute { get; set; }
        public string StyleName { get; set; }
        public double TextHeight { get; set; }

        /// <summary>
        /// One of the nine positions from 1 (top left) to 9 (bottom right), row by row.
        /// </summary>
        public int Attachment { get; set; }

        public bool Wipeout { get; set; }
        public Linear_Label_options Linear { get; set; } = new Linear_Label_options();
    }

    /// <summary>
    /// Labels of lines: along the line or level, at one position or repeated every given distance.
    /// </summary>
    public class Linear_Label_options
    {
        public enum LinearLabelPosition { Middle, Start, End, top }

        public bool LabelParalell { get; set; }
        public bool Multilabeling { get; set; }
        public double MultilabelingDistance { get; set; }
        public LinearLabelPosition Position { get; set; }
    }
}
