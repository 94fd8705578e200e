/*
 * Gives a blocking player a delayed second block. Start subscribes to the Block's BlockAction
 * event. A real block by the local, living player schedules EchoAfter, which waits a clamped delay
 * and then replays the block with the Echo trigger. That replayed block raises BlockAction again
 * and only plays the look. Update shows one small cue when the cooldown ends.
 */
using System;
using UnityEngine;
using MultiverseCards.Core;
using MultiverseCards.Util;
namespace MultiverseCards.Kits
{
    public class EchoFormEffect : Technique
    {
        internal static readonly Color Violet = new Color(0.75f, 0.55f, 1f, 1f);
        private static bool loggedSchedule;
        private static bool loggedEcho;
        private Block block;
        private float readyAt;
        private bool pending;
        private void Start()
        {
            block = data != null ? data.block : null;
            if (block != null) block.BlockAction += OnBlockAction;
        }
        private void OnDestroy()
        {
            if (block != null) block.BlockAction -= OnBlockAction;
        }
        /// <summary>
        /// If the object is deactivated, Unity stops EchoAfter before it can clear pending;
        /// clearing it here lets a later block schedule an echo again.
        /// </summary>
        private void OnDisable() {  pending = false; }
        private void OnBlockAction(BlockTrigger.BlockTriggerType trigger)
        {
            try
            {
                if (data == null || player == null) return;
                // This check comes before the local and cooldown gates. An echoed block returns
                // here and never schedules another echo, so echoes cannot chain.
                if (trigger == BlockTrigger.BlockTriggerType.Echo) { EchoLook(); return; }
                if (!IsLocal || !Alive || pending || Time.time < readyAt) return;
                pending = true;
                // The cooldown is counted from the real block, not from the echo, and never drops
                // below 0.5 seconds, however many copies Stacking.Reduce is given.
                readyAt = Time.time + Mathf.Max(0.5f, Stacking.Reduce(Plugin.EchoFormCooldown.Value, Plugin.EchoFormCooldownPerCopy.Value, Stacking.Extra(player, Names.EchoForm), 1.5f));
                // Re-arms Update's one-time ready cue for when readyAt passes.
                wasReady = false;
                StartCoroutine(EchoAfter(Mathf.Clamp(Plugin.EchoFormDelay.Value, 0.1f, 2f)));
                if (!loggedSchedule)
                {
                    loggedSchedule = true;
                    Plugin.Log?.LogInfo("Echo Form: first echo scheduled (" + Plugin.EchoFormDelay.Value.ToString("0.##") + "s after the block).");
                }
            }
            catch (Exception e) { Plugin.Log?.LogWarning("Echo Form block: " + e.Message); }
        }
        private System.Collections.IEnumerator EchoAfter(float delay)
        {
            yield return new WaitForSeconds(delay);
            // Cleared before the checks below, so a skipped echo (dead player, or one HellpodDrop
            // reports holding) still frees the next block.
            pending = false;
            if (block == null || !Alive || HellpodDrop.IsHolding(player)) yield break;
            // Passes the Echo trigger so OnBlockAction routes this block to EchoLook instead of
            // scheduling another echo.
            try { block.CallDoBlock(false, true, BlockTrigger.BlockTriggerType.Echo, Vector3.zero, true); }
            catch (Exception e) { Plugin.Log?.LogWarning("Echo Form echo: " + e.Message); }
        }
        private void EchoLook()
        {
            Sfx.Play("echoform", 0.8f, UnityEngine.Random.Range(0.97f, 1.04f));
            if (BodyVisibility.Visible(player))
            {
                Vector2 at = transform.position;
                float r = Players.Radius(player);
                Fx.Ring(at, r * 1.2f, r * 5f, Violet, 0.35f);
                Fx.Ring(at, r * 0.8f, r * 3.6f, new Color(1f, 1f, 1f, 0.8f), 0.28f);
                Fx.Flash(at, r * 4f, new Color(0.8f, 0.65f, 1f, 0.55f), 0.2f);
            }
            if (!loggedEcho)
            {
                loggedEcho = true;
                Plugin.Log?.LogInfo("Echo Form: first echoed block (player " + player.playerID + ").");
            }
        }
        private bool wasReady = true;
        private void Update()
        {
            if (wasReady || !IsLocal || Time.time < readyAt) return;
            wasReady = true;
            if (Alive && BodyVisibility.Visible(player)) { Fx.Ring(transform.position, 0.3f, Players.Radius(player) * 2.6f, Violet, 0.25f); Sfx.Play("echoform", 0.25f, 1.6f); }
        }
    }
}
