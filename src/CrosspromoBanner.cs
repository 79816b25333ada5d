/*
 * Data holder pairing a banner image address with its link.
 */
using UnityEngine;

public class CrosspromoBanner {

	public string ButtonURL;
	public string ImageURL;

}
