// Stand-in for UnityEngine (Unity engine): ParticleSystem's main module start colour, kept on the
// system so a run can read it back. No particles are simulated.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        Color startColor = Color.white;

        /// <summary>A handle onto the system, as in Unity: setting through a copy changes the system.</summary>
        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public MinMaxGradient startColor
            {
                get { return new MinMaxGradient(system.startColor); }
                set { system.startColor = value.color; }
            }
        }

        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color)
            {
                this.color = color;
            }

            public Color color { get; set; }
        }
    }
}
