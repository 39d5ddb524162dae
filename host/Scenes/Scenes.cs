// Host example: registers every scene and prefab that Unity would load from asset files.
namespace Host
{
    public static class Scenes
    {
        /// <summary>Registers every scene builder and prefab with the engine stand-in (after StandIn.Reset).</summary>
        public static void RegisterAll()
        {
            UiPrefabs.Register();
            Load.Register();
            Login.Register();
            Navi.Register();
            Blik.Register();
            Game.Register();
            Lobby.Register();
            Pets.Register();
            Clause.Register();
            Select.Register();
        }
    }
}
