/*
 * An empty component that ItemManager's hintManager field references.
 */
using UnityEngine;

public class HintManager : MonoBehaviour {
}
