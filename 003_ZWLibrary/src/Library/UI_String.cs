/*
 * String extension helpers for fixed-length chunks, emptiness and character reversal.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Library {
	public static class UI_String {
		public static IEnumerable<string> Split(this string str,int length) {

			// Integer division drops a short tail: "abcdefg" split by 3 yields "abc" and "def"
			// only.
			return Enumerable.Range(0,str.Length/length).Select(
				i => str.Substring(i*length,length)
				);
		}
		public static bool IsEmpty(this string str) {
			if(str.Length==0)return true;
			return false;
			}
		public static string Reverse(this string str) {
			char[] charArray = str.ToCharArray();
			Array.Reverse(charArray);
			return new string(charArray);
			}
		}
	}
