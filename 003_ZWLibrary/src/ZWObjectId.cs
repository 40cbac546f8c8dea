using ZwSoft.ZwCAD.DatabaseServices;

using Ex = ZwSoft.ZwCAD.ApplicationServices.Application;

namespace ZWLibrary
{
	/// <summary>
	/// Данный класс позволяет сделать совместимыми типы: 
	/// ObjectId, string(handle) и ZWObjectId.
	/// 
	/// В случае с ObjectId можно сделать неявное приведение типов как в C++,
	/// если его объявить как implicit. Так можно сделать для всех методов,
	/// которые принимают на вход ObjectId и handle(как строка), тем самым
	/// оставив для данного класса только одно правило приведения: преобразование
	/// типа ObjectId или handle(как строки) в ZWObjectId. Также можно явным образом
	/// выразить приведение типа через функцию ToObjectId(). При этом в таком случае
	/// на вход методов нужно будет требовать только тип ZWObjectId с неявным
	/// приведением ZWObjectId, тем самым позволив передавать ObjectId в методы,
	/// которые принимают на вход данный тип (тогда будет неявно приводиться
	/// ObjectId к ZWObjectId).
	/// </summary>
	public class ZWObjectId
	{
		private ObjectId _id;
		public ZWObjectId(ObjectId id)
		{
			this._id = id;
		}

		/// <summary>
		/// Parses the handle as hex and resolves it in the active document's database. On failure
		/// the error is printed and Id keeps its default value.
		/// </summary>
		public ZWObjectId(string handle)
		{
			var db = Ex.DocumentManager.MdiActiveDocument.Database;
			try
			{
				var h = new Handle(System.Convert.ToInt64(handle, 16));
				// false means a missing handle is not created.
				this._id = db.GetObjectId(false, h, 0);
			}
			catch (System.Exception e)
			{
				ZWPrinter.Print(e);
			}
		}

		#region Overrides
		/// <summary>
		/// The hash comes from the wrapped id, while Equals compares handles.
		/// </summary>
		public override int GetHashCode()
		{
			return _id.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			// Reference comparison, because obj is typed as object.
			if (obj == this) return true;

			//Проверяем на похожесть типов.
			if (obj is ZWObjectId) //если тип ZWObjectId, кастим и сравниваем.
			{
				var zwid = (obj as ZWObjectId);

				if (_id.Handle.Equals(zwid.Handle)) return true;

			}
			if (obj is ObjectId) //если тип ObjectId, кастим и сравниваем.
			{
				var zwid = (ObjectId)obj;

				if (_id.Handle.Equals(zwid.Handle)) return true;

			}
			else if (obj is string) //если тип string, сравниваем со строкой.
			{
				var str = (string)obj;
				// Compares with the handle's hex text ignoring case, so "1a" and "1A" both match.
				if (_id.Handle.ToString().Equals(str, System.StringComparison.OrdinalIgnoreCase)) return true;

			}
			return false;
		}


		#endregion

		/// <summary>
		/// Unlike the single-argument constructor, parse or lookup errors propagate to the caller.
		/// </summary>
		public ZWObjectId(string handle, Transaction trans)
		{
			var db = Ex.DocumentManager.MdiActiveDocument.Database;

			var h = new Handle(System.Convert.ToInt64(handle, 16));
			this._id = db.GetObjectId(false, h, 0);
		}

		public ObjectId Id
		{
			get { return _id; }
		}

		/// <summary>
		/// Только для чтения
		/// </summary>
		public object Handle
		{
			// The handle is returned boxed as object.
			get { return _id.Handle; }
		}
	}
}
