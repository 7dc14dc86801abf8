/*
 * Loads an asset from Resources by path on the calling frame and hands it straight to a wrapped
 * callback; nothing is cached between calls.
 */
using System;
using UnityEngine;

/// <summary>
/// 资源加载组件：LoadSyn 同步读取 Resources 下的资源并立刻交给回调。
/// </summary>
public class ResourcesMgr : MonoBehaviour
{
    public class ArgCallback
    {
        public Action<object> m_action;
        public ArgCallback(Action<object> action) { m_action = action; }
    }

    public void LoadSyn(string path, ArgCallback callback)
    {
        UnityEngine.Object asset = Resources.Load(path);
        if (callback != null && callback.m_action != null)
        {
            // The asset is passed even when Resources.Load found nothing, so the callback must
            // cope with a null argument.
            callback.m_action(asset);
        }
    }
}
