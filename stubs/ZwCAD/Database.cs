// Stand-in for the CAD host's drawing database (ZwSoft.ZwCAD.DatabaseServices): one drawing held
// in memory, handles and ids, transactions that take back what they added or changed when they end
// without Commit, xdata, extension dictionaries, symbol tables and dictionaries. Not the host's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
using RtException = ZwSoft.ZwCAD.Runtime.Exception;

namespace ZwSoft.ZwCAD.DatabaseServices
{
	public enum OpenMode { ForRead = 0, ForWrite = 1, ForNotify = 2 }

	public enum DxfCode
	{
		Text = 1, XTextString = 300, Handle = 5, LayerName = 8, Start = 0,
		ExtendedDataAsciiString = 1000, ExtendedDataRegAppName = 1001, ExtendedDataControlString = 1002,
		ExtendedDataLayerName = 1003, ExtendedDataHandle = 1005, ExtendedDataXCoordinate = 1010,
		ExtendedDataReal = 1040, ExtendedDataInteger16 = 1070, ExtendedDataInteger32 = 1071
	}

	public partial struct Handle
	{
		public long Value { get; }
		public Handle(long value) { Value = value; }
		public override string ToString() => Value.ToString("X");
		public override bool Equals(object o) => o is Handle h && h.Value == Value;
		public override int GetHashCode() => Value.GetHashCode();
	}

	public partial struct ObjectId
	{
		internal readonly DBObject Obj;
		internal ObjectId(DBObject obj) { Obj = obj; }
		public static ObjectId Null => default(ObjectId);
		public bool IsNull => Obj == null;
		public bool IsValid => Obj != null && Obj.Database != null;
		public bool IsErased => Obj != null && Obj.IsErased;
		public Handle Handle => Obj == null ? new Handle(0) : Obj.Handle;
		public Database Database => Obj?.Database;
		/// <summary>
		/// Works with no transaction open and uses none of its own; in the host, ObjectId.GetObject
		/// uses the top transaction and fails when none is active.
		/// </summary>
		public DBObject GetObject(OpenMode mode) => Database.TransactionManager.GetObject(this, mode, false);
		public static bool operator ==(ObjectId a, ObjectId b) => ReferenceEquals(a.Obj, b.Obj);
		public static bool operator !=(ObjectId a, ObjectId b) => !(a == b);
		public override bool Equals(object o) => o is ObjectId id && id == this;
		public override int GetHashCode() => Obj == null ? 0 : System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(Obj);
		public override string ToString() => "(" + Handle + ")";
	}

	public partial class ObjectIdCollection : List<ObjectId>, IDisposable
	{
		public ObjectIdCollection() { }
		public ObjectIdCollection(ObjectId[] ids) : base(ids) { }
		public void Dispose() { }
	}

	public partial class DBObjectCollection : List<DBObject>, IDisposable
	{
		public void Dispose() { }
	}

	public partial struct TypedValue
	{
		public short TypeCode { get; }
		public object Value { get; }
		public TypedValue(int typeCode, object value) { TypeCode = (short)typeCode; Value = value; }
	}

	public partial class ResultBuffer : DisposableWrapper, IEnumerable<TypedValue>
	{
		internal List<TypedValue> Items = new List<TypedValue>();
		public ResultBuffer() { }
		public ResultBuffer(params TypedValue[] values) { Items.AddRange(values); }
		public void Add(TypedValue v) => Items.Add(v);
		public TypedValue[] AsArray() => Items.ToArray();
		public ResultBufferEnumerator GetEnumerator() => new ResultBufferEnumerator(Items);
		IEnumerator<TypedValue> IEnumerable<TypedValue>.GetEnumerator() => GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public partial class ResultBufferEnumerator : IEnumerator<TypedValue>
	{
		readonly List<TypedValue> _items;
		int _i = -1;
		internal ResultBufferEnumerator(List<TypedValue> items) { _items = items.ToList(); }
		public TypedValue Current => _items[_i];
		object IEnumerator.Current => Current;
		public bool MoveNext() => ++_i < _items.Count;
		public void Reset() => _i = -1;
		public void Dispose() { }
	}

	/// <summary>A copy of an object's fields, taken before a transaction changes it.</summary>
	internal partial class ObjectState
	{
		static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();
		readonly DBObject _obj;
		readonly object[] _values;
		static FieldInfo[] Fields(Type t)
		{
			lock (_fields)
			{
				if (_fields.TryGetValue(t, out var f)) return f;
				var all = new List<FieldInfo>();
				for (var x = t; x != null && x != typeof(object); x = x.BaseType)
					all.AddRange(x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
				return _fields[t] = all.ToArray();
			}
		}
		/// <summary>
		/// Only result buffers and generic lists or dictionaries are copied; other reference fields
		/// stay shared. Changes made inside such an object are therefore not undone on Abort, while
		/// the host's abort undoes all changes.
		/// </summary>
		internal static object Copy(object v)
		{
			if (v is ResultBuffer rb) return new ResultBuffer(rb.Items.ToArray());
			if (v != null && v.GetType().IsGenericType && (v is IList || v is IDictionary)) return Activator.CreateInstance(v.GetType(), v);
			return v;
		}
		internal ObjectState(DBObject obj)
		{
			_obj = obj;
			_values = Fields(obj.GetType()).Select(f => Copy(f.GetValue(obj))).ToArray();
		}
		internal void Restore()
		{
			var f = Fields(_obj.GetType());
			for (int i = 0; i < f.Length; i++) f[i].SetValue(_obj, _values[i]);
		}
		internal static void CopyFields(DBObject from, DBObject to)
		{
			foreach (var f in Fields(from.GetType())) f.SetValue(to, Copy(f.GetValue(from)));
		}
	}

	public abstract partial class DBObject : DisposableWrapper
	{
		internal Database _db;
		internal long _handle;
		internal DBObject _owner;
		internal bool _erased;
		internal List<TypedValue> _xdata = new List<TypedValue>();
		internal DBDictionary _extDict;
		internal List<DBObject> _reactors = new List<DBObject>();

		public ObjectId ObjectId => _db == null ? ObjectId.Null : new ObjectId(this);
		public ObjectId Id => ObjectId;
		public Handle Handle => new Handle(_handle);
		public ObjectId OwnerId => _owner == null ? ObjectId.Null : _owner.ObjectId;
		public Database Database => _db;
		public bool IsErased => _erased;

		internal void Touch() => _db?.Touch(this);
		public void UpgradeOpen() => Touch();
		public virtual void Erase() => Erase(true);
		public virtual void Erase(bool erasing) { Touch(); _erased = erasing; }

		public ResultBuffer XData
		{
			get => _xdata.Count == 0 ? null : new ResultBuffer(_xdata.ToArray());
			set
			{
				// The application names are not checked against the RegAppTable here; the host
				// rejects xdata whose application is not registered.
				Touch();
				// The buffer replaces the data of each application it names; a name alone clears it.
				var groups = Split(value?.Items ?? new List<TypedValue>());
				foreach (var g in groups)
				{
					var mine = Split(_xdata);
					var idx = mine.FindIndex(m => AppName(m) == AppName(g));
					if (idx >= 0) mine.RemoveAt(idx);
					if (g.Count > 1) mine.Add(g);
					_xdata = mine.SelectMany(m => m).ToList();
				}
			}
		}
		static string AppName(List<TypedValue> g) => g[0].Value.ToString().ToUpperInvariant();
		static List<List<TypedValue>> Split(List<TypedValue> items)
		{
			var r = new List<List<TypedValue>>();
			foreach (var v in items)
			{
				if (v.TypeCode == (int)DxfCode.ExtendedDataRegAppName) r.Add(new List<TypedValue> { v });
				else if (r.Count == 0) throw new RtException(ErrorStatus.InvalidInput, "xdata must start with an application name");
				else r[r.Count - 1].Add(v);
			}
			return r;
		}
		public ResultBuffer GetXDataForApplication(string appName)
		{
			var g = Split(_xdata).FirstOrDefault(m => AppName(m) == appName.ToUpperInvariant());
			return g == null ? null : new ResultBuffer(g.ToArray());
		}

		public ObjectId ExtensionDictionary => _extDict == null || _extDict._erased ? ObjectId.Null : _extDict.ObjectId;
		public void CreateExtensionDictionary()
		{
			if (!ExtensionDictionary.IsNull) return;
			if (_db == null) throw new RtException(ErrorStatus.InvalidObjectId, "object is not in a database");
			Touch();
			_extDict = new DBDictionary();
			_db.Register(_extDict, this);
		}

		public ObjectIdCollection GetPersistentReactorIds()
			=> new ObjectIdCollection(_reactors.Where(r => r._db != null && !r._erased).Select(r => r.ObjectId).ToArray());
		internal void AddReactor(DBObject r) { Touch(); if (!_reactors.Contains(r)) _reactors.Add(r); }

		/// <summary>A copy outside any database, with no xdata owner links.</summary>
		public virtual object Clone()
		{
			var c = (DBObject)Activator.CreateInstance(GetType(), true);
			ObjectState.CopyFields(this, c);
			c._db = null; c._handle = 0; c._owner = null; c._extDict = null; c._erased = false;
			c._reactors = new List<DBObject>();
			return c;
		}
	}

	public partial class Database : IDisposable
	{
		long _nextHandle = 1;
		internal readonly Dictionary<long, DBObject> Objects = new Dictionary<long, DBObject>();
		public TransactionManager TransactionManager { get; }
		public ObjectId BlockTableId { get; }
		public ObjectId LayerTableId { get; }
		public ObjectId TextStyleTableId { get; }
		public ObjectId RegAppTableId { get; }
		public ObjectId LinetypeTableId { get; }
		public ObjectId NamedObjectsDictionaryId { get; }
		public ObjectId GroupDictionaryId { get; }
		public ObjectId CurrentSpaceId { get; set; }
		public ObjectId Clayer { get; set; }
		public ObjectId Textstyle { get; set; }
		public bool TileMode { get; set; } = true;
		public Point3d Extmin { get; private set; }
		public Point3d Extmax { get; private set; }
		public Point3d Pextmin { get; private set; }
		public Point3d Pextmax { get; private set; }
		public string Filename { get; set; } = "Drawing1.dwg";

		/// <summary>
		/// Both flags are ignored, so every database gets this small default content. The host
		/// gives an empty database when buildDefaultDrawing is false, and its default drawing holds
		/// further tables and dictionaries, such as layouts.
		/// </summary>
		public Database(bool buildDefaultDrawing, bool noDocument)
		{
			TransactionManager = new TransactionManager(this);
			var bt = new BlockTable(); BlockTableId = Register(bt, null);
			var lt = new LayerTable(); LayerTableId = Register(lt, null);
			var ts = new TextStyleTable(); TextStyleTableId = Register(ts, null);
			var ra = new RegAppTable(); RegAppTableId = Register(ra, null);
			var lty = new LinetypeTable(); LinetypeTableId = Register(lty, null);
			var nod = new DBDictionary(); NamedObjectsDictionaryId = Register(nod, null);
			var groups = new DBDictionary(); GroupDictionaryId = nod.SetAt("ACAD_GROUP", groups);
			CurrentSpaceId = bt.Add(new BlockTableRecord { Name = BlockTableRecord.ModelSpace });
			bt.Add(new BlockTableRecord { Name = BlockTableRecord.PaperSpace });
			Clayer = lt.Add(new LayerTableRecord { Name = "0" });
			Textstyle = ts.Add(new TextStyleTableRecord { Name = "Standard", FileName = "txt" });
			ra.Add(new RegAppTableRecord { Name = "ACAD" });
			lty.Add(new LinetypeTableRecord { Name = "Continuous" });
		}

		/// <summary>Gives the object a handle in this drawing, under its owner; the open transaction
		/// takes it back if it ends without Commit.</summary>
		internal ObjectId Register(DBObject obj, DBObject owner)
		{
			if (obj._db != null) throw new RtException(ErrorStatus.AlreadyInDb);
			obj._db = this;
			obj._handle = _nextHandle++;
			obj._owner = owner;
			Objects[obj._handle] = obj;
			TransactionManager.Top?.Added.Add(obj);
			return obj.ObjectId;
		}
		internal void Unregister(DBObject obj) { Objects.Remove(obj._handle); obj._db = null; }
		internal void Touch(DBObject obj) => TransactionManager.Top?.Snap(obj);

		/// <summary>
		/// createIfNotFound and identifier are ignored, so an unknown handle always throws here;
		/// the host can create an id when createIfNotFound is true.
		/// </summary>
		public ObjectId GetObjectId(bool createIfNotFound, Handle objHandle, int identifier)
		{
			if (Objects.TryGetValue(objHandle.Value, out var o)) return o.ObjectId;
			throw new RtException(ErrorStatus.InvalidInput, "unknown handle " + objHandle);
		}

		internal IEnumerable<Entity> ModelEntities()
		{
			var bt = (BlockTable)BlockTableId.Obj;
			return ((BlockTableRecord)bt[BlockTableRecord.ModelSpace].Obj).Items.Where(e => !e._erased);
		}

		/// <summary>
		/// bExact is ignored, and only model space entities are measured; Pextmin and Pextmax are
		/// never set.
		/// </summary>
		public void UpdateExt(bool bExact)
		{
			var ext = new Extents3d();
			foreach (var e in ModelEntities())
				try { ext.AddExtents(e.GeometricExtents); } catch (RtException) { }
			Extmin = ext.MinPoint; Extmax = ext.MaxPoint;
		}
		public void Dispose() { }
	}

	public partial class TransactionManager
	{
		readonly Database _db;
		internal readonly List<Transaction> Stack = new List<Transaction>();
		internal TransactionManager(Database db) { _db = db; }
		internal Transaction Top => Stack.Count == 0 ? null : Stack[Stack.Count - 1];
		public Transaction TopTransaction => Top;
		public int NumberOfActiveTransactions => Stack.Count;
		public Transaction StartTransaction() { var t = new Transaction(this); Stack.Add(t); return t; }
		public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased)
		{
			if (id.IsNull) throw new RtException(ErrorStatus.NullObjectId);
			if (id.Obj._db == null) throw new RtException(ErrorStatus.InvalidObjectId);
			if (id.Obj._erased && !openErased) throw new RtException(ErrorStatus.WasErased);
			// The open mode is not enforced: setters on an object opened ForRead still change it
			// and save its state for rollback, whereas the host throws when an object not open for
			// write is modified.
			if (mode == OpenMode.ForWrite) id.Obj.Touch();
			return id.Obj;
		}

		internal void End(Transaction t, bool commit)
		{
			int i = Stack.IndexOf(t);
			if (i < 0) return;
			Stack.RemoveAt(i);
			var parent = i > 0 ? Stack[i - 1] : null;
			if (commit)
			{
				if (parent == null) return;
				foreach (var s in t.Snaps) if (!parent.Snaps.ContainsKey(s.Key) && !parent.Added.Contains(s.Key)) parent.Snaps.Add(s.Key, s.Value);
				parent.Added.UnionWith(t.Added);
				return;
			}
			foreach (var s in t.Snaps.Values) s.Restore();
			foreach (var o in t.Added) _db.Unregister(o);
		}
	}

	public partial class Transaction : DisposableWrapper
	{
		readonly TransactionManager _tm;
		internal readonly Dictionary<DBObject, ObjectState> Snaps = new Dictionary<DBObject, ObjectState>();
		internal readonly HashSet<DBObject> Added = new HashSet<DBObject>();
		bool _ended;
		internal Transaction(TransactionManager tm) { _tm = tm; }
		internal void Snap(DBObject o)
		{
			if (!Added.Contains(o) && !Snaps.ContainsKey(o)) Snaps.Add(o, new ObjectState(o));
		}
		public DBObject GetObject(ObjectId id, OpenMode mode) => _tm.GetObject(id, mode, false);
		public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased) => _tm.GetObject(id, mode, openErased);
		public void AddNewlyCreatedDBObject(DBObject obj, bool add)
		{
			// The add flag is ignored. The object joined the transaction when it was registered,
			// so leaving out this call changes nothing here; in the host, an object that is
			// appended but not passed here is not managed by the transaction.
			if (obj._db == null) throw new RtException(ErrorStatus.NullObjectId, "object must be added to the database first");
		}
		public void Commit() { if (_ended) return; _ended = true; _tm.End(this, true); }
		public void Abort() { if (_ended) return; _ended = true; _tm.End(this, false); }
		public override void Dispose() { Abort(); base.Dispose(); }
	}

	public partial class DBDictionaryEntry
	{
		public string Key { get; }
		public ObjectId Value { get; }
		public DBDictionaryEntry(string key, ObjectId value) { Key = key; Value = value; }
	}

	public partial class DBDictionary : DBObject, IEnumerable<DBDictionaryEntry>
	{
		internal List<KeyValuePair<string, DBObject>> _items = new List<KeyValuePair<string, DBObject>>();
		int _anonymous;
		IEnumerable<KeyValuePair<string, DBObject>> Live => _items.Where(i => !i.Value._erased && i.Value._db != null);
		KeyValuePair<string, DBObject> Find(string key) => Live.FirstOrDefault(i => string.Equals(i.Key, key, StringComparison.OrdinalIgnoreCase));
		public bool Contains(string key) => Find(key).Value != null;
		public ObjectId GetAt(string key)
		{
			var f = Find(key).Value;
			if (f == null) throw new RtException(ErrorStatus.KeyNotFound, key);
			return f.ObjectId;
		}
		public ObjectId SetAt(string key, DBObject obj)
		{
			if (_db == null) throw new RtException(ErrorStatus.InvalidObjectId, "dictionary is not in a database");
			Touch();
			if (key == "*") do key = "*A" + (++_anonymous); while (Contains(key));
			_items.RemoveAll(i => string.Equals(i.Key, key, StringComparison.OrdinalIgnoreCase));
			if (obj._db == null) _db.Register(obj, this); else { obj.Touch(); obj._owner = this; }
			_items.Add(new KeyValuePair<string, DBObject>(key, obj));
			return obj.ObjectId;
		}
		public void Remove(ObjectId id) { Touch(); _items.RemoveAll(i => i.Value == id.Obj); }
		public IEnumerator<DBDictionaryEntry> GetEnumerator() => Live.Select(i => new DBDictionaryEntry(i.Key, i.Value.ObjectId)).ToList().GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public partial class Xrecord : DBObject
	{
		internal ResultBuffer _data;
		public ResultBuffer Data
		{
			get => _data == null ? null : new ResultBuffer(_data.Items.ToArray());
			set { Touch(); _data = value == null ? null : new ResultBuffer(value.Items.ToArray()); }
		}
	}

	public abstract partial class SymbolTableRecord : DBObject
	{
		internal string _name = "";
		public string Name { get => _name; set { Touch(); _name = value; } }
	}

	public abstract partial class SymbolTable : DBObject, IEnumerable<ObjectId>
	{
		internal List<SymbolTableRecord> _records = new List<SymbolTableRecord>();
		IEnumerable<SymbolTableRecord> Live => _records.Where(r => !r._erased && r._db != null);
		public bool Has(string name) => Live.Any(r => string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase));
		public ObjectId this[string name]
		{
			get
			{
				var r = Live.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
				if (r == null) throw new RtException(ErrorStatus.KeyNotFound, name);
				return r.ObjectId;
			}
		}
		public ObjectId Add(SymbolTableRecord record)
		{
			if (Has(record.Name)) throw new RtException(ErrorStatus.DuplicateKey, record.Name);
			Touch();
			_records.Add(record);
			return _db.Register(record, this);
		}
		public IEnumerator<ObjectId> GetEnumerator() => Live.Select(r => r.ObjectId).ToList().GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public partial class BlockTable : SymbolTable { }
	public partial class LayerTable : SymbolTable { }
	public partial class TextStyleTable : SymbolTable { }
	public partial class RegAppTable : SymbolTable { }
	public partial class LinetypeTable : SymbolTable { }
	public partial class RegAppTableRecord : SymbolTableRecord { }
	public partial class LinetypeTableRecord : SymbolTableRecord { }

	public partial class LayerTableRecord : SymbolTableRecord
	{
		public Colors.Color Color { get; set; } = Colors.Color.FromColorIndex(Colors.ColorMethod.ByAci, 7);
	}

	public partial class TextStyleTableRecord : SymbolTableRecord
	{
		public string FileName { get; set; } = "";
	}

	public partial class BlockTableRecordEnumerator : IEnumerator<ObjectId>
	{
		readonly List<ObjectId> _ids;
		int _i = -1;
		internal BlockTableRecordEnumerator(List<ObjectId> ids) { _ids = ids; }
		public ObjectId Current => _ids[_i];
		object IEnumerator.Current => Current;
		public bool MoveNext() => ++_i < _ids.Count;
		public void Reset() => _i = -1;
		public void Dispose() { }
	}

	public partial class BlockTableRecord : SymbolTableRecord, IEnumerable<ObjectId>
	{
		public const string ModelSpace = "*Model_Space";
		public const string PaperSpace = "*Paper_Space";
		internal List<Entity> Items = new List<Entity>();
		public ObjectId AppendEntity(Entity ent)
		{
			if (_db == null) throw new RtException(ErrorStatus.InvalidObjectId, "block is not in a database");
			Touch();
			Items.Add(ent);
			return _db.Register(ent, this);
		}
		public BlockTableRecordEnumerator GetEnumerator() => new BlockTableRecordEnumerator(Items.Where(e => !e._erased && e._db != null).Select(e => e.ObjectId).ToList());
		IEnumerator<ObjectId> IEnumerable<ObjectId>.GetEnumerator() => GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public partial class HostApplicationServices
	{
		public static Database WorkingDatabase { get; set; }
	}
}
