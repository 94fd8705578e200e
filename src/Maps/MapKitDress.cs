using System.Collections.Generic;
using MapsExt;
using MultiverseCards.Util;
using UnityEngine;

namespace MultiverseCards.Maps;

/// <summary>
/// Watches which level is loaded: dresses one of the plug-in's maps once MapsExtended has built
/// it, and keeps the game's background particles hidden while such a map asks for it.
/// </summary>
internal sealed class MapKitDresser : MonoBehaviour
{
    /// <summary>The loaded map last handed to MapKit.Dress, so each load is dressed once.</summary>
    private Map seen;
    /// <summary>Our map on <see cref="seen"/>, or null when it is not ours or was left undressed.</summary>
    private MapKitMap shown;
    private readonly List<GameObject> hidden = new List<GameObject>();

    // LateUpdate, so the objects MapsExtended builds in an Update are there to check.
    private void LateUpdate()
    {
        MapManager manager = MapManager.instance;
        Map current = manager != null && manager.currentMap != null ? manager.currentMap.Map : null;
        // Until MapsExtended has built the level, it has no custom map and nothing to check.
        CustomMap custom = current != null ? manager.GetCurrentCustomMap() : null;
        if (current != seen && custom != null)
        {
            seen = current;
            shown = MapKit.Dress(current, custom);
        }
        if (current != null && current == seen && shown != null && shown.HideThemeParticles)
        {
            HideParticles();
        }
        else
        {
            ShowParticles();
        }
    }

    /// <summary>
    /// Checked every frame because the game turns a theme's particles back on when it changes
    /// the art between rounds.
    /// </summary>
    private void HideParticles()
    {
        if (ArtHandler.instance == null) return;
        foreach (ArtInstance art in ArtHandler.instance.arts)
        {
            foreach (ParticleSystem part in art.parts)
            {
                if (part.gameObject.activeSelf)
                {
                    part.gameObject.SetActive(false);
                    hidden.Add(part.gameObject);
                }
            }
        }
    }

    /// <summary>Gives back only what this hid, so particles the game had off stay off.</summary>
    private void ShowParticles()
    {
        foreach (GameObject go in hidden)
        {
            if (go != null) go.SetActive(true);
        }
        hidden.Clear();
    }
}

/// <summary>
/// Keeps a dress layer on a moving piece: its place, turn and size relative to the piece, read
/// once when it is attached, are reapplied after the piece has moved each frame.
/// </summary>
internal sealed class MapKitFollow : MonoBehaviour
{
    private Transform piece;
    /// <summary>The layer's offset in the piece's own frame, in units of the piece's size.</summary>
    private Vector3 offset;
    private Quaternion turn;
    /// <summary>The layer's scale in units of the piece's scale.</summary>
    private Vector3 size;

    internal void Init(Transform piece)
    {
        this.piece = piece;
        Vector3 s = piece.localScale;
        Vector3 d = Quaternion.Inverse(piece.localRotation) * (transform.localPosition - piece.localPosition);
        offset = new Vector3(d.x / s.x, d.y / s.y, 0f);
        turn = Quaternion.Inverse(piece.localRotation) * transform.localRotation;
        size = new Vector3(transform.localScale.x / s.x, transform.localScale.y / s.y, 1f);
    }

    private void LateUpdate()
    {
        Vector3 s = piece.localScale;
        transform.localPosition = piece.localPosition + piece.localRotation * new Vector3(offset.x * s.x, offset.y * s.y, 0f);
        transform.localRotation = piece.localRotation * turn;
        transform.localScale = new Vector3(size.x * s.x, size.y * s.y, 1f);
    }
}

/// <summary>
/// Makes a piece lava: a player who touches it takes a killing hit through the game's damage, so
/// it dies, or spends a respawn, the game's way. Each client hits only its own players, so the
/// hit is sent once.
/// </summary>
internal sealed class MapKitLava : MonoBehaviour
{
    /// <summary>How far outside the piece still counts as touching; a body resting on it stops at its surface.</summary>
    private const float Contact = 0.05f;
    /// <summary>Far above any health a player reaches.</summary>
    private const float Lethal = 100000f;

    private void FixedUpdate()
    {
        Vector3 s = transform.lossyScale;
        Vector2 area = new Vector2(Mathf.Abs(s.x) + 2f * Contact, Mathf.Abs(s.y) + 2f * Contact);
        foreach (Collider2D hit in Physics2D.OverlapBoxAll(transform.position, area, transform.eulerAngles.z,
                                                          LayerMask.GetMask("Player")))
        {
            Player p = hit.GetComponentInParent<Player>();
            if (p == null || p.data.dead || !Players.IsLocal(p.data)) continue;
            p.data.healthHandler.CallTakeDamage(Vector2.down * Lethal, hit.transform.position, null, null, true);
        }
    }
}
