// Working replacement for the called members of the EasyTouch asset (not its code): the cameras it
// picks through, its two picking flags and its 3D pickable layer mask, and the on-screen stick and
// buttons whose state the host sets.
using System.Collections.Generic;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public static class EasyTouch
    {
        public static readonly List<Camera> cameras = new List<Camera>();
        public static bool enableAutoSelect = true, autoUpdatePickedObject = true;
        static LayerMask pickableLayers3D = 1;

        public static void AddCamera(Camera cam, bool guiCam)
        {
            if (!cameras.Contains(cam)) cameras.Add(cam);
        }
        public static void RemoveCamera(Camera cam) => cameras.Remove(cam);
        public static void SetEnableAutoSelect(bool enable) => enableAutoSelect = enable;
        public static void SetAutoUpdatePickedObject(bool value) => autoUpdatePickedObject = value;
        public static LayerMask Get3DPickableLayer() => pickableLayers3D;
        public static void Set3DPickableLayer(LayerMask mask) => pickableLayers3D = mask;
    }
}

public static class ETCInput
{
    static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
    static readonly HashSet<string> pressed = new HashSet<string>();

    public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
    public static bool GetButton(string buttonName) => pressed.Contains(buttonName);

    /// <summary>What the player does with the on-screen stick and buttons.</summary>
    public static void SetAxis(string axisName, float value) => axes[axisName] = value;
    public static void SetButton(string buttonName, bool down)
    {
        if (down) pressed.Add(buttonName); else pressed.Remove(buttonName);
    }
}

public class ETCButton : MonoBehaviour { }
