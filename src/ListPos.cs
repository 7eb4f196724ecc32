using UnityEngine;

/// <summary>
/// A list of points: the children of this object, in hierarchy order.
/// </summary>
public class ListPos : MonoBehaviour
{
    public Transform[] GetListPos()
    {
        Transform[] points = new Transform[transform.childCount];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = transform.GetChild(i);
        }
        return points;
    }
}
