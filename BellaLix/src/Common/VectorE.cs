/*
 * Returns a copy of a vector with one component replaced. Vectors are structs, so the caller's
 * vector is unchanged.
 */
using UnityEngine;

/// <summary>
/// Copies of a vector with one component replaced.
/// </summary>
public static class VectorE
{
    public static Vector2 SetX(this Vector2 vector, float x)
    {
        vector.x = x;
        // Example: new Vector2(1, 2).SetX(5) gives (5, 2).
        return vector;
    }

    public static Vector2 SetY(this Vector2 vector, float y)
    {
        vector.y = y;
        return vector;
    }

    public static Vector3 SetX(this Vector3 vector, float x)
    {
        vector.x = x;
        return vector;
    }

    public static Vector3 SetY(this Vector3 vector, float y)
    {
        vector.y = y;
        return vector;
    }

    public static Vector3 SetZ(this Vector3 vector, float z)
    {
        vector.z = z;
        return vector;
    }
}
