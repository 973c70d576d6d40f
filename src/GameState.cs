/// <summary>
/// The three game states: in the menu, playing, and game over.
/// </summary>
public enum GameState{

	Menu = 0,

	Playing = 1,

	GameOver = 2
}
