// Stand-in for UnboundLib (the ROUNDS modding library): UnboundLib.GameModes — GameModeManager's hooks
// (coroutines mods add under a key such as "PointStart", "BattleStart" or "PointEnd"; keys are not
// case-sensitive) and IGameModeHandler, the game mode a hook is handed. The game mode triggers a key at
// that moment of the match; here the host does, with TriggerHook.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnboundLib.GameModes
{
    /// <summary>The game mode being played, as handed to each hook.</summary>
    public interface IGameModeHandler
    {
    }

    public static class GameModeManager
    {
        private static readonly Dictionary<string, List<Func<IGameModeHandler, IEnumerator>>> hooks =
            new Dictionary<string, List<Func<IGameModeHandler, IEnumerator>>>();

        static GameModeManager()
        {
            Stubs.Engine.Resetting += () => hooks.Clear();
        }

        public static void AddHook(string key, Func<IGameModeHandler, IEnumerator> action)
        {
            if (action == null) return;
            key = key.ToLower();
            if (!hooks.TryGetValue(key, out var list)) hooks[key] = list = new List<Func<IGameModeHandler, IEnumerator>>();
            list.Add(action);
        }

        /// <summary>Runs every hook added under <paramref name="key"/>, one after another in the order
        /// they were added (run it as a coroutine: each hook's coroutine runs nested in it). Hooks are
        /// handed the current game mode; no game mode handler exists in this stand-in, so they get null.</summary>
        public static IEnumerator TriggerHook(string key)
        {
            if (!hooks.TryGetValue(key.ToLower(), out var list)) yield break;
            foreach (var hook in list.ToArray()) yield return hook(null);
        }
    }
}
