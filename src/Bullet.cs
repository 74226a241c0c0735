/*
 * Each time the object is enabled, it resets its timer, pushes itself with a one-off impulse of
 * startVelocity, and hides itself after visibleTIme seconds, or hideTime seconds after touching
 * anything other than its owner.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    [HideInInspector]
    public Player owner;
    [HideInInspector]
    public Vector2 startVelocity;

    private Rigidbody2D m_Rigidbody2D;
    float lastTime;
    public float damage = 10;
    public float hideTime = 0.1f;
    public float visibleTIme = 1;

    void Awake()
    {
        m_Rigidbody2D = GetComponent<Rigidbody2D>();
    }

    void OnEnable()
    {
        lastTime = 0;
        // The impulse is applied on every enable, so startVelocity must be set before activation.
        m_Rigidbody2D.AddForce(startVelocity, ForceMode2D.Impulse);
    }

    void Update() 
    {
        lastTime += Time.deltaTime;
        if(lastTime >= visibleTIme)
        {
            lastTime = 0;
            gameObject.SetActive(false);
        }       
    }

    void OnCollisionEnter2D(Collision2D collision2D) 
    {
        var player = collision2D.gameObject.GetComponent<Player>();
        // A hit on an object without Player yields null, which also returns here when owner is
        // unset.
        if(owner == player)
        {
            return;
        }
        Invoke("Disable", hideTime);        
        
    }

    void Disable()
    {
        lastTime = 0;
        gameObject.SetActive(false);
    }
}
