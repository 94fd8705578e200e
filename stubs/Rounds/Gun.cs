// Stand-in for the game ROUNDS (Assembly-CSharp, global namespace): the weapon — WeaponHandler (fires
// the held gun on the shoot press), Gun (attack speed, bursts, projectiles; each bullet is spawned,
// given the gun's stats in ApplyProjectileStats and announced through ShootPojectileAction from
// BulletInit), GunAmmo (magazine and reload) — and the bullet: MoveTransform (flies it, with
// gravity), RayCastTrail (sweeps its path for players and terrain), ProjectileHit (the hit: damage,
// push and slow to a player; a blocked hit, or terrain, only ends the bullet) and RemoveAfterSeconds.
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using Photon.Pun;
using UnityEngine;

public class WeaponHandler : MonoBehaviour
{
    public Gun gun;

    private CharacterData data;

    private void Awake()
    {
        data = GetComponent<CharacterData>();
    }

    private void Update()
    {
        if (gun == null) return;
        // The gun is held out along the aim.
        Vector2 aim = data.aimDirection;
        if (aim.sqrMagnitude > 0.0001f)
        {
            aim.Normalize();
            gun.transform.position = transform.position + (Vector3)(aim * 0.75f * transform.lossyScale.x);
            gun.transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(aim.y, aim.x) * Mathf.Rad2Deg);
        }
        if (data.input.shootWasPressed && data.isPlaying && !data.dead && !data.isStunned && !data.isSilenced)
            Attack();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Attack()
    {
        if (gun == null) return;
        gun.Attack(0f);
    }
}

[Serializable]
public class ProjectilesToSpawn
{
    public GameObject objectToSpawn;
}

/// <summary>
/// A gun's numbers. On a player's gun they are its stats; on a card they are what picking the card
/// does to them: multipliers (damage, attack speed, bullet speed, knockback) and additions
/// (projectiles, slow).
/// </summary>
public class Gun : MonoBehaviour
{
    public float damage = 1f;
    /// <summary>Seconds between attacks.</summary>
    public float attackSpeed = 1f;
    public float projectileSpeed = 1f;
    public float knockback = 1f;
    public int numberOfProjectiles;
    public float slow;
    /// <summary>Rounds per attack, timeBetweenBullets apart (below 1: one).</summary>
    public int bursts;
    public float timeBetweenBullets;

    public float sinceAttack = 1000f;
    public Transform shootPosition;
    public Player player;
    public ProjectilesToSpawn[] projectiles = new ProjectilesToSpawn[0];
    public Action<GameObject> ShootPojectileAction;

    /// <summary>When set, bullets fly this way instead of along the aim.</summary>
    private Vector3 forceShootDir;
    private GunAmmo gunAmmo;

    public bool isReloading => gunAmmo != null && gunAmmo.currentAmmo <= 0;

    private void Start()
    {
        gunAmmo = GetComponentInChildren<GunAmmo>();
    }

    private void Update()
    {
        if (player == null) return;
        sinceAttack += TimeHandler.deltaTime;
    }

    /// <summary>Fires (bursts of) every projectile kind unless the gun is still cooling down or reloading; forceAttack skips both checks.</summary>
    public bool Attack(float charge, bool forceAttack = false, float damageM = 1f)
    {
        if (sinceAttack < attackSpeed && !forceAttack) return false;
        if (isReloading && !forceAttack) return false;
        sinceAttack = 0f;
        StartCoroutine(FireBurst(damageM));
        return true;
    }

    private IEnumerator FireBurst(float damageM)
    {
        int rounds = Mathf.Clamp(bursts, 1, 100);
        for (int ii = 0; ii < rounds; ii++)
        {
            Vector3 dir = forceShootDir != Vector3.zero ? forceShootDir.normalized : shootPosition.forward;
            GamefeelManager.GameFeel(-(Vector2)dir * 0.2f);
            for (int i = 0; i < projectiles.Length; i++)
            {
                for (int j = 0; j < numberOfProjectiles; j++)
                {
                    var bullet = (GameObject)Instantiate(projectiles[i].objectToSpawn, shootPosition.position,
                        Quaternion.FromToRotation(Vector3.forward, dir));
                    bullet.SetActive(true);
                    BulletInit(bullet, damageM);
                }
            }
            if (gunAmmo != null) gunAmmo.Shoot();
            if (ii + 1 < rounds)
            {
                sinceAttack = 0f;
                yield return new WaitForSeconds(timeBetweenBullets);
            }
        }
    }

    /// <summary>A fresh bullet becomes this gun's: stats applied, owner set, listeners told.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void BulletInit(GameObject bullet, float damageM)
    {
        ApplyProjectileStats(bullet, damageM);
        var hit = bullet.GetComponent<ProjectileHit>();
        hit.ownPlayer = player;
        hit.ownWeapon = gameObject;
        ShootPojectileAction?.Invoke(bullet);
    }

    /// <summary>The gun's stats onto a bullet: speed, damage (times damageM), knockback, slow.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ApplyProjectileStats(GameObject obj, float damageM)
    {
        var move = obj.GetComponent<MoveTransform>();
        move.localForce *= projectileSpeed;
        var hit = obj.GetComponent<ProjectileHit>();
        hit.damage *= damage * damageM;
        hit.force *= knockback;
        hit.movementSlow = slow;
        hit.hasControl = player == null || player.data.view.IsMine;
    }
}

public class GunAmmo : MonoBehaviour
{
    public int maxAmmo = 3;
    public int currentAmmo = 3;
    /// <summary>Seconds an empty magazine takes to refill, before the multiplier and addition.</summary>
    public float reloadTime = 2f;
    public float reloadTimeMultiplier = 1f;
    public float reloadTimeAdd;

    private float reloadCounter;

    private void Update()
    {
        if (currentAmmo > 0) return;
        reloadCounter -= TimeHandler.deltaTime;
        if (reloadCounter <= 0f) ReloadAmmo();
    }

    public float ReloadTime()
    {
        return (reloadTime + reloadTimeAdd) * reloadTimeMultiplier;
    }

    public void Shoot()
    {
        currentAmmo--;
        if (currentAmmo <= 0) reloadCounter = ReloadTime();
    }

    public void ReloadAmmo(bool playSound = true)
    {
        currentAmmo = maxAmmo;
        reloadCounter = 0f;
    }
}

/// <summary>Flies a bullet: its velocity starts as localForce turned along the bullet, gravity pulls it down.</summary>
public class MoveTransform : MonoBehaviour
{
    public Vector3 localForce = new Vector3(0f, 0f, 50f);
    public Vector3 velocity;
    public float gravity = 20f;

    private void Start()
    {
        velocity += transform.rotation * localForce;
    }

    private void Update()
    {
        float dt = TimeHandler.deltaTime;
        velocity += Vector3.down * gravity * dt;
        transform.position += velocity * dt;
    }
}

/// <summary>Sweeps the path a bullet flew this frame and hands the first player or terrain it crossed to ProjectileHit.</summary>
public class RayCastTrail : MonoBehaviour
{
    /// <summary>The bullet's radius at scale 1.</summary>
    public float size = 0.1f;

    private Vector3 lastPos;
    private ProjectileHit hit;

    private void Start()
    {
        lastPos = transform.position;
        hit = GetComponent<ProjectileHit>();
    }

    private void Update()
    {
        Vector2 from = lastPos;
        Vector2 path = (Vector2)transform.position - from;
        float distance = path.magnitude;
        if (distance > 0f) Sweep(from, path / distance, distance);
        lastPos = transform.position;
    }

    private void Sweep(Vector2 from, Vector2 dir, float distance)
    {
        int mask = LayerMask.GetMask("Default", "Player");
        foreach (var h in Physics2D.CircleCastAll(from, size * Mathf.Abs(transform.lossyScale.x), dir, distance, mask))
        {
            if (h.collider.isTrigger) continue;
            var p = h.collider.GetComponentInParent<Player>();
            // A bullet leaves its own shooter alone.
            if (p != null && p == hit.ownPlayer) continue;
            hit.Hit(new HitInfo { point = h.point, transform = h.transform });
            return;
        }
    }
}

public class HitInfo
{
    public Vector2 point;
    public Transform transform;
}

public class RemoveAfterSeconds : MonoBehaviour
{
    public float seconds = 5f;

    private void Start()
    {
        Destroy(gameObject, seconds);
    }
}

/// <summary>What a bullet does when it reaches something.</summary>
public class ProjectileHit : MonoBehaviour
{
    public float damage = 55f;
    /// <summary>The push a hit gives (an impulse, against the target's mass).</summary>
    public float force = 600f;
    public float movementSlow;
    public Player ownPlayer;
    public GameObject ownWeapon;

    /// <summary>Whether this machine decides what the bullet does (the shooter's machine).</summary>
    internal bool hasControl = true;

    /// <summary>Reports a hit to every client: which player (by view id) and whether that player was blocking.</summary>
    public void Hit(HitInfo hit)
    {
        int viewID = -1;
        bool wasBlocked = false;
        var target = hit.transform != null ? hit.transform.GetComponentInParent<Player>() : null;
        if (target != null)
        {
            viewID = target.data.view.ViewID;
            wasBlocked = target.data.block.IsBlocking();
        }
        RPCA_DoHit(hit.point, GetComponent<MoveTransform>().velocity, viewID, wasBlocked);
    }

    /// <summary>
    /// The hit on every client. On a player that was not blocking, the controlling machine deals
    /// the damage (owner as the attacker), the push and the slow. The bullet ends either way.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void RPCA_DoHit(Vector2 hitPoint, Vector2 vel, int viewID = -1, bool wasBlocked = false)
    {
        var view = viewID != -1 ? PhotonView.Find(viewID) : null;
        var health = view != null ? view.GetComponent<HealthHandler>() : null;
        if (health != null && !wasBlocked && hasControl)
        {
            Vector2 dir = vel.normalized;
            health.CallTakeDamage(dir * damage, hitPoint, ownWeapon, ownPlayer);
            health.CallTakeForce(dir * force);
            if (movementSlow > 0f) view.GetComponent<CharacterStatModifiers>().RPCA_AddSlow(movementSlow);
        }
        Destroy(gameObject);
    }
}
