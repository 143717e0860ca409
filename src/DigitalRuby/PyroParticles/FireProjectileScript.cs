/*
 * Declares a callback signature that receives a FireProjectileScript and a Vector3 position.
 */
using UnityEngine;

namespace DigitalRuby.PyroParticles
{
	public delegate void FireProjectileCollisionDelegate(FireProjectileScript script, Vector3 pos);

	
}
