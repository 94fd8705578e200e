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

    /// <summary>Hurts the player (a blocking player takes nothing) through DoDamage, which the
    /// plug-in patches.</summary>
    public void CallTakeDamage(Vector2 damage, Vector2 position, GameObject damagingWeapon = null, Player damagingPlayer = null, bool lethal = true)
    {
        if (damage == Vector2.zero || data.block.IsBlocking()) return;
        DoDamage(damage, damagingPlayer, lethal, true);
    }

    /// <summary>
    /// Takes the hit off the health: nothing while not playing, dead or respawning. The attacker's
    /// life steal is fed; health at zero kills, or spends a respawn. A hit that is not lethal
    /// leaves at least 1. The block has been checked before (ignoreBlock says so to the patches,
    /// which read damage, damagingPlayer, lethal and ignoreBlock by name).
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void DoDamage(Vector2 damage, Player damagingPlayer, bool lethal, bool ignoreBlock)
    {
        if (damage == Vector2.zero || !data.isPlaying || data.dead || isRespawning) return;
        if (damagingPlayer != null)
            damagingPlayer.data.stats.DealtDamage(damage, damagingPlayer == data.player);
        data.health -= damage.magnitude;
        if (!lethal) data.health = Mathf.Max(data.health, 1f);
        if (data.health <= 0f) Die(data.stats.remainingRespawns > 0);
    }

    /// <summary>A push, an impulse against the player's mass; nothing while blocking, dead or out of play.</summary>
    public void CallTakeForce(Vector2 force)
    {
        if (!data.isPlaying || data.dead || data.block.IsBlocking()) return;
        data.playerVel.AddForce(force);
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

    /// <summary>
    /// The player vanishes. With a respawn to spend it comes back where it fell; without, it is out
    /// for the rest of the point.
    /// </summary>
    private void Die(bool respawn)
    {
        if (respawn)
        {
            data.stats.remainingRespawns--;
            isRespawning = true;
        }
        else data.dead = true;
        data.health = 0f;
        DeathEffect.Spawn(this, respawn);
        gameObject.SetActive(false);
    }
}

/// <summary>Left where a player fell; with a respawn to use it revives the player after respawnTime.</summary>
public class DeathEffect : MonoBehaviour
{
    public float respawnTime = 2.5f;

    internal static void Spawn(HealthHandler health, bool respawn)
    {
        var go = new GameObject("PlayerDeath");
        go.transform.position = health.transform.position;
        var effect = go.AddComponent<DeathEffect>();
        effect.StartCoroutine(effect.RespawnPlayer(respawn ? health : null));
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
/// The player's stats as multipliers (health, size, movement, jump) and additions (life steal,
/// regen, respawns). A card carries one with the values it brings.
/// </summary>
public class CharacterStatModifiers : MonoBehaviour
{
    public float health = 1f;
    public float sizeMultiplier = 1f;
    public float movementSpeed = 1f;
    public float jump = 1f;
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
    public void DealtDamage(Vector2 damage, bool selfDamage)
    {
        if (selfDamage || lifeSteal == 0f || data == null || data.dead) return;
        data.healthHandler.Heal(damage.magnitude * lifeSteal);
    }

    /// <summary>A bullet's slow: adds up to at most 90% and wears off over about a second.</summary>
    public void RPCA_AddSlow(float slowAmount)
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
