/*
 * Runs the level-select book: it works out how many pages are open from save data, keeps
 * `selectedPage` within `minPage`..`maxPage`, and from that page drives the book animator, the
 * arrow buttons, the bookmark beads and the queued music track. `CorrectUI` starts
 * `GetBeadInfoDelay`, which calls `GetBeadInfo`, which rebuilds `currentBeads` and passes it to
 * `SetBeads`. When a page has just been unlocked, `Start` lowers `maxPage` by one and plays a
 * merge effect, and `JustUnlockedPage` raises it again afterwards. `StartGame` and `Back` save
 * `selectedPage` as the last level before loading the next scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class LevelManager : MonoBehaviour {

	public bool maxPageOverride;
	public static bool justUnlocked = false;
	public bool justUnlockedTest;

	private Animator _book;
	public SkinnedMeshRenderer[] bookmarkBeads;
	public AudioClip pageMergeSound;

	// Materials
	public Material colorBuddyActive,heartActive,puzzleActive,stickmanActive;
	public Material colorBuddyInactive,heartInactive,puzzleInactive,stickmanInactive;
	
	public UIButton startButton;
	public UITexture startLock;
	public UIButton left,right;

	public List<BeadInfo> currentBeads;
	public bool updateBeadsTrigger;

	public GameObject[] pages;
	public GameObject pageMerge;
	public SkinnedMeshRenderer pageMergeRenderer;
	public GameObject pageMergeParticles;

	public int selectedPage = 1;
	public int minPage = 1;
	public int maxPage = 10;
	public string pageAnimString = "LevelSelect2_Page";

	public UIPurchaseScreen purchaseScreen;
	public AudioClip[] pageFlips;

	IEnumerator Start(){
		_book = GameObject.Find("Book").GetComponentInChildren<Animator>();
		
		// Without the override, beating the boss opens nine pages; otherwise the unlocked-level
		// count is clamped to 1..8, so for example 12 unlocked levels gives 8 pages.
		if( !maxPageOverride ) {
			if( SaveGameManager.instance.saveData.evilDefeated )
				maxPage = 9;
			else
				maxPage = Mathf.Clamp( SaveGameManager.instance.saveData.levelsUnlocked, 1, 8 );
		}

		// This clamp is only reached when `maxPageOverride` is set, because the other paths always
		// produce 1..9; it also writes 1 back into the saved unlock count.
		if( maxPage < 1 ) {
			maxPage = 1;
			SaveGameManager.instance.saveData.levelsUnlocked = 1;
		}
		if( maxPage > 9 )
			maxPage = 9;

		selectedPage = SaveGameManager.instance.saveData.lastLevel;
		// The merge mesh borrows the materials of the newly opened page, and on pages 1 to 3 the
		// texture is flipped on both axes.
		if( justUnlockedTest || justUnlocked ) {
			selectedPage = maxPage;

			pageMerge.SetActive(true);

			SkinnedMeshRenderer startPage = pages[selectedPage-1].GetComponent<SkinnedMeshRenderer>();

			pageMergeRenderer.materials = startPage.materials;
			if( selectedPage < 4 ) {
				pageMergeRenderer.materials[0].mainTextureScale = new Vector2(-1,-1);
				pageMergeRenderer.materials[1].mainTextureScale = new Vector2(-1,-1);
			}

			// The book first opens one page short, with the new page still hidden, and
			// `JustUnlockedPage` adds it back. For example, with `maxPage` 5 the book shows page 4
			// and later moves to page 5. No page animation is played for page 1.
			maxPage--;
			selectedPage = maxPage;
			if( selectedPage > 1 ) _book.Play(pageAnimString + selectedPage);

			Camera.main.GetComponent<Animator>().Play("camera_levelselectdescend");
			// `GameScreen` stays hidden until `JustUnlockedPage` turns it on again, and the ad
			// wait loop below depends on that.
			GameScreen.instance.gameObject.SetActive(false);
			justUnlocked = false;
			StartCoroutine(JustUnlockedPage());
		}

		SetMusic();
		
		CorrectUI();
		GetBeadInfo();

		// `pages` is zero-based, so `pages[maxPage]` is the first page past the limit; every page
		// from there on is hidden.
		for(int i = maxPage; i < pages.Length; i++) {
			pages[i].SetActive(false);
		}

		// Wait for scene animations to stop before letting add appear
		while(GameScreen.instance.gameObject.activeInHierarchy == false) {
			yield return null;
		}
		GameScreen.instance.TryShowAd();

		System.GC.Collect();
	}

	/// <summary>
	/// The sequence is 5 s of silence, then particles and sound, 0.25 s later the merge audio is
	/// turned off, and 1.75 s after that the merge object is removed and the page opens. Volume
	/// then rises by `normalVol / 5` per second, so it is back to normal in 5 s; for example, 0.8
	/// grows by 0.16 per second. If `normalVol` is 0, no fade runs.
	/// </summary>
	IEnumerator JustUnlockedPage(){
		float normalVol = MusicController.instance.masterVolume;
		MusicController.instance.SetVolume(0f);
		yield return new WaitForSeconds(5f);
		pageMergeParticles.SetActive(true);
		AudioSource.PlayClipAtPoint(pageMergeSound, Camera.main.transform.position);
		yield return new WaitForSeconds(0.25f);
		pageMerge.GetComponent<AudioSource>().enabled = false;
		yield return new WaitForSeconds(1.75f);
		pageMerge.SetActive(false);
		GameScreen.instance.gameObject.SetActive(true);
		maxPage++;
		selectedPage++;
		SetMusic();
		CorrectUI();
		GetBeadInfo();
		pages[selectedPage-1].SetActive(true);
		yield return new WaitForSeconds(1f);
		float percent = 0;
		while(percent < normalVol) {
			percent += Time.deltaTime * normalVol / 5f;
			if(percent > normalVol) percent = normalVol;
			MusicController.instance.SetVolume(percent);
			yield return null;
		}
	}

	/// <summary>
	/// The selected page is saved as the last level, and its scene loads after a 0.2 s delay.
	/// </summary>
	public void StartGame() {
		SaveGameManager.instance.saveData.lastLevel = selectedPage;
		SaveGameManager.instance.SaveGameData();
		SaveGameManager.instance.SaveDrawingData();

		StartCoroutine(WaitToStartScene(0.2f));
	}

	public IEnumerator WaitToStartScene(float time){
		yield return new WaitForSeconds(time);
		// Page 9 is only open once the boss has been beaten, and it leads to the credits instead
		// of a level.
		if(selectedPage > 8) {
			SceneLoader.Load("Credits");
		} else {
			SceneLoader.Load("Level " + selectedPage);
		}
	}

	/// <summary>
	/// `updateBeadsTrigger` is a one-shot flag: it is cleared after it refreshes the beads once.
	/// </summary>
	public void Update() {
		if(updateBeadsTrigger) {
			SetBeads();
			updateBeadsTrigger = false;
		}
	}

	public void ShowPurchaseScreen() {
		purchaseScreen.Show();
	}

	public void AdvancePage() {
		if(selectedPage < maxPage) {
			selectedPage += 1;
			CorrectUI();
			SetMusic();
			// `Random.Range` with ints excludes its upper bound, so any page-flip clip can be
			// picked.
			NGUITools.PlaySound(pageFlips[UnityEngine.Random.Range(0,pageFlips.Length)]);
		}
	}
	
	public void RegressPage() {
		if(selectedPage > minPage) {
			selectedPage -= 1;
			CorrectUI();
			SetMusic();
			NGUITools.PlaySound(pageFlips[UnityEngine.Random.Range(0,pageFlips.Length)]);
		}
	}

	/// <summary>
	/// Updates the animator's Page value and the arrow buttons to match `selectedPage`, then
	/// refreshes the beads after 0.5 s.
	/// </summary>
	public void CorrectUI() {
		if(_book) _book.SetInteger("Page",selectedPage);

		bool evilDefeated = false;
		startLock.gameObject.SetActive(false);
		startButton.isEnabled = true;

		if(left && right) {
			if(selectedPage >= maxPage || evilDefeated) {
				right.isEnabled = false;
			} else {
				right.isEnabled = true;
			}
			if(selectedPage <= minPage) {
				left.isEnabled = false;
			} else {
				left.isEnabled = true;
			}
		}
		StartCoroutine("GetBeadInfoDelay");
	}

	public void SetBeads() {
		// The list is sorted in descending `CollectibleType` order, so bead slot i shows the i-th
		// entry in that order.
		currentBeads.Sort((a,b) => b.type.CompareTo(a.type));

		// On page 8, only the last bead is shown, as the stickman, and it is lit if the friend was
		// saved.
		if(selectedPage == 8) {
			SkinnedMeshRenderer stickmanRend = bookmarkBeads[bookmarkBeads.Length-1];
			stickmanRend.enabled = true;
			if(SaveGameManager.instance.saveData.friendSaved) {
				stickmanRend.material = stickmanActive;
			} else {
				stickmanRend.material = stickmanInactive;
			}
			for(int i = bookmarkBeads.Length - 2; i >= 0; i--) {
				bookmarkBeads[i].enabled = false;
			}
		} else {
			// On other pages, bead i is shown only if entry i exists. Its material is picked from
			// the entry's type and whether it was collected; a type with no case keeps its
			// previous material.
			for(int i = bookmarkBeads.Length - 1; i >= 0; i--) {
				bookmarkBeads[i].enabled = currentBeads.Count > i;
				if(bookmarkBeads[i].enabled) {
					if(currentBeads[i].active) {
						switch(currentBeads[i].type) {
							case CollectibleType.ColorBuddy:
								bookmarkBeads[i].material = colorBuddyActive;
								break;
							case CollectibleType.HeartPiece:
								bookmarkBeads[i].material = heartActive;
								break;
							case CollectibleType.PuzzlePiece:
								bookmarkBeads[i].material = puzzleActive;
								break;
						}
					} else {
						switch(currentBeads[i].type) {
							case CollectibleType.ColorBuddy:
								bookmarkBeads[i].material = colorBuddyInactive;
								break;
							case CollectibleType.HeartPiece:
								bookmarkBeads[i].material = heartInactive;
								break;
							case CollectibleType.PuzzlePiece:
								bookmarkBeads[i].material = puzzleInactive;
								break;
						}
					}
				}
			}
		}
	}

	IEnumerator GetBeadInfoDelay() {
		yield return new WaitForSeconds(0.5f);
		GetBeadInfo();
	}
	
	void GetBeadInfo() {
		// Pages 1 to 7 each get five beads: two colour buddies, one heart and two puzzle pieces,
		// found by enum names such as "Level3x1" for page 3. `Enum.Parse` throws if a name is
		// missing from the enum.
		if(selectedPage < 8) {
			SaveGameManager save = SaveGameManager.instance;
			currentBeads = new List<BeadInfo>();
			
			EpicColor color1 = 
				Constants.GetColorBuddyFromID((ColorBuddyID)System.Enum.Parse(typeof(ColorBuddyID), "Level" + selectedPage + "x1"));
			EpicColor color2 = 
				Constants.GetColorBuddyFromID((ColorBuddyID)System.Enum.Parse(typeof(ColorBuddyID), "Level" + selectedPage + "x2"));
			currentBeads.Add(new BeadInfo {
				active = 
					save.saveData.collectedColorBuddies.Contains(color1),
				type = CollectibleType.ColorBuddy,
			});
			currentBeads.Add(new BeadInfo {
				active = 
					save.saveData.collectedColorBuddies.Contains(color2),
				type = CollectibleType.ColorBuddy,
			});
			currentBeads.Add(new BeadInfo {
				active = 
					save.saveData.collectedHeartCrystals.Contains(
						(LevelID)Enum.Parse(typeof(LevelID), "Level" + selectedPage)
					),
				type = CollectibleType.HeartPiece,
			});
			PuzzlePieceID puzzle1 = 
				(PuzzlePieceID)System.Enum.Parse(typeof(PuzzlePieceID), "Level" + selectedPage + "x1");
			PuzzlePieceID puzzle2 = 
				(PuzzlePieceID)System.Enum.Parse(typeof(PuzzlePieceID), "Level" + selectedPage + "x2");
			currentBeads.Add(new BeadInfo {
				active = 
					save.saveData.collectedPuzzlePieces.Contains(puzzle1),
				type = CollectibleType.PuzzlePiece,
			});
			currentBeads.Add(new BeadInfo {
				active = 
					save.saveData.collectedPuzzlePieces.Contains(puzzle2),
				type = CollectibleType.PuzzlePiece,
			});
		} else {
			currentBeads = new List<BeadInfo>();
		}
		SetBeads();
	}
	
	/// <summary>
	/// The current page is saved, then the title screen loads after 0.5 s.
	/// </summary>
	public void Back() {
		SaveGameManager.instance.saveData.lastLevel = selectedPage;
		SaveGameManager.instance.SaveGameData();
		StartCoroutine(WaitToLoadTitleScreen());
	}

	public IEnumerator WaitToLoadTitleScreen(){
		yield return new WaitForSeconds(0.5f);
		SceneLoader.Load("TitleScreen");
	}

	/// <summary>
	/// Queues the track at `Town + (selectedPage - 1)` and dequeues every other track from `Town`
	/// through `End`; for example, page 3 plays `Town + 2`.
	/// </summary>
	public void SetMusic() {
		int musicStart = (int)MusicQueue.Town;
		int musicEnd = (int)MusicQueue.End;
		int playMusic = musicStart + (selectedPage - 1);
		for(int i = musicStart; i <= musicEnd; i++) {
			if(i == playMusic) {
				MusicController.instance.QueueMusic((MusicQueue)i);
			} else {
				MusicController.instance.DequeueMusic((MusicQueue)i);
			}
		}
	}
}
