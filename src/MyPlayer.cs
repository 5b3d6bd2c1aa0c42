/*
 * Static player state: a photo-mode flag and money, which AddMoney shifts by any amount.
 */
using UnityEngine;

public class MyPlayer : MonoBehaviour {

	public static bool isInPhotoMode = false;
	public static int money = 0;

	public static void AddMoney(int amount)
	{
		money += amount;
	}
}
