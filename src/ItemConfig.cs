/*
 * Defines direction vectors, the catalog of item configs, and the per-item upgrade levels that
 * GameData saves. The static initializer fills AllConfigs, pulling names and descriptions through
 * GameData's Lang properties, so the text matches the language stored at that moment. InitConfigs
 * rebuilds the same six entries with fresh text. ItemUpgradeData maps item ids to levels, starts
 * each id at GameConfig.ItemInitLv, and converts to and from JSON through a
 * SerializationDictionary because Unity's JsonUtility does not serialize a Dictionary directly.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
public class ItemConfig
{
    /// <summary>
    /// The diagonals use unit components, so their length is about 1.414, not 1.
    /// </summary>
    public static Vector2 BottomLeft = new Vector2(-1, -1);
    public static Vector2 BottomRight = new Vector2(1, -1);
    public static Vector2 TopRight = new Vector2(1, 1);
    public static Vector2 TopLeft = new Vector2(-1, 1);
    /// <summary>
    /// Lists the four axis directions and then the four diagonals. DirMap below is the lookup keyed
    /// by DirType.
    /// </summary>
    public static Vector2[] DirArray = new Vector2[]
    {
        Vector2.up,
        Vector2.down,
        Vector2.left,
        Vector2.right,
        BottomLeft,
        BottomRight,
        TopLeft,
        TopRight,
    };

    public enum DirType : int
    {
        Up = 0,
        Down = 1,
        Left = 2,
        Right = 3,
        TopLeft = 4,
        TopRight = 5,
        BottomLeft = 6,
        BottomRight = 7,
    }

    /// <summary>
    /// Pairs each DirType with its vector, so code holding a DirType can fetch the matching
    /// direction.
    /// </summary>
    public static Dictionary<ItemConfig.DirType, Vector2> DirMap = new Dictionary<ItemConfig.DirType, Vector2>()
    {
        { ItemConfig.DirType.Up, Vector2.up },
        { ItemConfig.DirType.Down, Vector2.down },
        { ItemConfig.DirType.Left, Vector2.left },
        { ItemConfig.DirType.Right, Vector2.right },
        { ItemConfig.DirType.BottomLeft, BottomLeft },
        { ItemConfig.DirType.BottomRight, BottomRight },
        { ItemConfig.DirType.TopLeft, TopLeft },
        { ItemConfig.DirType.TopRight, TopRight },
    };

    /// <summary>
    /// Sets only these seven properties. Desc, CanUpgrade, LevelAddDuration, InitCost, LvAddCost
    /// and MaxLv stay null, false or 0 unless an object initializer sets them.
    /// </summary>
    public ItemConfig(int id, BuffType type, float param, float duration, float speed, string name, string resourceName)
    {
        Id = id;
        Type = type;
        Param = param;
        Duration = duration;
        MoveSpeed = speed;
        Name = name;
        ResourceName = resourceName;
    }

    public int Id
    {
        set; get;
    }

    public BuffType Type
    {
        set; get;
    }

    public float Param
    {
        set; get;
    }

    public float Duration
    {
        get; set;
    }

    public float MoveSpeed
    {
        get; set;
    }

    public string Name
    {
        set; get;
    }

    public string Desc
    {
        set; get;
    }

    public string ResourceName
    {
        set; get;
    }

    public bool CanUpgrade
    {
        get; set;
    }

    public float LevelAddDuration
    {
        get; set;
    }

    public int InitCost
    {
        get; set;
    }

    public int LvAddCost
    {
        get; set;
    }

    public int MaxLv
    {
        get; set;
    }

    /// <summary>
    /// Six entries. Five can be upgraded, with InitCost 1000, LvAddCost 500 and LevelAddDuration
    /// 0.5, capped at GameConfig.ItemMaxLv. The bomb leaves its cost, level and duration-gain
    /// fields at 0.
    /// </summary>
    public static List<ItemConfig> AllConfigs = new List<ItemConfig>()
    {
        new ItemConfig((int)SpecialItemType.Head, BuffType.HeadBigger, 2f, 5f, 2f, GameData.LangEnlarger, "item_bigger")
        {
            CanUpgrade = true,
            Desc = GameData.LangGetTwiceLargerInSize,
            LevelAddDuration = 0.5f,
            MaxLv = GameConfig.ItemMaxLv,
            InitCost = 1000,
            LvAddCost = 500,
        },

        new ItemConfig((int)SpecialItemType.Speed, BuffType.SpeedChange, 0.5f, 5f, 2f, GameData.LangSpeeder, "item_speedUp")
        {
            CanUpgrade = true,
            Desc = GameData.LangSpeedUpTheMovement,
            LevelAddDuration = 0.5f,
            MaxLv = GameConfig.ItemMaxLv,
            InitCost = 1000,
            LvAddCost = 500,
        },

        new ItemConfig((int)SpecialItemType.Ice, BuffType.IceArea, -0.5f, 5f, 2f, GameData.LangIce, "item_speedDown")
        {
            CanUpgrade = true,
            Desc = GameData.LangFreezeSlowDownYourOpponents,
            LevelAddDuration = 0.5f,
            MaxLv = GameConfig.ItemMaxLv,
            InitCost = 1000,
            LvAddCost = 500,
        },

        new ItemConfig((int)SpecialItemType.Sheild, BuffType.Unbeatable, 1f, 5f, 2f, GameData.LangShield, "item_sheild")
        {
            CanUpgrade = true,
            Desc = GameData.LangProtectYouFromAttackForAWhile,
            LevelAddDuration = 0.5f,
            MaxLv = GameConfig.ItemMaxLv,
            InitCost = 1000,
            LvAddCost = 500,
        },

        new ItemConfig((int)SpecialItemType.Magnet, BuffType.Magnet, 9f, 5f, 2f, GameData.LangMagnet, "item_magnet")
        {
            CanUpgrade = true,
            Desc = GameData.LangAttractPropsAround,
            LevelAddDuration = 0.5f,
            MaxLv = GameConfig.ItemMaxLv,
            InitCost = 1000,
            LvAddCost = 500,
        },

        new ItemConfig((int)SpecialItemType.Bomb, BuffType.Boom, 4f, 5f, 2f, GameData.LangBomb, "item_bomb")
        {
            CanUpgrade = false,
            Desc = GameData.LangExplodeIn5Seconds,
        },
    };

    //初始化Config
    public static void InitConfigs()
    {
        // Assigns a new list of new instances instead of editing the old ones, so code still
        // holding the previous list or its entries keeps the old text.
        AllConfigs = new List<ItemConfig>()
        {
            new ItemConfig((int)SpecialItemType.Head, BuffType.HeadBigger, 2f, 5f, 2f, GameData.LangEnlarger, "item_bigger")
            {
                CanUpgrade = true,
                Desc = GameData.LangGetTwiceLargerInSize,
                LevelAddDuration = 0.5f,
                MaxLv = GameConfig.ItemMaxLv,
                InitCost = 1000,
                LvAddCost = 500,
            },

            new ItemConfig((int)SpecialItemType.Speed, BuffType.SpeedChange, 0.5f, 5f, 2f, GameData.LangSpeeder, "item_speedUp")
            {
                CanUpgrade = true,
                Desc = GameData.LangSpeedUpTheMovement,
                LevelAddDuration = 0.5f,
                MaxLv = GameConfig.ItemMaxLv,
                InitCost = 1000,
                LvAddCost = 500,
            },

            new ItemConfig((int)SpecialItemType.Ice, BuffType.IceArea, -0.5f, 5f, 2f, GameData.LangIce, "item_speedDown")
            {
                CanUpgrade = true,
                Desc = GameData.LangFreezeSlowDownYourOpponents,
                LevelAddDuration = 0.5f,
                MaxLv = GameConfig.ItemMaxLv,
                InitCost = 1000,
                LvAddCost = 500,
            },

            new ItemConfig((int)SpecialItemType.Sheild, BuffType.Unbeatable, 1f, 5f, 2f, GameData.LangShield, "item_sheild")
            {
                CanUpgrade = true,
                Desc = GameData.LangProtectYouFromAttackForAWhile,
                LevelAddDuration = 0.5f,
                MaxLv = GameConfig.ItemMaxLv,
                InitCost = 1000,
                LvAddCost = 500,
            },

            new ItemConfig((int)SpecialItemType.Magnet, BuffType.Magnet, 9f, 5f, 2f, GameData.LangMagnet, "item_magnet")
            {
                CanUpgrade = true,
                Desc = GameData.LangAttractPropsAround,
                LevelAddDuration = 0.5f,
                MaxLv = GameConfig.ItemMaxLv,
                InitCost = 1000,
                LvAddCost = 500,
            },

            new ItemConfig((int)SpecialItemType.Bomb, BuffType.Boom, 4f, 5f, 2f, GameData.LangBomb, "item_bomb")
            {
                CanUpgrade = false,
                Desc = GameData.LangExplodeIn5Seconds,
            },
        };
    }
}

/// <summary>
/// Marked serializable for JsonUtility. Only _serializeMap is written, because UpgradMap is a
/// property.
/// </summary>
[Serializable]
public class ItemUpgradeData
{
    //key是id，value是level
    public Dictionary<int, int> UpgradMap
    {
        protected set;
        get;
    }

    /// <summary>
    /// Serialize writes this field, not UpgradMap, and the second constructor rebuilds UpgradMap
    /// from it.
    /// </summary>
    [SerializeField]
    private SerializationDictionary<int, int> _serializeMap;

    public ItemUpgradeData(List<ItemConfig> allConfigs)
    {
        UpgradMap = new Dictionary<int, int>();
        for (int i = 0, count = allConfigs.Count; i < count; i++)
        {
            ItemConfig config = allConfigs[i];
            // When two configs share an id, the first one wins and later ones are skipped. The map
            // therefore holds one entry per distinct id, each starting at GameConfig.ItemInitLv.
            if (UpgradMap.ContainsKey(config.Id))
            {
                continue;
            }

            UpgradMap.Add(config.Id, GameConfig.ItemInitLv);
        }

        _serializeMap = new SerializationDictionary<int, int>(UpgradMap);
    }

    public ItemUpgradeData(SerializationDictionary<int, int> data)
    {
        _serializeMap = data;
        UpgradMap = _serializeMap.ToDictionary();
    }

    //序列化
    public string Serialize()
    {
        // Returns null when no map is set, instead of a JSON string.
        if (_serializeMap == null)
        {
            return null;
        }

        return JsonUtility.ToJson(_serializeMap);
    }

    //通过Json构建
    public static ItemUpgradeData CreateFromJson(string json)
    {
        // The JSON is parsed into a new SerializationDictionary, which the second constructor then
        // turns into UpgradMap.
        SerializationDictionary<int, int> data = JsonUtility.FromJson<SerializationDictionary<int, int>>(json);
        return new ItemUpgradeData(data);
    }
}
