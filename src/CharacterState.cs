/// <summary>
/// The movement states SidescrollControl picks its animation by.
/// </summary>
public enum CharacterState 
{
	Idle,
	Walking,
	Trotting,
	Running,
	Jumping
}
