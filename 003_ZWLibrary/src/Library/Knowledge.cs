namespace Library {
	/// <summary>
	/// What the library's jobs report back.
	/// </summary>
	public class Knowledge {
		/// <summary>
		/// The outcome of a job: done, or the step that failed.
		/// </summary>
		public enum Status {
			OK,
			ERROR_connecting,
			Error_raster_not_downloaded,
			ERROR_inserting
			}
		}
	}
