/*
 * Each time it is enabled, slides the shield rightward from a fixed local start for one second at
 * moveSpeed per second, and plays a closing sound when disabled.
 */
using UnityEngine;

public class Sheilds : MonoBehaviour
{
	public float time;
	public Vector3 startPos;
	public float moveSpeed = 1.8f;
    void Awake()
    {
        startPos = transform.localPosition;
    }
	void Start()
	{
    }
    void OnEnable()
    {
		time = 1;

		transform.localPosition = new Vector3 (-0.8f, 0.68f, -1.0f);
    }

	void Update()
    {
		if (time >= 0) 
		{
            Vector3 pos = transform.localPosition;
			// With moveSpeed 1.8, the shield travels about 1.8 units, from x = -0.8 to near x =
			// 1.0.
			pos.x = pos.x + Time.deltaTime * moveSpeed;
			transform.localPosition = new Vector3(pos.x, 0.68f, -1.0f);

			time -= Time.deltaTime;
		}
    }

    void OnDisable()
    {
        ShieldSoundMgr.mInstance.OnPlaySound("ShieldClose");
    }
}
