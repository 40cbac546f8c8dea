/*
 * Reads and writes a named ZWCAD system variable through Application by name.
 */
using System;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.ApplicationServices;

namespace ZWLibrary
{

	/// <summary>
	/// Enables access to ZWCAD SystemVariables.
	/// </summary>
	public class ZWVariable
	{
		string _name;
		public ZWVariable(string name) 
		{
			_name = name;
		}
		internal int GetAsInt()
		{
			// The value goes through its string form and Int16.Parse, so non-integer or
			// out-of-range values throw.
			return Int16.Parse(Application.GetSystemVariable(_name).ToString());
		}

		internal void Set(int val)
		{
			Application.SetSystemVariable(_name, val);
		}
		internal string GetAsString()
		{
			var val = Application.GetSystemVariable(_name);
			// A null value is returned as an empty string.
			if (val == null)
				return "";
			return val.ToString();
		}

		internal void Get(out Point3d extmin)
		{
			var val = Application.GetSystemVariable(_name);
			extmin = new Point3d();
		}
	}
}
