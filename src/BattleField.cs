using UnityEngine;

/// <summary>
/// The battle area: a rectangle of the given size centred on this object, where bots search.
/// </summary>
public class BattleField : MonoBehaviour
{
    public Vector2 size = new Vector2(50f, 50f);

    // A random point inside the area, at the field's own depth
    public Vector3 GetRandomPoint()
    {
        Vector3 center = transform.position;
        return new Vector3(center.x + Random.Range(-size.x, size.x) / 2f, center.y + Random.Range(-size.y, size.y) / 2f, center.z);
    }
}
