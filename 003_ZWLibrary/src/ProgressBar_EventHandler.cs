using System;
using ZwSoft.ZwCAD.Runtime;

namespace ZWLibrary
{
	/// <summary>
	/// Drives the status-bar progress meter from a Library.Drawable's events: one step an item.
	/// </summary>
	public class ProgressBar_EventHandler
	{
		static ProgressBar _bar;
		public static void Initialize(object sender, EventArgs e) { _bar = new ProgressBar("", ((Library.Drawable)sender).ItemsCount()); }
		public static void Step(object sender, EventArgs e) { _bar.Step(); }
		public static void Finalize(object sender, EventArgs e) { _bar.Stop(); }
	}

	public class ErrorArgs : EventArgs
	{
		public ErrorStatus Status { get; }
		public ErrorArgs(ErrorStatus status) { Status = status; }
		public override string ToString() => "Error: " + Status;
	}
}
