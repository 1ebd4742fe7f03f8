/*
 * Sinks a building in stages and shakes it. Start measures objects tagged BuildingDestroy and
 * picks a stage count and per-stage drop distances. A fall is started directly by triggerFall,
 * after a delay through Fall, or by hitByBullet when health lands on a stage threshold. Each fall
 * plays a sound, vibrates, moves the dust container under the building, pays cash and lets Update
 * lerp down to targetPos. Every arrival uses up one stage until none are left and UIManager is
 * told. triggerShake separately jitters x and z for a set number of frames.
 */
using UnityEngine;
using System.Collections;

public class Shake : MonoBehaviour
{
	public bool readyForShake;
	[SerializeField] bool debug;
	[SerializeField] float speed = 25.0F;
	[SerializeField] float amount = 0.04F;

	int shakeTime = 0;

	/// <summary>
	/// heightRange and buildingFallStages are parallel arrays, and the last range the height
	/// exceeds wins: a height of 45 exceeds 0, 20 and 40, so the building gets 3 stages, while a
	/// height of 0 exceeds none and leaves stage at 0.
	/// </summary>
	float[] heightRange = new float[]{0,20,40,150, 200};
	int[] buildingFallStages = new int[]{2,2,3,3,3};
	int[] healthOnStages = new int[]{ };
	int[] fallOnStages = new int[]{ };

	float buildingHealth = 100;
	int buildingCurrentHealth = 100;

	int stage = 0;
	int currentStage = 0;
	float buildingHeight = 0;
	float movingHeight = 0;
	public bool alive = false;
	public bool startMovingDown = false;

	Vector3 targetPos;
	float fallspeed = 0.04f;
	bool takeCollision = true;

	void Start()
	{
		alive = true;
		takeCollision = true;
		currentStage = 0;
		buildingCurrentHealth = (int)buildingHealth;
		if (gameObject.tag == Tag.BUILDING_DESTROY) {
			if (  transform.GetComponent<Renderer> ()!= null) {
				buildingHeight = transform.GetComponent<Renderer> ().bounds.size.y;

			} else {
				buildingHeight = transform.GetChild (0).transform.GetComponent<Renderer> ().bounds.size.y;
			}
		for (int i = 0; i < heightRange.Length; i++) {
			if (buildingHeight > heightRange [i]) {
				stage = buildingFallStages [i];
			}
		}
		// Each stage drops the height split evenly, clamped to 2..100: a height of 45 over 3
		// stages gives 15.
		movingHeight = Mathf.Clamp (buildingHeight / stage, 2, 100);
			if (movingHeight == float.PositiveInfinity) {
					movingHeight = 2;
			}
			if (debug) {
			Debug.Log (stage + " < - > " + buildingHeight + " < - > " + movingHeight);
			}
		}
		// Untagged objects keep stage 0, so both arrays are empty for them.
		healthOnStages = new int[stage];
		fallOnStages = new int[stage];
		for (int i = stage-1; i >=0 ; i--) {
			// Integer division sets the thresholds: with 3 stages they are 0, 33 and 66.
			healthOnStages [i] = (int)buildingHealth / stage * i;
			if (i == stage - 1) {
				// The last stage drops an extra 50 units, so 3 stages of 15 give drops of {15, 15,
				// 65}.
				fallOnStages [i] = (int)movingHeight + 50;
			} else {
				fallOnStages[i] = (int)movingHeight;
			}
		}
		targetPos = new Vector3 (transform.position.x, transform.position.y - movingHeight, transform.position.z);
		if (debug) {
			Debug.Log (fallOnStages [currentStage] + " " + targetPos);
		}
	}

	void Update()
	{

		if (startMovingDown && stage!=0 && gameObject.tag == Tag.BUILDING_DESTROY) {
			// A fixed factor of 0.04 covers 4% of the remaining gap each frame, so the motion
			// eases out and depends on frame rate. Arrival is declared within 0.1 units.
			transform.position = Vector3.Lerp (transform.position, targetPos, fallspeed);
			float distance = Vector3.Distance (transform.position, targetPos);
			if (distance < 0.1) {
				startMovingDown = false;
				// stage counts the falls still left and is also the loop bound in hitByBullet, so
				// decrementing it narrows which thresholds can still trigger.
				stage--;
				if (stage <= 0) {
					alive = false;
					UIManager.Instance.BuildingDistructionStatus ();
					if (debug) {
					Debug.Log (fallOnStages [currentStage]);
					}
				} else {
					// currentStage picks the next drop from fallOnStages, and the building stays
					// still until another triggerFall sets startMovingDown.
					currentStage++;
					targetPos = new Vector3 (transform.position.x, transform.position.y - fallOnStages [currentStage], transform.position.z);
				}
			}
		}

		// shakeTime counts frames, not seconds.
		if (readyForShake && shakeTime>0) {
			Vector3 local_pos = new Vector3(transform.position.x, transform.position.y, transform.position.z);
			local_pos.x = Mathf.Sin(Time.time * speed) * amount + local_pos.x;
			local_pos.z = Mathf.Sin(Time.time * speed) * amount + local_pos.z;
			transform.position = local_pos;
			shakeTime--;
			if (shakeTime <=0){
				shakeTime = 0;
				readyForShake =false;
			}
		}
	}
	public void triggerShake(bool shakeInput, int sTime){
		readyForShake = shakeInput;
		shakeTime = sTime;
		VibratePhone ();
	}

	public void triggerFall(int healthDown = 100){
		// Buildings that are no longer alive, or still inside the 3 second cooldown, ignore
		// further falls.
		if(!alive || !takeCollision)
			return;
		ZENVOVIK.MainManager.MAIN_MANAGER.soundManager.BuildingDestruction (transform);
		VibratePhone ();
		takeCollision = false;
		StartCoroutine (waitForNextCollison(3));
		 // A scene object named ParticalContainer with a ParticalManager must exist.
		 GameObject destroyContainer = GameObject.Find ("ParticalContainer");
		destroyContainer.transform.position =new Vector3 (transform.position.x, 0, transform.position.z);
		startMovingDown = true;
		// Every accepted fall pays a fixed 100 cash.
		UIManager.Instance.RecieveCash (100);
		destroyContainer.GetComponent<ParticalManager> ().particleEmission(true);
	}
	public void Fall (float delay) {
		StartCoroutine (fallDelay (delay));
	}
	public IEnumerator fallDelay(float delay)
	{
		yield return  new WaitForSeconds (delay);
		triggerFall (0);
	}

	IEnumerator waitForNextCollison(float waitTime)
	{
		yield return new WaitForSeconds (waitTime);
		takeCollision = true;
	}

	public void hitByBullet(int damageInput){
		buildingCurrentHealth -= damageInput;
		for (int i = 0; i < stage; i++) {
			// Only exact equality triggers a fall: with thresholds 0, 33 and 66, a 34 damage hit
			// from 100 lands on 66 and falls, while a 33 damage hit lands on 67 and does not.
			if (buildingCurrentHealth == healthOnStages [i]) {
				triggerFall (healthOnStages [i]);
			}
		}
	}

	public void VibratePhone()
	{
		// The main camera must carry a CameraShake component.
		Camera.main.GetComponent<CameraShake> ().ShakeCamera (1, 1);
		if (ZENVOVIK.MainManager.MAIN_MANAGER.vibrationOnOff)
			Handheld.Vibrate ();
	}
}
