/*
 * On each press of the primary mouse button, casts a ray from this object's camera through the
 * pointer and opens a store listing if the hit object is Wolf or Balda.
 */
using UnityEngine;

public class CrossPromo : MonoBehaviour {

	public GameObject Wolf;
	public GameObject Balda;

	void Update () 
	{
		if (Input.GetMouseButtonDown(0))
		{
			Ray R = camera.ScreenPointToRay(Input.mousePosition);
			RaycastHit Hit;

			if (Physics.Raycast(R, out Hit))
			{
				if (Hit.collider.gameObject == Wolf)
				{
					//	Open Wolf URL
					Application.OpenURL("market://details?id=com.example.promoapp1");
				}

				if(Hit.collider.gameObject == Balda)
				{
					//	Открывает приложение Balda Online в магазине Google Play
					Application.OpenURL("market://details?id=com.example.promoapp2");
				}
			}
		}

	}
}
