// Stand-in for the game ROUNDS (Assembly-CSharp, global namespace): HealthHandler (damage, force,
// healing, regeneration, death and revival), DeathEffect (what is left where a player died; it
// brings a player with a respawn back), StunHandler and CharacterStatModifiers (the player's
// multiplying stats, life steal, slow, and the size and mass that follow health).
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;

public class HealthHandler : MonoBehaviour
{
    public float regeneration;
    public float flyingFor;
    public bool isRespawning;

    private CharacterData data;

    private void Awake()
    {
        data = GetComponent<CharacterData>();
    }

    private void Update()
    {
        if (flyingFor > 0f) flyingFor -= TimeHandler.deltaTime;
        if (regeneration > 0f && data.isPlaying && !data.dead) Heal(regeneration * TimeHandler.deltaTime);
    }

    /// <summary>The networked way to hurt a player: sent to every client, blocked hits do nothing.</summary>
    public void CallTakeDamage(Vector2 damage, Vector2 position, GameObject damagingWeapon = null, Player damagingPlayer = null, bool lethal = true)
    {
        if (damage == Vector2.zero || data.block.IsBlocking()) return;
        RPCA_SendTakeDamage(damage, position, lethal, damagingPlayer != null ? damagingPlayer.playerID : -1);
    }

    public void RPCA_SendTakeDamage(Vector2 damage, Vector2 position, bool lethal = true, int playerID = -1)
    {
        if (damage == Vector2.zero) return;
        Player damagingPlayer = PlayerManager.instance != null ? PlayerManager.instance.GetPlayerWithID(playerID) : null;
        GameObject damagingWeapon = damagingPlayer != null && damagingPlayer.data.weaponHandler.gun != null
            ? damagingPlayer.data.weaponHandler.gun.gameObject : null;
        TakeDamage(damage, position, damagingWeapon, damagingPlayer, lethal, true);
    }

    public void TakeDamage(Vector2 damage, Vector2 damagePosition, GameObject damagingWeapon = null, Player damagingPlayer = null, bool lethal = true, bool ignoreBlock = false)
    {
        TakeDamage(damage, damagePosition, Color.white * 0.85f, damagingWeapon, damagingPlayer, lethal, ignoreBlock);
    }

    public void TakeDamage(Vector2 damage, Vector2 damagePosition, Color dmgColor, GameObject damagingWeapon = null, Player damagingPlayer = null, bool lethal = true, bool ignoreBlock = false)
    {
        if (damage == Vector2.zero) return;
        DoDamage(damage, damagePosition, dmgColor, damagingWeapon, damagingPlayer, false, lethal, ignoreBlock);
    }

    /// <summary>
    /// Takes the hit off the health: nothing while not playing, dead, respawning or blocking
    /// (unless ignoreBlock). The attacker's life steal is fed; health below zero kills, or spends
    /// a respawn.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void DoDamage(Vector2 damage, Vector2 position, Color blinkColor, GameObject damagingWeapon = null, Player damagingPlayer = null, bool healthRemoval = false, bool lethal = true, bool ignoreBlock = false)
    {
        if (damage == Vector2.zero || !data.isPlaying || data.dead || isRespawning) return;
        if (data.block.IsBlocking() && !ignoreBlock) return;
        if (damagingPlayer != null)
            damagingPlayer.data.stats.DealtDamage(damage, damagingPlayer == data.player, data.player);
        data.health -= damage.magnitude;
        if (!lethal) data.health = Mathf.Max(data.health, 1f);
        if (data.health <= 0f && !data.dead)
        {
            if (data.stats.remainingRespawns > 0) RPCA_Die_Phoenix(damage);
            else RPCA_Die(damage);
        }
    }

    /// <summary>A push: through PlayerVelocity, nothing while blocking unless ignoreBlock.</summary>
    public void CallTakeForce(Vector2 force, ForceMode2D forceMode = ForceMode2D.Impulse, bool forceIgnoreMass = false, bool ignoreBlock = false, float setFlying = 0f)
    {
        if (!ignoreBlock && data.block.IsBlocking()) return;
        TakeForce(force, forceMode, forceIgnoreMass, ignoreBlock, setFlying);
    }

    public void TakeForce(Vector2 force, ForceMode2D forceMode = ForceMode2D.Impulse, bool forceIgnoreMass = false, bool ignoreBlock = false, float setFlying = 0f)
    {
        if (!data.isPlaying || data.dead || (!ignoreBlock && data.block.IsBlocking())) return;
        if (setFlying > flyingFor) flyingFor = setFlying;
        data.playerVel.AddForce(forceIgnoreMass ? force * (data.playerVel.mass / 100f) : force, forceMode);
    }

    public void Heal(float healAmount)
    {
        if (healAmount == 0f || data.health == data.maxHealth) return;
        data.health = Mathf.Min(data.health + healAmount, data.maxHealth);
    }

    /// <summary>Back to life at full health; a full revive (a new point) also rearms the respawns.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Revive(bool isFullRevive = true)
    {
        if (!gameObject.activeSelf) gameObject.SetActive(true);
        if (isFullRevive) data.stats.remainingRespawns = data.stats.respawns;
        flyingFor = 0f;
        isRespawning = false;
        data.health = data.maxHealth;
        data.playerVel.velocity = Vector2.zero;
        data.dead = false;
        data.stunHandler.StopStun();
        data.stats.slow = 0f;
    }

    /// <summary>The last life is gone: the player is out for the rest of the point and hidden.</summary>
    public void RPCA_Die(Vector2 deathDirection)
    {
        if (!data.isPlaying || data.dead) return;
        data.dead = true;
        data.health = 0f;
        DeathEffect.Spawn(this, deathDirection, false);
        gameObject.SetActive(false);
    }

    /// <summary>A respawn is spent: the player vanishes and comes back where it fell.</summary>
    public void RPCA_Die_Phoenix(Vector2 deathDirection)
    {
        if (!data.isPlaying || data.dead || isRespawning) return;
        data.stats.remainingRespawns--;
        isRespawning = true;
        data.health = 0f;
        DeathEffect.Spawn(this, deathDirection, true);
        gameObject.SetActive(false);
    }
}

/// <summary>Left where a player fell; with a respawn to use it revives the player after respawnTime.</summary>
public class DeathEffect : MonoBehaviour
{
    public float respawnTime = 2.5f;

    internal static void Spawn(HealthHandler health, Vector2 deathDirection, bool respawn)
    {
        var go = new GameObject("PlayerDeath");
        go.transform.position = health.transform.position;
        var effect = go.AddComponent<DeathEffect>();
        effect.PlayDeath(deathDirection, respawn ? health : null);
    }

    public void PlayDeath(Vector2 deathDirection, HealthHandler toRevive)
    {
        StartCoroutine(RespawnPlayer(toRevive));
    }

    private IEnumerator RespawnPlayer(HealthHandler toRevive)
    {
        yield return new WaitForSeconds(respawnTime);
        if (toRevive != null && toRevive.isRespawning) toRevive.Revive(false);
        Destroy(gameObject);
    }
}

public class StunHandler : MonoBehaviour
{
    public float stunTime;

    private CharacterData data;

    private void Awake()
    {
        data = GetComponent<CharacterData>();
    }

    private void Update()
    {
        if (!data.isStunned) return;
        stunTime -= TimeHandler.deltaTime;
        if (stunTime <= 0f) StopStun();
    }

    /// <summary>Stuns for at least f seconds; a blocking player shrugs it off.</summary>
    public void AddStun(float f)
    {
        if (data.block.IsBlocking()) return;
        if (f > stunTime) stunTime = f;
        if (!data.isStunned) StartStun();
    }

    private void StartStun()
    {
        data.isStunned = true;
        data.input.stunnedInput = true;
    }

    public void StopStun()
    {
        stunTime = 0f;
        if (!data.isStunned) return;
        data.isStunned = false;
        data.input.stunnedInput = false;
    }
}

/// <summary>
/// The player's stats as multipliers (health, size, movement, jump, gravity) and additions (life
/// steal, regen, respawns). A card carries one with the values it brings.
/// </summary>
public class CharacterStatModifiers : MonoBehaviour
{
    public float health = 1f;
    public float sizeMultiplier = 1f;
    public float movementSpeed = 1f;
    public float jump = 1f;
    public float gravity = 1f;
    public float lifeSteal;
    public float regen;
    public int respawns;
    public int remainingRespawns;
    public float slow;

    private float slowAtHit;
    private CharacterData data;

    private void Awake()
    {
        data = GetComponent<CharacterData>();
    }

    private void Start()
    {
        if (data != null) ConfigureMassAndSize();
    }

    private void Update()
    {
        if (slow > 0f) slow = Mathf.MoveTowards(slow, 0f, TimeHandler.deltaTime * Mathf.Max(0.1f, slowAtHit));
    }

    /// <summary>Life steal: the attacker heals a share of the damage it deals to someone else.</summary>
    public void DealtDamage(Vector2 damage, bool selfDamage, Player damagedPlayer = null)
    {
        if (selfDamage || lifeSteal == 0f || data == null || data.dead) return;
        data.healthHandler.Heal(damage.magnitude * lifeSteal);
    }

    /// <summary>A bullet's slow: adds up to at most 90% and wears off over about a second.</summary>
    public void RPCA_AddSlow(float slowAmount, bool isFastSlow = false)
    {
        if (slowAmount <= 0f) return;
        slow = Mathf.Min(0.9f, slow + slowAmount);
        slowAtHit = slow;
    }

    /// <summary>Size and mass follow max health and the size multiplier.</summary>
    internal void ConfigureMassAndSize()
    {
        float healthScale = Mathf.Max(0.01f, data.maxHealth / 100f * 1.2f);
        transform.localScale = Vector3.one * 1.2f * Mathf.Pow(healthScale, 0.2f) * sizeMultiplier;
        data.playerVel.mass = 100f * Mathf.Pow(healthScale, 0.8f) * sizeMultiplier;
    }
}
