/// <summary>
/// Three scene values: Splash is 0, Garage 1 and Game 2.
/// </summary>
public enum eScene
{
	Splash,
	Garage,
	Game
}
