/// <summary>
/// Three bonus kinds: Health is 0, Coin 1, ChickenLeg 2.
/// </summary>
public enum TypeBonus {
	Health,
	Coin,
	ChickenLeg
}
