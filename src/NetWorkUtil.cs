/*
 * Writes network messages to the Unity console, each prefixed with "[Net]".
 */
using UnityEngine;

// 网络模块日志
public static class NetWorkUtil
{
    public static void Log(string msg)
    {
        Debug.Log("[Net] " + msg);
    }
}
