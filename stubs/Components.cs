// Stand-in for the Unity engine: animator, sound, camera and canvas, keeping only their state.
using System.Collections.Generic;

namespace UnityEngine;

public class Animator : Component
{
    readonly Dictionary<string, float> floats = new();
    readonly Dictionary<string, bool> bools = new();

    public void SetFloat(string name, float value) => floats[name] = value;
    public void SetBool(string name, bool value) => bools[name] = value;
    public float GetFloat(string name) => floats.GetValueOrDefault(name);
    public bool GetBool(string name) => bools.GetValueOrDefault(name);
}

public class AudioClip : Object
{
}

public class AudioSource : Component
{
    public AudioClip clip;
    public bool loop;
    public bool isPlaying { get; private set; }

    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;
}

// Orthographic: the point in the camera's own axes.
public class Camera : Component
{
    public Vector3 WorldToScreenPoint(Vector3 position) => transform.InverseTransformPoint(position);
}

public class Canvas : Component
{
    public Camera worldCamera;
}

public static class RectTransformUtility
{
    // Into the rectangle's plane, for a canvas with no camera.
    public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
    {
        localPoint = rect.InverseTransformPoint(screenPoint);
        return true;
    }
}
