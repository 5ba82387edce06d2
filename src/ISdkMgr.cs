/// <summary>
/// SDK管理接口。
/// </summary>
public interface ISdkMgr
{
    /// <summary>
    /// It has only a getter, so callers can read the login state but cannot set it.
    /// </summary>
    bool IsLogined { get; }

    /// <summary>
    /// Its parameter arrives as a single string, like those of Pay, Login and ShareGame.
    /// </summary>
    void Init(string sdkParameterJson);

    /// <summary>
    /// 支付
    /// </summary>
    void Pay(string payParameterJson);

    void Login(string loginParameterJson);

    void LogOut();

    void ShowRank();

    void ShowAchievements();

    void ShareGame(string shareParameterJson);
}
