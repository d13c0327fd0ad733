using UnityEngine;
using System.Collections;

/// <summary>
/// Clone that walks at the player and, when an ink well is present, dies by being drawn into it.
/// </summary>
public class EvilStickmanClone : Stickman
{
	public CapsuleCollider damagePlayerTrigger;
	public string drawingDataResource;

	public DrawingType drawingType;

	public bool aware = true;

	public FinalBossInkWell inkWell;

	public override void Start ()
	{
		base.Start();

		this.inkWell = FindObjectOfType<FinalBossInkWell>();
		
		// try to load stickman drawing from our save data
		DrawingData d = new DrawingData();
		bool dataFound = false;
		
		// valid values for this drawing type are "Stickman" or "Friend"
		if (this.drawingType != DrawingType.Friend)
		{
			// Only Stickman or Friend are valid here, so any other type is forced to Stickman
			// before the save lookup.
			this.drawingType = DrawingType.Stickman;
		}
		
		// if there's a resource path let's try that first
		if (!string.IsNullOrEmpty(drawingDataResource))
		{
			d = SaveGameManager.instance.LoadFromResources(drawingDataResource);
			// A resource counts as found only if it has a name; otherwise the save data is tried
			// next.
			dataFound = !string.IsNullOrEmpty(d.name);
		}
		
		// if there's no resource path or it was invalid, let's try our save data
		if (!dataFound)
		{
			dataFound = SaveGameManager.instance.GetSelectedData(out d, drawingType);
		}
		
		if (dataFound)
		{
			// instantiate stickman drawing from data
			GameObject newDrawingObject = new GameObject();
			StickmanDrawing newDrawing = newDrawingObject.AddComponent<StickmanDrawing>();
			newDrawing.name = d.name;
			newDrawing.gameObject.name = Localization.Get("Stickman");
			newDrawing.LoadDrawing(d, true);
			
			this.SetStickmanDrawing(newDrawing);
			
			newDrawing.Complete();
            newDrawing.combinedMesh.MakeEvil();
		}
        this.damagePlayerTrigger.height = capsuleCollider.height;
        // Same height as the body but 0.2 wider, so the damage trigger reaches the player just
        // before the body does.
        this.damagePlayerTrigger.radius = capsuleCollider.radius + 0.2f;
	}

	public override void UpdateAlive ()
	{
		base.UpdateAlive();

        if (this.aware)
        {
            // with an evil stickman, he'll always walk towards you
            WalkToPoint(Player.instance.transform.position);
        }
	}

	public override void Die (DamageSource damageSource = DamageSource.Generic)
	{
		// Without an ink well the normal death runs; otherwise the clone is drawn into the well.
		if (!inkWell)
		{
			base.Die(damageSource);
			return;
		}

		// Dead state is set here because base.Die is skipped on this path.
		isDead = true;
		speedMod = 1.0f;

		StopMovement();
		CancelAction();

		StartCoroutine(InkWellDeath());
	}

    public IEnumerator InkWellDeath()
    {
        if (this.stickman.useCombinedMesh)
        {
            this.stickman.combinedMesh.Die(LineDeaths.SuckTowardsPoint, null, 1, 1.1f, inkWell.transform.position);
        }
        else
        {
            foreach (Line l in this.stickman.lines)
            {
                l.Die(LineDeaths.SuckTowardsPoint, null, 1, 1.1f, inkWell.transform.position);
            }
        }

		// The well fills one second after the lines start moving, and the clone is removed two
		// seconds after that.
		yield return new WaitForSeconds(1.0f);

		inkWell.Fill();

		yield return new WaitForSeconds(2.0f);

		Destroy(this.gameObject);
	}
}
