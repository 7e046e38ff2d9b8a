/*
 * Demonstrates LeanTween events on a physics object. A click sends a jump or colour event to every
 * listening instance, and the colour response is delayed by distance from the clicked object, so
 * the change ripples outward. After collisions the body keeps turning at a random rate, and it is
 * always pushed along its local down axis.
 */
using UnityEngine;

public class EventListenersScatteredCS : MonoBehaviour {
	public enum MyEvents{
		CHANGE_COLOR,
		JUMP,
		LENGTH
	}

	private Vector3 towardsRotation;
	private float turnForIter;
	private float turnForLength = 0.5f;

	private Vector3 fromColor;

	void Awake(){
		LeanTween.LISTENERS_MAX = 100;
		// The caps must be set before listeners are added. Two events matches the enum's LENGTH.
		LeanTween.EVENTS_MAX = 2;

		fromColor = new Vector3(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b);
	}
	void Start () {
		LeanTween.addListener(gameObject, (int)MyEvents.CHANGE_COLOR, changeColor);
		LeanTween.addListener(gameObject, (int)MyEvents.JUMP, jumpUp);
	}

	void jumpUp(LTEvent e){
		rigidbody.AddRelativeForce(Vector3.forward * 300);
	}
	
	void changeColor(LTEvent e){
		Transform target = (Transform)e.data;
		float dist = Vector3.Distance(target.position, transform.position);
		Vector3 toColor = new Vector3(Random.Range(0.0f,1.0f),0,Random.Range(0.0f,1.0f));
		// The delay grows by 0.05 s per unit, so an object 10 units away starts 0.5 s later.
		// Ping-pong goes to the random colour and back.
		LeanTween.value(gameObject, updateColor, fromColor, toColor, 0.8f).setRepeat(2).setLoopPingPong().setDelay(dist*0.05f);
	}

	void updateColor(Vector3 v){
		renderer.material.color = new Color(v.x, v.y, v.z);
	}

	void OnCollisionEnter(Collision collision){
		// Contacts with layer 2, Unity's Ignore Raycast layer, are ignored.
		if(collision.gameObject.layer != 2){
			towardsRotation = new Vector3(0,0, Random.Range(-180,180)); 
		}
	}
	void OnCollisionStay(Collision collision){
		if(collision.gameObject.layer != 2){
			turnForIter = 0;
			turnForLength = Random.Range(0.5f,1.5f);
		}
	}

	void FixedUpdate () {
			if(turnForIter < turnForLength){
				rigidbody.MoveRotation(rigidbody.rotation * Quaternion.Euler(towardsRotation * Time.deltaTime));
				turnForIter += Time.deltaTime;
			}
			rigidbody.AddRelativeForce(Vector3.down*4.5f);
	}

	void OnMouseDown(){
		if(Input.GetKey(KeyCode.J)){
			LeanTween.dispatchEvent((int)MyEvents.JUMP);
		}else{
			LeanTween.dispatchEvent((int)MyEvents.CHANGE_COLOR, transform);
		}
		
	}
}
