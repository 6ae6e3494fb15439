using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// txt goes to the game manager when the player enters this trigger; clearing available makes the
/// player ignore it.
/// </summary>
public class SignScript : MonoBehaviour
{
    public List<string> txt = new List<string>();
    public bool available = true;


    // Start is called before the first frame update
    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowText()
    {

    }
}
