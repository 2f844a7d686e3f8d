/*
 * Drives one creature sprite, either the player or an enemy, by swapping NGUI atlases and
 * sprite-name prefixes and by tweening its local position. Awake reads the creature name and
 * whether it may move from SwitchProjectController. Start picks the atlas from the level, starts
 * the idle/walk loop, then subscribes to level-up, fever-end and (for the player only)
 * effect-finished events, which OnDestroy removes. The loop runs on Invoke: playIdle schedules
 * randomAnimation, which either idles again or walks. Attack, absorb and death first cancel
 * pending loop calls through stopAllAnimation and then schedule their own follow-up.
 * currentAnimation, currentLv and isFeverMode are shared by all of these paths.
 */
using UnityEngine;
using System.Collections;

public class CreaturesResponseController : MonoBehaviour {
	
	/// <summary>
	/// Raised by clicked, with this controller as the argument.
	/// </summary>
	public static System.Action<CreaturesResponseController> OnClickedTarget;
	/// <summary>
	/// Raised by finishAbsorb after experience is added, carrying the creature's local position at
	/// that moment.
	/// </summary>
	public static System.Action<Vector3> OnFinishAbsorb;
	/// <summary>
	/// Raised by onFinishCharLevelUpEff just before the idle/walk loop restarts.
	/// </summary>
	public static System.Action OnFinishedCharLevelUpEff;
	
	public CreatureType currentCreatureType;
	
	public UISpriteAnimation uisa_root;
	
	public UISprite uis_root;
	
	public TweenPosition tp_root;
	
	/// <summary>
	/// Outside fever mode, seconds for the hit tween and also the delay before the die animation
	/// starts in attByPlayer.
	/// </summary>
	public float attTiming = 0.25f;
	
	/// <summary>
	/// Seconds the Die animation holds before playIdle runs.
	/// </summary>
	private float faintTimeLenght = 30;
	
	/// <summary>
	/// Frame-rate multiplier in fever mode; for example, walk at 3 fps becomes 15 fps.
	/// </summary>
	public int speedUp = 5;
	
	/// <summary>
	/// While isFeverMode is set, this replaces every tween duration and the absorb and die delays.
	/// </summary>
	public float feverModeSpeed = 0.01f;
	
	/// <summary>
	/// Indexed by game level; enemyLv becomes both the atlas index and the level part of sprite
	/// names, and isSpecial switches to specialAtlas.
	/// </summary>
	public CreatureProfile[] creatureProfile;
	
	/// <summary>
	/// Atlas index, and the level number embedded in every sprite name built by playAnimation and
	/// deactiveCreature.
	/// </summary>
	public int currentLv = 0;
	
	private string creatureName;
	
	public Color c_enable = new Color(1, 1, 1, 1);
	
	public Color c_disable = new Color(0, 0, 0, 1);
	
	private CreatureAnimationType currentAnimation;
	
	/// <summary>
	/// minV and maxV bound random walk targets per axis, and their y values scale the draw depth in
	/// LateUpdate.
	/// </summary>
	public Vector3 minV;
	
	public Vector3 maxV;
	
	/// <summary>
	/// When false, the player creature only idles and does not reschedule itself; enemies ignore
	/// this flag for the loop.
	/// </summary>
	private bool canMove;
	
	private bool _isInAbsorbMode = false;
	
	public bool isFeverMode = false;
	
	public TweenScale ts_charLevelup;
	public TweenColor tc_charLevelup;
	
	public UIAtlas[] atlas;
	
	public UIAtlas[] specialAtlas;
	
	/// <summary>
	/// The player uses the game level directly as the atlas index, without going through
	/// creatureProfile.
	/// </summary>
	public void setAsPlayer(){
		updateLv ();
		uis_root.atlas = atlas[currentLv];
	}
	
	void updateLv(){
		currentLv = GameController.GetCurrentLv ();
	}
	
	// Use this for initialization
	void Awake () {
		if (currentCreatureType == CreatureType.Player) {
			creatureName = SwitchProjectController.GetInstance().getProjectTitle (PlatformSettings.currentPlatform.bundleID);		
		} else {
			// An enemy name that is null or empty falls back to the project title.
			if (!string.IsNullOrEmpty (SwitchProjectController.GetInstance ().getEnemyName (PlatformSettings.currentPlatform.bundleID))) {
				creatureName = SwitchProjectController.GetInstance().getEnemyName (PlatformSettings.currentPlatform.bundleID);				
			} else {
				creatureName = SwitchProjectController.GetInstance().getProjectTitle (PlatformSettings.currentPlatform.bundleID);
			}
		}
		canMove = SwitchProjectController.GetInstance().canEnemyMove (PlatformSettings.GetInstance().currentBundleID);

	}
	
	// Use this for initialization
	void Start () {
		if (currentCreatureType == CreatureType.Player) {
			setAsPlayer();
			walkToNextTarget ();
		} else {
			// A level past the last profile takes the last profile.
			if (creatureProfile.Length > GameController.GetCurrentLv ()) {
				// Example: at game level 2 with creatureProfile[2].enemyLv = 1, currentLv becomes
				// 1 and atlas[1] is used.
				currentLv = creatureProfile[GameController.GetCurrentLv ()].enemyLv;
				if (creatureProfile[GameController.GetCurrentLv ()].isSpecial) {
					if (specialAtlas.Length > creatureProfile [GameController.GetCurrentLv ()].enemyLv) {
						uis_root.atlas = specialAtlas [creatureProfile [GameController.GetCurrentLv ()].enemyLv];
					} else {
						// currentLv has already changed here, but the atlas stays as it was.
						Debug.Log("May not happen, no target special atlas");
					}	
				} else {
					uis_root.atlas = atlas[creatureProfile[GameController.GetCurrentLv ()].enemyLv];
				}		
			} else {
				currentLv = creatureProfile[creatureProfile.Length - 1].enemyLv;
				uis_root.atlas = atlas[currentLv];
			}

			
			// Enemies start the random loop directly; the player was sent walking above.
			randomAnimation ();		
		}

		addListener ();
	}
	
	/// <summary>
	/// Pausing stops the sprite animation; on resume it is turned back on after 0.5 s.
	/// </summary>
	void OnApplicationPause(bool b){
		if(!b){
			Invoke ("enableAnimation",0.5f);	
		}else{
			uisa_root.enabled = false;	
		}
	}
	
	void enableAnimation(){
		uisa_root.enabled = true;
	}
	
	/// <summary>
	/// The player-only subscription depends on currentCreatureType, so removeListener must see the
	/// same type for the unsubscribe to match.
	/// </summary>
	void addListener(){
		GameController.OnLevelUp+=onLevelUp;
		
		FeverModeSystemController.OnFeverModeEnd+= onFeverModeEnd;
		if (currentCreatureType == CreatureType.Player) {
			LevelUpViewController.OnFinishEff+=onFinishEff;
		}
	}

	void removeListener(){
		GameController.OnLevelUp-=onLevelUp;
		FeverModeSystemController.OnFeverModeEnd-= onFeverModeEnd;
		if (currentCreatureType == CreatureType.Player) {
			LevelUpViewController.OnFinishEff-=onFinishEff;
		}
	}

	void OnDestroy(){
		removeListener();
	}
	
	/// <summary>
	/// The player picks its atlas through creatureProfile by the same rule as an enemy's Start and
	/// restarts the loop. An enemy is parked at the origin, idle and tinted c_disable.
	/// </summary>
	void onLevelUp(int lv){
		if(currentCreatureType == CreatureType.Player){
			
			if (creatureProfile.Length > GameController.GetCurrentLv ()) {
				currentLv = creatureProfile[GameController.GetCurrentLv ()].enemyLv;
				if (creatureProfile[GameController.GetCurrentLv ()].isSpecial) {
					if (specialAtlas.Length > creatureProfile [GameController.GetCurrentLv ()].enemyLv) {
						uis_root.atlas = specialAtlas [creatureProfile [GameController.GetCurrentLv ()].enemyLv];
					} else {
						Debug.Log("May not happen, no target special atlas");
					}	
				} else {
					uis_root.atlas = atlas[creatureProfile[GameController.GetCurrentLv ()].enemyLv];
				}		
			} else {
				currentLv = creatureProfile[creatureProfile.Length - 1].enemyLv;
				uis_root.atlas = atlas[currentLv];
			}

			
			stopAllAnimation ();
			randomAnimation ();
		}else{
			stopAllAnimation ();
			stopMovement();
			// For an enemy this also schedules randomAnimation after 2 s, so the loop resumes.
			playIdle (2);
			gameObject.transform.localPosition = Vector3.zero;

			uis_root.color = c_disable;
		}
	}
	
	void onFinishEff(){
		if(currentCreatureType == CreatureType.Player){
			// Shows the sprite again 0.2 s after the level-up effect ends.
			StartCoroutine (enableRoot(0.2f));
		}else{
			setAsPlayer();
			playIdle (2);
			ts_charLevelup.ResetToBeginning ();
			ts_charLevelup.Play ();
			
			tc_charLevelup.ResetToBeginning ();
			tc_charLevelup.Play ();
		}
	}
	
	/// <summary>
	/// Notifies listeners first, then resumes the random loop.
	/// </summary>
	public void onFinishCharLevelUpEff(){
		if (OnFinishedCharLevelUpEff != null) {
			OnFinishedCharLevelUpEff ();		
		}
		randomAnimation ();
	}
	
	/// <summary>
	/// Restores the base frame rates used by playAnimation without speedUp. isFeverMode itself is
	/// not changed here.
	/// </summary>
	void onFeverModeEnd(){
		switch(currentAnimation){
		case CreatureAnimationType.Die :
			uisa_root.framesPerSecond = 5 ;
			break;
		case CreatureAnimationType.Eat :
			uisa_root.framesPerSecond = 1;
			break;
		case CreatureAnimationType.Hit :
			uisa_root.framesPerSecond = 2;
			break;
		case CreatureAnimationType.Idle :
			uisa_root.framesPerSecond = 1;
			break;
		case CreatureAnimationType.Walk :
			uisa_root.framesPerSecond = 3;
			break;
		}
	}
	
	IEnumerator enableRoot(float f){
		yield return new WaitForSeconds(f);
		uis_root.enabled = true;
	}
	
	/// <summary>
	/// Every animation goes through here. It resets the sprite animation, sets loop and fps by
	/// type, and builds the prefix name_level_anim_. For example, name Foo, currentLv 2 and Walk
	/// give Foo_2_walk_, with first frame Foo_2_walk_0.
	/// </summary>
	public void playAnimation(CreatureAnimationType cat){
		
		uisa_root.Reset ();
		
		currentAnimation = cat;
		
		string animationName = string.Empty;
		switch(cat){
		case CreatureAnimationType.Die :
			animationName = "dead";
			uisa_root.loop = false;
			uisa_root.framesPerSecond = isFeverMode?5 * speedUp: 5;
			break;
		case CreatureAnimationType.Eat :
			animationName = "eat";
			// Only finishAbsorb clears this flag.
			_isInAbsorbMode = true;
			uisa_root.loop = false;
			uisa_root.framesPerSecond = isFeverMode? 1* speedUp: 1;
			break;
		case CreatureAnimationType.Hit :
			animationName = "att";
			uisa_root.loop = false;
			uisa_root.framesPerSecond = isFeverMode? 2* speedUp: 2;
			break;
		case CreatureAnimationType.Idle :
			animationName = "idle";
			uisa_root.loop = true;
			uisa_root.framesPerSecond = isFeverMode? 1* speedUp: 1;
			break;
		case CreatureAnimationType.Walk :
			animationName = "walk";
			uisa_root.loop = true;
			uisa_root.framesPerSecond = isFeverMode? 3* speedUp: 3;
			break;
		}
		
		string namePrefix = creatureName+"_"+currentLv + "_"+animationName+"_";


		uis_root.spriteName = namePrefix+ "0";
		// Resizes the widget to the first frame before the animation takes over the prefix.
		uis_root.MakePixelPerfect ();
		uisa_root.namePrefix = namePrefix;

	}
	
	public Vector3 getNextPosition(){
		// Each axis is drawn independently within its min and max.
		return new Vector3(Random.Range(minV.x,maxV.x),Random.Range(minV.y,maxV.y),Random.Range(minV.z,maxV.z));
	}
	
	void LateUpdate(){
		
		float y = gameObject.transform.localPosition.y;
		
		// Positive y maps to negative depth and negative y to positive depth, so lower creatures
		// draw in front. For example, with maxV.y = 200, y = 100 gives -50; with minV.y = -200, y
		// = -100 gives 50.
		int i = (int)Mathf.Floor(y>0?y/maxV.y * -100:Mathf.Abs(y)/Mathf.Abs(minV.y) * 100);
		
		// The +1 puts the player over an enemy at the same height.
		uis_root.depth = currentCreatureType == CreatureType.Player? i + 1 :i;
	}
	
	/// <summary>
	/// Eat is left to the finishAbsorb invoke. Hit resumes the loop after 0.5 s. After a walk, a
	/// moving player picks a new action, and everything else idles, which for enemies still
	/// reschedules the loop. Die and Idle do nothing here.
	/// </summary>
	public void finishTransition(){
		switch(currentAnimation){
		case CreatureAnimationType.Eat :
			break;
		case CreatureAnimationType.Hit :
			Invoke ("randomAnimation", 0.5f);
			break;
		case CreatureAnimationType.Walk :
			if(canMove && currentCreatureType == CreatureType.Player){
				randomAnimation ();
			}else{
				playIdle();				
			}

			break;
		}
	}
	
	public void walkToNextTarget(){
		Vector3 v = getNextPosition ();
		
		Vector3 oriScale = gameObject.transform.localScale;
		
		float dist = Vector3.Distance(gameObject.transform.localPosition,v);
		
		playAnimation(CreatureAnimationType.Walk);
		
		tp_root.from = gameObject.transform.localPosition;
		tp_root.to = v;
		// Outside fever mode, duration grows with distance at 0.05 s per unit; for example, 200
		// units take 10 s.
		tp_root.duration = isFeverMode? feverModeSpeed :0.05f * dist;
		tp_root.ResetToBeginning ();
		tp_root.Play (true);
		
		// Only the sign of scale x changes, chosen from the travel direction and the sprite source
		// facing; its magnitude is kept.
		if(gameObject.transform.localPosition.x < v.x){
			if(SwitchProjectController.GetInstance().getCreatureSourceFacing () == CreatureSpriteSourceFacing.Right){
				gameObject.transform.localScale = new Vector3(-Mathf.Abs(oriScale.x), oriScale.y, oriScale.z);
				
			}else{
				gameObject.transform.localScale = new Vector3(Mathf.Abs(oriScale.x), oriScale.y, oriScale.z);	
			}
		}else{
			if(SwitchProjectController.GetInstance().getCreatureSourceFacing () == CreatureSpriteSourceFacing.Right ){
				gameObject.transform.localScale = new Vector3(Mathf.Abs(oriScale.x), oriScale.y, oriScale.z);	
				
			}else{
				gameObject.transform.localScale = new Vector3(-Mathf.Abs(oriScale.x), oriScale.y, oriScale.z);					
			}
		}
	}
	
	/// <summary>
	/// Same turn-and-tween steps as a walk, but with the Hit animation and the fixed attTiming
	/// duration.
	/// </summary>
	public void attTarget(Vector3 toTarget){
		stopAllAnimation ();
		
		Vector3 oriScale = gameObject.transform.localScale;
		
		playAnimation(CreatureAnimationType.Hit);
		
		tp_root.from = gameObject.transform.localPosition;
		tp_root.to = toTarget;
		tp_root.duration = isFeverMode? feverModeSpeed :attTiming;
		tp_root.ResetToBeginning ();
		tp_root.Play (true);
		
		if(gameObject.transform.localPosition.x < toTarget.x){
			if(SwitchProjectController.GetInstance().getCreatureSourceFacing () == CreatureSpriteSourceFacing.Right){
				gameObject.transform.localScale = new Vector3(-Mathf.Abs(oriScale.x), oriScale.y, oriScale.z);
				
			}else{
				gameObject.transform.localScale = new Vector3(Mathf.Abs(oriScale.x), oriScale.y, oriScale.z);	
			}
		}else{
			if(SwitchProjectController.GetInstance().getCreatureSourceFacing () == CreatureSpriteSourceFacing.Right){
				gameObject.transform.localScale = new Vector3(Mathf.Abs(oriScale.x), oriScale.y, oriScale.z);	
				
			}else{
				gameObject.transform.localScale = new Vector3(-Mathf.Abs(oriScale.x), oriScale.y, oriScale.z);					
			}
		}
	}

	public void attByPlayer(Vector3 playerPosition){
		stopAllAnimation ();
		Vector3 oriScale = gameObject.transform.localScale;
		// Freezes the creature where its current tween left it.
		tp_root.enabled = false;
		// Only a player that can move turns toward the attacker; otherwise the facing is set only
		// from the source direction.
		if(canMove && currentCreatureType == CreatureType.Player){
			if(gameObject.transform.localPosition.x < playerPosition.x){
				if(SwitchProjectController.GetInstance().getCreatureSourceFacing () == CreatureSpriteSourceFacing.Right){
					gameObject.transform.localScale = new Vector3(-Mathf.Abs(oriScale.x), oriScale.y, oriScale.z);
					
				}else{
					gameObject.transform.localScale = new Vector3(Mathf.Abs(oriScale.x), oriScale.y, oriScale.z);	
				}
			}else{
				if(SwitchProjectController.GetInstance().getCreatureSourceFacing () == CreatureSpriteSourceFacing.Right){
					gameObject.transform.localScale = new Vector3(Mathf.Abs(oriScale.x), oriScale.y, oriScale.z);	
					
				}else{
					gameObject.transform.localScale = new Vector3(-Mathf.Abs(oriScale.x), oriScale.y, oriScale.z);					
				}
			}
		}else{
			if(SwitchProjectController.GetInstance().getCreatureSourceFacing () == CreatureSpriteSourceFacing.Right){
				gameObject.transform.localScale = new Vector3(Mathf.Abs(oriScale.x), oriScale.y, oriScale.z);	
				
			}else{
				gameObject.transform.localScale = new Vector3(-Mathf.Abs(oriScale.x), oriScale.y, oriScale.z);					
			}
		}
		
		// Die starts after the hit delay, then idles after faintTimeLenght, and the idle restarts
		// the loop.
		Invoke ("playDieAnimation",isFeverMode? feverModeSpeed :attTiming); 
	}
	
	public void absorbTarget(Vector3 toTarget){
		stopAllAnimation ();
		
		Vector3 oriScale = gameObject.transform.localScale;
		
		playAnimation(CreatureAnimationType.Eat);
		
		tp_root.from = gameObject.transform.localPosition;
		tp_root.to = toTarget;
		// The lunge lasts 0.05 s, but experience is granted only after the 0.75 s delay below.
		tp_root.duration = isFeverMode? feverModeSpeed :0.05f;
		tp_root.ResetToBeginning ();
		tp_root.Play (true);
		
		if(gameObject.transform.localPosition.x < toTarget.x){
			if(SwitchProjectController.GetInstance().getCreatureSourceFacing () == CreatureSpriteSourceFacing.Right){
				gameObject.transform.localScale = new Vector3(-Mathf.Abs(oriScale.x), oriScale.y, oriScale.z);
				
			}else{
				gameObject.transform.localScale = new Vector3(Mathf.Abs(oriScale.x), oriScale.y, oriScale.z);	
			}
		}else{
			if(SwitchProjectController.GetInstance().getCreatureSourceFacing () == CreatureSpriteSourceFacing.Right){
				gameObject.transform.localScale = new Vector3(Mathf.Abs(oriScale.x), oriScale.y, oriScale.z);	
				
			}else{
				gameObject.transform.localScale = new Vector3(-Mathf.Abs(oriScale.x), oriScale.y, oriScale.z);					
			}
		}
		
		Invoke ("finishAbsorb",isFeverMode? feverModeSpeed :.75f);
	}
	
	/// <summary>
	/// Order matters: the flag clears and experience is added before listeners receive the
	/// position.
	/// </summary>
	void finishAbsorb(){
		_isInAbsorbMode = false;
		GameController.AddExp();
		
		if(OnFinishAbsorb != null){
			OnFinishAbsorb(gameObject.transform.localPosition);	
		}
	}
	
	void playDieAnimation(){
		playAnimation(CreatureAnimationType.Die);
		Invoke ("playIdle", faintTimeLenght);
	}
	
	/// <summary>
	/// One-second idle before the next random choice.
	/// </summary>
	public void playIdle(){
		playIdle (1.0f);
	}
	
	public void playIdle(float f){
		playAnimation(CreatureAnimationType.Idle);
		// A non-moving player shows idle with nothing scheduled after it.
		if (!canMove && currentCreatureType == CreatureType.Player) {
			return;			
		}
		Invoke ("randomAnimation", f);
	}
	
	public void randomAnimation(){
		
		// Keeps at most one pending randomAnimation.
		CancelInvoke("randomAnimation");
		
		// Integer Random.Range excludes the upper bound, so this is a 50/50 choice between 0 and
		// 1.
		if(Random.Range(0,2) == 0){
			playIdle();
		}else {
			if(!canMove && currentCreatureType == CreatureType.Player){
				playIdle();
			}else{
				walkToNextTarget();				
			}
		}
	}
	
	public void clicked(){
		if(OnClickedTarget != null){
			OnClickedTarget(this);	
		}
	}
	
	/// <summary>
	/// Clears pending loop calls before showing the object, so the loop restarts only once, from
	/// playIdle.
	/// </summary>
	public void activeCreature(){
		stopAllAnimation ();
		gameObject.SetActiveRecursively(true);
		playIdle ();
	}
	
	public void deactiveCreature(){
		stopAllAnimation ();
		gameObject.SetActiveRecursively(false);
		// Leaves the first idle frame in place, so the sprite shows idle when it is shown again.
		uis_root.spriteName = creatureName+"_"+currentLv + "_"+"idle_0";

	}
	
	/// <summary>
	/// Cancels only the randomAnimation and playIdle invokes and the tween; pending finishAbsorb,
	/// playDieAnimation and enableAnimation still fire.
	/// </summary>
	public void stopAllAnimation(){
		CancelInvoke ("randomAnimation");
		CancelInvoke ("playIdle");
		tp_root.enabled = false;
	}
	
	/// <summary>
	/// Besides stopping the tween, this zeroes its endpoints and duration so a later enable has
	/// nothing left to replay.
	/// </summary>
	public void stopMovement(){
		tp_root.StopAllCoroutines ();
		tp_root.enabled = false;
		tp_root.duration = 0;
		tp_root.from = Vector3.zero;
		tp_root.to = Vector3.zero;
		tp_root.ResetToBeginning ();
	}
	
	public CreatureAnimationType getCurrentAnimationType(){
		return currentAnimation;
	}
	
	public bool isInAbsorbing(){
		return _isInAbsorbMode;
	}
}
