/*
 * Declares a callback signature that receives a MeteorSwarmScript and one meteor GameObject.
 */
using UnityEngine;

namespace DigitalRuby.PyroParticles
{
	public delegate void MeteorSwarmCollisionDelegate(MeteorSwarmScript script, GameObject meteor);

	
}
