/*
 * Drives the coin's Animator through a small state machine. Other code sets CurrentState to
 * QuickTurn; Update, polling each frame, then starts the spin-down coroutine once and moves to
 * TurnDown. OpenCrosslinksPanel works only from Idle and shows the horizontal cross-links panel
 * when the screen is wider than tall, otherwise the vertical one. Both coroutines ease the
 * animation speed from 5 down to 1 in four 0.2-second steps, 0.8 seconds in all, and then return
 * to Idle.
 */
using UnityEngine;
using System.Collections;

public class SyladexCoinController : MonoBehaviour {

	public enum CoinState {
		Idle,
		QuickTurn,
		TurnDown,
		OpenPanel
	}

	public GameObject CrosspromoCanvas;
	public GameObject VerticalCrosslinks;
	public GameObject HorizontalCrosslinks;
	public  CoinState CurrentState;
	
	private void Start() {
		Debug.Log(Screen.orientation.ToString());
	}

	private void Update() {
		QuickTurnBehaviour();
	}

	private void QuickTurnBehaviour() {
		if (CurrentState == CoinState.QuickTurn) {
			StartCoroutine(TurnDown());
			// Switching state in the same frame keeps the next Update from starting a second
			// coroutine.
			CurrentState = CoinState.TurnDown;
		}
	}

	public void OpenCrosslinksPanel() {
		if (CurrentState == CoinState.Idle) {
			StartCoroutine(OpenCrossLinkPanel());
			CurrentState = CoinState.OpenPanel;
		}
	}
	
	/// <summary>
	/// Pauses the animation for 10 seconds. The state stays Idle, so repeated calls each start
	/// their own timer, and the earliest one to finish restores speed 1.
	/// </summary>
	public void SetZeroSpeed() {
		if (CurrentState == CoinState.Idle) {
			gameObject.GetComponent<Animator>().speed = 0f;
			StartCoroutine (SetSpeed1());
		}
	}

	private IEnumerator TurnDown() {
		float Interval = 0.2f;
		gameObject.GetComponent<Animator>().speed = 5.0f;
		yield return new WaitForSeconds (Interval);
		gameObject.GetComponent<Animator>().speed = 4.0f;
		yield return new WaitForSeconds (Interval);
		gameObject.GetComponent<Animator>().speed = 3.0f;
		yield return new WaitForSeconds (Interval);
		gameObject.GetComponent<Animator>().speed = 2.0f;
		yield return new WaitForSeconds (Interval);
		gameObject.GetComponent<Animator>().speed = 1.0f;
		CurrentState = CoinState.Idle;
	}
	
	private IEnumerator OpenCrossLinkPanel() {
		if (Screen.width > Screen.height){
			HorizontalCrosslinks.SetActive(true);
		} else {
			VerticalCrosslinks.SetActive(true);
		}
		
		float Interval = 0.2f;
		gameObject.GetComponent<Animator>().speed = 5.0f;
		yield return new WaitForSeconds (Interval);
		gameObject.GetComponent<Animator>().speed = 4.0f;
		yield return new WaitForSeconds (Interval);
		gameObject.GetComponent<Animator>().speed = 3.0f;
		yield return new WaitForSeconds (Interval);
		gameObject.GetComponent<Animator>().speed = 2.0f;
		yield return new WaitForSeconds (Interval);
		gameObject.GetComponent<Animator>().speed = 1.0f;
		CurrentState = CoinState.Idle;
	}

	private IEnumerator SetSpeed1() {
		yield return new WaitForSeconds (10f);
		gameObject.GetComponent<Animator>().speed = 1f;
	}
}
