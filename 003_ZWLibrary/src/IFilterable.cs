/*
 * Declares a contract for types that produce a collection of object ids.
 */
using ZwSoft.ZwCAD.DatabaseServices;
namespace ZWLibrary
{
	public interface IFilterable
	{
		ObjectIdCollection Filter();
	}
}
