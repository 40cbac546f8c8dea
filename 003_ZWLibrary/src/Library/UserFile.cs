using System.IO;

namespace Library {
	public static class UserFile {
		/// <summary>
		/// Creates the folder that is to hold the file.
		/// </summary>
		public static void EnsurePathExist(string filePath) {
			Directory.CreateDirectory(Path.GetDirectoryName(filePath));
			}
		}
	}
