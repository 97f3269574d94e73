/// <summary>
/// Day phases, which Timer steps through as Day, Dusk, Night, Dawn.
/// </summary>
public enum Hour { Dawn = 0, Day = 1, Dusk = 2, Night = 3 }
