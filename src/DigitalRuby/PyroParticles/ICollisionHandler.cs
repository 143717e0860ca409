using UnityEngine;

namespace DigitalRuby.PyroParticles
{
	/// <summary>
	/// Useful interface for classes as a catch all for projectiles colliding with them.
	/// </summary>
	public interface ICollisionHandler
	{
		/// <summary>
		/// Receives the projectile object and the collision data.
		/// </summary>
		void HandleCollision(GameObject obj, Collision c);
	}
}
