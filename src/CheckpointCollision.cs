/*
 * On Player contact, a court point plays the doors button animation and sets gGame's peopleMayGo
 * flag; other entries call Continue on the parent Sto, and leaving a court point undoes both.
 */
using UnityEngine;

public class CheckpointCollision : MonoBehaviour
{
	public Animation doorsButtonAnimation;
	public bool isCourtPoint;

	Sto sto;
	gGame _gg;

	void Awake ()
	{
		sto = GetComponentInParent<Sto> ();
		_gg = GameObject.Find ("Camera").GetComponent<gGame> ();
	}

	void OnTriggerEnter (Collider otherCollider)
	{
		if (otherCollider.tag == "Player") {
			// Re-entering while the animation plays or the flag is already set falls through to
			// Continue.
			if (isCourtPoint && !doorsButtonAnimation.isPlaying && !_gg.peopleMayGo) {
				doorsButtonAnimation.Play ();
				_gg.peopleMayGo = true;
			} else 
			{
				sto.Continue ();
			}
		}
	}
	
	void OnTriggerExit (Collider otherCollider)
	{
		if (otherCollider.tag == "Player" && isCourtPoint) 
		{
			if(doorsButtonAnimation.isPlaying && _gg.peopleMayGo)
			{
			doorsButtonAnimation.Stop ();
			_gg.peopleMayGo = false;
			}
		}
	}	
}
