// Stand-in-only scene builder for the game ROUNDS stand-in (stubs/Rounds): what the game's scene and
// prefabs hold — the game's singletons, a player's rig, a flat floor and the card face template.
// Not part of the game's API; a host calls these, then drives the game through its own members.
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Stubs
{
    public static class Game
    {
        /// <summary>The card face every card in play lays over itself (the game's CardBase prefab).</summary>
        public static GameObject CardBase { get; private set; }

        private static Sprite bodySprite;

        /// <summary>
        /// The game's singletons, as its scene has them: the camera rig (main camera), MapManager, the background art,
        /// PlayerManager, CardChoice (with five places for an offer), and the card face template. Creates only what is missing, so it may be called again
        /// (after Engine.Reset it builds them anew).
        /// </summary>
        public static void Boot()
        {
            if (Camera.main == null)
            {
                // The game's camera rig: an orthographic main camera framing 40 units of height
                // (1080 px), which CameraZoomHandler fits to the loaded map.
                var rig = new GameObject("CameraRig");
                rig.AddComponent<CameraZoomHandler>();
                var cameraObject = new GameObject("MainCamera");
                cameraObject.tag = "MainCamera";
                cameraObject.transform.SetParent(rig.transform, false);
                cameraObject.transform.localPosition = new Vector3(0f, 0f, -100f);
                cameraObject.AddComponent<Camera>().orthographicSize = 20f;
            }
            if (MapManager.instance == null) new GameObject("MapManager").AddComponent<MapManager>();
            if (ArtHandler.instance == null)
            {
                // The background theme: particles drifting behind the map.
                var art = new GameObject("Art").AddComponent<ArtHandler>();
                var particles = new GameObject("ThemeParticles").AddComponent<ParticleSystem>();
                particles.transform.SetParent(art.transform, false);
                art.arts = new[] { new ArtInstance { parts = new[] { particles } } };
            }
            if (PlayerManager.instance == null) new GameObject("PlayerManager").AddComponent<PlayerManager>();
            if (CardChoice.instance == null)
            {
                var choice = new GameObject("CardChoice").AddComponent<CardChoice>();
                choice.children = new Transform[5];
                for (int i = 0; i < choice.children.Length; i++)
                {
                    var place = new GameObject("CardPlace " + i).transform;
                    place.SetParent(choice.transform, false);
                    place.localPosition = new Vector3((i - 2) * 6f, 0f, 0f);
                    choice.children[i] = place;
                }
            }
            if (CardBase == null) CardBase = BuildCardBase();
        }

        /// <summary>A wide flat ground (terrain, layer Default) whose top is at y = 0, from x = -60 to 60.</summary>
        public static GameObject FlatFloor()
        {
            var floor = new GameObject("Floor");
            floor.layer = LayerMask.NameToLayer("Default");
            floor.transform.position = new Vector3(0f, -1f, 0f);
            floor.AddComponent<BoxCollider2D>().size = new Vector2(120f, 2f);
            return floor;
        }

        /// <summary>
        /// One player's rig at <paramref name="position"/>, in play, on team <paramref name="teamID"/>,
        /// with the next player id, registered in PlayerManager.instance.players.
        /// </summary>
        public static Player AddPlayer(int teamID, Vector2 position)
        {
            int playerLayer = LayerMask.NameToLayer("Player");
            var go = new GameObject("Player");
            // Built inactive like a prefab, so every Awake sees the whole rig.
            go.SetActive(false);
            go.layer = playerLayer;
            go.transform.position = position;

            go.AddComponent<PhotonView>();
            go.AddComponent<GeneralInput>();
            go.AddComponent<CircleCollider2D>().radius = 0.5f;
            var player = go.AddComponent<Player>();
            var data = go.AddComponent<CharacterData>();
            go.AddComponent<CharacterStatModifiers>();
            go.AddComponent<Gravity>();
            go.AddComponent<PlayerMovement>();
            go.AddComponent<PlayerVelocity>();
            go.AddComponent<PlayerCollision>();
            go.AddComponent<PlayerJump>();
            go.AddComponent<HealthHandler>();
            go.AddComponent<StunHandler>();
            go.AddComponent<Block>();
            var weaponHandler = go.AddComponent<WeaponHandler>();

            var art = Child("Art", go.transform, playerLayer);
            var body = Child("Body", art, playerLayer).gameObject.AddComponent<SpriteRenderer>();
            body.sprite = BodySprite();

            var gun = BuildGun(go.transform, player);
            weaponHandler.gun = gun;

            player.playerID = PlayerManager.instance.players.Count;
            player.teamID = teamID;
            go.SetActive(true);
            data.isPlaying = true;
            PlayerManager.instance.players.Add(player);
            return player;
        }

        /// <summary>The player's gun as the game's prefab has it: its stats, the Spring (handle and barrel), the shoot position, the magazine and the bullet it fires.</summary>
        private static Gun BuildGun(Transform holder, Player player)
        {
            int layer = holder.gameObject.layer;
            var gunGo = Child("Gun", holder, layer).gameObject;
            var gun = gunGo.AddComponent<Gun>();
            gun.player = player;
            gun.damage = 1f;
            gun.attackSpeed = 0.3f;
            gun.projectileSpeed = 1f;
            gun.knockback = 1f;
            gun.numberOfProjectiles = 1;

            var spring = Child("Spring", gunGo.transform, layer);
            foreach (var part in new[] { "Handle", "Barrel" })
            {
                var go = Child(part, spring, layer).gameObject;
                go.AddComponent<SpriteRenderer>().sprite = BodySprite();
                go.AddComponent<SFPolygon>();
            }
            spring.Find("Barrel").localPosition = new Vector3(0.3f, 0f, 0f);

            var shoot = Child("ShootPosition", gunGo.transform, layer);
            shoot.localPosition = new Vector3(0.6f, 0f, 0f);
            // Its forward (z) points along the gun (x), which is turned to the aim.
            shoot.localRotation = Quaternion.Euler(0f, 90f, 0f);
            gun.shootPosition = shoot;

            Child("Ammo", gunGo.transform, layer).gameObject.AddComponent<GunAmmo>();

            var bullet = Child("Bullet", gunGo.transform, LayerMask.NameToLayer("Projectile")).gameObject;
            bullet.SetActive(false);
            bullet.AddComponent<PhotonView>();
            bullet.AddComponent<MoveTransform>();
            bullet.AddComponent<RayCastTrail>();
            bullet.AddComponent<ProjectileHit>();
            bullet.AddComponent<RemoveAfterSeconds>();
            bullet.AddComponent<SpriteRenderer>().sprite = BodySprite();
            bullet.transform.localScale = new Vector3(0.25f, 0.25f, 1f);
            gun.projectiles = new[] { new ProjectilesToSpawn { objectToSpawn = bullet } };
            return gun;
        }

        private static Transform Child(string name, Transform parent, int layer)
        {
            var go = new GameObject(name);
            go.layer = layer;
            go.transform.SetParent(parent, false);
            return go.transform;
        }

        /// <summary>A sprite one unit across, for the body, the gun's parts and the bullet.</summary>
        private static Sprite BodySprite()
        {
            if (bodySprite == null)
                bodySprite = Sprite.Create(new Texture2D(32, 32), new Rect(0f, 0f, 32f, 32f), new Vector2(0.5f, 0.5f), 32f);
            return bodySprite;
        }

        /// <summary>
        /// The card face: a 300 × 420 card with the title on top, then a grid (cells 280 × 36) that
        /// takes the description (280 × 80, up to three lines) and one row per stat; a row splits
        /// its width between the stat's label and its amount.
        /// </summary>
        private static GameObject BuildCardBase()
        {
            var root = new GameObject("CardBase");
            root.SetActive(false);
            var rootRect = root.AddComponent<RectTransform>();
            rootRect.sizeDelta = new Vector2(300f, 420f);
            var face = root.AddComponent<CardInfoDisplayer>();

            face.artHolder = UiChild("Art", root.transform, new Vector2(280f, 160f), new Vector2(0f, 90f));
            face.nameText = Text("Text_Name", root.transform, new Vector2(240f, 40f), new Vector2(0f, 190f), 30f);

            var grid = UiChild("Grid", root.transform, new Vector2(280f, 200f), new Vector2(0f, -100f));
            var layout = grid.gameObject.AddComponent<GridLayoutGroup>();
            layout.cellSize = new Vector2(280f, 36f);
            face.grid = grid.gameObject;

            face.effectText = Text("EffectText", root.transform, new Vector2(280f, 80f), Vector2.zero, 20f);
            face.effectText.enableWordWrapping = true;
            face.effectText.gameObject.SetActive(false);

            var stat = UiChild("StatObject", root.transform, layout.cellSize, Vector2.zero);
            var row = stat.gameObject.AddComponent<HorizontalLayoutGroup>();
            row.padding = new RectOffset { left = 10, right = 10 };
            row.spacing = 10f;
            row.childControlWidth = true;
            Text("Stat", stat, new Vector2(156f, 36f), new Vector2(-52f, 0f), 20f);
            Text("Amount", stat, new Vector2(104f, 36f), new Vector2(78f, 0f), 20f);
            stat.gameObject.SetActive(false);
            face.statObject = stat.gameObject;

            face.chargeObj = UiChild("ChargeObj", root.transform, layout.cellSize, Vector2.zero).gameObject;
            face.chargeObj.SetActive(false);
            return root;
        }

        private static RectTransform UiChild(string name, Transform parent, Vector2 size, Vector2 at)
        {
            var go = new GameObject(name);
            var rect = go.AddComponent<RectTransform>();
            rect.SetParent(parent, false);
            rect.sizeDelta = size;
            rect.anchoredPosition = at;
            return rect;
        }

        private static TextMeshProUGUI Text(string name, Transform parent, Vector2 size, Vector2 at, float fontSize)
        {
            var text = UiChild(name, parent, size, at).gameObject.AddComponent<TextMeshProUGUI>();
            text.fontSize = fontSize;
            text.enableWordWrapping = false;
            return text;
        }
    }
}
