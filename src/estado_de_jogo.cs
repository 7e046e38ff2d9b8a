/// <summary>
/// Sliding puzzle states; SwitchState has a branch for each of the seven values.
/// </summary>
public enum Estado_De_Jogo
{
    Loading_Start,
    Playing,
    Loading_Game,
    Paused,
    Difficulty,
    End,
	End2
}
