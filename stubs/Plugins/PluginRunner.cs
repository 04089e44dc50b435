// Stand-in for the plugins' native side: runs their answers on a later frame, as the SDKs do.
using System;
using System.Collections.Generic;
using UnityEngine;

internal class PluginRunner : MonoBehaviour
{
    static PluginRunner runner;
    readonly List<(int frame, Action answer)> due = new List<(int, Action)>();

    internal static void Later(Action answer)
    {
        if (runner == null)
        {
            var go = new GameObject("PluginRunner");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<PluginRunner>();
        }
        runner.due.Add((Time.frameCount, answer));
    }

    protected internal override void EngineFrame()
    {
        foreach (var d in due.ToArray())
        {
            if (d.frame >= Time.frameCount) continue;
            due.Remove(d);
            try { d.answer(); } catch (Exception e) { Debug.LogException(e); }
        }
    }
}
