/*
 * Declares an empty component with no members, marked to run in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CombineChildren : MonoBehaviour {
}
