/*
 * Memberless marker that MapManager attaches to generated map lines.
 */
using UnityEngine;

public class ObjFinderComponent : MonoBehaviour
{
}
