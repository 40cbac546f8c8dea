/*
 * BlockSelector.Evaluate throws this exception when the user cancels its prompt.
 */
using System;

namespace ZWLibrary
{
	public class UserBreakError : System.Exception
	{
		public UserBreakError() : base() { }
	}
}
