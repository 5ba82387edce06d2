using UnityEngine;

/// <summary>
/// Both Unity callbacks are empty, so attaching it changes nothing.
/// </summary>
public class BoomDestroy : MonoBehaviour {
    
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
