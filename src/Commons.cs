/// <summary>
/// Shared constants of the views.
/// </summary>
public static class Commons
{
    // Control types, the same ids as GameConfig's control modes.
    public const int ControlTypeMid = GameConfig.SwipeControl;
    public const int ControlTypeLeft = GameConfig.JoyStickLeftControl;
    public const int ControlTypeRight = GameConfig.JoyStickRightControl;

    // Tabs of the shop's TagMenu.
    public const int ShopTagSkin = 1;
    public const int ShopTagGem = 2;
    public const int ShopTagItem = 3;

    // Positions in the ParamListEvent of PlayerGetItem / PlayerLoseItem: the player, then its item.
    public const int PARAM_PLAYER_INDEX = 0;
    public const int PARAM_ITEMID_INDEX = 1;
}
