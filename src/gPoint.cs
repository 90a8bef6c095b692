/*
 * Waypoint trigger that steers bots: each id is the name of a GameObject, and a Bot-tagged
 * collider entering gets a random id as its next point along with that object's position.
 */
using UnityEngine;

public class gPoint : MonoBehaviour {

	public int[] id;
	public Vector3 _pv = Vector3.zero;
	
	void Awake () {
		this._pv = GameObject.Find(id[Random.Range(0, id.Length)].ToString()).transform.position;
	}
	
	void OnTriggerEnter(Collider coll) {
		if (coll.tag == "Bot") {
			var rnid = id[Random.Range(0, id.Length)];
			coll.GetComponent<BotName>().car.botPoint = rnid;
			coll.GetComponent<BotName>().car.botPT = GameObject.Find(rnid.ToString()).transform.position;
		}
	}
	
	void Update () {
	
	}
}
