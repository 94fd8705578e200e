// The start: does the host's part. BepInEx loads the plug-in beside UnboundLib and MapsExtended, the game
// shows its main menu and plays a local match; commands, one a line, drive it through the game's own paths.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using BepInEx;
using BepInEx.Bootstrap;
using HarmonyLib;
using MapsExt;
using MultiverseCards;
using MultiverseCards.Core;
using MultiverseCards.Maps;
using Stubs;
using TMPro;
using UnboundLib;
using UnboundLib.GameModes;
using UnityEngine;

namespace MultiverseHost
{
    /// <summary>One game with the plug-in loaded: a fresh world each time one is made.</summary>
    public class Host
    {
        private readonly TextWriter output;
        /// <summary>The card the "card" command last laid out, kept shown so its art plays on.</summary>
        private GameObject shownCard;
        /// <summary>How many of the sounds logged were already listed by "show".</summary>
        private int soundsListed;

        /// <summary>
        /// Loads the plug-ins from <paramref name="root"/> (BepInEx's folder: plugins/ and config/) as
        /// the game starts: UnboundLib, MapsExtended when <paramref name="mapsExtended"/>, then this mod;
        /// the main menu shows, so MapsExtended registers the maps it finds.
        /// </summary>
        public Host(TextWriter output, string root, bool mapsExtended = true)
        {
            this.output = output;
            // A new game process starts without patches; the tests make many games in one process.
            new Harmony(Plugin.ModId).UnpatchAll(Plugin.ModId);
            Engine.Reset();
            Paths.SetRoot(root);
            Game.Boot();
            Chainloader.LoadPlugin(typeof(Unbound));
            if (mapsExtended) Chainloader.LoadPlugin(typeof(MapsExt.MapsExtended));
            Chainloader.LoadPlugin(typeof(Plugin));
            new GameObject("MainMenu").AddComponent<MainMenuHandler>();
            Engine.Step(0.1f);
            // A match opens with a point and a battle start, which clear what an earlier match left.
            Unbound.Instance.StartCoroutine(GameModeManager.TriggerHook("PointStart"));
            Unbound.Instance.StartCoroutine(GameModeManager.TriggerHook("BattleStart"));
            Engine.Frame();
        }

        public Player Player(int id) => PlayerManager.instance.players[id];

        public CardInfo Card(string title) =>
            CardChoice.instance.cards.FirstOrDefault(c => string.Equals(c.cardName, title, StringComparison.OrdinalIgnoreCase));

        /// <summary>Plays one command; one that can't be read is reported and skipped.</summary>
        public void Run(string line)
        {
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#")) return;
            try
            {
                Play(w, line.Trim());
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                output.WriteLine("? " + line.Trim() + ": " + e.Message);
            }
        }

        private void Play(string[] w, string line)
        {
            switch (w[0])
            {
                case "map":
                    if (w[1] == "flat") Game.FlatFloor();
                    else if (w[1] == "creek") LoadLevel("MapsExtended:lel.mv.jungle_creek.v2");
                    else throw new ArgumentException("no map " + w[1]);
                    Engine.Frame();
                    break;
                case "player":
                    var p = Game.AddPlayer(Int(w[1]), new Vector2(Num(w[2]), Num(w[3])));
                    Engine.Frame();
                    output.WriteLine($"player {p.playerID} team {p.teamID}");
                    break;
                case "pick":
                    Pick(Player(Int(w[1])), string.Join(" ", w.Skip(2)));
                    break;
                case "draw":
                    Draw(Player(Int(w[1])));
                    break;
                case "aim":
                    Player(Int(w[1])).data.input.aimDirection = new Vector3(Num(w[2]), Num(w[3]), 0f);
                    Engine.Frame();
                    break;
                case "block":
                    Press(Player(Int(w[1])).data.input, i => i.shieldIsPressed = true, i => i.shieldIsPressed = false, 0f);
                    break;
                case "shoot":
                    Press(Player(Int(w[1])).data.input, i => i.shootIsPressed = true, i => i.shootIsPressed = false, w.Length > 2 ? Num(w[2]) : 0f);
                    break;
                case "jump":
                    Press(Player(Int(w[1])).data.input, i => i.jumpIsPressed = true, i => i.jumpIsPressed = false, w.Length > 2 ? Num(w[2]) : 0f);
                    break;
                case "hurt":
                    var target = Player(Int(w[1]));
                    Player from = w.Length > 3 ? Player(Int(w[3])) : null;
                    target.data.healthHandler.CallTakeDamage(Vector2.down * Num(w[2]), target.transform.position, null, from);
                    Engine.Frame();
                    break;
                case "wait":
                    Engine.Step(Num(w[1]));
                    break;
                case "point":
                    if (w[1] == "start") PlayerManager.instance.RevivePlayers();
                    Hook(w[1] == "start" ? "PointStart" : w[1] == "end" ? "PointEnd" : throw new ArgumentException("point start | point end"));
                    break;
                case "battle":
                    Hook("BattleStart");
                    break;
                case "show":
                    if (w.Length > 1) Show(Player(Int(w[1])));
                    else foreach (var each in PlayerManager.instance.players) Show(each);
                    ShowObjects();
                    output.WriteLine("sounds: " + string.Join(", ", AudioLog.Sounds.Skip(soundsListed)
                        .Select(s => s.ClipName + " " + s.Volume.ToString("0.###", CultureInfo.InvariantCulture))));
                    soundsListed = AudioLog.Sounds.Count;
                    break;
                case "card":
                    ShowCard(string.Join(" ", w.Skip(1)));
                    break;
                default:
                    throw new ArgumentException("unknown command");
            }
        }

        /// <summary>The game's pick: the card is applied as ApplyCardStats applies a picked card, once the
        /// draw's gate would offer it to this player.</summary>
        private void Pick(Player p, string title)
        {
            CardInfo card = Card(title) ?? throw new ArgumentException("no card '" + title + "'");
            // Once a card is picked the offer is gone, so the gate no longer sees it laid out.
            ClearOffer();
            if (!CardGate.Allowed(card, p))
            {
                output.WriteLine($"player {p.playerID} may not take {card.cardName}");
                return;
            }
            card.GetComponent<ApplyCardStats>().Pick(p.playerID, true, PickerType.Player);
            Engine.Frame();
            output.WriteLine($"player {p.playerID} picked {card.cardName}");
        }

        /// <summary>Lays out an offer for the player through the game's draw.</summary>
        private void Draw(Player p)
        {
            var choice = CardChoice.instance;
            ClearOffer();
            choice.StartCoroutine(choice.DoPick(1, p.playerID, PickerType.Player));
            Engine.Frame();
            output.WriteLine("offer: " + string.Join(", ", choice.spawnedCards.Select(c => c.GetComponent<CardInfo>().cardName)));
        }

        /// <summary>Takes away the offer laid out, as the game does once a card of it is picked.</summary>
        private static void ClearOffer()
        {
            foreach (var old in CardChoice.instance.spawnedCards) UnityEngine.Object.Destroy(old);
            CardChoice.instance.spawnedCards.Clear();
        }

        /// <summary>Holds a button for <paramref name="seconds"/> (one frame at least), then lets go.</summary>
        private static void Press(GeneralInput input, Action<GeneralInput> down, Action<GeneralInput> up, float seconds)
        {
            down(input);
            Engine.Frame();
            if (seconds > 0f) Engine.Step(seconds);
            up(input);
            Engine.Frame();
        }

        private void Hook(string key)
        {
            Unbound.Instance.StartCoroutine(GameModeManager.TriggerHook(key));
            Engine.Frame();
            output.WriteLine(key);
        }

        private void LoadLevel(string level)
        {
            int id = Array.IndexOf(MapManager.instance.levels, level);
            if (id < 0) throw new ArgumentException("no level " + level);
            MapManager.instance.LoadLevelFromID(id);
            Engine.Step(0.1f);
            output.WriteLine("map " + level);
            var parts = MapManager.instance.currentMap.Map.transform.Cast<Transform>().ToArray();
            output.WriteLine(string.Format(CultureInfo.InvariantCulture, "  pieces {0}, movers {1}, lava {2}, spawns {3}, dress {4}",
                parts.Count(t => t.GetComponent<Collider2D>() != null), parts.Count(t => t.GetComponent<MapObjectAnimation>() != null),
                parts.Count(t => t.GetComponent<MapKitLava>() != null), parts.Count(t => t.GetComponent<SpawnPoint>() != null),
                parts.Count(t => t.name.StartsWith("MapKit_"))));
        }

        private void Show(Player p)
        {
            var d = p.data;
            var gun = d.weaponHandler.gun;
            var s = d.stats;
            Vector3 at = p.transform.position;
            output.WriteLine(string.Format(CultureInfo.InvariantCulture,
                "player {0} team {1} at ({2:0.00}, {3:0.00}) health {4:0.#}/{5:0.#}{6}",
                p.playerID, p.teamID, at.x, at.y, d.health, d.maxHealth, d.dead ? " dead" : ""));
            output.WriteLine(string.Format(CultureInfo.InvariantCulture,
                "  gun damage {0:0.###} attack speed {1:0.###} bullet speed {2:0.###} knockback {3:0.###} | speed {4:0.###} jump {5:0.###} size {6:0.###} life steal {7:0.###} regen {8:0.###} respawns {9} slow {10:0.###} slowed {11:0.###}",
                gun.damage, gun.attackSpeed, gun.projectileSpeed, gun.knockback,
                s.movementSpeed, s.jump, s.sizeMultiplier, s.lifeSteal, d.healthHandler.regeneration, s.respawns, gun.slow, s.slow));
            output.WriteLine("  cards: " + string.Join(", ", d.currentCards.Select(c => c.cardName)));
            output.WriteLine("  effects: " + string.Join(", ", p.GetComponentsInChildren<MonoBehaviour>(true)
                .Where(c => c.GetType().Namespace?.StartsWith("MultiverseCards") == true).Select(c => c.GetType().Name).Distinct()));
        }

        private void ShowObjects()
        {
            var live = UnityEngine.Object.FindObjectsOfType<Transform>()
                .Where(t => t.name.StartsWith("MV_") && t.gameObject.activeInHierarchy)
                .GroupBy(t => t.name).Select(g => g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key);
            output.WriteLine("objects: " + string.Join(", ", live));
        }

        /// <summary>Draws a card as the game shows it in an offer, and prints its texts and sizes, then its
        /// art's layers as they stand. The card stays shown until another is, so its art plays on.</summary>
        private void ShowCard(string title)
        {
            CardInfo card = Card(title) ?? throw new ArgumentException("no card '" + title + "'");
            if (shownCard == null || shownCard.GetComponent<CardInfo>().sourceCard != card)
            {
                if (shownCard != null) UnityEngine.Object.Destroy(shownCard);
                shownCard = (GameObject)UnityEngine.Object.Instantiate(card.gameObject);
                shownCard.GetComponent<CardInfo>().sourceCard = card;
                shownCard.SetActive(true);
                Engine.Frame();
            }
            var sb = new StringBuilder();
            foreach (var text in shownCard.GetComponentsInChildren<TextMeshProUGUI>(true).Where(t => !string.IsNullOrEmpty(t.text)))
            {
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "  {0} [{1:0.#}]", text.text, text.fontSize));
            }
            foreach (var layer in shownCard.GetComponentInChildren<CardInfoDisplayer>(true).artHolder.GetComponentsInChildren<UnityEngine.UI.Image>(true))
            {
                Transform t = layer.transform;
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "  art {0} turn {1:0.#} scale {2:0.###} alpha {3:0.##}{4}",
                    t.name, t.localEulerAngles.z, t.localScale.x, layer.color.a, layer.sprite == null ? " no sprite" : ""));
            }
            output.Write(card.cardName + " (" + card.rarity + ")" + Environment.NewLine + sb);
        }

        private static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);
        private static int Int(string s) => int.Parse(s, CultureInfo.InvariantCulture);
    }
}
