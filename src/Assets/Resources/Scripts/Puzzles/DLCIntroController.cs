/*
 * Plays a one-time opening cutscene for the player. Unless debug is set, it waits for the save
 * manager, and it destroys itself when the intro key is already recorded as completed. Otherwise
 * it raises the player, locks movement and holds the camera in cinematic mode. It then drops the
 * player with a scripted fall and runs a timed series of walks and camera moves around the two
 * snatched pencils. When the player is back near the centre point, it returns control, stores the
 * spawn point, records the key and saves.
 */
using UnityEngine;
using System.Collections;

public class DLCIntroController : MonoBehaviour
{
    const string puzzleKey = "DLCIntro";
	public GameObject puzzleDropper;
	public GameObject pencilCutscene;
	public Transform firstSnatchedPencil;
	public Transform lastSnatchedPencil;

    public bool debug = false;

	// Use this for initialization
	IEnumerator Start ()
    {
        if (!debug)
        {
            // Yields one frame, then keeps polling until the save manager singleton exists,
            // because the completion check below reads its data.
            yield return null;

            while (SaveGameManager.instance == null)
                yield return null;

            // A completed intro destroys this object and ends the coroutine before the player is
            // touched, so the cutscene never replays.
            if (SaveGameManager.instance.drawnBelowData.completedPuzzles.Contains(puzzleKey))
            {
                Destroy(this.gameObject);
                yield break;
            }
        }
		

		// Both the player singleton and its stickman must exist before the player is repositioned.
		while (!Player.instance || !Player.instance.stickman)
			yield return null;
		
		Player.instance.transform.position = Vector3.up * 30f;
		Player.instance.DisableMovement();
		// A kinematic rigidbody stops physics from moving the player, so the fall below is driven
		// by hand.
		Player.instance.rigidbody.isKinematic = true;
		MainCamera.instance.StartCinematic(this.transform, 0f, true);
		puzzleDropper.SetActive(true);

		yield return new WaitForSeconds(2f);
		
		// Each frame adds Physics.gravity * deltaTime straight to the position, so the fall has a
		// constant speed. With gravity (0, -9.81, 0), the player drops about 9.81 units per
		// second, going from 30 to 4.5 in roughly 2.6 seconds.
		while (Player.instance.transform.position.y > 4.5f)
		{
			Player.instance.transform.position += Physics.gravity * Time.deltaTime;
			yield return null;
		}
		
		// Physics is switched back on below 4.5, so the last part of the drop and the landing are
		// simulated.
		Player.instance.rigidbody.isKinematic = false;
		pencilCutscene.SetActive(true);
			
		MainCamera.instance.SetZoom(0.1f);
		
		yield return new WaitForSeconds(0.5f);
		
		// Each target is relative to where the player stands when the call is made. If a walk has
		// not finished within its wait, every later target shifts.
		Player.instance.WalkToPoint(Player.instance.transform.position + Vector3.left * 2f);
		
		yield return new WaitForSeconds(1f);
		
		Player.instance.WalkToPoint(Player.instance.transform.position + Vector3.down * 2f);
		
		yield return new WaitForSeconds(0.5f);
		
		Player.instance.WalkToPoint(Player.instance.transform.position + Vector3.up * 4f);
		
		yield return new WaitForSeconds(1f);
		
		Player.instance.WalkToPoint(Player.instance.transform.position + Vector3.right * 4f);
		
		yield return new WaitForSeconds(1f);
		
		Player.instance.WalkToPoint(Player.instance.transform.position + Vector3.left * 8f);
		
		yield return new WaitForSeconds(2f);
		
		MainCamera.instance.UpdateCinematic(firstSnatchedPencil.position + Vector3.right * 0.5f, 0.85f);
		
		yield return new WaitForSeconds(1f);
		
		Player.instance.WalkToPoint(Player.instance.transform.position + Vector3.right * 10f);
		
		yield return new WaitForSeconds(1f);
		
		MainCamera.instance.UpdateCinematic(Vector3.zero, 0.01f);
		
		yield return new WaitForSeconds(1f);
		
		// Keeps the player's height but zeroes x and z. The final distance check also measures
		// against this point.
		Vector3 centerPoint = new Vector3(0f, Player.instance.transform.position.y, 0f);
		Player.instance.WalkToPoint(centerPoint);
		
		yield return new WaitForSeconds(1.5f);
		
		Player.instance.WalkToPoint(new Vector3(-5f, Player.instance.transform.position.y, 5f));
		
		yield return new WaitForSeconds(1.5f);
		
		MainCamera.instance.UpdateCinematic(lastSnatchedPencil.position + new Vector3(1f, 2f, 0f), 0.7f);
		
		yield return new WaitForSeconds(1.25f);
		
		Player.instance.WalkToPoint(new Vector3(lastSnatchedPencil.position.x - 1f, Player.instance.transform.position.y, lastSnatchedPencil.position.z + 1f));
		
		yield return new WaitForSeconds(0.75f);
		
		MainCamera.instance.UpdateCinematic(Player.instance.transform.position, 0f);
		
		yield return new WaitForSeconds(1f);

        // Control is held back until the player is within 2 units of centerPoint.
        while(Vector3.Distance(Player.instance.transform.position, centerPoint) > 2f)
        {
            yield return null;
        }

		Player.instance.EnableMovement();
		MainCamera.instance.EndCinematic(true);
        // The spawn is stored both at runtime and in save data. The key is then added and saved,
        // so the check at startup skips the intro next time.
        DLCManager.instance.lastSpawn = Player.instance.transform.position;
        SaveGameManager.instance.drawnBelowData.lastSpawn = Player.instance.transform.position.ToVector3Data();
        SaveGameManager.instance.drawnBelowData.completedPuzzles.Add(puzzleKey);
        SaveGameManager.instance.SaveGameData();
    }
}
