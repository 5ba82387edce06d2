using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One player of a round, the local one or a bot. Game owns the map and the rules; the player keeps
/// its position, heading, tail and bounds, and drives its items: a touched item is held until it is
/// used (the use button for the local player, at once for bots) and turns into a buff from
/// ItemConfig, lasting longer with the item's upgrade level.
/// </summary>
public class Player
{
    // Side of the ice area around the player, in world units.
    private const float IceAreaSize = 8f;

    public Player()
    {
        Tail = new int[Settings.WorldSize, Settings.WorldSize];
        TailEdges = new TailEdge[Settings.WorldSize, Settings.WorldSize];
        TailX = new int[Settings.TailSizeMaxAnimated];
        TailY = new int[Settings.TailSizeMaxAnimated];

        // The collider that touches items and ice areas.
        _viewObj = new GameObject("PlayerView");
        _viewObj.AddComponent<Rigidbody>();
        _viewObj.AddComponent<BoxCollider>().isTrigger = true;
        var view = _viewObj.AddComponent<PlayerView>();
        view.Attach(this);
        view.OnHitItem += OnHitItem;
        _viewObj.SetActive(false);

        // Items that touch the magnet fly to it (ItemView).
        _magnetObj = new GameObject("Magnet");
        _magnetObj.tag = GameConfig.MagnetTag;
        _magnetObj.AddComponent<BoxCollider>().isTrigger = true;
        _magnetObj.SetActive(false);

        var iceObj = new GameObject("IceArea");
        iceObj.tag = GameConfig.SlowDownTag;
        iceObj.AddComponent<BoxCollider>().isTrigger = true;
        iceObj.AddComponent<Rigidbody>();
        _iceArea = iceObj.AddComponent<IceArea>();
        _iceArea.EffectObj = iceObj.AddComponent<ParticleSystem>();
        _iceArea.Switch(false);

        AppMgr.Instance.EventMgr.AddListener(EventEnums.UserClickUseItem, OnUseItemClick);
        Reset();
    }

    #region Identity

    public int PlayerId { get; set; }
    public int GroupId { get; set; }
    public bool IsLocal { get; set; }
    public bool IsVisibleToLocal { get; set; }
    public Bot Bot { get; set; }

    private bool _isAlive;
    public bool IsAlive
    {
        get { return _isAlive; }
        set
        {
            // A dead player picks up nothing.
            _isAlive = value;
            _viewObj.SetActive(value);
        }
    }

    private string _name = string.Empty;
    public string Name
    {
        get { return _name; }
        set
        {
            _name = value ?? string.Empty;
            // Index n holds the name cut to fit a score bar of (n + 1) tenths of the full width.
            NameShorter = new string[10];
            for (int i = 0; i < NameShorter.Length; i++)
            {
                int length = 2 + i;
                NameShorter[i] = _name.Length <= length ? _name : _name.Substring(0, length) + "..";
            }
        }
    }

    public string[] NameShorter { get; private set; }

    public GameObject NameText { get; set; }
    public GameObject TrailImage { get; set; }
    public Material FaceMaterial { get; set; }
    public Material ShadowMaterial { get; set; }
    public int FaceId { get; set; }
    public int FaceColorId { get; set; }
    public int TrailColorId { get; set; }

    #endregion

    #region Position

    public Vector2 WorldPosition { get; private set; }
    // A field, so that Game can set its x and y.
    public Vector2 WorldPositionRounded;
    public Vector2 LastWorldPosition { get; set; }
    public Point MapPosition { get; set; }
    public Point PrevPosition { get; set; }
    public Point PrevPrevPosition { get; set; }
    public Point StartPosition { get; set; }
    public Point TailEntrance { get; set; }
    public Vector2 Direction { get; set; }
    public Vector2 NextDirection { get; set; }
    public Vector2 BreakPosition { get; set; }

    /// <summary>
    /// Where the avatar is drawn: the world is squeezed horizontally by Game's deltaX.
    /// </summary>
    public Vector3 EffectPos
    {
        get
        {
            float deltaX = Game.Instance.GetDeltaX();
            return new Vector3(WorldPosition.x - deltaX * (WorldPosition.x + Settings.WorldSizeHalf), WorldPosition.y, GameConfig.TopZ);
        }
    }

    public void Put(Vector2 worldPosition)
    {
        WorldPosition = worldPosition;
        RefreshRounded();
        LastWorldPosition = WorldPositionRounded;
        PrevPosition = new Point((int)WorldPositionRounded.x + Settings.WorldSizeHalf, (int)WorldPositionRounded.y + Settings.WorldSizeHalf);
        PrevPrevPosition = PrevPosition;
        PlaceViews();
    }

    public void Move(float distance)
    {
        WorldPosition += Direction * distance;
        RefreshRounded();
    }

    private void RefreshRounded()
    {
        WorldPositionRounded.x = Mathf.Round(WorldPosition.x);
        WorldPositionRounded.y = Mathf.Round(WorldPosition.y);
    }

    #endregion

    #region Tail and land

    public int Steps { get; set; }
    public int[,] Tail { get; private set; }
    public int[] TailX { get; private set; }
    public int[] TailY { get; private set; }
    public TailEdge[,] TailEdges { get; private set; }

    public Point BottomLeftEdge { get; set; }
    public Point TopRightEdge { get; set; }
    public bool BoundsValid { get; set; }
    public int BlocksCaptured { get; set; }
    public float Score { get; set; }

    public void UpdateEdges(int x, int y)
    {
        BottomLeftEdge = new Point(Mathf.Min(BottomLeftEdge.X, x), Mathf.Min(BottomLeftEdge.Y, y));
        TopRightEdge = new Point(Mathf.Max(TopRightEdge.X, x), Mathf.Max(TopRightEdge.Y, y));
    }

    /// <summary>
    /// Empties the bounding box and the land count; Game then adds back every cell still owned.
    /// </summary>
    public void LoseBounds()
    {
        BottomLeftEdge = new Point(Settings.WorldSize, Settings.WorldSize);
        TopRightEdge = new Point(-1, -1);
        BlocksCaptured = 0;
    }

    public void InvalidateBounds()
    {
        BoundsValid = false;
    }

    #endregion

    #region Speed, size and buffs

    private readonly List<BuffData> _buffs = new List<BuffData>();
    private ItemConfig _item;
    private float _iceFactor = 1f;
    private readonly GameObject _viewObj;
    private readonly GameObject _magnetObj;
    private readonly IceArea _iceArea;

    public float Speed
    {
        get
        {
            float speed = IsLocal ? GameConfig.PlayerInitSpeed : GameConfig.RobotInitSpeed;
            BuffData speedUp = GetBuff(BuffType.SpeedChange);
            if (speedUp != null)
            {
                speed *= 1f + speedUp.Param;
            }
            return speed * _iceFactor;
        }
    }

    public int Scale
    {
        get
        {
            BuffData bigger = GetBuff(BuffType.HeadBigger);
            return bigger != null ? (int)bigger.Param : 1;
        }
    }

    public bool Unbeatable
    {
        get { return GetBuff(BuffType.Unbeatable) != null; }
    }

    public void EnterIceArea(float slowDownPercent)
    {
        _iceFactor = 1f + slowDownPercent;
    }

    public void ExitIceArea()
    {
        _iceFactor = 1f;
    }

    private BuffData GetBuff(BuffType type)
    {
        for (int i = 0; i < _buffs.Count; i++)
        {
            if (_buffs[i].Type == type)
            {
                return _buffs[i];
            }
        }
        return null;
    }

    /// <summary>
    /// A buff of the same type is renewed. Otherwise GameConfig.BuffRelationMap says whether the new
    /// buff replaces an active one or cannot be added beside it; pairs it does not list stand together.
    /// </summary>
    private void AddBuff(BuffType type, float param, float duration)
    {
        for (int i = _buffs.Count - 1; i >= 0; i--)
        {
            BuffRelation relation = BuffRelation.Replace;
            Dictionary<BuffType, BuffRelation> relations;
            if (_buffs[i].Type != type && (!GameConfig.BuffRelationMap.TryGetValue(type, out relations) || !relations.TryGetValue(_buffs[i].Type, out relation)))
            {
                relation = BuffRelation.None;
            }
            if (relation == BuffRelation.Exclusive)
            {
                return;
            }
            if (relation == BuffRelation.Replace)
            {
                _buffs.RemoveAt(i);
            }
        }
        _buffs.Add(new BuffData() { Type = type, Param = param, LeftTime = duration });
    }

    private void OnHitItem(ItemActor item)
    {
        if (!IsAlive || item == null)
        {
            return;
        }
        _item = item.Config;
        AppMgr.Instance.EventMgr.QueueEvent(new ParamListEvent(EventEnums.PlayerGetItem, this, _item));
        // Bots have no button: they use what they find at once.
        if (!IsLocal)
        {
            UseItem();
        }
    }

    private void OnUseItemClick(IEventData obj)
    {
        if (IsLocal && IsAlive && _item != null)
        {
            UseItem();
        }
    }

    private void UseItem()
    {
        ItemConfig config = _item;
        _item = null;
        AppMgr.Instance.EventMgr.QueueEvent(new ParamListEvent(EventEnums.PlayerLoseItem, this));

        // Upgrades are the user's: a bot's item lasts the base duration.
        int level;
        if (!IsLocal || !GameData.UserItemUpgradeData.UpgradMap.TryGetValue(config.Id, out level))
        {
            level = GameConfig.ItemInitLv;
        }
        float duration = config.Duration + (level - 1) * config.LevelAddDuration;

        if (config.Type == BuffType.Boom)
        {
            // The bomb stays where it was dropped and counts down for the item's duration.
            var bombObj = new GameObject("Bomb");
            var bomb = bombObj.AddComponent<BombView>();
            bomb.CountDownRenderer = bombObj.AddComponent<SpriteRenderer>();
            bomb.StartTick(duration, config.Param, EffectPos, go => Object.Destroy(go), MapPosition, this);
            return;
        }

        AddBuff(config.Type, config.Param, duration);
        if (config.Type == BuffType.Magnet)
        {
            _magnetObj.GetComponent<BoxCollider>().size = new Vector3(config.Param, config.Param, config.Param);
        }
        if (config.Type == BuffType.IceArea)
        {
            _iceArea.SetData(IceAreaSize, config.Param, this);
        }
        RefreshItemObjects();
    }

    /// <summary>
    /// Counts the buffs down, then keeps the collider, magnet and ice area on the avatar.
    /// </summary>
    public void Update()
    {
        bool changed = false;
        for (int i = _buffs.Count - 1; i >= 0; i--)
        {
            _buffs[i].LeftTime -= Time.deltaTime;
            if (_buffs[i].LeftTime <= 0)
            {
                _buffs.RemoveAt(i);
                changed = true;
            }
        }
        if (changed)
        {
            RefreshItemObjects();
        }
        PlaceViews();
    }

    private void RefreshItemObjects()
    {
        _magnetObj.SetActive(GetBuff(BuffType.Magnet) != null);
        bool ice = GetBuff(BuffType.IceArea) != null;
        if (_iceArea.IsEnable != ice)
        {
            _iceArea.Switch(ice);
        }
        _viewObj.transform.localScale = Vector3.one * Scale;
    }

    private void PlaceViews()
    {
        if (Game.Instance == null)
        {
            return;
        }
        Vector3 pos = EffectPos;
        _viewObj.transform.position = pos;
        _magnetObj.transform.position = pos;
        if (_iceArea.IsEnable)
        {
            _iceArea.Move(pos);
        }
    }

    #endregion

    #region Lifecycle

    /// <summary>
    /// A new life: no tail, an empty box, a start heading, base speed and size, no item or buff.
    /// </summary>
    public void Reset()
    {
        Steps = 0;
        LoseBounds();
        BoundsValid = false;
        Score = 0;
        Direction = Vector2.up;
        NextDirection = Vector2.up;
        _buffs.Clear();
        _iceFactor = 1f;
        if (_item != null)
        {
            _item = null;
            AppMgr.Instance.EventMgr.QueueEvent(new ParamListEvent(EventEnums.PlayerLoseItem, this));
        }
        RefreshItemObjects();
        if (Bot != null)
        {
            Bot.IsAttacking = false;
            Bot.IsRunningAway = false;
            Bot.IsStealing = false;
            Bot.StepsUsed = 0;
            Bot.StepsBuilt = 0;
        }
    }

    public void OnDestroy()
    {
        AppMgr.Instance.EventMgr.RemoveListener(EventEnums.UserClickUseItem, OnUseItemClick);
        Object.Destroy(NameText);
        Object.Destroy(TrailImage);
        Object.Destroy(_viewObj);
        Object.Destroy(_magnetObj);
        Object.Destroy(_iceArea.gameObject);
    }

    #endregion
}
