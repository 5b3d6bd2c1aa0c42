using UnityEngine;

public class ZenvirixGame : MonoBehaviour {

    /// <summary>
    /// Start and Update are both empty, so this component does nothing each frame.
    /// </summary>
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
    }
}
