/*
 * Small helpers for colours, components, random values and lists, seven of them extension methods.
 * All randomness uses UnityEngine.Random.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ExtensionMethods
{
    public static Color SetAlpha(this Color color, float alpha)
    {
        // Color is a struct, so the caller must use the returned copy.
        color.a = alpha;
        return color;
    }

    public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
    {
        T component = gameObject.GetComponent<T>();
        return component != null ? component : gameObject.AddComponent<T>();
    }

    public static float GetMaxColorDifference(this Color color, Color other, bool withAlpha)
    {
        // Gives the largest difference of any single channel. For example, (1, 0.5, 0) against
        // (0.8, 0.5, 0.3) gives 0.3.
        float max = Mathf.Max(Mathf.Abs(color.r - other.r), Mathf.Max(Mathf.Abs(color.g - other.g), Mathf.Abs(color.b - other.b)));
        return withAlpha ? Mathf.Max(max, Mathf.Abs(color.a - other.a)) : max;
    }

    public static Vector3 GetRandomPointInBoxCollider(this BoxCollider2D box)
    {
        // Uses position and offset only, ignoring rotation and scale.
        Vector3 center = box.transform.position + (Vector3)box.offset;
        return center + new Vector3(GetRandomOffset(-box.size.x / 2, box.size.x / 2), GetRandomOffset(-box.size.y / 2, box.size.y / 2));
    }

    public static int RoundTo5(this float value)
    {
        // 12.4 becomes 2.48, which rounds to 2, giving 10. 17.5 becomes 3.5, which rounds to the
        // even 4, giving 20.
        return Mathf.RoundToInt(value / 5f) * 5;
    }

    public static float WithPrecision(this float value, int digits)
    {
        return (float)Math.Round(value, digits);
    }

    public static void Shuffle<T>(this List<T> list)
    {
        // This is the Fisher–Yates shuffle. Because the int Range excludes its maximum, j runs
        // from 0 to i inclusive.
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T swap = list[i];
            list[i] = list[j];
            list[j] = swap;
        }
    }

    public static T GetRandom<T>(List<T> list)
    {
        // An empty list throws here, since Range(0, 0) gives 0.
        return list[UnityEngine.Random.Range(0, list.Count)];
    }

    public static float GetRandomOffset(float min, float max)
    {
        return UnityEngine.Random.Range(min, max);
    }

    public static Vector2 GetRandomVector(float radius)
    {
        // The point falls within a square of half-side radius, not a circle.
        return new Vector2(GetRandomOffset(-radius, radius), GetRandomOffset(-radius, radius));
    }

    public static Color GetClownRandomColor()
    {
        return new Color(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value, 1f);
    }

    public static void Invoke<T>(Action<T> action, T argument)
    {
        // The null check covers an action with no subscribers.
        if (action != null)
            action(argument);
    }
}
