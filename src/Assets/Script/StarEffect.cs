/*
 * On each enable, crossfades the Animator to its Star state over 0.8 s; OnActive shows objs[0] and
 * hides objs[1].
 */
using UnityEngine;

public class StarEffect : MonoBehaviour
{
    public Animator ani;

    public GameObject[] objs;
    // Use this for initialization
    void Start () 
    {
        ani = this.gameObject.GetComponent<Animator>();
    }

    public void OnActive()
    {
        objs[0].SetActive(true);
        objs[1].SetActive(false);
    }

    void OnEnable()
    {
        // Fetched here too, since OnEnable runs before Start on first activation.
        ani = this.gameObject.GetComponent<Animator>();
        ani.CrossFade("Star",0.8f);
    }
	
	// Update is called once per frame
	void Update () 
    {
	}

    void StarEffectBegin()
    {
        ani.CrossFade("Star", 0.8f);
    }
}
