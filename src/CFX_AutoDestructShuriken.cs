/*
 * Polls the attached particle system every half second, and once neither it nor its children have
 * live particles, deactivates or destroys the object.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
	public bool OnlyDeactivate;
	
	void Start()
	{
		StartCoroutine("CheckIfAlive");
	}
	
	IEnumerator CheckIfAlive ()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.5f);
			if(!GetComponent<ParticleSystem>().IsAlive(true))
			{
				if(OnlyDeactivate)
					this.gameObject.SetActiveRecursively(false);
				else
					GameObject.Destroy(this.gameObject);
				break;
			}
		}
	}
}
