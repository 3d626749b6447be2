/*
 * Hides a breakable car part when a collision on its own collider is hard enough, measured as
 * speed along the contact normal.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class DestroybleCarElement : MonoBehaviour 
{
    public float destroyPower = 6;

	void Start () 
	{
	
	}
	
	
	public void Coll(Collision collision)
	{
		for(int i = 0; i < collision.contacts.Length; i++)
		{	
			if (collision.contacts[i].thisCollider == GetComponent<Collider>())
			{
				// Example: relative velocity (0,0,10) with normal (0,0,1) gives 10, above the
				// default 6, so the part is hidden.
				float power = Vector3.Project(collision.relativeVelocity, collision.contacts[i].normal).magnitude;
				
				if (power > destroyPower)
				{
					gameObject.SetActive(false);
				}
			}
		}
	}
}
