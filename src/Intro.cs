/*
 * Holds one flag, adsRemoved, which RemoveAds sets to true.
 */
using UnityEngine;

public class Intro : MonoBehaviour {

	public bool adsRemoved = false;

	public void RemoveAds()
	{
		adsRemoved = true;
	}
}
