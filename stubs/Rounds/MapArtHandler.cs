// Stand-in for the game ROUNDS (Assembly-CSharp, global namespace): ArtHandler and ArtInstance, the
// background themes. Each theme (an ArtInstance) has particle systems drifting behind the map; the
// game switches between themes.
using System;
using UnityEngine;

public class ArtHandler : MonoBehaviour
{
    public static ArtHandler instance;

    public ArtInstance[] arts = new ArtInstance[0];

    private void Awake()
    {
        instance = this;
    }
}

[Serializable]
public class ArtInstance
{
    public ParticleSystem[] parts = new ParticleSystem[0];
}
