using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI
{
	/// <summary>
	/// The bullet bar's component; GameController looks it up on the reload bars.
	/// </summary>
	public class UIBulletBar : MonoBehaviour
	{
	}
}
