// Stand-in for the game ROUNDS (Assembly-CSharp, global namespace): Block — the player's block on
// its button with a cooldown; a block opens a short window in which hits are blocked and tells
// every listener through BlockAction with what triggered it — and BlockTrigger's trigger types.
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public class Block : MonoBehaviour
{
    /// <summary>How long after a block hits are still blocked.</summary>
    private const float BlockWindow = 0.3f;

    public float cooldown = 4f;
    public float cdMultiplier = 1f;
    /// <summary>Seconds since the cooldown last started.</summary>
    public float counter = 1000f;
    /// <summary>Seconds since the last block.</summary>
    public float sinceBlock = 1000f;

    public Action<BlockTrigger.BlockTriggerType> BlockAction;

    private CharacterData data;

    private void Awake()
    {
        data = GetComponentInParent<CharacterData>();
    }

    private void Update()
    {
        // A card's Block only carries numbers.
        if (data == null) return;
        counter += TimeHandler.deltaTime;
        sinceBlock += TimeHandler.deltaTime;
        if (data.input.shieldWasPressed && data.isPlaying && !data.dead && !data.isStunned && !data.isSilenced)
            TryBlock();
    }

    public bool IsBlocking()
    {
        return sinceBlock < BlockWindow;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public float Cooldown()
    {
        return cooldown * cdMultiplier;
    }

    /// <summary>Blocks if the cooldown has run out, and starts it again.</summary>
    private void TryBlock()
    {
        if (counter < Cooldown()) return;
        CallDoBlock(true);
        counter = 0f;
    }

    /// <summary>
    /// A block: unless it is effects only, the block window opens (and, unless dontSetCD, the
    /// cooldown restarts); then every BlockAction listener hears the trigger type.
    /// </summary>
    public void CallDoBlock(bool firstBlock, bool dontSetCD = false, BlockTrigger.BlockTriggerType triggerType = BlockTrigger.BlockTriggerType.Default, Vector3 useBlockPos = default(Vector3), bool onlyBlockEffects = false)
    {
        if (!onlyBlockEffects)
        {
            sinceBlock = 0f;
            if (!dontSetCD) counter = 0f;
        }
        BlockAction?.Invoke(triggerType);
    }
}

public class BlockTrigger : MonoBehaviour
{
    public enum BlockTriggerType
    {
        Default,
        Echo
    }
}
