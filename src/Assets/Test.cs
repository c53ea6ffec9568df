/*
 * Moves this object by moveStep on the X or Y axis for each swipe event it receives through
 * EventMgr.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
	public float moveStep = 0.5f;

	// Use this for initialization
	void Start()
	{
		// Each direction maps to one handler, and all four ignore the string parameter.
		EventMgr.AddEventHandler("SwipeUp", SwipeUp);
		EventMgr.AddEventHandler("SwipeDown", SwipeDown);
		EventMgr.AddEventHandler("SwipeLeft", SwipeLeft);
		EventMgr.AddEventHandler("SwipeRight", SwipeRight);
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	void SwipeUp(string param)
	{
		Debug.Log("Up");
		// Translate works in local space by default, so with moveStep 0.5 a swipe up moves half a
		// unit along the object's own up axis.
		transform.Translate(0, moveStep, 0);
	}
	
	void SwipeDown(string param)
	{
		Debug.Log("Down");
		transform.Translate(0, -moveStep, 0);
	}
	
	void SwipeLeft(string param)
	{
		Debug.Log("Left");
		transform.Translate(-moveStep, 0, 0);
	}
	
	void SwipeRight(string param)
	{
		Debug.Log("Right");
		transform.Translate(moveStep, 0, 0);
	}

}
