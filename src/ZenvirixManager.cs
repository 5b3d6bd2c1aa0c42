/*
 * Receives string messages by method name and applies them to the scene: price labels on three buy
 * buttons, money grants for bought tiers, ad removal and logging of sharing results. Awake renames
 * its object to the class name and keeps it across scene loads, so messages addressed to that name
 * reach it.
 */
using UnityEngine;
using System;

#pragma warning disable 0067

public class ZenvirixManager: MonoBehaviour
{
	#region Events to which we are subscribe
    //events
    public static event Action<string> nasaFunkcijaEvent;
	#endregion
	
    private void Awake()
    {
        //Jedinstveno ime za ovu klasu, da se pozivaju sa iOS-a
        this.gameObject.name = this.GetType().ToString();
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Expects "tier#text": medium, large and mega set the label on the first child of
    /// InAppGet_Button0, 1 and 2. For example, "large#4.99" shows 4.99 on button 1. Split always
    /// returns at least one part, and a matching tier without '#' throws IndexOutOfRangeException
    /// when index 1 is read.
    /// </summary>
    public void PriceInApp(string message)
    {
        string[] splitovano = message.Split(new string[] { "#" }, System.StringSplitOptions.None);
        if (splitovano.Length > 0)
        {
            if (splitovano[0] == "medium")
            {
                GameObject.Find("InAppGet_Button0").transform.GetChild(0).gameObject.GetComponent<TextMesh>().text = splitovano[1];
                GameObject.Find("InAppGet_Button0").transform.GetChild(0).gameObject.GetComponent<TextMesh>().AdjustFontSize(true, true);
            }
            else if (splitovano[0] == "large")
            {
                GameObject.Find("InAppGet_Button1").transform.GetChild(0).gameObject.GetComponent<TextMesh>().text = splitovano[1];
                GameObject.Find("InAppGet_Button1").transform.GetChild(0).gameObject.GetComponent<TextMesh>().AdjustFontSize(true, true);
            }
            else if (splitovano[0] == "mega")
            {
                GameObject.Find("InAppGet_Button2").transform.GetChild(0).gameObject.GetComponent<TextMesh>().text = splitovano[1];
                GameObject.Find("InAppGet_Button2").transform.GetChild(0).gameObject.GetComponent<TextMesh>().AdjustFontSize(true, true);
            }
        }
    }

    /// <summary>
    /// Grants 2500, 6000 or 14000 money for medium, large or mega, with particles and sound.
    /// RemoveAds goes to Intro on "Camera intro", and other messages do nothing.
    /// </summary>
    public void InAppPurchased(string message)
    {
        if (message == "medium")
        {
            MyPlayer.AddMoney(2500);
            GameObject.Find("Plusici").particleSystem.Play();
            SoundManager.PlayPoeni();
        }
        else if (message == "large")
        {
            MyPlayer.AddMoney(6000);
            GameObject.Find("Plusici").particleSystem.Play();
            SoundManager.PlayPoeni();
        }
        else if (message == "mega")
        {
            MyPlayer.AddMoney(14000);
            GameObject.Find("Plusici").particleSystem.Play();
            SoundManager.PlayPoeni();
        }
        else if (message == "RemoveAds")
        {
            GameObject.Find("Camera intro").GetComponent<Intro>().RemoveAds();
        }
    }
    /// <summary>
    /// "faceOK#name" logs the name. Only a message with no '#' can match "faceError", and any other
    /// text is ignored.
    /// </summary>
    public void FacebookPosted(string message)
    {
        string[] splitovano = message.Split(new string[] { "#" }, System.StringSplitOptions.None);
        if (splitovano.Length > 1)
        {
            if (splitovano[0] == "faceOK")
            {
                Debug.Log("Uspesno serovanje ili logovanje usera sa imenom: " + splitovano[1]);
            }
        }
        else if (message == "faceError")
        {
            Debug.Log("TODO: obraditi gresku pri serovanju ili logovanju");
        }

    }
}
