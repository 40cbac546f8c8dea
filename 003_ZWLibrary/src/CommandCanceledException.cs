/*
 * Defines an internal exception that carries no message or extra data.
 */
namespace ZWLibrary
{
	class CommandCanceledException : System.Exception
	{
		public CommandCanceledException() { }
	}
}
