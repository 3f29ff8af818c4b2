/// <summary>
/// Two ghost kinds, White valued 0 and Green valued 1.
/// </summary>
public enum TypeGhost {
	White,
	Green
}
