using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour {
    Animator animator;
    Image healthImage;
	// Use this for initialization
	void Start () {
        animator = GetComponent<Animator>();
        healthImage = GetComponent<Image>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}


    /// <summary>
    /// fill is the health fraction. Image.fillAmount clamps it to 0..1.
    /// </summary>
    public void UpdateHealthFill(float fill){
        animator.SetBool("Active",true);
        healthImage.fillAmount=fill;
    }
}
