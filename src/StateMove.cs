/// <summary>
/// Three movement states, Back, Front and Idle, valued 0, 1 and 2.
/// </summary>
public enum StateMove {
	Back,
	Front,
	Idle
}
