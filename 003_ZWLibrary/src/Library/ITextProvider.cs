namespace Library {
	/// <summary>
	/// Gives the text shown to the user for a text id.
	/// </summary>
	public interface ITextProvider {
		string get(string ID);
		}
	}
