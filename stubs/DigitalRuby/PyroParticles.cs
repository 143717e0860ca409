// Stand-in for the Pyro Particles asset (DigitalRuby.PyroParticles): the two scripts src names in its delegates.
using UnityEngine;

namespace DigitalRuby.PyroParticles
{
    public class FireProjectileScript : MonoBehaviour { }

    public class MeteorSwarmScript : MonoBehaviour { }
}
