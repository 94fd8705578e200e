// Stand-in for the game ROUNDS (Assembly-CSharp, global namespace): the player's own physics —
// PlayerVelocity (velocity and mass; each fixed step gravity pulls and the body moves),
// PlayerCollision (stops the body on terrain, sliding along it, and knows whether it stands on
// ground), Gravity (the pull), PlayerMovement (running along the input) and PlayerJump (the jump on
// its press).
using System.Runtime.CompilerServices;
using UnityEngine;

public class PlayerVelocity : MonoBehaviour
{
    internal Vector2 velocity;
    internal float mass = 100f;
    // Read by the plug-in's physics patch; nothing here stops a body's simulation or makes it kinematic.
    internal bool simulated = true;
    internal bool isKinematic = false;

    private CharacterData data;
    private Gravity gravity;

    private void Awake()
    {
        data = GetComponent<CharacterData>();
        gravity = GetComponent<Gravity>();
    }

    /// <summary>An impulse: a change of momentum now.</summary>
    internal void AddForce(Vector2 impulse)
    {
        velocity += impulse / mass;
    }

    /// <summary>Gravity pulls, then the body moves by its velocity (PlayerCollision keeps it out of the terrain).</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void FixedUpdate()
    {
        if (!data.isPlaying) return;
        float dt = TimeHandler.fixedDeltaTime;
        velocity += Vector2.down * gravity.gravityForce * dt;
        transform.position += (Vector3)(velocity * dt);
    }
}

/// <summary>
/// Keeps the body out of the terrain (layer Default): each fixed step it sweeps the way the body
/// went since the last step, stops it at the first surface it meets, sliding along it, and tells
/// whether it stands on ground. A teleport asks it to skip the sweep for a few steps.
/// </summary>
public class PlayerCollision : MonoBehaviour
{
    /// <summary>Gap kept between the body and the terrain it touches.</summary>
    private const float Skin = 0.01f;

    private Vector2 lastPos;
    private int ignoreWallFor;
    private CharacterData data;
    private CircleCollider2D cirCol;

    private void Awake()
    {
        data = GetComponent<CharacterData>();
        cirCol = GetComponent<CircleCollider2D>();
        lastPos = transform.position;
    }

    public void IgnoreWallForFrames(int frames)
    {
        ignoreWallFor = frames;
    }

    private void FixedUpdate()
    {
        Vector2 pos = transform.position;
        if (ignoreWallFor > 0 || !data.isPlaying)
        {
            if (ignoreWallFor > 0) ignoreWallFor--;
            lastPos = pos;
            return;
        }
        Vector2 delta = pos - lastPos;
        if (delta.sqrMagnitude > 1e-10f) pos = Sweep(lastPos, delta);
        pos = PushOut(pos);
        transform.position = new Vector3(pos.x, pos.y, transform.position.z);
        lastPos = pos;
    }

    /// <summary>A body that overlaps terrain (it grew, or was put there) is pushed out to its surface.</summary>
    private Vector2 PushOut(Vector2 pos)
    {
        float radius = cirCol.radius * Mathf.Abs(transform.lossyScale.x);
        foreach (var col in Physics2D.OverlapCircleAll(pos, radius, LayerMask.GetMask("Default")))
        {
            if (col.isTrigger) continue;
            Vector2 away = pos - col.ClosestPoint(pos);
            float d = away.magnitude;
            // A centre inside the terrain has no way out to tell.
            if (d < 1e-5f || d >= radius + Skin) continue;
            Vector2 n = away / d;
            pos += n * (radius + Skin - d);
            float against = Vector2.Dot(data.playerVel.velocity, n);
            if (against < 0f) data.playerVel.velocity -= n * against;
            if (n.y > 0.6f)
            {
                data.isGrounded = true;
                data.sinceGrounded = 0f;
                data.currentJumps = data.jumps;
            }
        }
        return pos;
    }

    /// <summary>Where the body ends up going from <paramref name="from"/> by <paramref name="delta"/> through the terrain.</summary>
    private Vector2 Sweep(Vector2 from, Vector2 delta)
    {
        Vector2 pos = from;
        var vel = data.playerVel;
        float radius = cirCol.radius * Mathf.Abs(transform.lossyScale.x);
        int mask = LayerMask.GetMask("Default");
        bool grounded = false;
        for (int iteration = 0; iteration < 4 && delta.sqrMagnitude > 1e-10f; iteration++)
        {
            float distance = delta.magnitude;
            Vector2 dir = delta / distance;
            RaycastHit2D blocking = default(RaycastHit2D);
            foreach (var hit in Physics2D.CircleCastAll(pos, radius, dir, distance + Skin, mask))
            {
                // Surfaces the body moves along or away from do not stop it.
                if (hit.collider.isTrigger || Vector2.Dot(hit.normal, dir) >= 0f) continue;
                blocking = hit;
                break;
            }
            if (!blocking)
            {
                pos += delta;
                break;
            }
            float travel = Mathf.Max(0f, blocking.distance - Skin);
            pos += dir * travel;
            Vector2 n = blocking.normal;
            if (n.y > 0.6f) grounded = true;
            delta -= dir * travel;
            float into = Vector2.Dot(delta, n);
            if (into < 0f) delta -= n * into;
            float against = Vector2.Dot(vel.velocity, n);
            if (against < 0f) vel.velocity -= n * against;
        }
        data.isGrounded = grounded;
        if (grounded)
        {
            data.sinceGrounded = 0f;
            data.currentJumps = data.jumps;
        }
        return pos;
    }
}

public class Gravity : MonoBehaviour
{
    /// <summary>The downward pull on the player, in units per second squared.</summary>
    public float gravityForce = 20f;
}

/// <summary>Runs the player toward the input direction at its movement speed, less any slow.</summary>
public class PlayerMovement : MonoBehaviour
{
    /// <summary>Running speed at movement speed 1, in units per second.</summary>
    public float movementForce = 10f;

    private CharacterData data;

    private void Awake()
    {
        data = GetComponent<CharacterData>();
    }

    private void FixedUpdate()
    {
        if (!data.isPlaying || data.dead) return;
        var vel = data.playerVel;
        bool control = !data.isStunned && !data.input.stunnedInput;
        float wanted = control ? Mathf.Clamp(data.input.direction.x, -1f, 1f) : 0f;
        float target = wanted * movementForce * data.stats.movementSpeed * (1f - data.stats.slow);
        // Grip: firm on the ground, weaker in the air, weak while flung; a body in the air with no
        // input keeps most of its speed.
        float grip = data.isGrounded ? 80f : (wanted != 0f ? 30f : 3f);
        if (data.healthHandler.flyingFor > 0f) grip *= 0.1f;
        vel.velocity.x = Mathf.MoveTowards(vel.velocity.x, target, grip * TimeHandler.fixedDeltaTime);
    }
}

/// <summary>Jumps on the jump press while a jump is left (back on the ground, the jumps come back).</summary>
public class PlayerJump : MonoBehaviour
{
    /// <summary>Upward speed of a jump at jump 1, in units per second.</summary>
    public float upForce = 15f;

    private CharacterData data;

    private void Awake()
    {
        data = GetComponent<CharacterData>();
    }

    private void Update()
    {
        if (!data.input.jumpWasPressed || !data.isPlaying || data.dead) return;
        if (data.isStunned || data.currentJumps <= 0 || data.sinceJump < 0.1f) return;
        data.currentJumps--;
        data.sinceJump = 0f;
        data.isGrounded = false;
        data.playerVel.velocity.y = upForce * data.stats.jump;
    }
}
