/*
 * A DataStore that keeps strings under _key through the XRecord helpers, using the model space
 * block record as the owner object.
 */
using System.Collections.Generic;
using System.Linq;

using ZwSoft.ZwCAD.DatabaseServices;

using ZWLibrary;

namespace ZWGIS
{
	class XRecordInModelSpaceDataStore : DataStore
	{
		private Transaction _tr;
		private readonly string _key;

		public XRecordInModelSpaceDataStore(Transaction tr, string key)
		{
			_tr = tr;
			_key = key;
		}

		/// <summary>
		/// The model space id is resolved through the constructor's transaction on each access, so
		/// that transaction must stay open while the store is used.
		/// </summary>
		private ObjectId Store
		{
			get { return Blocks.ModelSpace(_tr); }
		}
		public override void Append(string v)
		{
			XRecord.Append(_tr.GetObject(Store, OpenMode.ForWrite), _key, v, _tr);
		}

		public override void Read(out List<string> data)
		{
			XRecord.Read(_tr.GetObject(Store, OpenMode.ForRead), _key, _tr, out data);
		}
	}
}
