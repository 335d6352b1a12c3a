/*
 * Each physics step, pushes the rigidbody in the XZ plane by direction.x and direction.y, scaled
 * by Perlin noise of its position and time, with direction.z setting the noise frequency.
 */
using UnityEngine;

public class ConstantRandForce : MonoBehaviour {

	[SerializeField] private Vector3 direction;
	private Rigidbody thisRigid;

	void Start ()
	{
		thisRigid = GetComponent<Rigidbody>();
	}
	

	void FixedUpdate ()
	{
		thisRigid.AddForce(new Vector3(direction.x, 0, direction.y) * Mathf.PerlinNoise((direction.x + thisRigid.position.x)*Time.time * direction.z, (direction.y + thisRigid.position.z)*Time.time * direction.z));
	}
}
