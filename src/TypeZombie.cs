/// <summary>
/// The number of each kind is the coins a kill gives (CanvasController.AddCoin).
/// </summary>
public enum TypeZombie {
	Spider = 2,
	Soldier = 3,
	Ghost = 4,
	Bat = 5,
	BigEye = 6,
	DeadGirl = 7,
	DeadMan = 8,
	Dinosaur = 9,
	Hugo = 10,
	Boss3 = 20
}
