/*
 * Holds one waypoint of a curved path together with the two transforms that shape the curve around
 * it.
 */
using UnityEngine;

namespace SWS
{
    /// <summary>
    /// BezierPoint contains the custom data for each waypoint.
    /// </summary>
    [System.Serializable]
    public class BezierPoint
    {
        public Transform wp; //Waypoint object
        public Transform[] cp = new Transform[2]; //Bezier control points array (for each waypoint)
    }
}
