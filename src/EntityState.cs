/*
 * Serializable set of entity flags covering visibility, activity, setup requirements and lifecycle
 * stage; every flag defaults to false.
 */
using System;

/// <summary>
/// EntityEntity Information
/// </summary>
[System.Serializable]
public struct EntityState
{
#pragma warning disable 649
    public bool visible;
    public bool active;
    public bool enabled;

    public bool released;
    public bool requireStarter;
    public bool requireActorParent;

    public bool initialized;
    public bool disabled;
}
