using System;
namespace ZWLibrary
{
	/// <summary>
	/// A list of the last two commands issued to ZWCAD.
	/// Useful to find out if command was canceled.
	/// </summary>
	internal class CmdNames
	{
		static string _NAME = "CMDNAMES";

		/// <summary>
		/// Determines if a command is a has been recently executed.
		/// Command name and parameters if given should be divided by spaces.
		/// </summary>
		/// <param name="cmdWithParams">Command name and parameters</param>
		/// <returns>True or false, depenting on the search result.</returns>
		public static bool Has(string cmdWithParams) 
		{
			string cmd = ExplodeCommandParams(cmdWithParams);
			if (string.IsNullOrEmpty(cmd))
				return false;
			// A plain substring test, so a short name also matches longer command names that
			// contain it.
			if (new ZWVariable(_NAME).GetAsString().Contains(cmd))
				return true;
			return false;
		}
		static string ExplodeCommandParams(string cmdWithParams) 
		{
			// Splitting never yields an empty array, so the first part always exists; an empty
			// input gives an empty name and Has returns false.
			string[] exploded = cmdWithParams.Split(" ".ToCharArray());
			if (exploded.Length == 0)
				return null;
			// Removes underscores and dots, so "_.LINE" is searched as "LINE".
			return exploded[0].Replace("_", "").Replace(".","");
		}
	}
}
