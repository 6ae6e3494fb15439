/*
 * Pulses a UI Text's alpha down and up by 0.02 per frame, reversing past 0 or 1, so one full cycle
 * takes about 100 frames.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeText : MonoBehaviour {

    Text txt;
	// Use this for initialization
	void Start () {
		txt = GetComponent<Text>();
	}
	
    private float fadeValue = 1;
    private bool fade=true;
	// Update is called once per frame
	void Update () {
         if(fade){
            fadeValue -= 0.02f;
            if(fadeValue<0) fade=false;
        }else{
            fadeValue += 0.02f;
            if(fadeValue>1) fade=true;
        }
        txt.color = new Color(txt.color.r,txt.color.g,txt.color.b, fadeValue);
	}
}
