/*
 * A modal dialog that edits a GIS.Label_options object in place. On load it sets the captions,
 * fills the attribute combo box from Options.Attributes and the embedded labeling control with
 * text styles, then passes Options to that control. When it closes with OK, it requires a selected
 * attribute and otherwise cancels the close. It then copies the attribute and the control's style,
 * height and attachment back into the same Options instance. Options must be set before the form
 * is shown, because the load handler reads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ZWGIS
{
	public class Shp_Label_options_dlg : Form
	{
		System.ComponentModel.IContainer components;
		private Button draw_btn;
		private Button cancel_btn;
		private ComboBox attributes_list;
		private Label _attribute_label;
		public GIS.Labeling_options_ctrl _labeling_ctrl;

		public Shp_Label_options_dlg()
		{
			InitializeComponent();
		}

		public GIS.Label_options Options { get; set; }

		void OnLoad(object sender, EventArgs e)
		{
			initLabels();
			initAttributes();
			initTextStyles();
			_labeling_ctrl.Options = Options;
		}

		void initLabels()
		{
			Text = ZWGis_Text.Get("IDS_Labeling_Header");
			cancel_btn.Text = ZWGis_Text.Get("IDS_Cancel_Button_Label");
			draw_btn.Text = ZWGis_Text.Get("IDS_Labeling_Draw_Button_Label");
			_attribute_label.Text = ZWGis_Text.Get("IDS_Labeling_Attributes_Label");

			ZWLabeling_options_ctrl.InitLabels(_labeling_ctrl);
			// Nine captions in row order, top to bottom, with each row going from left to right.
			List<string> attachTexts = new List<string>();
			attachTexts.Add(ZWGis_Text.Get("IDS_TopLeft"));
			attachTexts.Add(ZWGis_Text.Get("IDS_TopCenter"));
			attachTexts.Add(ZWGis_Text.Get("IDS_TopRight"));
			attachTexts.Add(ZWGis_Text.Get("IDS_MiddleLeft"));
			attachTexts.Add(ZWGis_Text.Get("IDS_MiddleCenter"));
			attachTexts.Add(ZWGis_Text.Get("IDS_MiddleRight"));
			attachTexts.Add(ZWGis_Text.Get("IDS_BottomLeft"));
			attachTexts.Add(ZWGis_Text.Get("IDS_BottomCenter"));
			attachTexts.Add(ZWGis_Text.Get("IDS_BottomRight"));
			_labeling_ctrl.Attachements = attachTexts;
		}

		void initAttributes()
		{
			// Attributes are listed in the order Options gives them. The combo box is a drop-down
			// list, so only these values can be chosen.
			foreach (string attribute in Options.Attributes)
			{
				attributes_list.Items.Add(attribute);
			}
			// The stored attribute is preselected only when it is one of the listed items.
			// Otherwise the box starts empty, and OK is refused until the user picks one.
			if (Options.SelectedAttribute != null && attributes_list.Items.Contains(Options.SelectedAttribute))
			{
				attributes_list.SelectedItem = Options.SelectedAttribute;
			}
		}

		void initTextStyles()
		{
			_labeling_ctrl.TextStyles = ZWLibrary.TextStyles.Names;
		}

		void OnClosing(object sender, FormClosingEventArgs e)
		{
			// Cancel, or closing the window any other way, skips validation and leaves Options
			// untouched.
			if (DialogResult != DialogResult.OK)
			{
				return;
			}
			if (!isValid())
			{
				// Cancelling the close keeps the dialog open so the user can choose an attribute.
				e.Cancel = true;
				return;
			}
			// SelectedItem is not null here, because isValid has just passed.
			Options.SelectedAttribute = attributes_list.SelectedItem.ToString();

			var new_options = _labeling_ctrl.Options;
			Options.StyleName = new_options.StyleName;
			Options.TextHeight = new_options.TextHeight;
			Options.Attachment = new_options.Attachment;
		}

		bool isValid()
		{
			bool retValue = true;

			if (attributes_list.SelectedItem == null)
			{
				// Turning the attribute caption red is the only sign shown to the user of why the
				// dialog did not close.
				_attribute_label.BackColor = System.Drawing.Color.IndianRed;
				retValue = false;
			}
			return retValue;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		private void InitializeComponent()
		{
			this.draw_btn = new System.Windows.Forms.Button();
			this.cancel_btn = new System.Windows.Forms.Button();
			this.attributes_list = new System.Windows.Forms.ComboBox();
			this._attribute_label = new System.Windows.Forms.Label();
			this._labeling_ctrl = new GIS.Labeling_options_ctrl();
			this.SuspendLayout();
			// 
			// draw_btn
			// 
			this.draw_btn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.draw_btn.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.draw_btn.Location = new System.Drawing.Point(298, 281);
			this.draw_btn.Name = "draw_btn";
			this.draw_btn.Size = new System.Drawing.Size(88, 24);
			this.draw_btn.TabIndex = 4;
			this.draw_btn.Text = "_rysuj";
			this.draw_btn.UseVisualStyleBackColor = true;
			// 
			// cancel_btn
			// 
			this.cancel_btn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.cancel_btn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancel_btn.Location = new System.Drawing.Point(12, 283);
			this.cancel_btn.Name = "cancel_btn";
			this.cancel_btn.Size = new System.Drawing.Size(88, 24);
			this.cancel_btn.TabIndex = 5;
			this.cancel_btn.Text = "_anuluj";
			this.cancel_btn.UseVisualStyleBackColor = true;
			// 
			// attributes_list
			// 
			this.attributes_list.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.attributes_list.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.attributes_list.FormattingEnabled = true;
			this.attributes_list.Location = new System.Drawing.Point(197, 12);
			this.attributes_list.Name = "attributes_list";
			this.attributes_list.Size = new System.Drawing.Size(189, 21);
			this.attributes_list.TabIndex = 8;
			// 
			// _attribute_label
			// 
			this._attribute_label.AutoSize = true;
			this._attribute_label.Location = new System.Drawing.Point(12, 20);
			this._attribute_label.Name = "_attribute_label";
			this._attribute_label.Size = new System.Drawing.Size(45, 13);
			this._attribute_label.TabIndex = 7;
			this._attribute_label.Text = "_atrybut";
			// 
			// _labeling_ctrl
			// 
			this._labeling_ctrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this._labeling_ctrl.Location = new System.Drawing.Point(12, 50);
			this._labeling_ctrl.Name = "_labeling_ctrl";
			this._labeling_ctrl.Size = new System.Drawing.Size(374, 227);
			this._labeling_ctrl.TabIndex = 9;
			// 
			// Label_options_dlg
			// 
			this.AcceptButton = this.draw_btn;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(398, 319);
			this.Controls.Add(this._labeling_ctrl);
			this.Controls.Add(this.attributes_list);
			this.Controls.Add(this._attribute_label);
			this.Controls.Add(this.cancel_btn);
			this.Controls.Add(this.draw_btn);
			this.Name = "Label_options_dlg";
			this.Text = "Label_options_dlg";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnClosing);
			this.Load += new System.EventHandler(this.OnLoad);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
