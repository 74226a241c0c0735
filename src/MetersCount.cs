/*
 * Measures how far a tank moves in the XY plane and reports whole units as distance progress.
 * Positions are sampled every 0.1 s and summed every 3 s and on disable. Exclusive tanks turn the
 * component off.
 */
using UnityEngine;
using System.Collections.Generic;

public class MetersCount : MonoBehaviour
{
    private Vector3 lastPosition;
    private float lastTime;
    private Player player;
    private float lastTime_Calculate;
    private float distance;
    private List<Vector3> listPosition = new List<Vector3>();

    private void Awake()
    {
        player = GetComponent<Player>();
    }

    private void Start()
    {
        if(player.isExclusive)
        {
            enabled = false;
        }
    }

    private void OnDisable()
    {
        Calculate();
        // Calculate keeps the last sample, so clearing here makes the next enable start without a
        // jump from the old position.
        listPosition.Clear();
    }

    void Update()
    {
        lastTime += Time.deltaTime;
        if (lastTime >= 0.1f)
        {
            lastTime = 0f;
            listPosition.Add(transform.position);
        }

        lastTime_Calculate += Time.deltaTime;
        if (lastTime_Calculate >= 3f)
        {
            lastTime_Calculate = 0f;
            Calculate();
        }
    }

    private void Calculate()
    {
        if (player.isExclusive)
        {
            enabled = false;
            return;
        }

        for (int i = 0; i < listPosition.Count - 1; i++)
        {
            Vector2 v1 = new Vector2(listPosition[i].x, listPosition[i].y);
            Vector2 v2 = new Vector2(listPosition[i + 1].x, listPosition[i + 1].y);
            // Each Vector2 converts to a Vector3 with z 0, so depth changes are ignored.
            distance += Vector3.Distance(v1, v2);
        }
        // All but the last sample go before reporting, so the next total starts where this one
        // ends: a report can raise a level-up that swaps the model, whose disable calls this again.
        listPosition.RemoveRange(0, Mathf.Max(listPosition.Count - 1, 0));
        int wholeMeters = Mathf.FloorToInt(distance);
        if (wholeMeters > 0)
        {
            // Only whole units are reported and the rest carries over: a total of 2.7 reports 2
            // and keeps 0.7.
            distance = distance - wholeMeters;
            ManagerAchivment.instance.OnDriveMeters(wholeMeters);
        }
    }
}
