// Stand-in for Mirror in host mode, one process: a Command runs at once, as it does on a host.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mirror;

public class NetworkBehaviour : MonoBehaviour
{
    public bool isServer => true;
    public bool isLocalPlayer => NetworkClient.localPlayer != null && NetworkClient.localPlayer.gameObject == gameObject;
}

public class NetworkIdentity : MonoBehaviour { }

public static class NetworkClient
{
    public static NetworkIdentity localPlayer;
}

public static class NetworkServer
{
    public static List<GameObject> spawned = new List<GameObject>();

    public static void Spawn(GameObject obj, GameObject owner = null) => spawned.Add(obj);
}

public class CommandAttribute : Attribute { }

public class ServerAttribute : Attribute { }

public class SyncVarAttribute : Attribute
{
    public string hook;
}
