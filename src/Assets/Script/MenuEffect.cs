/*
 * Caches its Animator on each enable and offers two methods: one hides the detail panels, the
 * other hides the player button group.
 */
using UnityEngine;

public class MenuEffect : MonoBehaviour {
	public Animator ani;
	public GameObject playerDetail;
	public GameObject weaponDetail;
	public GameObject playerButtons;
	public void OnEnable() 
	{
		ani = this.gameObject.GetComponent<Animator>();
		
	}
	public void canvasRootEffect()
	{
		weaponDetail.SetActive(false);
		playerDetail.SetActive(false);

	}
	public void canvasRootEffect2()
	{
		playerButtons.SetActive(false);
	}
}
