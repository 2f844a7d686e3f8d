/*
 * Spawns pooled creatures at random positions on a repeating timer. Each generated object moves
 * from the creature list (idle pool) to genedCreature (active), and restoreCreature moves it back.
 * Start reads the interval from GameController, but debug development builds force it to 1 second.
 * updateGenCreature restarts the timer with a new interval. OnEmptyGenedChar fires when
 * restoreCreature returns the last active creature.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CreatureGenerator : MonoBehaviour {
	
	public Vector3 minV;
	public Vector3 maxV;
	public List<GameObject> creature;
	public List<GameObject> genedCreature;
	public static System.Action OnEmptyGenedChar;
	public float currentGenCreaturePerSeconds = 1;
	
	
	static CreatureGenerator _Instance;
	
	void Awake() {
		if (FindObjectsOfType(typeof(CreatureGenerator)).Length > 1) {
			Debug.LogWarning("More than 1 CreatureGenerator. Destroy");
			DestroyImmediate(this.gameObject);
			return;
		}
		_Instance = this;
		if (PlatformSettings.GetInstance().isDebug && Debug.isDebugBuild) {
			currentGenCreaturePerSeconds = 1;
		}
	}
	
	public static CreatureGenerator GetInstance() {
		return _Instance;
	}
	
	// Use this for initialization
	void Start () {
		currentGenCreaturePerSeconds = GameController.GetInstance().normalModeGenSec;
		if (PlatformSettings.GetInstance().isDebug && Debug.isDebugBuild) {
			currentGenCreaturePerSeconds = 1;
		}
		InvokeRepeating("genCreature", currentGenCreaturePerSeconds, currentGenCreaturePerSeconds);
	}
	
	
	public void genCreature () {
		// While the pool is empty, each timer tick does nothing until restoreCreature or
		// restoreAll refills it.
		if (creature.Count <= 0 ) {
			return;
		}
		CreaturesResponseController result = creature[0].GetComponent<CreaturesResponseController>();
		if (result != null) {
			result.activeCreature();
			// Generating creature
			creature[0].transform.localPosition = genPosition();
			if (!genedCreature.Contains(creature[0])) {
				genedCreature.Add(creature[0]);
			} else {
				Debug.Log("! Cannot generate creature: already existing");
			}

			// The head is removed even if it was already active; without a
			// CreaturesResponseController it stays at the head, and every later tick logs the
			// warning again.
			creature.RemoveAt(0);
		} else {
			Debug.LogWarning("Cannot create creatures, null ref");
		}
		
	}
	
	public IEnumerator genCreatures (int amount) {
		
		// Spawns one creature per frame, so amount spawns take amount frames; it must run as a
		// coroutine.
		for (int i = 0 ; i < amount ; i++) {
			genCreature();
			yield return null;
		}
	}
	
	public Vector3 genPosition () {
		return new Vector3(
			Random.Range (minV.x, maxV.x),
			Random.Range (minV.y, maxV.y),
			Random.Range (minV.z, maxV.z));
	}
	
	public void restoreCreature (GameObject go) {
		if (!creature.Contains(go)) {
			creature.Add(go);
		} else {
			Debug.LogWarning("! Cannot add creature to pool: already in pool");
		}
		genedCreature.Remove(go);
		// Only this method raises the event; restoreAll empties the active list without it.
		if (genedCreature.Count == 0 && OnEmptyGenedChar != null) {
			OnEmptyGenedChar ();
		}

	}
	
	/// <summary>
	/// Restores the all.
	/// For Reset Button
	/// </summary>
	public void restoreAll () {
		// Walking backward keeps RemoveAt(i) from shifting entries that have not been visited yet.
		for (int i = genedCreature.Count - 1 ; i >= 0 ; i--) {
			
			genedCreature[i].SetActiveRecursively(false);
			creature.Add(genedCreature[i]);
			genedCreature.RemoveAt(i);
		}
	}
	
	/// <summary>
	/// Called by upgrades
	/// </summary>
	/// <param name="genTime">Gen time.</param>
	public void updateGenCreature(float genTime) {
		// Cancelling first leaves a single repeating timer; the next spawn then waits a full
		// genTime.
		CancelInvoke("genCreature");
		currentGenCreaturePerSeconds = genTime;
		InvokeRepeating("genCreature", currentGenCreaturePerSeconds, currentGenCreaturePerSeconds);
	}
}
