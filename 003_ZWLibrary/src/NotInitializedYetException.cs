/*
 * Defines a public exception that adds no message or data.
 */
using System;

namespace ZWLibrary
{
	public class NotInitializedYetException : System.Exception
	{
		public NotInitializedYetException() : base() { }
	}
}
