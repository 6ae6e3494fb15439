using UnityEngine;

public class FullScreen : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Each call flips the current state, so it both enables and disables.
    /// </summary>
    public void EnableFullScreen(){
        Screen.fullScreen = !Screen.fullScreen;
    }
}
