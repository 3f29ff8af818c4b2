/// <summary>
/// Player.GetStateAttack() answers an int; NULL is the value while the hero is not attacking.
/// </summary>
public class StateAttack {
	public const int NULL = 0;
}
