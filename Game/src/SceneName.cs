/// <summary>
/// Scenes the game loads; TNSceneManager uses the member's name as the scene name.
/// </summary>
public enum SceneName
{
    s_LogIn,
    s_Clause,
    s_Select,
    s_Navi,
    s_Lobby,
    s_Game,
    s_GameBlik,
    s_ARGame,
}
