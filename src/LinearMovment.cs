/*
 * Moves an obstacle at a fixed speed through its local waypoints in a loop. At start it registers
 * itself in a static list and gives each waypoint's height to CheatCheck.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class LinearMovment : MonoBehaviour
{
    public static List<LinearMovment> enemyList = new List<LinearMovment>();

    public float speed;

    // Copy of speed taken at start; PlaneController.LightCheck compares the two.
    public ObscuredFloat speed2;

    // The points the obstacle moves between (local positions), in order, round and round.
    public List<Vector2> pointList = new List<Vector2>();

    private int pointIndex;

    void Start()
    {
        enemyList.RemoveAll(enemy => enemy == null);
        enemyList.Add(this);

        speed2 = speed;

        foreach (Vector2 point in pointList)
        {
            CheatCheck.SetEnemy(point.y);
        }
    }

    void Update()
    {
        if (pointList.Count == 0)
            return;

        Vector3 position = transform.localPosition;
        Vector3 target = pointList[pointIndex];
        target.z = position.z;

        float step = speed * Time.deltaTime;
        float distance = Vector3.Distance(position, target);

        // If the remaining distance fits in this frame's step, the obstacle snaps onto the point
        // and the index wraps after the last point. For example, speed 2 at 0.5 s per frame gives
        // a step of 1, so 0.8 left snaps.
        if (distance <= step)
        {
            transform.localPosition = target;
            pointIndex = (pointIndex + 1) % pointList.Count;
        }
        else
        {
            // Lerp with step/distance moves exactly step units toward the target.
            transform.localPosition = Vector3.Lerp(position, target, step / distance);
        }
    }
}
