using UnityEngine;

/// <summary>
/// One cell of the map: its owner and the state of its appear and disappear animations.
/// </summary>
public class Place
{
    public Player Owner { get; set; }

    //格子中心的世界坐标
    public Vector2 Position { get; set; }

    // Appear animation, 0 to 1; 1 is fully drawn. It grows by RenderSpeed per second.
    public float RenderedAmount { get; set; }
    public float RenderSpeed { get; set; }

    // Disappear animation of land that was lost (ZombieType 1) or of a dead tail (ZombieType 2),
    // drawn in the former owner's trail colour ZombieSkinId while above 0.
    public float ZombieRenderedAmount { get; set; }
    public int ZombieType { get; set; }
    public int ZombieSkinId { get; set; }

    public bool IsBottom { get; set; }
    public bool IsTop { get; set; }
    public bool IsLeft { get; set; }
    public bool IsRight { get; set; }
}
