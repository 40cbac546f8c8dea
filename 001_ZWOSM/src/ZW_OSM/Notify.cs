/*
 * Declares a callback type that takes no parameters and returns nothing.
 */
namespace ZW_OSM
{
	public delegate void Notify();
}
