/*
 * Spins a coin. Once collected is set, it spins faster, rises each frame, and after passing local
 * height 5 slows, falls back and fades out. A coin already marked collected at start reports
 * itself to the game manager.
 */
using UnityEngine;

public class CoinScript : MonoBehaviour {

    public float rotation=100f;
    public bool collected=false;
    private float speedY=.5f;
    float alpha = 1;
    bool hideCoin=false;
    public Transform coinTransform;
    public GManager gameManagerScript;
	// Use this for initialization
	void Start () {
		if(collected){
            gameManagerScript = GameObject.FindWithTag("GameManager").GetComponent<GManager>();
            gameManagerScript.AddCoin();
        }
	}
	
	// Update is called once per frame
	void Update () {
        if(collected){
            coinTransform.Rotate(Vector3.up * (rotation*150)  * Time.deltaTime);
            coinTransform.localPosition=new Vector3(coinTransform.localPosition.x, 
                                                    coinTransform.localPosition.y+speedY, 
                                                    coinTransform.localPosition.z);
            if(coinTransform.localPosition.y>5 && !hideCoin){
                hideCoin=true;
            }
            if(hideCoin){
                // speedY starts at 0.5 and drops by 0.1 per frame, so the coin rises about five
                // more frames before falling while it fades.
                speedY-=.1f;
                alpha-=0.06f;
                coinTransform.GetComponent<Renderer>().material.color = new Color(1, 1, 1, alpha);
            }
        }else
		coinTransform.Rotate(Vector3.up * (rotation*40) * Time.deltaTime);
	}
}
