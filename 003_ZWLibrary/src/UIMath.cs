using System;
using ZwSoft.ZwCAD.Geometry;

namespace ZWLibrary
{
	public class UIMath
	{
		#region public static string DecToHex(int dec, int digits)
		/// <summary>
		/// Перевод из Dec в Hex. digits - количество цифр.
		/// </summary>
		/// <param name="dec"></param>
		/// <param name="digits"></param>
		/// <returns></returns>
		public static string DecToHex(int dec, int digits)
		{
			// Uppercase, left-padded with zeros to at least digits. For example, DecToHex(255, 4)
			// gives "00FF". Longer values are not cut, and -1 gives "FFFFFFFF".
			var formatForString = "X" + digits.ToString();
			return dec.ToString(formatForString);
		}
		#endregion

		#region public static long HexToDec(string hexval)
		/// <summary>
		/// Перевод из Hex в Dec
		/// </summary>
		/// <param name="hexval"></param>
		/// <returns></returns>
		public static long HexToDec(string hexval)
		{
			// Expects bare hex digits with no "0x" prefix. Invalid text throws.
			return long.Parse(hexval, System.Globalization.NumberStyles.HexNumber);
		}
		#endregion

		#region public static double Atan(double y, double x)
		/// <summary>
		/// Позволяет вычислять значения арктангенса 
		/// с учетом координат обоих точек. 
		/// </summary>
		/// <param name="y">y</param>
		/// <param name="x">x</param>
		/// <returns>Возвращает результат арктангенса по МНк</returns>
		public static double Atan(double y, double x)
		{
			// Worked values: Atan(1, 1) = π/4, Atan(1, -1) = -5π/4, Atan(1, 0) = π/2, Atan(0, 0) =
			// 0.
			const double pi = Math.PI;

			if (x > 0)
			{
				return Math.Atan(y / x);
			}
			else if (x < 0)
			{
				return Math.Atan(y / x) - pi;
			}
			else if (y > 0)
			{
				return pi / 2;
			}
			else if (y < 0)
			{
				return -pi / 2;
			}
			return 0;
		}
		#endregion


		#region public static double ComputeAngle(Point3d startPoint, Point3d endPoint, Vector3d xdir, Matrix3d ucs)
		/// <summary>
		/// Возвращает угол поворота в системе координат ucs
		/// относительно вектора xdir прямолинейного отрезка,
		/// задаваемого двумя точками startPoint и endPoint 
		/// в текущей системе координат.
		/// </summary>
		/// <param name="startPoint">Первая точка прямолинейного отрезка в текущей системе координат</param>
		/// <param name="endPoint">Вторая точка прямолинейного отрезка в текущей системе координат</param>
		/// <param name="xdir">Вектор, определяющий начало отсчета</param>
		/// <param name="ucs">Система координат, в которой определен xdir</param>
		/// <returns>Угол в радианах</returns>
		public static double ComputeAngle(Point3d startPoint, Point3d endPoint, Vector3d xdir, Matrix3d ucs)
		{
			// Halving both components leaves the angle unchanged, since Atan only sees their
			// ratio.
			Vector3d vector = new Vector3d((endPoint.X - startPoint.X) / 2d, (endPoint.Y - startPoint.Y) / 2d, (endPoint.Z - startPoint.Z) / 2d);
			double x = vector.DotProduct(xdir);
			Vector3d zAxis = Vector3d.ZAxis;
			zAxis = zAxis.TransformBy(ucs);
			// The component along ucs Z × xdir. With identity ucs, xdir = X and a segment from
			// (0,0,0) to (2,2,0), both x and y are 1, giving π/4.
			double y = vector.DotProduct(zAxis.CrossProduct(xdir));
			return UIMath.Atan(y, x);
		}
		#endregion
	}
}
