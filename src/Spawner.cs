/*
 * Pools road parts and keeps a short chain of active lanes ahead of the player. Start builds a
 * pool of poolSize parts, half from leftPrefab and half from rightPrefab, links each to the
 * managers, and lays out the start lanes. Each getNextTarget call reads the third active lane and
 * picks the point the player heads to. When that lane's broken side does not match the turn, it
 * also retires the oldest lane, and in every case it appends a fresh part at the chain's end.
 * resetLanes waits player.waitTime, returns all lanes to the pool and builds the start again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;

public class Spawner : MonoBehaviour {

	[SerializeField] private bool enabled = true;
	[SerializeField] private float startY = 17f;
	[SerializeField] private int startLanesAmount = 10;
	[SerializeField] private float despawnDistance  = 30f;
	[SerializeField] private Player player;
	[SerializeField] private int specialPartChance = 10;
	[SerializeField] private int poolSize = 10;
	[SerializeField] private float checkForDespawnInterval = 0.3f;

	[SerializeField] private PointsCounter pointsCounter;
	[SerializeField] private CreditsManager creditsManager;
	[SerializeField] private UnlockableManager unlockableManager;

	[SerializeField] private GameObject leftPrefab;
	[SerializeField] private GameObject rightPrefab;

	private List<EnvironmentPart> activeLaneObjects;
    private List<EnvironmentPart> inactiveParts;
    private List<EnvironmentPart> specialInactiveParts;

    private float lastFrameTime;

    private CreditsObjectsSpawner creditsSpawner;

    /// <summary>
    /// When the serialized enabled flag is off, nothing is set up and both lists stay null, so
    /// despawnAllLanes and spawnStartLanes return early.
    /// </summary>
    private void Start(){
        if (!enabled)
        {
            return;
        }
    	lastFrameTime = Time.time;

        creditsSpawner = GetComponent<CreditsObjectsSpawner>();
        creditsSpawner.setPlayer(player);

    	activeLaneObjects = new List<EnvironmentPart>();
    	inactiveParts = new List<EnvironmentPart>();

    	//create pool
    	for(int i=0;i<poolSize/2;i++){
    		GameObject go = Instantiate(leftPrefab);
            EnvironmentPart part = go.GetComponent<EnvironmentPart>();
            part.unlockableManager = unlockableManager;
            part.init();
            part.pointsCounter = pointsCounter;
            part.creditsManager = creditsManager;
            go.SetActive(false);
            inactiveParts.Add(part);
    	}

    	// With poolSize 10, indices 0–4 come from leftPrefab and 5–9 from rightPrefab; an odd size
    	// such as 11 gives 5 left and 6 right.
    	for(int i=poolSize/2;i<poolSize;i++){
    		GameObject go = Instantiate(rightPrefab);
            EnvironmentPart part = go.GetComponent<EnvironmentPart>();
            part.unlockableManager = unlockableManager;
            part.init();
            part.pointsCounter = pointsCounter;
            part.creditsManager = creditsManager;
            go.SetActive(false);
            go.GetComponent<EnvironmentPart>().unlockableManager = unlockableManager;
            inactiveParts.Add(part);
    	}
    	
    	spawnStartLanes();
    }

    /// <summary>
    /// On a negative dir with a LeftBroken part at index 2, or a positive dir with a RightBroken
    /// one, the player is locked and sent to endPointBroken, and no lane is retired. Any other
    /// nonzero dir returns the normal endPoint and drops index 0, so the next part moves into index
    /// 2. A dir of 0 ends the game and returns null. Index 2 exists because spawnStartLanes leaves
    /// four parts active.
    /// </summary>
    public Transform getNextTarget(int dir){
        EnvironmentPart obj = activeLaneObjects[2];

    	Transform ret = null;
    	if(dir<0 && obj.getType().Equals(EnvironmentPart.Type.LeftBroken)){
            ret = activeLaneObjects[2].endPointBroken;
			player.Lock();
    	}else if(dir<0){
            ret = activeLaneObjects[2].endPoint;
    		despawnOldestLane();
    	}else if(dir>0 && obj.getType().Equals(EnvironmentPart.Type.RightBroken)){
            ret = activeLaneObjects[2].endPointBroken;
			player.Lock();
    	}else if(dir>0){
            ret = activeLaneObjects[2].endPoint;
    		despawnOldestLane();
    	}else{
    		player.endGame();
    	}
    	spawnNewLane();
    	return ret;
    }

    private bool isInRange(float number, float rangeBegin, float rangeEnd){
    	if(number<=rangeEnd && number>=rangeBegin){
    		return true;
    	}
    	return false;
    }

    /// <summary>
    /// The coroutine is started by name, so the rebuild happens player.waitTime seconds later.
    /// </summary>
    public void resetLanes(){
    	StartCoroutine("wait");
    }

    private IEnumerator wait(){
    	yield return new WaitForSeconds(player.waitTime);
    	despawnAllLanes();
    	spawnStartLanes();
    }

    private void despawnAllLanes(){
    	if(activeLaneObjects==null){
    		return;
    	}
    	// Every active part goes back into inactiveParts, and creditsSpawner is told of the reset.
    	foreach(EnvironmentPart obj in activeLaneObjects){
    		obj.getGameObject().SetActive(false);
    		inactiveParts.Add(obj);
    	}
    	activeLaneObjects.Clear();
        creditsSpawner.resetedGame();
    }

    /// <summary>
    /// Index 0 is the oldest part because new parts are always appended at the end.
    /// </summary>
    private void despawnOldestLane(){
    	EnvironmentPart obj = activeLaneObjects[0];
    	obj.getGameObject().SetActive(false);
    	activeLaneObjects.RemoveAt(0);
    	inactiveParts.Add(obj);
    }

    private void spawnNewLane(){
    	// A random pooled part is snapped to the last active part's endPoint and turned 45 degrees
    	// about z: minus after a RightBroken part, plus otherwise. For example, an endPoint at z
    	// angle 90 after a RightBroken part gives 45.
    	int random = Random.Range(0, inactiveParts.Count);
    	EnvironmentPart env = inactiveParts[random];
    	EnvironmentPart obj = activeLaneObjects[activeLaneObjects.Count-1];
    	Vector3 pos = obj.endPoint.position;
    	env.getTransform().position = pos;
    	Vector3 eulerAngles = obj.endPoint.eulerAngles;
    	if(obj.getType().Equals(EnvironmentPart.Type.RightBroken)){
    		eulerAngles.z-=45f;
    	}else{
    		eulerAngles.z+=45f;
    	}
    	env.getTransform().eulerAngles = eulerAngles;
    	inactiveParts.RemoveAt(random);
    	env.getGameObject().SetActive(true);
    	activeLaneObjects.Add(env);
    }

    private void spawnStartLanes(){
    	if(inactiveParts == null){
    		return;
    	}
    	// The first part is parked at (-100,-100,0) and never activated. It only pads index 0, so
    	// the first playable part sits at index 1 and getNextTarget's index 2 is the part after
    	// it.
    	EnvironmentPart part = inactiveParts[0];
    	part.getTransform().position = new Vector3(-100f, -100f, 0f);
    	inactiveParts.RemoveAt(0);
    	activeLaneObjects.Add(part);
    	// Parts are drawn at random until a RightBroken one comes up, so the loop finishes only
    	// once the pool holds a part of that type.
    	do{
    		part = inactiveParts[Random.Range(0, inactiveParts.Count)];
    	}while(!part.getType().Equals(EnvironmentPart.Type.RightBroken));
    	part.getTransform().position = new Vector3(0f, -5f, 0f);
    	part.getTransform().eulerAngles = new Vector3(0f, 0f, 0f);
    	inactiveParts.Remove(part);
    	part.getGameObject().SetActive(true);
        part.setStartObj();
    	activeLaneObjects.Add(part);

        // The player first heads to the start part's own endPoint.
        player.setTarget(part.endPoint);

    	part.disablePhones();
    	// Two more parts are chained in the same way as spawnNewLane, giving four active parts in
    	// all.
    	for(int i=1;i<3;i++){
    		int random = Random.Range(0, inactiveParts.Count);
	    	EnvironmentPart env = inactiveParts[random];
	    	EnvironmentPart obj = activeLaneObjects[activeLaneObjects.Count-1];
	    	Vector3 pos = obj.endPoint.position;
	    	env.getTransform().position = pos;
	    	Vector3 eulerAngles = obj.endPoint.eulerAngles;
	    	if(obj.getType().Equals(EnvironmentPart.Type.RightBroken)){
	    		eulerAngles.z-=45f;
	    	}else{
	    		eulerAngles.z+=45f;
	    	}
	    	env.getTransform().eulerAngles = eulerAngles;
	    	inactiveParts.RemoveAt(random);
	    	env.getGameObject().SetActive(true);
	    	activeLaneObjects.Add(env);
    	}
    }
}
