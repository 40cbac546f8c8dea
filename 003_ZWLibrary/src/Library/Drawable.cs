using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace Library {
	/// <summary>
	/// Something that draws a known number of items inside the caller's transaction and keeps the
	/// ids of what it drew.
	/// </summary>
	public abstract class Drawable {
		protected Transaction Tr;
		public ObjectIdCollection Drawn { get; } = new ObjectIdCollection();
		protected Drawable(Transaction tr) {
			Tr=tr;
			}
		public abstract int ItemsCount();
		public abstract ErrorStatus Draw();
		}
	}
