using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GIS
{
    /// <summary>
    /// Pages shown one at a time above a row of Back, Next, Finish and Cancel buttons. Next goes on
    /// only when CanGoOn allows leaving the page shown; Finish is offered on the last page.
    /// </summary>
    public class Wizard : Panel
    {
        public List<Control> Pages = new List<Control>();
        public Func<int, bool> CanGoOn = page => true;
        public Button help_button = new Button { Name = "help_button", Visible = false };
        public Button back_button = new Button { Name = "back_button" };
        public Button next_button = new Button { Name = "next_button" };
        public Button finish_button = new Button { Name = "finish_button" };
        public Button cancel_button = new Button { Name = "cancel_button", DialogResult = DialogResult.Cancel };
        FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 35, FlowDirection = FlowDirection.RightToLeft };
        int _page;

        public Wizard()
        {
            buttons.Controls.AddRange(new Control[] { cancel_button, finish_button, next_button, back_button, help_button });
            Controls.Add(buttons);
            back_button.Click += (s, e) => ShowPage(_page - 1);
            next_button.Click += (s, e) =>
            {
                if (CanGoOn(_page)) ShowPage(_page + 1);
            };
        }

        public string HelpButtonText { get => help_button.Text; set => help_button.Text = value; }
        public string CancelButtonText { get => cancel_button.Text; set => cancel_button.Text = value; }
        public string BackButtonText { get => back_button.Text; set => back_button.Text = value; }
        public string NextButtonText { get => next_button.Text; set => next_button.Text = value; }
        public string FinishButtonText { get => finish_button.Text; set => finish_button.Text = value; }

        public void ShowPage(int page)
        {
            _page = page;
            for (int i = 0; i < Pages.Count; i++)
            {
                Pages[i].Visible = i == page;
                Pages[i].Dock = DockStyle.Fill;
                if (!Controls.Contains(Pages[i])) Controls.Add(Pages[i]);
            }
            Pages[page].BringToFront();
            back_button.Enabled = page > 0;
            next_button.Enabled = page < Pages.Count - 1;
            finish_button.Enabled = page == Pages.Count - 1;
        }
    }
}
