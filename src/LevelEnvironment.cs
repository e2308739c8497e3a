/// <summary>
/// Level settings; the lower-case names are audio filter keys.
/// </summary>
public enum LevelEnvironment { SNOWY, DESERT, VOLCANO }
