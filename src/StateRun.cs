/// <summary>
/// The hero's run state; the Animator reads its number, so the order is fixed.
/// </summary>
public enum StateRun {
	Idle,
	RunToWard,
	RunBackHigh,
	RunBackLow,
	Falling
}
