/*
 * Declares an empty component in the DraveZo namespace, with no behavior.
 */
using UnityEngine;

namespace DraveZo
{
	public class BreakableObjectsTool : MonoBehaviour {
		
	}

}
