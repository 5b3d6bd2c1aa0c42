using UnityEngine;

public class QuadItem : MonoBehaviour {

	public int price;
	public bool bought = false;

	// Kupuje predmet kad je klik animacija gotova, ako igrac ima dovoljno novca
	public void KliknutAnimacijaGotova()
	{
		if (MyPlayer.money >= price)
		{
			MyPlayer.AddMoney(-price);
			bought = true;
		}
	}
}
