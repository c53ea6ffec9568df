using UnityEngine;

public class EffectDestory : MonoBehaviour
{
    public float mTime = 0.5f;
	// Use this for initialization
	void Start ()
	{
        // Scheduled once in Start, so changing mTime after Start has no effect.
        Invoke("Destroy", mTime);
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    /// <summary>
    /// Invoked by name. The call inside takes an argument, so it resolves to Object.Destroy.
    /// </summary>
    void Destroy()
    {
        Destroy(this.gameObject);
    }
}
