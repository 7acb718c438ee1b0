/// <summary>
/// Names the three screens the game moves between.
/// </summary>
public class Enums
{
    public enum ScreenState
    {
        StartScreen,
        ChooseScreen,
        GameScreen
    }
}
