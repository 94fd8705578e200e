// Stand-in for the game ROUNDS (Assembly-CSharp, global namespace): Player, CharacterData and
// PlayerManager — one rig per player, its shared state, and the list of players in the match.
using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;

/// <summary>The player's identity on its rig: which player and which team it is.</summary>
public class Player : MonoBehaviour
{
    public int playerID;
    public int teamID;
    public CharacterData data;

    private void Awake()
    {
        data = GetComponent<CharacterData>();
    }
}

/// <summary>The rig's shared state: health, life, grounding, aim and links to every other part.</summary>
public class CharacterData : MonoBehaviour
{
    public Vector3 aimDirection = Vector3.right;
    public List<CardInfo> currentCards = new List<CardInfo>();
    public bool isPlaying;
    public bool dead;
    public bool isStunned;
    public bool isSilenced;
    public bool isGrounded = true;
    public float sinceGrounded;
    public float sinceJump = 1f;
    public int jumps = 1;
    public int currentJumps = 1;
    public float health = 100f;
    public float maxHealth = 100f;

    public Player player;
    public HealthHandler healthHandler;
    public Block block;
    public WeaponHandler weaponHandler;
    public PlayerVelocity playerVel;
    public CharacterStatModifiers stats;
    public GeneralInput input;
    public StunHandler stunHandler;
    public PhotonView view;

    private void Awake()
    {
        player = GetComponent<Player>();
        healthHandler = GetComponent<HealthHandler>();
        block = GetComponent<Block>();
        weaponHandler = GetComponent<WeaponHandler>();
        playerVel = GetComponent<PlayerVelocity>();
        stats = GetComponent<CharacterStatModifiers>();
        input = GetComponent<GeneralInput>();
        stunHandler = GetComponent<StunHandler>();
        view = GetComponent<PhotonView>();
    }

    private void Update()
    {
        if (input != null && input.aimDirection != Vector3.zero) aimDirection = input.aimDirection.normalized;
        if (!isGrounded) sinceGrounded += TimeHandler.deltaTime;
        sinceJump += TimeHandler.deltaTime;
    }
}

/// <summary>Keeps every player in the match and answers who is on which team.</summary>
public class PlayerManager : MonoBehaviour
{
    public static PlayerManager instance;

    public List<Player> players = new List<Player>();

    private void Awake()
    {
        instance = this;
    }

    public Player[] GetPlayersInTeam(int teamID)
    {
        var list = new List<Player>();
        foreach (var p in players)
            if (p != null && p.teamID == teamID) list.Add(p);
        return list.ToArray();
    }

    public Player GetPlayerWithID(int playerID)
    {
        foreach (var p in players)
            if (p != null && p.playerID == playerID) return p;
        return null;
    }

    /// <summary>A new point: every player back to full life, their respawns rearmed.</summary>
    public void RevivePlayers()
    {
        foreach (var p in players)
            if (p != null && p.data != null) p.data.healthHandler.Revive(true);
    }
}
