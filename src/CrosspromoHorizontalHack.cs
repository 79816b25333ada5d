/*
 * Moves the first two entries of one table under another.
 */
using UnityEngine;

public class CrosspromoHorizontalHack : MonoBehaviour {
	public GameObject CommonAppsTable;
	public GameObject SideAppsTable;

	public void MoveTwoAppsToSideTable () {
		if (CommonAppsTable.transform.childCount >= 2){
			// Index 0 is taken twice because the first move shifts the next child down to 0.
			CommonAppsTable.transform.GetChild(0).SetParent (SideAppsTable.transform);
			CommonAppsTable.transform.GetChild(0).SetParent (SideAppsTable.transform);
		}
	}
}
