/// <summary>
/// Text language. NONE is 0, the default of a saved account, and means "not chosen yet".
/// </summary>
public enum Language {
	NONE = 0,
	English,
	Russian
}
