/*
 * Refreshes the screen through the editor, or queues a regeneration command through Cmd.Execute.
 */
namespace ZWLibrary {
	public class Regen {
		static string _NAME="_REGEN ";
		public static void UpdateScreen() {
			ZwSoft.ZwCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor.UpdateScreen();
			}
		public static void Run() {
			Cmd.Execute(_NAME);
			}
		}
	}
