using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StartControl : MonoBehaviour
{
    public Button startBtn;
    public Button quitBtn;

    // Start is called before the first frame update
    void Start()
    {
        // The host activity's startGame is called before the loading scene begins to load.
        startBtn.onClick.AddListener(() =>
        {
            CallAndroidUtil.GetInstance.CallAndroid("startGame");

            SceneManager.LoadSceneAsync("LoadingScene");
        });

        // Quitting is left to the host activity; nothing is unloaded on the Unity side.
        quitBtn.onClick.AddListener(() =>
        {
            CallAndroidUtil.GetInstance.CallAndroid("quitGame");
        });

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
