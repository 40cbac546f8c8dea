/*
 * Converts between values and extended-data DXF codes. code picks a code from a value's runtime
 * type, and type maps a stored code back to a CLR type. The asTypedValue overloads wrap a value
 * with a code taken from the value itself, an explicit code, or a column type that puts defaults
 * in place of DBNull. asResBuf puts one such typed value into a ResultBuffer. The constants are
 * the application name and the table prefix built from it.
 */
using System;

using ZwSoft.ZwCAD.DatabaseServices;


namespace ZWGIS
{
	static class ZWGisData
	{
		internal const string APPNAME = "ZWGIS";
		internal const string TABLESEPARATOR = "#";
		/// <summary>
		/// Evaluates to "ZWGIS#", which is the application name followed by the separator.
		/// </summary>
		internal const string TableFormat = APPNAME + TABLESEPARATOR;

		internal static ZwSoft.ZwCAD.DatabaseServices.DxfCode code(object v)
		{
			if (v is string) { return ZwSoft.ZwCAD.DatabaseServices.DxfCode.ExtendedDataAsciiString; }
			if (v is double) { return ZwSoft.ZwCAD.DatabaseServices.DxfCode.ExtendedDataReal; }
			if (v is int) { return ZwSoft.ZwCAD.DatabaseServices.DxfCode.ExtendedDataInteger32; }
			if (v is short) { return ZwSoft.ZwCAD.DatabaseServices.DxfCode.ExtendedDataInteger16; }
			// long shares the 32-bit code with int. Any other type, such as float or bool, falls
			// back to the string code.
			if (v is long) { return ZwSoft.ZwCAD.DatabaseServices.DxfCode.ExtendedDataInteger32; }
			else { return ZwSoft.ZwCAD.DatabaseServices.DxfCode.ExtendedDataAsciiString; }
		}
		/// <summary>
		/// Reverses code for the four codes it knows, so a value written with the 32-bit code reads
		/// back as int. Any unknown code gives string.
		/// </summary>
		internal static Type type(short typeCode)
		{
			if (typeCode == Convert.ToInt16(ZwSoft.ZwCAD.DatabaseServices.DxfCode.ExtendedDataAsciiString)) { return typeof(string); }
			if (typeCode == Convert.ToInt16(ZwSoft.ZwCAD.DatabaseServices.DxfCode.ExtendedDataInteger16)) { return typeof(short); }
			if (typeCode == Convert.ToInt16(ZwSoft.ZwCAD.DatabaseServices.DxfCode.ExtendedDataInteger32)) { return typeof(int); }
			if (typeCode == Convert.ToInt16(ZwSoft.ZwCAD.DatabaseServices.DxfCode.ExtendedDataReal)) { return typeof(double); }
			else { return typeof(string); }
		}
		internal static ZwSoft.ZwCAD.DatabaseServices.TypedValue asTypedValue(object val)
		{
			return new ZwSoft.ZwCAD.DatabaseServices.TypedValue(Convert.ToInt32(code(val)), val);
		}
		internal static ZwSoft.ZwCAD.DatabaseServices.TypedValue asTypedValue(DxfCode dxfcode, object val)
		{
			return new ZwSoft.ZwCAD.DatabaseServices.TypedValue(Convert.ToInt32(dxfcode), val);
		}

		internal static ZwSoft.ZwCAD.DatabaseServices.TypedValue asTypedValue(Type dataType, object val)
		{
			// The non-short-circuit & evaluates both sides; the result matches &&. The code is
			// taken from the value that is stored.
			if (dataType == typeof(string) & val is System.DBNull)
			{
				// A DBNull in a string column becomes an empty string with the string code. The
				// int and double columns below do the same with 0 and 0.0.
				return new ZwSoft.ZwCAD.DatabaseServices.TypedValue(Convert.ToInt32(code("")), "");
			}
			if (dataType == typeof(int) & val is System.DBNull)
			{
				return new ZwSoft.ZwCAD.DatabaseServices.TypedValue(Convert.ToInt32(code(0)), 0);
			}
			if (dataType == typeof(double) & val is System.DBNull)
			{
				return new ZwSoft.ZwCAD.DatabaseServices.TypedValue(Convert.ToInt32(code(0.0)), 0.0);
			}
			else
			{
				// Any other case keeps val and takes the code from its runtime type. For example,
				// 5.0 with dataType int is stored with the real code.
				return new ZwSoft.ZwCAD.DatabaseServices.TypedValue(Convert.ToInt32(code(val)), val);
			}
		}

		internal static ZwSoft.ZwCAD.DatabaseServices.ResultBuffer asResBuf(ZwSoft.ZwCAD.DatabaseServices.DxfCode dxfcode, object val)
		{
			return new ResultBuffer(asTypedValue(dxfcode, val));
		}

		/// <summary>
		/// An extension method that is true when the stored type code equals the given DXF code,
		/// for example to check for ExtendedDataReal before reading a double.
		/// </summary>
		public static bool fits(this ZwSoft.ZwCAD.DatabaseServices.TypedValue v, DxfCode code)
		{
			return v.TypeCode == Convert.ToInt32(code);
		}
	}
}
