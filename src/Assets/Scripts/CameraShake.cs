/*
 * Shakes the camera by jittering its local position around the position captured when the
 * component is enabled, for as long as the countdown in shake stays above zero. InitSnake starts a
 * countdown. Update then offsets the camera each frame while time runs at normal scale, and puts
 * it back once the countdown runs out.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {

	public static CameraShake mInstance = null;
	//抖动就在于不停变换摄像机的位置
	public Transform camTransform;
	//抖动持续时间
	public float shake;


	//抖动幅度，数值越大，幅度越大
	public float shakeAmount = 0.2f;
	public float decreaseFactor = 1f;

	//摄像机的原始位置、也是方位的中心位置
	private Vector3 originalPos;

	public bool shakeFlag = true;
	
	void Awake()
	{
		
		mInstance = this;
		//将如果没有指定camTransform、就将它指向它物体的Transform组件
		if (camTransform == null)
		{
			camTransform = GetComponent(typeof(Transform)) as Transform;
		}

	}

	/// <summary>
	/// A request made while a shake is still running is ignored, so overlapping calls don't
	/// lengthen it.
	/// </summary>
	public void InitSnake(float time){
		if (shake == 0) {
			shake = time; 
		}
	}

	void OnEnable()
	{
		originalPos = camTransform.localPosition;
		shakeFlag = true;
	}

	void Update()
	{
		
		if (shakeFlag&&Time.timeScale == 1) {
			if (shake > 0) {
				camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
				shake -= Time.deltaTime * decreaseFactor;
			} else {
				shake = 0.0f;
				camTransform.localPosition = originalPos;
			}
		}
	}
}
