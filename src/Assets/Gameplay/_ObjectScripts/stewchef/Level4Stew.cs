using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The stew enum. what we should be feeding it.
/// </summary>
public enum StewIngredient
{
	Water,
	Coal,
	Carrot,
	Salt,
	Flavor,
}

/// <summary>
/// Allow the level 4 puzzle objects to give elements to the stew pot.
/// When stew is complete, start the final cutscene.
/// </summary>
public class Level4Stew : MonoBehaviour {

    /// <summary>
    /// The particles that make the stew bubble (all of them/changes)
    /// </summary>
    public ParticleSystem bubbles;

	/// <summary>
	/// he renderersforthecolored parts
	/// </summary>
	public Renderer[] coloredRenderers;
    public ParticleSystem[] coloredParticles;
    /// <summary>
    /// Start appends the particle renderers here, so entries set in the Inspector are kept and
    /// added to.
    /// </summary>
    public List<Renderer> coloredParticleRenderers;


	
	/// <summary>
	/// All the particle children particles of the bubbles object (one is in shadow, so grab all)
	/// </summary>
	public ParticleSystem[] bubbleParticles;
	
	/// <summary>
	/// Stuff the happens when salt is added
	/// </summary>
	public ParticleSystem[] saltParticles;
	
	/// <summary>
	/// Stuff that happens when flavor is added
	/// </summary>
	public ParticleSystem[] sparkleParticles;
	
	/// <summary>
	/// The animator on for when you add some carrots
	/// </summary>
	public Animator carrotFloater;
	
	/// <summary>
	/// The coal pile graphic, just toggel on and off
	/// </summary>
	public GameObject coalPile;
    
    /// <summary>
    /// The color the stew is now
    /// </summary>
    public Color color = Color.white;

    /// <summary>
    /// The target color of the water
    /// </summary>
    public Color targetColor = Color.black;

    /// <summary>
    /// Color the stew started as
    /// </summary>
    Color _startColor = Color.white;

    /// <summary>
    /// Time to change color 
    /// </summary>
    public float colorChangeTime = 2f;

    /// <summary>
    /// The color timer
    /// </summary>
    float _colorChangeTimer;

    /// <summary>
    /// Force this to change color over time
    /// </summary>
    bool _changingColor = false;

    /// <summary>
    /// The last color
    /// </summary>
    Color _lastColor = Color.white;
	
	/// <summary>
	/// Whether water has been added
	/// </summary>
	public bool waterAdded = false;
	
	/// <summary>
	/// Whether coal has been added
	/// </summary>
	public bool coalAdded = false;
	
	/// <summary>
	/// Whether salt has been added
	/// </summary>
	public bool saltAdded = false;
	
	/// <summary>
	/// Whether carrot has been added
	/// </summary>
	public bool carrotAdded = false;
	
	/// <summary>
	/// Whether flavor has been added
	/// </summary>
	public bool flavorAdded = false;
	
	/// <summary>
	/// delay turning on particles
	/// </summary>
	private float _waterDelay = 2f;
	
	/// <summary>
	/// Status of particle schenangins
	/// </summary>
	private bool _bubblesActive = false;
	private bool _carrotFloaterActive = false;
	private bool _saltActive = false;
	private bool _sparklesActive = false;

	/// <summary>
	/// Setup
	/// </summary>
	private Rainable _rainable;
	private Animator _anim;

    /// <summary>
    /// The cutscene for the chef
    /// </summary>
    public Cutscene chefCutscene;

    /// <summary>
    /// The cutscene for the humming bird at the end
    /// </summary>
    public Cutscene birdCutscene;

    /// <summary>
    /// For debug so you don't have to run to the other level
    /// </summary>
    public bool addIngredientTrigger = false;

    /// <summary>
    /// Debug ingredient to add (one per trigger)
    /// </summary>
    public StewIngredient debugIngredient = StewIngredient.Water;

    void Start () {
        _rainable = GetComponent<Rainable>();
		_anim = GetComponentInChildren<Animator>();

        // The color lerp starts from whatever color holds at Start, not from a fixed white.
        _startColor = color;

        foreach (var part in coloredParticles)
        {
            coloredParticleRenderers.Add(part.GetComponent<Renderer>());
        }

    }

    void Update()
    {
        // Materials are rewritten only when color changes. Reading rend.material gives each
        // renderer its own material instance.
        if (color != _lastColor)
        {
            _lastColor = color;                        
            
			foreach(Renderer rend in coloredRenderers)
			{
				rend.material.color = color;
			}
            foreach(Renderer rend in coloredParticleRenderers)
			{
				rend.material.color = color;
			}
		}

        //water added triggered the first time we water this object
        if(!waterAdded && _rainable.hasBeenRained)
        {
            AddIngredient(StewIngredient.Water);
        }

        //This is set when we add a carrot
        if (_changingColor)
        {
            _colorChangeTimer += Time.deltaTime;
            // Example: with colorChangeTime 2 and 1 s elapsed, the color is halfway between
            // _startColor and targetColor. Lerp clamps, so overshooting the last frame still ends
            // on targetColor.
            color = Color.Lerp(_startColor, targetColor, _colorChangeTimer / colorChangeTime);
            if(_colorChangeTimer >= colorChangeTime)
            {
                _changingColor = false;
            }
        }

        //used for debug
        if (addIngredientTrigger)
        {
            // The flag is cleared first so each inspector toggle adds exactly one ingredient. Only
            // this debug path calls CheckForFinished here.
            addIngredientTrigger = false;
            AddIngredient(debugIngredient);
            CheckForFinished();
        }
    }

	/// <summary>
	/// Set the appropriate flags and publish messages for salt added
	/// </summary>
	public void AddSalt()
	{
		AddIngredient(StewIngredient.Salt);
	}
	
	/// <summary>
	/// Set the appropriate flags and publish messages for add water
	/// </summary>
	public void AddWater()
	{
		AddIngredient(StewIngredient.Water);
	}
	
	/// <summary>
	/// Set the appropriate flags and publish messages for add coal
	/// </summary>
	public void AddCoal()
	{
		AddIngredient(StewIngredient.Coal);
	}
	
	/// <summary>
	/// Set the appropriate flags and publish messages for add flavor
	/// </summary>
	public void AddFlavor()
	{
		AddIngredient(StewIngredient.Flavor);
	}
	
	/// <summary>
	/// Set the appropriate flags and publish messages for add carrot
	/// </summary>
	public void AddCarrot()
	{
		AddIngredient(StewIngredient.Carrot);
	}
	
	/// <summary>
	/// Add the ingredient
	/// </summary>
	public void AddIngredient(StewIngredient item)
	{
		// Every call runs its case again, even for an ingredient that was already added. Water
		// restarts the chef cutscene, and Carrot restarts the color change.
		switch(item)
		{
			case StewIngredient.Water:
			
			//animate the pot with the rain animation (water wheel)
			if(_anim)
			{
				_anim.SetTrigger("Rain");
			}

			//messages for the appropriate people who made their items to the stew (stop the speech bubble from showing)
			waterAdded = true;
			Messenger.instance.Publish("chef", new Message(this, "toggleoffspeechtrigger"));
            CutsceneController.instance.StartCutscene(chefCutscene);
			break;
			
			case StewIngredient.Coal:

			//toggle the coal pile game object (moved from the pot to within the stew anim)
			if(coalPile)
			{
				coalPile.SetActive(true);
			}
			
			//messages for the appropriate people who made their items to the stew (stop the speech bubble from showing)
			Messenger.instance.Publish("miner", new Message(this, "toggleoffspeechtrigger"));
                   
			coalAdded = true;
            
			break;
			
			case StewIngredient.Carrot:

			Messenger.instance.Publish("farmer", new Message(this, "toggleoffspeechtrigger"));
			// The color change runs from _startColor to targetColor over colorChangeTime. It is
			// driven from Update.
			_changingColor = true;
			carrotAdded = true;
			break;
			
			case StewIngredient.Salt:

			Messenger.instance.Publish("fisherman", new Message(this, "toggleoffspeechtrigger"));
			saltAdded = true;
			break;
			
			case StewIngredient.Flavor:
			
			Messenger.instance.Publish("scientist", new Message(this, "toggleoffspeechtrigger"));
			flavorAdded = true;
			break;
		}
		
		//if the water is added and the first many items are added, handle the delay of the activation of the particles
		if(waterAdded)
		{
			//turn on the bubbles
			if(!_bubblesActive && coalAdded)
			{
				// Each *Active flag is set only after the _waterDelay wait. Another AddIngredient
				// call within that 2 s can start a second coroutine for the same effect.
				StartCoroutine(ActivateBubbles());
			}
			//turn on the salts
			if(!_saltActive && saltAdded)
			{
				StartCoroutine(ActivateSalt());
			}
			//turn on the sparkles
			if(!_sparklesActive && flavorAdded)
			{
				StartCoroutine(ActivateSparkles());
			}
			//turn on the carrot floaters
			if(!_carrotFloaterActive && carrotAdded)
			{
				StartCoroutine(ActivateCarrot());
			}
		}
	}

	/// <summary>
	/// Wait and activate the bubbles
	/// </summary>
	private IEnumerator ActivateBubbles()
	{
		yield return new WaitForSeconds(_waterDelay);
		foreach(ParticleSystem part in bubbleParticles)
		{
			part.Play();
		}
		_bubblesActive = true;
	}
	
	/// <summary>
	/// Wait, then activate the salt
	/// </summary>
	private IEnumerator ActivateSalt()
	{
		yield return new WaitForSeconds(_waterDelay);
		foreach(ParticleSystem part in saltParticles)
		{
			part.Play();
		}
		_saltActive = true;
	}
	
	/// <summary>
	/// Wait, then activate the carrot floater
	/// </summary>
	private IEnumerator ActivateCarrot()
	{
		yield return new WaitForSeconds(_waterDelay);
		if(carrotFloater)
		{
			carrotFloater.SetTrigger("Float");
		}
		_carrotFloaterActive = true;
	}
	
	/// <summary>
	/// Wait, the activate the sparkles
	/// </summary>
	private IEnumerator ActivateSparkles()
	{
		yield return new WaitForSeconds(_waterDelay);
		foreach(ParticleSystem part in sparkleParticles)
		{
			part.Play();
		}
		_sparklesActive = true;
	}
	
	/// <summary>
	/// Check for all completed
	/// </summary>
	public void CheckForFinished () {
        // AddIngredient never calls this. A caller must check after adding, and the bird cutscene
        // starts only when all five flags are set.
        if (waterAdded && coalAdded && saltAdded && flavorAdded && carrotAdded)
        {
            CutsceneController.instance.StartCutscene(birdCutscene);
        }
	}
}
