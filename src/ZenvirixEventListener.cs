/*
 * Component with no members, so it contributes no behaviour when attached.
 */
using UnityEngine;

public class ZenvirixEventListener : MonoBehaviour
{

}
