/*
 * Holds the level's shared state: the coin count against a total, health, the sound setting and
 * the sign dialog. Other scripts call AddCoin, DrainHealth and ShowSignText. Update turns on the
 * game-over image once health runs out or the count reaches the total. continueGame steps through
 * the dialog lines, and after the last line HideSignText clears them and releases the camera.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GManager : MonoBehaviour {

	public Image healthSprite;
	public Text coinsText;

	public int coins = 0;
	public int maxCoins=0;

	public float maxHealth = 100;
	public float health = 100;
	
    AudioSource audioSource;
    public AudioClip coinClip,signClip;
    public Text dialogText;
    public CanvasGroup signCanvasGroup;
    int indexToShow = 0;
    
    public List<string> signTxt = new List<string>();
    Transform camTransform;
	
    public HealthBar healthBarScript;

    GameObject[] bricksObj;
	GameObject[] coinsObj;

    public Image gameOverImg;

    public Button musicOnBtn,musicOffBtn,quitBtn;
    private void Awake() {
        // PlayerPrefs returns 0 for a missing key, so a first run starts muted. Any other stored
        // value turns sound on and writes 1.
        if(PlayerPrefs.GetInt("sound")==0){
            musicOnBtn.gameObject.SetActive(false);
            musicOffBtn.gameObject.SetActive(true);
            AudioListener.volume=0;
        }else{
            PlayerPrefs.SetInt("sound", 1);
            musicOnBtn.gameObject.SetActive(true);
            musicOffBtn.gameObject.SetActive(false);
            AudioListener.volume=1;
        }
        
       
    }
    // Use this for initialization
    void Start () {
		coinsObj = GameObject.FindGameObjectsWithTag("Coin");
		bricksObj = GameObject.FindGameObjectsWithTag("Brick");
		// Each brick counts toward the total as well as each coin. For example, 10 coins and 2
		// bricks give a maxCoins of 12.
		maxCoins = coinsObj.Length+bricksObj.Length;
		
		coinsText.text = coins.ToString()+" / "+maxCoins.ToString();
        
        audioSource=GetComponent<AudioSource>();

        camTransform = GameObject.FindGameObjectWithTag("MainCamera").transform;

        quitBtn.onClick.AddListener(()=>{
            CallAndroidUtil.GetInstance.CallAndroid("quitGame");
        });
	}
	
	// Update is called once per frame
	void Update () {

		if(health>maxHealth)
			health=maxHealth;

		// With maxCoins at 0, coins >= maxCoins holds from the first frame.
		if(health<=0 || coins>=maxCoins)
            gameOverImg.gameObject.SetActive(true);
        
		
	}
    
    public void restart(){
         SceneManager.LoadSceneAsync("LoadingScene");
    }

    public void musicOn(){
        PlayerPrefs.SetInt("sound", 0);
        musicOnBtn.gameObject.SetActive(false);
        musicOffBtn.gameObject.SetActive(true);
        AudioListener.volume=0;
    }
    public void musicOff(){
         PlayerPrefs.SetInt("sound", 1);
         musicOnBtn.gameObject.SetActive(true);
         musicOffBtn.gameObject.SetActive(false);
         AudioListener.volume=1;
    }
    
    public void continueGame(){
        if(signTxt.Count > 0   ){
            // With three lines, successive calls move the index from 0 to 1 to 2, and the next
            // call hides the dialog and resets the index to 0.
            if(indexToShow < signTxt.Count -1){
                indexToShow++;
                dialogText.text = signTxt[indexToShow];
            }else{
                HideSignText();
                indexToShow=0;
            }
        }
    }

    public void ShowSignText(List<string> txt,Transform sign){
        if(sign.GetComponent<SignScript>()){
            sign.GetComponent<SignScript>().available = false;
            sign.GetComponent<ParticleSystem>().enableEmission= false;
        }
        // A copy, so HideSignText's Clear leaves the caller's lines for the next time.
        signTxt=new List<string>(txt);
        // indexToShow is 0 here whenever the previous dialog ran to its end, because continueGame
        // resets it when hiding.
        dialogText.text = signTxt[indexToShow];
        signCanvasGroup.alpha=1;
        audioSource.PlayOneShot(signClip);
        Transform t = sign.transform.Find("CameraSnap");
        camTransform.GetComponent<Camera3dWorld>().SnapCamera(t);
    }

    public void HideSignText(){
        
        
        signTxt.Clear();
        signCanvasGroup.alpha=0;
        audioSource.PlayOneShot(signClip);
        camTransform.GetComponent<Camera3dWorld>().ReleaseCamera();
        
    }
	public void AddCoin(){
        audioSource.PlayOneShot(coinClip);
		coins++;
		coinsText.text = coins.ToString()+" / "+maxCoins.ToString();
	}
	
	public void DrainHealth(float dmg){
		health -= dmg;
        // The fill is health over maxHealth; for example, 25 damage from 100 gives 0.75.
        healthBarScript.UpdateHealthFill(health/maxHealth);
	}
}
