// Stand-in for the CAD host's window and UI helpers (ZwSoft.ZwCAD.Windows, .Windows.Data,
// .Internal). Not the host's code.
using System.Collections.Generic;

namespace ZwSoft.ZwCAD.Internal
{
	public static partial class Utils
	{
		public static void SetFocusToDwgView() { }
	}
}

namespace ZwSoft.ZwCAD.Windows.Data
{
	public partial class HatchPatterns
	{
		public static HatchPatterns Instance { get; } = new HatchPatterns();
		public List<string> AllPatterns { get; } = new List<string> { "SOLID", "ANGLE", "ANSI31", "ANSI32", "ANSI33", "ANSI34", "ANSI35", "ANSI36", "ANSI37", "ANSI38", "BRICK", "CROSS", "DOTS", "EARTH", "GRASS", "HEX", "HONEY", "LINE", "NET", "SQUARE", "STARS", "ZIGZAG" };
	}
}
