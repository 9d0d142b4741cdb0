namespace F14.Common
{
	// Each name is a file Content/Sounds/<name>.wav.
	public enum Sounds
	{
		DoubleMachineGunFire, PeashooterFire, RocketExplode, ExplodeShip, getready, warning2, gameover
	}
}
