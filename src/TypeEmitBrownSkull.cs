/// <summary>
/// OneTime is its only named value, and it equals 0.
/// </summary>
public enum TypeEmitBrownSkull {
	OneTime
}
