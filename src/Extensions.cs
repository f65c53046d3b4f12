public static class Extensions {

	/// <summary>
	/// The settings server's flag text: "true" or "1", in any case, is true.
	/// </summary>
	public static bool StringToBool(string value){

		return value.ToLowerInvariant() == "true" || value == "1";
	}
}
