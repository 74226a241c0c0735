/*
 * Spawns pooled bullets at the gun's position, flying along its up axis and carrying the owning
 * Player found in the parents. Shot fires one bullet at once and stores damage and speed, and
 * Update then fires the rest of the burst, one every delayShot seconds.
 */
using UnityEngine;
using ObleRex.Shooter.Managers;

public class Gun : MonoBehaviour {

    public PoolGameObjects bullets;
    public float scaleBullet = 1f;
    public int countShot;
    private bool isRepeatShot;

    public float delayShot = 0.1f;

    private float m_bulletDamage;
    private float m_speedBullet;

    private float lastTime;
    private int m_countShot = 0;

    public void Update()
    {
        lastTime += Time.deltaTime;
        if(lastTime >= delayShot)
        {
            lastTime = 0f;
            // countShot is the whole burst including the bullet from Shot. With countShot 3,
            // Update fires as the counter goes 3→2 and 2→1, so three bullets in all; 0 or 1 gives
            // a single bullet.
            if(m_countShot > 1)
            {
                m_countShot--;
                GameObject bullet = bullets.GetObject(bullets.transform);
                bullet.transform.position = transform.position;
                Bullet scriptBullet = bullet.GetComponent<Bullet>();
                scriptBullet.damage = m_bulletDamage;
                scriptBullet.owner = GetComponentInParent<Player>();
                scriptBullet.startVelocity = transform.up * m_speedBullet;
                bullet.SetActive(true);
                bullet.transform.localScale= Vector3.one * scaleBullet;
            }
        }
    }

    public GameObject Shot (float bulletDamage, float speedBullet) {
        // lastTime is not reset here, so the first follow-up bullet may come less than delayShot
        // after this one.
        m_countShot = countShot;
        m_bulletDamage = bulletDamage;
        m_speedBullet = speedBullet;
        GameObject bullet = bullets.GetObject(bullets.transform);
        bullet.transform.position = transform.position;
        Bullet scriptBullet = bullet.GetComponent<Bullet>();
        scriptBullet.damage = bulletDamage;
        scriptBullet.owner = GetComponentInParent<Player>();
        scriptBullet.startVelocity = transform.up * speedBullet;
        bullet.SetActive(true);
        bullet.transform.localScale = Vector3.one * scaleBullet;
        return bullet;
    }
}
