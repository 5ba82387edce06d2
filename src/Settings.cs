/// <summary>
/// World sizes and tuning values of a round. Sizes are read by field initialisers when Game, Bot and
/// Colors load, so they are set here at type load; Init fills the values taken from GameConfig.
/// </summary>
public static class Settings
{
    // The world is WorldSize x WorldSize cells, centred on 0: 9 cells out of 10000 give 0.1%.
    public static int WorldSize = 100;
    public static int WorldSizeHalf = WorldSize / 2;
    // Spawn positions keep Margin cells from the border; the second search scans the inner area.
    public static int Margin = 6;
    public static int WorldSizeInnerFrom = 20;
    public static int WorldSizeInnerTo = 80;

    // One colour per entry of Colors.BaseSet.
    public static int MaterialsCount = 19;
    // Skins: the children of SmallOrigamisParent and the sprites "skin1".."skin30".
    public static int AvatorsCount = 30;
    // Price of each skin, filled from GameConfig.SkinCostMap by Init.
    public static int[] AvatorCost = new int[AvatorsCount];

    // Players[0] is the local player, the others are bots.
    public static int MaxPlayers = 12;
    public static int PlayersCount = 12;
    public static int GroupsCount = 1;
    // Score panels ScoreValue1..N in the game UI.
    public static int ScorePanelsCount = 5;
    // Tail cells kept in order for the death animation.
    public static int TailSizeMaxAnimated = 500;

    public static int InitialCoins = 0;
    public static string DefNicknameShown = "Player";

    // Camera: orthographic sizes on the title, at spawn and at most, growth per captured cell.
    public static float IdleZoom = 20f;
    public static float StartZoom = 10f;
    public static float MaxZoom = 25f;
    public static float ZoomRatio = 0.02f;
    public static float ZoomSpeed = 2f;
    public static float CamZ = -10f;

    // Animation speeds per second.
    public static float DisappearSpeed = 2f;
    public static float TailDisappearSpeed = 2f;
    public static float VisibleFirst = 1f;
    // Width of a full score bar in the UI.
    public static float ScoreBarSize = 300f;

    // Debug switches, all off in play.
    public static bool DebugRender = false;
    public static bool DebugRenderInvisible = false;
    public static bool DebugWorld = false;
    public static bool DisableAppearAnimation = false;
    public static bool DisableDieAnimation = false;
    public static bool HideBase = false;
    public static bool HideBorder = false;
    public static bool HideTail = false;
    public static bool NoDie = false;
    public static bool LocalNoDie = false;
    public static bool NoAttack = false;
    public static bool NoRunaway = false;
    public static bool NoSteal = false;
    public static bool NoScore = false;
    public static bool OldMove = false;

    public static void Init()
    {
        // Skin keys in GameConfig are 1-based; a skin with no entry is free.
        for (int i = 0; i < AvatorsCount; i++)
        {
            int cost;
            AvatorCost[i] = GameConfig.SkinCostMap.TryGetValue(i + 1, out cost) ? cost : 0;
        }
    }
}
