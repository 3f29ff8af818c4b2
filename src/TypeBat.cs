/// <summary>
/// Four kinds valued 0 to 3 in declared order, Eagle being 3.
/// </summary>
public enum TypeBat {
	BatBlue,
	BatRed,
	BatYellow,
	Eagle
}
