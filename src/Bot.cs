/*
 * Plain per-bot state: role and behavior flags, steal and attack ranges, step counters, and a
 * waypoint buffer.
 */
using UnityEngine;

public class Bot
{
    /// <summary>
    /// Length is WorldSize squared.
    /// </summary>
    public Point[] Waypoints = new Point[Settings.WorldSize * Settings.WorldSize];
    public bool IsAttacking = false;
    public bool IsRunningAway = false;
    public bool IsAttacker = false;
    public bool IsThief = false;
    public bool IsStealing = false;
    public int StealRange;
    public int AttackRange;
    public float StepsDirect = 0.0f;
    public int StepsUsed = 0;
    public int StepsBuilt = 0;
}
