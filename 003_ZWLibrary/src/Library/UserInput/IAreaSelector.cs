namespace Library.UserInput {
	/// <summary>
	/// Asks for an area; null when none was given.
	/// </summary>
	public interface IAreaSelector {
		Library.BBox Select();
		}
	}
