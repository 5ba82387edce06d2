/*
 * Routes trigger contacts of the player's collider. Slow-down areas owned by another player slow
 * CurPlayer on entry and release it on exit, magnet colliders are ignored, and any other collider
 * carrying an ItemView is reported through OnHitItem.
 */
using UnityEngine;
using System;

public class PlayerView : MonoBehaviour
{
    public Player CurPlayer
    {
        get;
        protected set;
    }
    public event Action<ItemActor> OnHitItem;

    /// <summary>
    /// Must run before any trigger fires, since the handlers call methods on CurPlayer.
    /// </summary>
    public void Attach(Player player)
    {
        CurPlayer = player;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == GameConfig.SlowDownTag)
        {
            var iceArea = other.gameObject.GetComponent<IceArea>();
            // An area that belongs to this same player never slows it.
            if (iceArea == null || iceArea.CurPlayer == CurPlayer)
            {
                return;
            }
            CurPlayer.EnterIceArea(iceArea.SlowDownPercent);
            return;
        }
        if (other.tag == GameConfig.MagnetTag)
        {
            return;
        }
        var item = other.gameObject.GetComponent<ItemView>();
        // The Unity bool test also rejects a destroyed ItemView, and the event fires only when it
        // has subscribers.
        if (item && OnHitItem != null)
        {
            OnHitItem(item.Item);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == GameConfig.SlowDownTag)
        {
            // Only an area that slowed the player on entry lets it go.
            var iceArea = other.gameObject.GetComponent<IceArea>();
            if (iceArea == null || iceArea.CurPlayer == CurPlayer)
            {
                return;
            }
            CurPlayer.ExitIceArea();
            return;
        }
    }
}
