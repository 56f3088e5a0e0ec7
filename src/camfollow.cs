using UnityEngine;

// Keeps the camera at the offset from the train that it had when it took over, looking at the train.
public class camfollow : MonoBehaviour
{
	private Transform target;
	private Vector3 offset;

	void OnEnable ()
	{
		target = GameObject.Find ("Body_Main02").transform;
		offset = transform.position - target.position;
	}

	void Update ()
	{
		transform.position = target.position + offset;
		transform.LookAt (target);
	}
}
