// Part of the CAD host stand-in: the palette set (ZwSoft.ZwCAD.Windows.PaletteSet) as a plain
// Windows Forms form holding one tab per palette, the document collection's created/destroyed
// events, and the table members the attribute jobs call. Not the host's code.
using System;
using System.Windows.Forms;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace ZwSoft.ZwCAD.Windows
{
	public enum StateEventIndex { Show = 0, Hide = 1 }

	public partial class PaletteSetStateEventArgs : EventArgs
	{
		internal PaletteSetStateEventArgs(StateEventIndex state) { NewState = state; }
		public StateEventIndex NewState { get; }
	}

	public delegate void PaletteSetStateEventHandler(object sender, PaletteSetStateEventArgs e);

	/// <summary>A tool window of tabs; closing it only hides it, as the host's palettes do.</summary>
	public partial class PaletteSet : Form
	{
		readonly TabControl _tabs = new TabControl { Dock = DockStyle.Fill };
		public event PaletteSetStateEventHandler StateChanged;

		public PaletteSet(string name)
		{
			Text = Name = name;
			ShowInTaskbar = false;
			Controls.Add(_tabs);
		}

		public void Add(string name, Control control)
		{
			var page = new TabPage(name);
			control.Dock = DockStyle.Fill;
			page.Controls.Add(control);
			_tabs.TabPages.Add(page);
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			if (e.CloseReason != CloseReason.UserClosing) return;
			e.Cancel = true;
			Hide();
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			StateChanged?.Invoke(this, new PaletteSetStateEventArgs(Visible ? StateEventIndex.Show : StateEventIndex.Hide));
		}
	}
}

namespace ZwSoft.ZwCAD.ApplicationServices
{
	public partial class DocumentCollectionEventArgs : EventArgs
	{
		internal DocumentCollectionEventArgs(Document doc) { Document = doc; }
		public Document Document { get; }
	}

	public partial class DocumentDestroyedEventArgs : EventArgs { }

	public delegate void DocumentCollectionEventHandler(object sender, DocumentCollectionEventArgs e);
	public delegate void DocumentDestroyedEventHandler(object sender, DocumentDestroyedEventArgs e);

	public partial class DocumentCollection
	{
		public event DocumentCollectionEventHandler DocumentCreated;
		/// <summary>Never raised here: the stand-in's documents are replaced, not closed.</summary>
		public event DocumentDestroyedEventHandler DocumentDestroyed;
		internal void OnCreated(Document doc) => DocumentCreated?.Invoke(this, new DocumentCollectionEventArgs(doc));
	}
}

namespace ZwSoft.ZwCAD.DatabaseServices
{
	public partial class Database
	{
		public ObjectId Tablestyle { get; set; }
	}

	public partial class BlockReference
	{
		public Scale3d ScaleFactors { get; set; } = new Scale3d(1);
	}
}
