using UnityEngine;

public static class MathUtils
{
    /// <summary>
    /// Reads as (a·x^pow + b·x + c)·z: a polynomial in x with a on the top power, b on x and c the
    /// constant, scaled by z; the defaults (1, 0, 0, pow 2, z 5) give 5·x².
    /// </summary>
    public static int QuadFunc(int a, int b, int c, int x, int z, int pow)
    {
        return Mathf.RoundToInt((a * Mathf.Pow(x, pow) + b * x + c) * z);
    }
}
