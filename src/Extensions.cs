public static class Extensions {

	/// <summary>
	/// The settings server's flag text: "true" or "1", in any case, is true.
	/// </summary>
	public static bool StringToBool(string value){

		return value.ToLowerInvariant() == "true" || value == "1";
	}

	/// <summary>
	/// Today as a count of days: the date the invite reward is stored and checked under.
	/// </summary>
	public static int TodayInDays(){

		return (int)(System.DateTime.Today.Ticks / System.TimeSpan.TicksPerDay);
	}
}
