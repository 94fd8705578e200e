using System;
using System.Reflection;
using HarmonyLib;
using UnityEngine;
using MultiverseCards.Util;

namespace MultiverseCards.Core
{
    /// <summary>
    /// Base of every card behaviour that sits on a player's rig. It finds the rig's Player and
    /// CharacterData once, and keeps the few questions and actions the effects share (whose
    /// machine runs this player, who counts as an enemy, where the owner aims, how a hit is dealt,
    /// what terrain is in the way) in one place, so every effect answers them alike.
    /// It declares no OnDestroy/OnEnable/OnDisable/Start: the effects declare their own.
    /// </summary>
    public abstract class Technique : MonoBehaviour
    {
        /// <summary>The stock gun's attack speed (seconds between shots) that charge times are written for.</summary>
        private const float BaseAttackSpeed = 0.3f;

        /// <summary>PlayerVelocity's mass field, reached by reflection as Launch reaches its velocity.</summary>
        private static readonly FieldInfo MassField = AccessTools.Field(typeof(PlayerVelocity), "mass");

        protected Player player;
        protected CharacterData data;

        /// <summary>
        /// The card adds the effect to the player's own object, so both parts are on this object
        /// when Awake runs. Subclasses override it and call base first.
        /// </summary>
        protected virtual void Awake()
        {
            player = GetComponent<Player>();
            data = GetComponent<CharacterData>();
        }

        /// <summary>The gun held now; read each time, because gun replacers swap it.</summary>
        protected Gun Gun
        {
            get { return data != null && data.weaponHandler != null ? data.weaponHandler.gun : null; }
        }

        /// <summary>True on the machine that controls this player, where owner-only work runs.</summary>
        protected bool IsLocal
        {
            get { return Players.IsLocal(data); }
        }

        protected bool Alive
        {
            get { return data != null && !data.dead; }
        }

        /// <summary>
        /// A living player on another team. Effects that must not hurt their own side ask this;
        /// HitAnyone itself filters no one.
        /// </summary>
        protected bool IsEnemy(Player p)
        {
            if (p == null || player == null || p == player) return false;
            if (p.teamID == player.teamID) return false;
            return p.data != null && !p.data.dead;
        }

        /// <summary>
        /// The owner's own aim from its input, which is fresher on the owner's machine than the
        /// networked aim; a zero aim reads as facing right.
        /// </summary>
        protected Vector2 AimOwner()
        {
            Vector2 a = data != null && data.input != null ? (Vector2)data.input.aimDirection : Vector2.zero;
            return a.sqrMagnitude > 0.0001f ? a.normalized : Vector2.right;
        }

        /// <summary>HitAnyone with this player as the attacker.</summary>
        protected void HitPlayer(Player target, Vector2 dir, float damage, float knockback, float flying)
        {
            HitAnyone(target, player, dir, damage, knockback, flying);
        }

        /// <summary>
        /// How much longer than the stock gun this gun waits between shots, so a charge written for
        /// the stock gun follows attack-speed cards; 1 without a gun.
        /// </summary>
        protected static float AttackSpeedFactor(Gun gun)
        {
            return gun != null ? gun.attackSpeed / BaseAttackSpeed : 1f;
        }

        /// <summary>
        /// Damages and pushes any player. The damage goes through the game's networked damage call
        /// with the attacker as the damaging player, so the DoDamage patches (Feed, Barricade,
        /// Wraith, Hellpod) see the hit as they see a bullet's. Knockback is an impulse, turned into
        /// a velocity by the target's mass as the game's own forces are, and sent through Launch,
        /// which also keeps the target flying for <paramref name="flying"/> seconds. No team filter:
        /// callers choose their targets (Orbital Strike hurts its own thrower).
        /// </summary>
        internal static void HitAnyone(Player target, Player attacker, Vector2 dir, float damage, float knockback, float flying)
        {
            if (target == null || target.data == null) return;
            Vector2 d = dir.sqrMagnitude > 0.0001f ? dir.normalized : Vector2.up;
            if (damage > 0f && target.data.healthHandler != null)
            {
                target.data.healthHandler.CallTakeDamage(d * damage, target.transform.position, null, attacker, true);
            }
            if (knockback > 0f && target.data.playerVel != null)
            {
                float mass = (float)MassField.GetValue(target.data.playerVel);
                Launch.Send(target, d * (knockback / mass), flying);
            }
        }

        /// <summary>
        /// The gun's damage factor, so effects that stand in for a shot grow with damage cards as
        /// bullets do; 1 without a gun.
        /// </summary>
        internal static float DamageScale(Gun gun)
        {
            return gun != null ? gun.damage : 1f;
        }

        /// <summary>Map terrain only (the Default layer): players, bullets and background props never stop a cast.</summary>
        internal static int TerrainMask
        {
            get { return LayerMask.GetMask("Default"); }
        }

        /// <summary>How far one can go from <paramref name="from"/> along dir before terrain; <paramref name="max"/> when nothing is in the way.</summary>
        internal static float CastTerrain(Vector2 from, Vector2 dir, float max, out RaycastHit2D surface)
        {
            surface = Physics2D.Raycast(from, dir, max, TerrainMask);
            return surface.collider != null ? surface.distance : max;
        }

        /// <summary>Where a straight path first meets terrain, and the surface's normal there.</summary>
        internal static bool CastTerrainHit(Vector2 from, Vector2 dir, float max, out Vector2 point, out Vector2 normal)
        {
            RaycastHit2D hit = Physics2D.Raycast(from, dir, max, TerrainMask);
            point = hit.point;
            normal = hit.normal;
            return hit.collider != null;
        }

        /// <summary>Whether a circle there would sit inside terrain, so nothing is placed in a wall.</summary>
        internal static bool OverlapsTerrain(Vector2 at, float radius)
        {
            return Physics2D.OverlapCircle(at, radius, TerrainMask) != null;
        }
    }

    /// <summary>
    /// A technique that acts when its player blocks. It listens to the Block's own BlockAction,
    /// which the game raises on every client and for every trigger (an Echo Form echo included),
    /// so each client plays the block's effect and the owner's part runs where IsLocal holds.
    /// </summary>
    public abstract class BlockTechnique : Technique
    {
        private Block block;

        protected abstract void OnBlock();

        protected override void Awake()
        {
            base.Awake();
            block = data != null ? data.block : null;
            if (block != null) block.BlockAction += OnBlockAction;
        }

        /// <summary>Unhooked here, or the Block would keep calling a destroyed effect. Overrides call base.</summary>
        protected virtual void OnDestroy()
        {
            if (block != null) block.BlockAction -= OnBlockAction;
        }

        /// <summary>
        /// A failing effect is logged and stops here, so the game's block and the other listeners
        /// still run.
        /// </summary>
        private void OnBlockAction(BlockTrigger.BlockTriggerType trigger)
        {
            try { OnBlock(); }
            catch (Exception e) { Plugin.Log?.LogWarning(GetType().Name + " block: " + e.Message); }
        }
    }
}
