// Stand-in for the CAD host's colours (ZwSoft.ZwCAD.Colors): index (ACI) and true colours.
// Not the host's code.
using System;

namespace ZwSoft.ZwCAD.Colors
{
	public enum ColorMethod { ByLayer = 192, ByBlock = 193, ByColor = 194, ByAci = 195, None = 200 }
	public enum TransparencyMethod { ByLayer = 0, ByBlock = 1, ByAlpha = 2 }

	public partial class Color
	{
		public ColorMethod ColorMethod { get; private set; }
		public short ColorIndex { get; private set; }
		public System.Drawing.Color ColorValue { get; private set; }
		public byte Red => ColorValue.R;
		public byte Green => ColorValue.G;
		public byte Blue => ColorValue.B;

		public static Color FromColorIndex(ColorMethod method, short index)
			=> new Color { ColorMethod = index == 256 ? ColorMethod.ByLayer : index == 0 ? ColorMethod.ByBlock : method, ColorIndex = index, ColorValue = AciToRgb(index) };
		public static Color FromRgb(byte red, byte green, byte blue)
			=> new Color { ColorMethod = ColorMethod.ByColor, ColorIndex = NearestAci(red, green, blue), ColorValue = System.Drawing.Color.FromArgb(red, green, blue) };
		public static Color FromColor(System.Drawing.Color c) => FromRgb(c.R, c.G, c.B);

		/// <summary>The nine basic index colours, then 24 hues of five shades each, then greys.</summary>
		static System.Drawing.Color AciToRgb(int i)
		{
			switch (i)
			{
				case 1: return System.Drawing.Color.FromArgb(255, 0, 0);
				case 2: return System.Drawing.Color.FromArgb(255, 255, 0);
				case 3: return System.Drawing.Color.FromArgb(0, 255, 0);
				case 4: return System.Drawing.Color.FromArgb(0, 255, 255);
				case 5: return System.Drawing.Color.FromArgb(0, 0, 255);
				case 6: return System.Drawing.Color.FromArgb(255, 0, 255);
				case 8: return System.Drawing.Color.FromArgb(128, 128, 128);
				case 9: return System.Drawing.Color.FromArgb(192, 192, 192);
			}
			// Computed from hue, saturation and value instead of the host's fixed palette, so the
			// RGB given for these indices can differ from the host's.
			if (i >= 10 && i <= 249)
			{
				double hue = (i - 10) / 10 * 15, value = new[] { 1.0, 0.8, 0.6, 0.5, 0.3 }[(i % 10) / 2], sat = i % 2 == 0 ? 1 : 0.5;
				return Hsv(hue, sat, value);
			}
			if (i >= 250 && i <= 255) { var g = (int)(51 + (i - 250) * 40.8); return System.Drawing.Color.FromArgb(g, g, g); }
			return System.Drawing.Color.FromArgb(255, 255, 255);
		}
		static System.Drawing.Color Hsv(double h, double s, double v)
		{
			double c = v * s, x = c * (1 - Math.Abs(h / 60 % 2 - 1)), m = v - c;
			double r = 0, g = 0, b = 0;
			if (h < 60) { r = c; g = x; } else if (h < 120) { r = x; g = c; } else if (h < 180) { g = c; b = x; }
			else if (h < 240) { g = x; b = c; } else if (h < 300) { r = x; b = c; } else { r = c; b = x; }
			return System.Drawing.Color.FromArgb((int)((r + m) * 255), (int)((g + m) * 255), (int)((b + m) * 255));
		}
		static short NearestAci(byte r, byte g, byte b)
		{
			short best = 7; int bestD = int.MaxValue;
			for (short i = 1; i < 256; i++)
			{
				var c = AciToRgb(i);
				int d = (c.R - r) * (c.R - r) + (c.G - g) * (c.G - g) + (c.B - b) * (c.B - b);
				if (d < bestD) { bestD = d; best = i; }
			}
			return best;
		}
		public override string ToString() => ColorMethod == ColorMethod.ByColor ? Red + "," + Green + "," + Blue : ColorMethod == ColorMethod.ByLayer ? "BYLAYER" : ColorIndex.ToString();
	}

	public partial struct Transparency
	{
		public byte Alpha { get; }
		public TransparencyMethod TransparencyMethod { get; }
		public Transparency(byte alpha) { Alpha = alpha; TransparencyMethod = TransparencyMethod.ByAlpha; }
		public bool IsByAlpha => TransparencyMethod == TransparencyMethod.ByAlpha;
		public override string ToString() => IsByAlpha ? Alpha.ToString() : TransparencyMethod.ToString();
	}
}
