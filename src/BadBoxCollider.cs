using UnityEngine;
using UnityEngine.SceneManagement;

public class BadBoxCollider : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Any collider entering this trigger counts as the player, because no tag is checked.
    /// </summary>
    void OnTriggerEnter(){
        transform.parent.GetComponent<BadBox>().playerDetected=true;
    }
    void OnTriggerExit(){
        transform.parent.GetComponent<BadBox>().playerDetected=false;
    }
}
