using UnityEngine;

/// <summary>
/// Lists hidden items in an explicit order. HiddenSelectUI uses this list instead of the children
/// of targetHiddContent.
/// </summary>
public class HiddenContent : MonoBehaviour {
    public Transform[] hiddenContent;
	// Use this for initialization
	void Start () {
		
	}
}
