/*
 * Defines a public exception with no message or data of its own.
 */
using System;

namespace ZWLibrary
{
	public class InvalidEntityException : System.Exception
	{
		public InvalidEntityException() : base() { }
	}
}
