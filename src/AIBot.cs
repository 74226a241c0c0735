using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The bot's mind: tells the tactics what the bot sees, and when the running tactic has turned
/// itself off, turns on the next one.
/// </summary>
public class AIBot : MonoBehaviour
{
    private const string strPlayer = "Player";
    private const string strPlayerBot = "Bot";
    private const string strResource = "Resource";

    public Transform targetFinding; // Current target
    public BattleField field;       // Where to search

    private Player m_Player;
    private Tactic_FindTarget m_FindTarget;
    private Tactic_Persecution m_Persecution;
    private Tactic_Rotate m_Rotate;
    private Tactic_Stay m_Stay;
    private Tactic_RunAway m_RunAway;
    private List<GameObject> m_Seen = new List<GameObject>(); // For ISeeSomePlayer

    private void Awake()
    {
        m_Player = GetComponent<Player>();
        m_FindTarget = GetComponent<Tactic_FindTarget>();
        m_Persecution = GetComponent<Tactic_Persecution>();
        m_Rotate = GetComponent<Tactic_Rotate>();
        m_Stay = GetComponent<Tactic_Stay>();
        m_RunAway = GetComponent<Tactic_RunAway>();
        m_Player.OnAttack.AddListener(OnAttack);
    }

    /// <summary>
    /// Waits while a tactic runs. RunAway faces and fires at the target, so without a target the
    /// bot first searches, even at low health.
    /// </summary>
    private void Update()
    {
        if (m_FindTarget.enabled || m_Persecution.enabled || m_Rotate.enabled || m_Stay.enabled || m_RunAway.enabled)
            return;

        if (targetFinding == null)
        {
            m_FindTarget.enabled = true;
        }
        else if (m_Player.LowHealth() && ISeeSomePlayer())
        {
            m_RunAway.enabled = true;
        }
        else if (Random.Range(0, 2) == 0)
        {
            m_Rotate.enabled = true;
        }
        else
        {
            m_Stay.enabled = true;
        }
    }

    // Whoever hit us, if still there, becomes the target; searching stops
    private void OnAttack(Player attacker)
    {
        if (attacker && attacker.gameObject.activeInHierarchy)
        {
            targetFinding = attacker.transform;
            m_FindTarget.enabled = false;
        }
    }

    // Fills the list with what is in sight, of the kinds asked: players, resources, bots
    public void FillListWhichSee(List<GameObject> list, bool players, bool resources, bool bots)
    {
        list.Clear();
        if (players)
            AddSeen(list, strPlayer);
        if (resources)
            AddSeen(list, strResource);
        if (bots)
            AddSeen(list, strPlayerBot);
    }

    private void AddSeen(List<GameObject> list, string tag)
    {
        foreach (GameObject go in GameObject.FindGameObjectsWithTag(tag))
        {
            if (go != gameObject && StayOnDistanceView(go.transform))
                list.Add(go);
        }
    }

    // The nearest of the list, or null
    public GameObject GetNearest(List<GameObject> list)
    {
        GameObject nearest = null;
        float minDistance = float.MaxValue;
        foreach (GameObject go in list)
        {
            float distance = Vector2.Distance(transform.position, go.transform.position);
            if (distance < minDistance)
            {
                minDistance = distance;
                nearest = go;
            }
        }
        return nearest;
    }

    public bool StayOnDistanceView(Transform target)
    {
        return StayOnDistanceView(target, m_Player.radiuseWhichSee);
    }

    // The target is there, active and within maxDistance (in the plane)
    public bool StayOnDistanceView(Transform target, float maxDistance)
    {
        return target != null && target.gameObject.activeInHierarchy
            && Vector2.Distance(transform.position, target.position) <= maxDistance;
    }

    // Whether a tank (player or bot) is in sight
    public bool ISeeSomePlayer()
    {
        FillListWhichSee(m_Seen, true, false, true);
        return m_Seen.Count > 0;
    }
}
