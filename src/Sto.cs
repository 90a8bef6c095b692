/*
 * Rewards or advances missions when the player's car stops at this spot. Every 10th frame, if the
 * car's speed is at most 3.5, it is within 6 units and gGame's curPP equals maxPP, Reward and then
 * Continue run, each only if its own flag is set.
 */
using UnityEngine;

public class Sto : MonoBehaviour {
	private Transform _car;
	
	public bool doContinueMissions = false;
	public bool doReward = false;
	private int frame = 0;
	
	private gGame _gg;
	private CheckpointCollision chck;
	// Use this for initialization
	void Start () {
		_car = GameObject.Find(gGame.playerObjectName).transform;
		GameObject go = GameObject.Find("Camera");
		_gg = go.GetComponent<gGame> ();
		chck = GetComponentInChildren<CheckpointCollision> ();

		if (chck != null && chck.isCourtPoint)
			chck.doorsButtonAnimation = _gg.doorsButtonAnimation;
	}
	
	public void SetAct(bool _a)
	{
		transform.FindChild("mod").gameObject.SetActive (_a);
		// Hiding the spot clears both flags, so a stop there triggers nothing until they are set
		// again.
		if (!_a)
		{
			doContinueMissions = false;
			doReward = false;
		}
	}
	// Update is called once per frame
	void Update () 
	{
		// Срабатывает после подъезда
	
		frame++;
		if (frame % 10 == 0) 
		{
			if(_car.GetComponent<Rigidbody>().velocity.magnitude <= 3.5f)
			if ((_car.position - transform.position).magnitude <= 6)
			if (_gg.curPP == gGame.maxPP)
			{
				Reward();
				Continue();
			}
		}
	}
	public void Reward()
	{
		if (doReward)
			_gg.RewardMission ();
	}
	public void Continue()
	{
		if (doContinueMissions)
			_gg.ChooseAnotherMission ();
	}
}
