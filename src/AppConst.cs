/*
 * Central application constants: editor folder paths, PlayerPrefs keys, JSON key names for
 * payment, share and ad messages, asset-bundle names and locations, and per-platform resource
 * server addresses. Most values are compile-time constants or static fields fixed when the class
 * is first touched. DataPath, AppContentPath, DebugMode and LuaByteMode are properties evaluated
 * on each read. The bundle, Lua and version-file paths are built from DataPath during type
 * initialization, so they keep whichever platform branch DataPath picked at that moment.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// 附件应用层定制常量信息
/// </summary>
public static class AppConst 
{
    public static bool UpdateMode = false;                      //更新模式-默认关闭 
    public static bool LuaBundleMode = true;                    //Lua代码AssetBundle模式  

    /// <summary>
    /// Working directory with backslashes turned into forward slashes and a trailing slash added,
    /// so C:\Proj becomes C:/Proj/.
    /// </summary>
    public static string CurProjectDir = Directory.GetCurrentDirectory().Replace("\\", "/") + "/";

    /// <summary>
    /// Application.dataPath has no trailing slash, so each folder path here adds the leading slash
    /// itself and ends with one.
    /// </summary>
    public static string PrefabPath = Application.dataPath + "/Prefabs/";
    public static string ScenePath = Application.dataPath + "/Scenes/";
    public static string SoloAssetsPath = Application.dataPath + "/SoloAssets/";
    public static string AltasPath = Application.dataPath + "/RefAssets/Atlas/";
    public static string ModelFilePath = Application.dataPath + "/RefAssets/Models/";

    public static string ShaderBundleName = "Shaders";
    
    private const string _DebugModeKey = "AppDebugMode";
    /// <summary>
    /// PlayerPrefs key behind LuaByteMode.
    /// </summary>
    private const string _LuaByteModeKey = "LuaByteMode"; 
    
    public const string ManifestAssetName = "AssetBundleManifest";
    public const int TimerInterval = 1;
    public const int GameFrameRate = 30;                        //游戏帧频
    public const int EventMaxTime = 20;                         //图片事件展示时间
    public const string AppName = "HungerName";                 //应用程序名称
    /// <summary>
    /// Concatenated at compile time, giving HungerName_.
    /// </summary>
    public const string AppPrefix = AppName + "_";              //应用程序前缀

    public const string ShareBundlePrefix = "shareBundle";     //微软store上的分享索引

    public const string EditorMenuPathName = "Framework_Tool/";
    public const string GooglePayPublicJsonKey = "PublicKey";
    public const string GooglePayProductIdJsonKey = "ProductId";
    public const string GooglePayBuyItemIdJsonKey = "BuyItemId";
    public const string MsgKey = "Msg";
    public const string ReceiptKey = "Receipt";
    public const string ShareUriKey = "ShareUri";
    public const string ShareTitleKey = "ShareTitle";
    public const string ShareContentKey = "ShareContent";
    public const string AdTypeKey = "AdType";
    public const string AdPosKey = "AdPos";
    public const string BannerAdKey = "BannerAd";
    public const string InterstitialAdKey = "InterstitialAd";
    public const string NativeAdKey = "NativeAd";
    public const string RewardAdKey = "RewardAd";
    public const string AdPlacementIdKey = "AdPlacementId";
    public const string GameIdKey = "GameId";
    public const string GameSignKey = "GameSign";
    public const string AndroidGameIdKey = "AndroidGameId";
    public const string IosGameIdKey = "IosGameId";
    public const string WindowsGameIdKey = "WindowsGameId";
    public const string AdPlacementId = "YOUR_AD_PLACEMENT_ID";

    public const string AB_ExtName = ".content";                //资源后缀
    public const string StreamDir = "StreamingAssets";          //Streaming目录
    /// <summary>
    /// Static field initializers run in textual order, so AssetBundlePath must stay above
    /// AssetManifestFile, and VersionFileName above VersionFilePath. If a dependent line moved
    /// above its source it would see null and keep only its suffix; for example, AssetManifestFile
    /// would become /asset.
    /// </summary>
    public static string AssetBundlePath = DataPath + "asset";  //AssetBundle路径
    public static string LuaBundlePath = DataPath + "lua";      //Lua-AssetBundle
    public static string AssetManifestFile = AssetBundlePath + "/asset";
    public static string StreamingBundlePath = Application.streamingAssetsPath + "/asset/";
    public static string AndroidStreamingBundlePath = Application.dataPath + "!assets/asset/";
    public static string VersionFileName = "files.txt"; //版本信息文件
    public static string VersionFilePath = DataPath + VersionFileName; //版本信息文件
    public static string ManifestBundleName = "asset";
    public static string ToLuaPath = Application.dataPath + "/ToLua/";
    public static string EditorConfigPath = Application.dataPath + "/EditorConfigs/";
    public static string AnimaInfoFile = EditorConfigPath + "AnimaInfo.Json";

    public static string WindowsResoureceUrl = "http://assets-windows.example/";      //Windows平台资源服务器地址
    public static string IOSResoureceUrl = "http://assets-ios.example/";              //IOS平台资源服务器地址
    public static string AndroidResoureceUrl = "http://assets-android.example/";      //Android平台资源服务器地址
    
    public const string ResourceBucketName_Windows = "iogame-windows";
    public const string ResourceBucketName_Android = "iogame-android";
    public const string ResourceBucketName_IOS = "iogame-ios";

    /// <summary>
    /// Returns AndroidResoureceUrl regardless of the running platform.
    /// </summary>
    public static string ResoureceUrl
    {
      get
      {
        return AndroidResoureceUrl;
      }

    }

    public static string LuaTempDir = "TempLua/"; //临时目录

    /// <summary>
    /// 是否为调试模式
    /// </summary>
    public static bool DebugMode
    {
        get { return false; }
        set { }
    }

    /// <summary>
    /// Lua字节码模式-默认关闭 
    /// </summary>
    public static bool LuaByteMode
    {
        get { return PlayerPrefs.GetInt(_LuaByteModeKey) == 1; }
        set { PlayerPrefs.SetInt(_LuaByteModeKey, value ? 1 : 0); }
    }

    /// <summary>
    /// 应用程序内容路径
    /// </summary>
    public static string AppContentPath
    {
        get
        {
            var path = string.Empty;
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    path = "jar:file://" + Application.dataPath + "!/assets/";
                    break;
                case RuntimePlatform.IPhonePlayer:
                    path = Application.dataPath + "/Raw/";
                    break;
                default:
                    path = Application.streamingAssetsPath + "/";
                    break;
            }
            return path;
        }
    }

    /// <summary>
    /// 取得数据存放目录
    /// </summary>
    public static string DataPath
    {
        get
        {
            string game = AppName.ToLower();
            if (Application.isMobilePlatform)
            {
                return Application.persistentDataPath + "/" + game + "/";
            }
            if (AppConst.DebugMode || Application.platform == RuntimePlatform.WindowsEditor)
            {
                return Application.dataPath + "/" + StreamDir + "/";
            }
            if (Application.platform == RuntimePlatform.OSXEditor)
            {
                int index = Application.dataPath.LastIndexOf('/');
                return Application.dataPath.Substring(0, index + 1) + game + "/";
            }
            return "c:/" + game + "/";
        }
    }
}
