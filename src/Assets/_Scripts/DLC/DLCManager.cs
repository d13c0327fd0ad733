/*
 * Tracks whether the game is in the DLC dungeon scenes and drives the loading of its rooms from an
 * asset bundle. A single persistent instance is kept in Awake. It routes the pencil and heart
 * crystal lists to either the DLC or the main save data. Once Steam initializes, it syncs the
 * saved DLC ownership flag with Steam and listens for install and overlay callbacks. A room change
 * goes through LoadNextRoom: it saves, fades to black, stores the drawings of the room being left,
 * reloads DungeonCore, loads the target room additively, restores its drawings and places the
 * player at the matching door. Assigning currentRoom starts a coroutine that picks which music
 * layers play once a MusicController exists.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using Steamworks;
using AssetBundles;

public class DLCManager : MonoBehaviour {
	/// <summary>
	/// Bundle name passed to every LoadLevelAsync call in this class.
	/// </summary>
	public const string DrawnBelowBundle = "drawnbelow-bundle";
	public static DLCManager instance;
	public bool isDLC;
	/// <summary>
	/// True when the save is flagged hardcore or when the full DLC is not unlocked, so a player
	/// without the unlock always gets hardcore handling, such as a restart from Room0 in
	/// OnContinueAfterDeath.
	/// </summary>
	public bool isHardcore
	{
		get{
			return SaveGameManager.instance.drawnBelowData.isHardCore || !SaveGameManager.instance.purchaseData.fullDrawnBelowUnlocked;
		}
	}
	/// <summary>
	/// Chooses the list by isDLC, which SetDLC recomputes on scene loads; the list returned is the
	/// one held by the save data, so adding to it changes that save data.
	/// </summary>
	public List<DrawingType> collectedPencils{
		get{
			if (isDLC) {
				return SaveGameManager.instance.drawnBelowData.collectedPencils;
			}else{
				return SaveGameManager.instance.saveData.collectedPencils;
			}
		}
	}
	public List<LevelID> collectedHeartCrystals{
		get{
			if (isDLC) {
				return SaveGameManager.instance.drawnBelowData.collectedHeartCrystals;
			}else{
				return SaveGameManager.instance.saveData.collectedHeartCrystals;
			}
		}
	}
	/// <summary>
	/// Every assignment restarts the music coroutine, even when the value is unchanged; the music
	/// is applied only once MusicController.instance exists.
	/// </summary>
	public string currentRoom{
		get{
			return _currentRoom;
		}
		set{
			_currentRoom = value;
			StartCoroutine(WaitSetMusic());
		}
	}
	/// <summary>
	/// Steam app id used for the install check, the download progress query and the install
	/// callback comparison.
	/// </summary>
	public static AppId_t drawnBelowDLCAppID = new AppId_t(487320);

	private Callback<DlcInstalled_t> _drawnInstalled;
	private Callback<GameOverlayActivated_t> _gameOverlayActivated;

	void OnDLCInstalled(DlcInstalled_t pCallback)
	{
		Debug.Log("OnDLCInstalled Called");
		// The install callback can arrive for any app id; only this DLC's id sets the unlock flag,
		// saves it and refreshes the title screen text.
		if (pCallback.m_nAppID == DLCManager.drawnBelowDLCAppID) {
			Debug.Log("Drawn Below Installed!");
			SaveGameManager.instance.purchaseData.fullDrawnBelowUnlocked = pCallback.m_nAppID == DLCManager.drawnBelowDLCAppID;
			SaveGameManager.instance.SavePurchaseData();
			if (TitleScreenManager.instance && TitleScreenManager.instance) {
				TitleScreenManager.instance.SetText ();
			}
		}
	}

	void OnGameOverlayActivated(GameOverlayActivated_t pCallback)
	{
		// A zero m_bActive means the overlay was closed; opening the overlay is ignored.
		if (pCallback.m_bActive == 0) {
			Debug.Log("Steam Overlay Deactivated");
			if (TitleScreenManager.instance) {
				TitleScreenManager.instance.SteamOverlayClosed();
			}
		}
	}

	/// <summary>
	/// True only while a download is partway done: cur 0 gives false, cur 500 with end 1000 gives
	/// true, cur 1000 with end 1000 gives false.
	/// </summary>
	public bool DLCInstalling{
		get{
			ulong cur, end;
			SteamApps.GetDlcDownloadProgress(drawnBelowDLCAppID, out cur, out end);
			return cur > 0 && cur != end;
		}
	}
	// Use this for initialization
	public void Awake () {
		// The first instance is kept and survives scene loads; any later copy destroys its own
		// object, so SetDLC runs only on the kept one.
		if (instance) {
			Destroy(this.gameObject);
		}else{
			instance = this;
			DontDestroyOnLoad(this.gameObject);
			SetDLC();
		}
		StartCoroutine(WaitCheckforDLC());
	}
	/// <summary>
	/// Waits up to about 10 seconds of unscaled frame time for Steam, so a zero timeScale does not
	/// stall the wait. The callbacks are registered only if Steam came up, and are held in fields
	/// so they stay alive.
	/// </summary>
	public IEnumerator WaitCheckforDLC(){
		float startTime = 0f;
		while (!SteamManager.Initialized && startTime < 10) {
			startTime += Time.unscaledDeltaTime;
			yield return null;
		}
		if (SteamManager.Initialized) {
			_gameOverlayActivated = new Callback<GameOverlayActivated_t>(OnGameOverlayActivated);
			_drawnInstalled = new Callback<DlcInstalled_t>(OnDLCInstalled);
			GetDLCInstallStatus();
		}else{
			Debug.LogWarning("Could not check for DLC. Steam not initialized");
		}
		yield return null;
	}
	/// <summary>
	/// Steam's installed state overwrites the saved unlock flag in both directions, and the save is
	/// written only when the two differ.
	/// </summary>
	public void GetDLCInstallStatus(){
		bool dlcInstalled = SteamApps.BIsDlcInstalled(drawnBelowDLCAppID);
		Debug.Log("dlcInstalled = " + dlcInstalled);
		if (dlcInstalled != SaveGameManager.instance.purchaseData.fullDrawnBelowUnlocked) {
			SaveGameManager.instance.purchaseData.fullDrawnBelowUnlocked = dlcInstalled;
			SaveGameManager.instance.SavePurchaseData();
		}
	}

	/// <summary>
	/// Marks Room0 as visited on the first entry and returns the same DungeonCore load operation
	/// that LoadFirstRoomSetPlayer waits on.
	/// </summary>
	public AssetBundleLoadOperation EnterDungeon(){
		if (!SaveGameManager.instance.drawnBelowData.roomsVisited.Contains("Room0")) {
			SaveGameManager.instance.drawnBelowData.roomsVisited.Add("Room0");
			SaveGameManager.instance.DLCneedsToSave = true;
		}
		AssetBundleLoadOperation dungeonLoad = AssetBundleManager.LoadLevelAsync (DrawnBelowBundle, "DungeonCore", false);
		StartCoroutine(LoadFirstRoomSetPlayer(dungeonLoad));
		return dungeonLoad;
	}

	/// <summary>
	/// Resets the run start time to now and falls back to Room0 when no last room was saved.
	/// DungeonCore loads non-additively first. The room then loads additively and is made the
	/// active scene, and the code waits for Player.instance to appear before placing the player.
	/// </summary>
	public IEnumerator LoadFirstRoomSetPlayer(AssetBundleLoadOperation loadDungeonCore){
		SaveGameManager.instance.drawnBelowData.runStartedOrTimeLastCalculated = DateTime.UtcNow;
		string activeRoom = SaveGameManager.instance.drawnBelowData.lastRoom;
		if (string.IsNullOrEmpty (activeRoom)) {
			activeRoom = "Room0";
		}
		currentRoom = activeRoom;
		yield return StartCoroutine (loadDungeonCore);
		if (TransitionBlack.instance) {
			TransitionBlack.instance.image.CrossFadeAlpha (1f, 0f, true);
		}else{
			Debug.LogWarning ("TransitionBlack.instance is null");
		}
		AssetBundleLoadOperation load = AssetBundleManager.LoadLevelAsync (DrawnBelowBundle, activeRoom, true);
		yield return StartCoroutine (load);
		SceneManager.SetActiveScene (SceneManager.GetSceneByName (activeRoom));
		while (!Player.instance) {
			yield return null;
		}
		Player.instance.transform.position = SaveGameManager.instance.drawnBelowData.lastSpawn.ToVector3 ();
		// Saved health is applied only when it is positive; otherwise the player keeps the value
		// it spawned with.
		if (SaveGameManager.instance.drawnBelowData.lastHealth > 0) {
			Player.instance.health = SaveGameManager.instance.drawnBelowData.lastHealth;
		}
		LoadRoomDrawings (activeRoom);
		yield return StartCoroutine(TransitionBlack.instance.FadeFromBlack());
		ShowGameScreenAfterLoad();
	}
	/// <summary>
	/// Outside hardcore, it flushes any pending save and reloads the active room, mapping Room23
	/// back to Room22. In hardcore, it restarts in Room0 with lastSpawn at (0, 30, 0). The player
	/// respawns at lastSpawn, or 3 units up when lastSpawn is zero.
	/// </summary>
	public IEnumerator OnContinueAfterDeath(){
		string lastRoom = "Room0";
		if (!isHardcore) {
			if (SaveGameManager.instance.DLCneedsToSave) {
				SaveGameManager.instance.DLCneedsToSave = false;
				SaveGameManager.instance.SaveGameData();
			}
			lastRoom = SceneManager.GetActiveScene ().name;
			if (lastRoom == "DungeonCore") {
				throw new Exception ("DungeonCore is the Active Scene and never should be");
			}
			if (lastRoom == "Room23") {
				lastRoom = "Room22";
			}
		}else{
			lastSpawn = new Vector3(0, 30, 0);
		}
		Debug.Log ("Reloading " + lastRoom);
		AssetBundleLoadOperation load = AssetBundleManager.LoadLevelAsync (DrawnBelowBundle, "DungeonCore", false);
		yield return StartCoroutine (load);
		yield return null;
		currentRoom = lastRoom;
		load = AssetBundleManager.LoadLevelAsync (DrawnBelowBundle, lastRoom, true);
		yield return StartCoroutine (load);
		yield return null;
		LoadRoomDrawings (lastRoom);
		yield return null;
		ShowGameScreenAfterLoad ();
		StartCoroutine (TransitionBlack.instance.FadeFromBlack ());
		if (lastSpawn != Vector3.zero) {
			Player.instance.Respawn(lastSpawn);
		}else{
			Player.instance.Respawn(Vector3.up * 3);
		}
		SceneManager.SetActiveScene (SceneManager.GetSceneByName (lastRoom));
	}
	/// <summary>
	/// The UI is enabled and shown only when the camera is not in a cutscene.
	/// </summary>
	public void ShowGameScreenAfterLoad(){
		if (!MainCamera.instance.inCutscene) {
			GameScreen.instance.EnableUI ();
			GameScreen.instance.ShowGameUI ();
		}
	}
	[HideInInspector]
	public Vector3 lastSpawn;

	string _currentRoom;
	/// <summary>
	/// Unity calls this after each scene load, so isDLC follows the newly active scene.
	/// </summary>
	public void OnLevelWasLoaded (int level) {
		SetDLC();
	}

	/// <summary>
	/// isDLC is true for DLCLoadingScreen, DungeonCore or any name starting with Room. currentRoom
	/// is set when the name contains Room anywhere. When moving from a DLC scene to a non-DLC one,
	/// the CoreLoader object and the MusicController object are destroyed.
	/// </summary>
	public void SetDLC(){
		bool wasDLC = isDLC;
		Scene scene = SceneManager.GetActiveScene ();
		if (scene.name.Contains ("Room")) {
			currentRoom = scene.name;
		}
		isDLC = (scene.name == "DLCLoadingScreen" || scene.name == "DungeonCore" || scene.name.StartsWith("Room"));
		Debug.Log ("isDLC = " + isDLC);
		if (wasDLC && !isDLC){
			CoreLoader loader = FindObjectOfType<CoreLoader>();
			if(loader){Destroy(loader.gameObject);}
			if(MusicController.instance){
				Destroy(MusicController.instance.gameObject);
			}
		}
	}
	/// <summary>
	/// Writes any pending DLC save before the transition coroutine starts.
	/// </summary>
	public void LoadNextRoom(Vector3 firstTarget, string roomName, int doorId){

		if (SaveGameManager.instance.DLCneedsToSave) {
			SaveGameManager.instance.DLCneedsToSave = false;
			SaveGameManager.instance.SaveGameData();
		}
		StartCoroutine(TransitionToNextRoom(firstTarget, roomName, doorId));
	}
	/// <summary>
	/// Stays true from the start of TransitionToNextRoom until its last line.
	/// </summary>
	public bool preventDamage;
	/// <summary>
	/// Health is captured before the fade and reapplied after DungeonCore reloads. Leaf drawings
	/// anywhere in the scene, plus the drawings under the wire and ice containers, are saved under
	/// the name of the room being left. During the load the player is parked at height 120 and made
	/// kinematic, then restored to its earlier kinematic state.
	/// </summary>
	public IEnumerator TransitionToNextRoom(Vector3 firstTarget, string roomName, int doorId){
		preventDamage = true;
		Player.instance.DisableMovement();
		Player.instance.WalkToPoint(firstTarget);
		GameScreen.instance.HideGameUI();
		while (Player.instance.movingTowardTarget) {
			yield return null;
		}
		Player.instance.StopMovement();
		float playerHealth = Player.instance.health;
		yield return StartCoroutine(TransitionBlack.instance.FadeToBlack());
		Scene lastScene = SceneManager.GetActiveScene ();
		Debug.Log ("Leaving " + lastScene.name);
		List<Drawing> drawings = new List<Drawing> ();
		drawings.AddRange (FindObjectsOfType<LeafDrawing> ());
		drawings.AddRange (DrawingManager.instance.wires.GetComponentsInChildren<Drawing>());
		drawings.AddRange (DrawingManager.instance.ice.GetComponentsInChildren<Drawing>());
		SaveGameManager.instance.drawnBelowData.SaveRoomDrawings (lastScene.name, drawings);
		SaveGameManager.instance.SaveGameData ();
		AssetBundleLoadOperation load = AssetBundleManager.LoadLevelAsync (DrawnBelowBundle, "DungeonCore", false);
		yield return StartCoroutine (load);
		yield return null;
		Player.instance.DisableMovement ();
		Player.instance.transform.position = Vector3.up * 120;
		bool kinematicState = Player.instance.rigidbody.isKinematic;
		Player.instance.rigidbody.isKinematic = true;
		Player.instance.health = playerHealth;
		currentRoom = roomName;
		load = AssetBundleManager.LoadLevelAsync (DrawnBelowBundle, roomName, true);
		yield return StartCoroutine (load);
		yield return null;
		SceneManager.SetActiveScene (SceneManager.GetSceneByName (roomName));
		// Single throws unless exactly one DoorTrigger in the loaded scenes has doorId, so each
		// target room needs one door with that ID.
		DoorTrigger targetDoor = FindObjectsOfType<DoorTrigger> ().Where (t => t.ID == doorId).Single();
		// The arrival door's trigger stays disabled while the player is placed on it and walks in;
		// it is re-enabled near the end.
		if (targetDoor.trigger) {
			targetDoor.trigger.enabled = false;
		}else{
			Debug.LogWarning ("Target door trigger is missing its trigger. This should only happen in the final room.");
		}
		yield return null;
		LoadRoomDrawings (roomName);
		yield return null;
		if (targetDoor.connectedDoor) {
			targetDoor.connectedDoor.Open ();
		}
		yield return null;
		Player.instance.rigidbody.isKinematic = kinematicState;
		Player.instance.transform.position = targetDoor.transform.position;
		// Room23 gets no walk-in, no spawn update and no lastHealth or lastRoom update, so a saved
		// run never resumes there.
		if (roomName != "Room23" && targetDoor.walkTo) {
			Player.instance.WalkToPoint (targetDoor.walkTo.transform.position);
			SetLastSpawn(targetDoor.walkTo.transform.position);
		}
		if (roomName != "Room23") {
			SaveGameManager.instance.drawnBelowData.lastHealth = Player.instance.health;
			SaveGameManager.instance.drawnBelowData.lastRoom = roomName;
		}
		if (!SaveGameManager.instance.drawnBelowData.roomsVisited.Contains(roomName)) {
			SaveGameManager.instance.drawnBelowData.roomsVisited.Add(roomName);
			// Fires once roomsVisited holds 22 or more names; Room0, added by EnterDungeon, counts
			// toward this.
			if(SaveGameManager.instance.drawnBelowData.roomsVisited.Count >=22){
				AchievementService.instance.EarnAchievement(GameAchievement.DrawnBelowAllMap, true);
			}
		}
		SaveGameManager.instance.SaveGameData ();
		StartCoroutine(TransitionBlack.instance.FadeFromBlack());
		// The camera snaps instantly while the player walks in, then returns to decelerating once
		// movement stops.
		MainCamera.instance.transitionMode = CameraTransitionType.Instant;
		while (Player.instance.movingTowardTarget) {
			yield return null;
		}
		MainCamera.instance.transitionMode = CameraTransitionType.Decelerating;
		if (targetDoor.trigger) {
			targetDoor.trigger.enabled = true;
		}
		if (targetDoor.connectedDoor) {
			targetDoor.connectedDoor.Close ();
		}
		ShowGameScreenAfterLoad();
		Player.instance.EnableMovement ();
		preventDamage = false;
	}

	/// <summary>
	/// Keeps the given x and z but takes the player's current y, stores the result in the save data
	/// and marks it dirty so the next LoadNextRoom or continue after death writes it.
	/// </summary>
	public void SetLastSpawn(Vector3 position){
		lastSpawn = position;
		lastSpawn.y = Player.instance.transform.position.y;
		SaveGameManager.instance.drawnBelowData.lastSpawn = lastSpawn.ToVector3Data ();
		SaveGameManager.instance.DLCneedsToSave = true;
	}

	/// <summary>
	/// Recreates the drawings saved for the room and does nothing for a room with no entry. Each
	/// leaf is bound to the nearest TreeBehavior by distance from the leaf center: with trees at
	/// distances 4 and 9, the first is chosen, and with no trees the leaf simply completes. Types
	/// other than leaf, wire and ice are skipped, and currentDrawing is cleared afterwards.
	/// </summary>
	public void LoadRoomDrawings(string activeRoom){
		TreeBehavior[] blockers = FindObjectsOfType<TreeBehavior> ();
		List<DrawingData> drawings;
		if (SaveGameManager.instance.drawnBelowData.roomDrawings.TryGetValue (activeRoom, out drawings)) {
			foreach (DrawingData data in drawings) {
				switch (data.type) {
				case DrawingType.Leaf:
					LeafDrawing leaf = DrawingManager.instance.NewLeaf ();
					leaf.LoadDrawing (data, true);
					leaf.FindExtents ();
					float closest = float.MaxValue;
					float dist;
					TreeBehavior currentBlocker = null;
					foreach(TreeBehavior blocker in blockers){
						dist = Vector3.Distance(blocker.transform.position, leaf.center);
						if(dist < closest){
							currentBlocker = blocker;
							closest = dist;
						}
					}
					if(currentBlocker){
						leaf.CompleteAndAssignTree(currentBlocker);
					}else{
						leaf.Complete();
					}
					break;
				case DrawingType.Wire:
					WireDrawing wire = DrawingManager.instance.NewWire ();
					wire.LoadDrawing (data, false);
					break;
				case DrawingType.Ice:
					IceDrawing ice = DrawingManager.instance.NewIce ();
					ice.LoadDrawing (data, false);
					break;
				}
			}
			DrawingManager.instance.currentDrawing = null;
		}
	}
	/// <summary>
	/// Polls once per second until a MusicController exists.
	/// </summary>
	private IEnumerator WaitSetMusic(){
		while (!MusicController.instance) {
			yield return new WaitForSeconds(1f);
		}
		SetMusic ();
	}
	/// <summary>
	/// Each case puts all seven tracks into one list or the other: fullTrack entries are dequeued
	/// and additive entries are queued, so the additive list is the set of layers that play. For
	/// example, Room0 queues HorrorPad and Xylo and dequeues the other five. Rooms not listed play
	/// Xylo, Organ and LowStrings.
	/// </summary>
	public void SetMusic(){
		List<MusicQueue> fullTrack = new List<MusicQueue>();
		List<MusicQueue> additive = new List<MusicQueue>();
		switch (_currentRoom) {
		case "Room0":
			fullTrack.Add (MusicQueue.Special1);
			fullTrack.Add (MusicQueue.Boss);
			additive.Add (MusicQueue.DLCHorrorPad);
			fullTrack.Add (MusicQueue.DLCTechnoBass);
			additive.Add (MusicQueue.DLCXylo);
			fullTrack.Add (MusicQueue.DLCOrgan);
			fullTrack.Add (MusicQueue.DLCLowStrings);
			break;
		case "Room2":
			fullTrack.Add (MusicQueue.Special1);
			fullTrack.Add (MusicQueue.Boss);
			additive.Add (MusicQueue.DLCHorrorPad);
			fullTrack.Add (MusicQueue.DLCTechnoBass);
			additive.Add (MusicQueue.DLCXylo);
			fullTrack.Add (MusicQueue.DLCOrgan);
			additive.Add (MusicQueue.DLCLowStrings);
			break;
		case "Room3":
			fullTrack.Add (MusicQueue.Special1);
			fullTrack.Add (MusicQueue.Boss);
			additive.Add (MusicQueue.DLCHorrorPad);
			fullTrack.Add (MusicQueue.DLCTechnoBass);
			fullTrack.Add (MusicQueue.DLCXylo);
			additive.Add (MusicQueue.DLCOrgan);
			additive.Add (MusicQueue.DLCLowStrings);
			break;
		case "Room4":
			fullTrack.Add (MusicQueue.Special1);
			fullTrack.Add (MusicQueue.Boss);
			fullTrack.Add (MusicQueue.DLCHorrorPad);
			fullTrack.Add (MusicQueue.DLCTechnoBass);
			additive.Add (MusicQueue.DLCXylo);
			fullTrack.Add (MusicQueue.DLCOrgan);
			additive.Add (MusicQueue.DLCLowStrings);
			break;
		case "Room5":
			fullTrack.Add (MusicQueue.Special1);
			fullTrack.Add (MusicQueue.Boss);
			fullTrack.Add (MusicQueue.DLCHorrorPad);
			fullTrack.Add (MusicQueue.DLCTechnoBass);
			additive.Add (MusicQueue.DLCXylo);
			fullTrack.Add (MusicQueue.DLCOrgan);
			fullTrack.Add (MusicQueue.DLCLowStrings);
			break;
		case "Room7":
			fullTrack.Add (MusicQueue.Special1);
			fullTrack.Add (MusicQueue.Boss);
			additive.Add (MusicQueue.DLCHorrorPad);
			fullTrack.Add (MusicQueue.DLCTechnoBass);
			fullTrack.Add (MusicQueue.DLCXylo);
			fullTrack.Add (MusicQueue.DLCOrgan);
			fullTrack.Add (MusicQueue.DLCLowStrings);
			break;
		case "Room8":
			fullTrack.Add (MusicQueue.Special1);
			fullTrack.Add (MusicQueue.Boss);
			fullTrack.Add (MusicQueue.DLCHorrorPad);
			additive.Add (MusicQueue.DLCTechnoBass);
			additive.Add (MusicQueue.DLCXylo);
			fullTrack.Add (MusicQueue.DLCOrgan);
			fullTrack.Add (MusicQueue.DLCLowStrings);
			break;
		case "Room12":
			fullTrack.Add (MusicQueue.Special1);
			fullTrack.Add (MusicQueue.Boss);
			fullTrack.Add (MusicQueue.DLCHorrorPad);
			fullTrack.Add (MusicQueue.DLCTechnoBass);
			additive.Add (MusicQueue.DLCXylo);
			fullTrack.Add (MusicQueue.DLCOrgan);
			fullTrack.Add (MusicQueue.DLCLowStrings);
			break;
		case "Room17":
			fullTrack.Add (MusicQueue.Special1);
			fullTrack.Add (MusicQueue.Boss);
			fullTrack.Add (MusicQueue.DLCHorrorPad);
			additive.Add (MusicQueue.DLCTechnoBass);
			additive.Add (MusicQueue.DLCXylo);
			fullTrack.Add (MusicQueue.DLCOrgan);
			fullTrack.Add (MusicQueue.DLCLowStrings);
			break;
		case "Room23":
			additive.Add (MusicQueue.Special1);
			fullTrack.Add (MusicQueue.Boss);
			fullTrack.Add (MusicQueue.DLCHorrorPad);
			fullTrack.Add (MusicQueue.DLCTechnoBass);
			fullTrack.Add (MusicQueue.DLCXylo);
			fullTrack.Add (MusicQueue.DLCOrgan);
			fullTrack.Add (MusicQueue.DLCLowStrings);
			break;
		default:
			fullTrack.Add (MusicQueue.Special1);
			fullTrack.Add (MusicQueue.Boss);
			fullTrack.Add (MusicQueue.DLCHorrorPad);
			fullTrack.Add (MusicQueue.DLCTechnoBass);
			additive.Add (MusicQueue.DLCXylo);
			additive.Add (MusicQueue.DLCOrgan);
			additive.Add (MusicQueue.DLCLowStrings);
			break;
		}
		foreach (MusicQueue track in fullTrack) {
			MusicController.instance.DequeueMusic(track);
		}
		foreach (MusicQueue track in additive) {
			MusicController.instance.QueueMusic(track);
		}
	}
}
