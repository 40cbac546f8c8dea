/*
 * Converts angles between degrees and radians by scaling with π over 180.
 */
using System;

namespace Library {
	public static class AngleConverter {
		public static double Deg2Rad(double degrees) => degrees*Math.PI/180;
		public static double Rad2Deg(double radians) => radians*180/Math.PI;
		}
	}
