/// <summary>
/// Two attack kinds, RightLeft valued 0 and UpDown valued 1.
/// </summary>
public enum TypeAttack {
	RightLeft,
	UpDown
}
