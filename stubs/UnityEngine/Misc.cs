// A plain stand-in for the Unity engine, which cannot be had here: lines, animators, time, input and attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class LineRenderer : Component
{
    public bool enabled = true;
    Vector3[] points = new Vector3[0];
    public int positionCount { get => points.Length; set => Array.Resize(ref points, value); }
    public void SetPosition(int index, Vector3 position) => points[index] = position;
    public Vector3 GetPosition(int index) => points[index];
}

public class Animator : Behaviour
{
    /// <summary>
    /// Does nothing here; Unity sets the named trigger parameter.
    /// </summary>
    public void SetTrigger(string name) { }
}

public enum KeyCode { Space }

[AttributeUsage(AttributeTargets.Field)]
public class SerializeField : Attribute { }

public static class Time
{
    public static float deltaTime { get; internal set; }
}

public class WaitForSeconds
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

// The mouse (button 0) and keyboard, held, moved and pressed by the host.
public static class Input
{
    static bool held, wasHeld;
    static readonly Dictionary<string, float> axes = new();
    static readonly HashSet<KeyCode> pressed = new();

    /// <summary>
    /// Both mouse queries ignore the button number, unlike Unity, which tracks each button apart.
    /// </summary>
    public static bool GetMouseButton(int button) => held;
    public static bool GetMouseButtonUp(int button) => wasHeld && !held;
    public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
    public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);

    public static void SetMouseButton(bool down) => held = down;
    public static void SetAxis(string axisName, float value) => axes[axisName] = value;
    public static void PressKey(KeyCode key) => pressed.Add(key);

    internal static void EndFrame()
    {
        wasHeld = held;
        pressed.Clear();
    }

    internal static void Clear()
    {
        held = wasHeld = false;
        axes.Clear();
        pressed.Clear();
    }
}
