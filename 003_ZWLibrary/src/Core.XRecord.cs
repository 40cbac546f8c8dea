using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;
using System.Collections.Generic;
using System.Linq;
using System;

namespace ZWLibrary
{
	/// <summary>
	/// Stores text in named xrecords inside a DBObject's extension dictionary and reads it back as
	/// a list of text entries.
	/// </summary>
	public class XRecord
	{
		#region public static IEnumerable<string> Split(string str, int chunkSize)
		/// <summary>
		/// Cuts str into consecutive pieces of at most chunkSize characters. For example, length
		/// 100000 with chunkSize 45000 gives 45000, 45000 and 10000. An empty string gives an empty
		/// list.
		/// </summary>
		public static IEnumerable<String> Split(string str, Int32 chunkSize)
		{
			List<string> lst = new List<string>();
			for (int i = str.Length, start = 0; start < i; start += chunkSize)
			{
				if (start + chunkSize > i)
				{
					// Shortens the last piece so Substring stays inside the string.
					chunkSize = i - start;
				}
				lst.Add(str.Substring(start, chunkSize));
			}
			return lst;
		}
		#endregion
		#region public static void Append(DBObject store, string key, string v, Transaction tr)
		/// <summary>
		/// Выполняет запись в словарь расширения xrecord
		/// </summary>
		/// <param name="store">Объект типа DBObject, для которого нужно выполнить запись</param>
		/// <param name="key">Ключ по которому нужно выполнить запись</param>
		/// <param name="v">Данные для записи</param>
		/// <param name="tr">Транзакция</param>
		public static void Append(DBObject store, string key, string v, Transaction tr)
		{
			// Creating the extension dictionary on demand needs store to be open for write.
			var ext = store.ExtensionDictionary;
			if (store.ExtensionDictionary == ObjectId.Null) store.CreateExtensionDictionary();
			// Each slice becomes its own XTextString entry, of at most 45000 characters.
			var slices = Split(v, 45000);
			using (DBDictionary dict = tr.GetObject(store.ExtensionDictionary, OpenMode.ForWrite, false) as DBDictionary)
			{
				// Есть ли в словаре расширения блока запись со
				// специальным названием?
				if (!dict.Contains(key))
				{
					// Если словарь хранения не содержит запись - создать ее!
					using (ResultBuffer rbCreate = new ResultBuffer(
						new TypedValue((int)DxfCode.XTextString, "")))
					{
						Xrecord xrec = new Xrecord();
						xrec.Data = rbCreate;

						dict.SetAt(key, xrec);
						// Registering the new record ties it to tr, so it is committed or rolled
						// back with the transaction.
						tr.AddNewlyCreatedDBObject(xrec, true);
					}
				}
				using (Xrecord xrec = tr.GetObject(dict.GetAt(key), OpenMode.ForWrite) as Xrecord)
				{
					ResultBuffer rbOld = xrec.Data;
					// Slices are added after the existing entries. Calling Append twice under one
					// key keeps both texts.
					slices.ToList().ForEach(s => rbOld.Add(new TypedValue((int)DxfCode.XTextString, s)));
					// Записать информацию в Словарь расширения!
					xrec.Data = rbOld;
				}
			}
		}
		#endregion
		#region public static bool Has(DBObject store, string key, Transaction tr)
		/// <summary>
		/// Проверка наличия записи в словаре расширения самого блока
		/// </summary>
		/// <param name="store">store</param>
		/// <param name="key">key</param>
		/// <param name="tr">tr</param>
		/// <returns></returns>
		public static bool Has(DBObject store, string key, Transaction tr)
		{
			// True only when the key exists and its record holds data. An object without an
			// extension dictionary gives false.
			var ext = store.ExtensionDictionary;
			if (ext == ObjectId.Null) return false;
			var dict = tr.GetObject(ext, OpenMode.ForRead, false) as DBDictionary;
			if (dict == null) return false;
			if (!dict.Contains(key)) return false;
			Xrecord tableRecord = tr.GetObject(dict.GetAt(key), OpenMode.ForRead) as Xrecord;
			if (tableRecord.Data == null)
				return false;
			return true;
		}
		#endregion
		#region public static void Read(DBObject store, string key, Transaction tr, out List<string> result)
		/// <summary>
		/// Выполняет чтение записи из словаря расширения xrecord
		/// </summary>
		/// <param name="store">Объект типа DBObject, из которого нужно выполнить чтение</param>
		/// <param name="key">Ключ чтения</param>
		/// <param name="tr">Транзакция</param>
		/// <param name="result">Результат чтения</param>
		public static void Read(DBObject store, string key, Transaction tr, out List<string> result)
		{
			// result is never null. It stays empty when there is no extension dictionary or no
			// such key.
			result = new List<string>();
			var ext = store.ExtensionDictionary;
			if (ext == ObjectId.Null) return;
			var dict = tr.GetObject(ext, OpenMode.ForRead, false) as DBDictionary;
			if (dict == null) return;
			if (!dict.Contains(key)) return;
			Xrecord tableRecord = tr.GetObject(dict.GetAt(key), OpenMode.ForRead) as Xrecord;
			// One string per entry, in stored order, after the empty entry that Append creates the
			// record with. The caller joins the slices that Append split.
			foreach (var data in tableRecord.Data.AsArray().Skip(1))
				result.Add(data.Value.ToString());
		}
		#endregion
	}
}
