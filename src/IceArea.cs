/*
 * A box-shaped zone linked to a player, holding a slow-down percentage and a particle effect; it
 * can be switched on and off and moved through its rigidbody.
 */
using UnityEngine;

public class IceArea : MonoBehaviour
{
    public ParticleSystem EffectObj;
    public float SlowDownPercent { get; protected set; }

    public Player CurPlayer { get; protected set; }

    BoxCollider _collider;
    public bool IsEnable { get; protected set; }

    Rigidbody _rigidbody;

    private void Awake()
    {
        _collider = GetComponent<BoxCollider>();
        _rigidbody = GetComponent<Rigidbody>();
    }

    public void SetData(float size,float slowDownPercent,Player player)
    {
        // The box collider becomes a cube with every side equal to size.
        _collider.size = new Vector3(size, size, size);
        SlowDownPercent = slowDownPercent;
        CurPlayer=player;
    }

    public void Switch(bool value)
    {
        IsEnable = value;
        // Turning it off disables the collider, so it stops registering contacts, and clears the
        // particles at once.
        _collider.enabled = value;

        if (value)
        {
            EffectObj.Play(true);
        }
        else
        {
            EffectObj.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
        }
    }

    public void Move(Vector3 pos)
    {
        _rigidbody.MovePosition(pos);
    }
}
