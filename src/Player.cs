/*
 * A tank component shared by the user's tank and bots. It keeps a capped health that regenerates,
 * shows it with the name and level on a UI panel, and fires the child Guns. It takes damage from
 * bullets, ramming tanks and resources. At zero health it prints a chat line and, when the
 * attacker still exists, credits it. The Player-tagged tank then ends the game, while a bot is
 * destroyed and leaves pooled explosion and track effects. Exclusive tanks swap the upgrade-based
 * values for fixed ones.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using ObleRex.Shooter.Managers;

public class Player : MonoBehaviour
{
	/// <summary>
	/// tagPlayer marks the user's tank: only it subscribes to level-up and replay events, earns
	/// kill rewards and triggers game over.
	/// </summary>
	private const string tagPlayer = "Player";
    private const string strBullet = "Bullet";
    private const string strPlayer = "Player";
    private const string strPlayerBot = "Bot";
    private const string strResource = "Resource";

    public PoolGameObjects poolExplosion;
    public PoolGameObjects poolTrack;

    public float regenHealth = 0.1f;
    public float bulletDamage = 10;
    public float speedReload = 0.5f;
    public float damageBody = 5f;
    public float addDamageBody = 5f;
    public float speedBullet = 1f;

    public float radiuseWhichSee = 15f;
    /// <summary>
    /// Invoked with the attacker whenever a hit leaves this tank alive.
    /// </summary>
    public EventAtack OnAttack;

    private string m_PlayerName;
    private float m_health;

    public Transform paretnUIForSlider;

    private Slider sliderHealth;
    private Text textPlayer;

    public float addRegenHealth;
    public float maxHealth;
    public float addMaxHealth;
    public float addBulletDamage;
    public float addSpeedReload;
    public bool isExclusive;
    public int level;



    public string PlayerName
    {
        get
        {
            return m_PlayerName;
        }

        set
        {
            m_PlayerName = value;
            if(textPlayer)
            {
                // The label uses the current level, so callers set level before the name.
                textPlayer.text = string.Format("{0} < Lvl {1} >", value, level);
            }
        }
    }

    public float Health
    {
        get
        {
            return m_health;
        }

        set
        {
            // The setter clamps only at the top. The cap is maxHealth + 200 for exclusive tanks,
            // otherwise maxHealth + 10 per addMaxHealth point; for example, 100 and 3 give 130.
            // Negative values pass through. The slider is hidden at full health.
            m_health = value;

            if(isExclusive)
            {
                if (m_health > maxHealth + 200f)
                {
                    m_health = maxHealth + 200f;
                }

                if (m_health >= maxHealth + 200f)
                {
                    sliderHealth.gameObject.SetActive(false);
                }
                else
                {
                    sliderHealth.gameObject.SetActive(true);
                }

                sliderHealth.minValue = 0f;
                sliderHealth.maxValue = maxHealth + 200f;
                sliderHealth.value = m_health;
            }
            else
            {
                if (m_health > maxHealth + 10f * addMaxHealth)
                {
                    m_health = maxHealth + 10f * addMaxHealth;
                }

                if (m_health >= maxHealth + 10f * addMaxHealth)
                {
                    sliderHealth.gameObject.SetActive(false);
                }
                else
                {
                    sliderHealth.gameObject.SetActive(true);
                }

                sliderHealth.minValue = 0f;
                sliderHealth.maxValue = maxHealth + 10f * addMaxHealth;
                sliderHealth.value = m_health;
            }
            
            
            
        }
    }

    public GameObject gPrefab_InformationPanel;
    
    private Transform informationPanel;

    /// <summary>
    /// Each tank creates its own health and name panel under paretnUIForSlider; it is shown on
    /// enable, hidden on disable and destroyed with the tank.
    /// </summary>
    private void Awake()
    {
        informationPanel = Instantiate<GameObject>(gPrefab_InformationPanel).transform;
        informationPanel.SetParent(paretnUIForSlider);
        informationPanel.GetComponent<SliderHealthPlayer>().targetTransform = transform;

        // The panel prefab must hold a Slider and a Text, because the Health setter uses the
        // slider without a null check.
        sliderHealth = informationPanel.GetComponentInChildren<Slider>();
        textPlayer = informationPanel.GetComponentInChildren<Text>();



    }

    private void OnReplay()
    {
        if(isExclusive)
        {
            // Refills health to the cap when the menu reports a successful replay.
            Health = maxHealth + 200f;
        }
        else
        {
            Health = maxHealth + 10f * addMaxHealth;
        }

        
    }

    private void OnLevelUp(int lvl)
    {
        if(gameObject && CompareTag(tagPlayer))
        {
            level = lvl;
            if (textPlayer)
            {
                // level first takes the event's value, but when a label exists it is replaced by
                // CurrentLvl + 1, the same number LevelPanel shows.
                level = AchievementsManager.CurrentLvl + 1;
                textPlayer.text = string.Format("{0} < Lvl {1} >", m_PlayerName, level);
            }
        }
        
    }

    private void Start()
    {
        if (CompareTag(tagPlayer))
        {
            if (GameMenu.Instance)
            {
                // The replay handler is only added if GameMenu already exists when Start runs.
                GameMenu.Instance.OnReplaySuccess += OnReplay;
            }
            AchievementsManager.OnLevelUp += OnLevelUp;
        }
    }

    private void OnEnable()
    {
        // Resetting the shared collision timer gives 0.2 s without contact damage after each
        // enable.
        lastTime_StayCollision = Time.time;
        // Awake runs before OnEnable, so the panel already exists here.
        informationPanel.gameObject.SetActive(true);

        if (isExclusive)
        {
            Health = maxHealth + 200f;
        }
        else
        {
            Health = maxHealth + 10f * addMaxHealth;
        }

        

        if (textPlayer)
        {
            // This overrides any level set before enabling, such as by ManagerMainPlayer.GetModel.
            level = AchievementsManager.CurrentLvl + 1;
            textPlayer.text = string.Format("{0} < Lvl {1} >", m_PlayerName, level);
        }
            

        
    }

    private Vector3 TranslateZPosition(Vector3 prefabPosition, Vector3 newPosition)
    {
        // Keeps the pooled effect's own z so it stays on its depth layer, taking only x and y from
        // the tank.
        return new Vector3(newPosition.x, newPosition.y, prefabPosition.z);
    }

    private void OnDisable()
    {
        if(informationPanel)
        {
            informationPanel.gameObject.SetActive(false);
        }
    }

    private void OnDestroy()
    {
        if (informationPanel)
        {
            Destroy(informationPanel.gameObject);
        }
        // Removing a handler that was never added has no effect, so bots run this too.
        AchievementsManager.OnLevelUp -= OnLevelUp;
        if (GameMenu.Instance)
        {
            GameMenu.Instance.OnReplaySuccess -= OnReplay;
        }
    }

    private void Explosion()
    {
        GameObject explosion = poolExplosion.GetObject();
        explosion.transform.position = TranslateZPosition(explosion.transform.position, transform.position);
        explosion.SetActive(true);

        GameObject track = poolTrack.GetObject();
        track.transform.position = TranslateZPosition(track.transform.position, transform.position);
        track.SetActive(true);
    }

    private float lastTimeUpdate;

    void Update ()
	{
        // The regen multiplier is 1 when addRegenHealth is 0 (for exclusive tanks too), otherwise
        // 20 for exclusive tanks or addRegenHealth itself. With regenHealth 0.1 and addRegenHealth
        // 5, health rises 0.1 per second.
        float powerRegenHealth = addRegenHealth == 0f ? 1f : isExclusive ? 20f : addRegenHealth;

        // Writing m_health directly skips the setter's slider work each frame. Every 0.2 s a
        // change is pushed through Health to refresh the slider.
        m_health = Mathf.MoveTowards(m_health, maxHealth + 10f * (isExclusive ? 20f : addMaxHealth), Time.deltaTime * regenHealth * powerRegenHealth / 5);

        lastTimeUpdate += Time.deltaTime;
        if(lastTimeUpdate >= 0.2f)
        {
            lastTimeUpdate = 0;
            if(lastHealth != m_health)
            {
                lastHealth = m_health;
                Health = m_health;
            }
            
        }

    }

    public void OnCollisionEnter2D(Collision2D collision2D)
    {
        // Enter and Stay share one timer, so a tank takes at most one contact hit per 0.2 s from
        // both together.
        if (Time.time - lastTime_StayCollision > 0.2f)
        {
            lastTime_StayCollision = Time.time;
            User_OnCollisionEnter2D(collision2D.collider);
        }
    }

    public void OnCollisionStay2D(Collision2D collision2D)
    {
        if (Time.time - lastTime_StayCollision > 0.2f)
        {
            lastTime_StayCollision = Time.time;
            User_OnCollisionStay2D(collision2D.collider);
        }
    }

    /// <summary>
    /// Fires every Gun under the tank once per reload time; each addSpeedReload point fires 10%
    /// more often, each addBulletDamage point adds one to the damage.
    /// </summary>
    public void Shot()
    {
        // Example: speedReload 0.5 with addSpeedReload 10 waits 0.5 / 2 = 0.25 s between volleys.
        if (Time.time - lastSpeedReload < speedReload / (1f + 0.1f * addSpeedReload))
            return;
        lastSpeedReload = Time.time;
        // Guns are collected on the first shot and cached, so guns added later are not used.
        if (listGuns == null)
            listGuns = GetComponentsInChildren<Gun>();
        foreach (Gun gun in listGuns)
        {
            gun.Shot(bulletDamage + addBulletDamage, speedBullet);
        }
    }

    private Gun[] listGuns;

    private float lastSpeedReload = 0;
    private Chat chat;

    public void GotExperiencePoints(bool isTank)
    {
        // Only the user's non-exclusive tank earns XP, gold and achievement progress; kills by
        // bots award nothing.
        if(CompareTag(tagPlayer) && !isExclusive)
        {
            ManagerAchivment.instance.OnTankBrought(isTank);
        }
    }

    float lastHealth = 0;
    private float lastTime_StayCollision;

    public void User_OnCollisionEnter2D(Collider2D collider)
    {
        Bullet bullet = collider.GetComponent<Bullet>();
        // A tank's own bullets never hurt it.
        if (bullet != null && bullet.owner == this)
            return;

        if (bullet != null)
        {
            Health -= bullet.damage;

            // If the shooter is missing or inactive, the death is announced without a killer and
            // no one gets XP.
            bool isOwnerGone = false;
            if (bullet.owner == null)
            {
                isOwnerGone = true;
            }
            else if (!bullet.owner.gameObject.activeSelf)
            {
                isOwnerGone = true;
            }

            if (Health <= 0)
            {
                if(isOwnerGone)
                {
                    ChatDieFromBody();
                }
                else
                {
                    bullet.owner.GotExperiencePoints(true);
                    ChatDie(bullet.owner);
                }
                
                if (CompareTag(tagPlayer))
                {
                    // The user's tank is not destroyed; the game is flagged as over and the end
                    // menu opens.
                    GameOver();
                }
                else
                {
                    // Destroy takes effect at the end of the frame, so Explosion can still read
                    // this tank's position afterwards.
                    Destroy(gameObject);
                    Explosion();
                    return;
                }
            }
            else
            {
                OnAttack.Invoke(bullet.owner);
            }
        }
        else if (collider.CompareTag(tagPlayer) || collider.CompareTag(strPlayerBot))
        {
            Player player = collider.GetComponent<Player>();

            // The attacker's body damage, as in the Stay handler.
            Health -= player.damageBody + (player.isExclusive ? 20f : player.addDamageBody);

            // With damageBody 5 and addDamageBody 5, a ram costs 10, up to about 50 a second under
            // the 0.2 s limit. An exclusive attacker adds 20 instead of addDamageBody.
            if (Health <= 0)
            {
                player.GotExperiencePoints(true);
                ChatDie(player);
                if (CompareTag(tagPlayer))
                {
                    GameOver();
                }
                else
                {
                    Destroy(gameObject);
                    Explosion();
                    return;
                }
            }
            else
            {
                OnAttack.Invoke(player);
            }
        }
        else if (collider.CompareTag(strResource))
        {
            ResourceBase resource = collider.GetComponent<ResourceBase>();

            // Resources deal their damageBody, give no XP and raise no OnAttack.
            Health -= resource.damageBody;

            if (Health <= 0)
            {
                ChatDieFromBody();
                if (CompareTag(tagPlayer))
                {
                    GameOver();
                }
                else
                {
                    Destroy(gameObject);
                    Explosion();
                    return;
                }
            }
        }
    }

    public void User_OnCollisionStay2D(Collider2D collider)
    {

        // Stay repeats ram and resource damage while contact lasts; bullets are handled only on
        // Enter.
        if (collider.CompareTag(tagPlayer) || collider.CompareTag(strPlayerBot))
        {
            Player player = collider.GetComponent<Player>();

            Health -= player.damageBody + (player.isExclusive ? 20f : player.addDamageBody);

            if (Health <= 0)
            {
                player.GotExperiencePoints(true);
                ChatDie(player);
                if (CompareTag(tagPlayer))
                {
                    GameOver();
                }
                else
                {
                    Destroy(gameObject);
                    Explosion();
                    return;
                }
            }
            else
            {
                OnAttack.Invoke(player);
            }
        }
        else if (collider.CompareTag(strResource))
        {
            ResourceBase resource = collider.GetComponent<ResourceBase>();

            Health -= resource.damageBody;

            if (Health <= 0)
            {
                ChatDieFromBody();
                if (CompareTag(tagPlayer))
                {
                    GameOver();
                }
                else
                {
                    Destroy(gameObject);
                    Explosion();
                    return;
                }
            }
        }

    }
    

    private void GameOver()
    {
        // Needs a GameObject named Core with a Game component and an existing GameMenu.
        GameObject.Find("Core").GetComponent<Game>().isGameOver = true;

        GameMenu.Instance.OnEnd(false, 0, 0, -1);
    }
    
    /// <summary>
    /// Serializable so the event's listeners can be set in the Inspector.
    /// </summary>
    [Serializable]
    public class EventAtack : UnityEvent<Player>
    {
    }

    public bool LowHealth()
    {
        // Health as a percent of the cap; for example, cap 130 and health 30 give about 23, which
        // counts as low.
        float valueToHealth = 100 / (maxHealth + 10 * (isExclusive ? 20f : addMaxHealth));
        float shareHealth = Health * valueToHealth;
        return shareHealth <= 25;
    }


    private void ChatDie(Player whoKillMe)
    {
        if(chat == null)
        {
            // The Chat-tagged object is looked up once and cached for later deaths.
            chat = GameObject.FindGameObjectWithTag("Chat").GetComponent<Chat>();
        }

        chat.Print(whoKillMe, this);
    }

    private void ChatDieFromBody()
    {
        if(chat == null)
        {
            chat = GameObject.FindGameObjectWithTag("Chat").GetComponent<Chat>();
        }

        chat.PrintHeroDie(this);
    }

    

}
