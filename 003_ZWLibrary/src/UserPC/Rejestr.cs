/*
 * Reads and writes string values under HKEY_LOCAL_MACHINE subkeys, throwing KeyNotFoundException
 * when a subkey is missing; Append reads, concatenates and saves.
 */
using System.Collections.Generic;
using Microsoft.Win32;

namespace UserPC {
	internal class Rejestr {
		private Rejestr() { }
		public static string Read(string path,string key) {
			RegistryKey subKey = Registry.LocalMachine.OpenSubKey(path);
			if(subKey==null)throw new KeyNotFoundException(path);
			// A missing value gives null, which Append concatenates as empty; a value that is not
			// a string makes the cast throw.
			string value=(string)subKey.GetValue(key);
			subKey.Close();
			return value;
			}
		public static void Save(string path,string key,string val) {
			RegistryKey subKey = Registry.LocalMachine.OpenSubKey(path,true);
			if(subKey==null)throw new KeyNotFoundException(path);
			subKey.SetValue(key,val);
			subKey.Close();
			}
		public static void Append(string path,string key,string val) {
			string value =Read(path,key)+val;
			Save(path,key,value);
			}
		}
	}
