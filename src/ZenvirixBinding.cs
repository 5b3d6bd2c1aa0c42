/*
 * Empty component class; attaching it adds no behaviour to its object.
 */
using UnityEngine;

public class ZenvirixBinding : MonoBehaviour {
}
