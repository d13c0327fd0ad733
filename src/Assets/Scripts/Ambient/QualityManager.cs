/*
 * Sets shader quality on a terrain renderer, a fog renderer and the liquids, either from a chosen
 * graphics level or, in Auto, from the measured frame rate. Start loads the shaders from
 * Resources, applies the inspector quality and then reads the saved level. Update waits until the
 * main camera is set up. It maps each level change to a quality and refreshes the arrow buttons,
 * then re-applies shaders whenever quality changes. In Auto, it steps quality one level after the
 * frame rate stays outside the 20–40 band for three seconds.
 */
using UnityEngine;

public class QualityManager : MonoBehaviour
{
	public GraphicsLevel graphicsLevel;
	/// <summary>
	/// Compared with graphicsLevel in Update to spot a change; holds the enum's default value until
	/// the first change is seen.
	/// </summary>
	private GraphicsLevel _lastGfxLevel;
    public MeshRenderer terrain;
    public MeshRenderer fog;
	public LiquidType liquidType;
	public QualityLevel quality = QualityLevel.Beautiful;
	/// <summary>
	/// Matches the initial quality, so shaders applied in Start are not applied again until quality
	/// actually changes.
	/// </summary>
	private QualityLevel _lastQuality = QualityLevel.Beautiful;

    private Shader _terrainSimple;
    private Shader _terrainNormal;
    private Shader _terrainBeautiful;
    private Shader _fogSimple;
    private Shader _fogNormal;

	private HUDFPS _fps;
	private bool _cameraSetup = false;
	/// <summary>
	/// Frame-rate band for Auto: below _lowFPS lowers quality, above _highFPS raises it, and
	/// _fpsTimer counts down _fpsTime seconds of being out of band before acting.
	/// </summary>
	private float _lowFPS = 20f;
	private float _highFPS = 40f;
	private float _fpsTime = 3f;
	private float _fpsTimer = 3f;

	public UIButton graphicsLeft;
	public UIButton graphicsRight;
	public UILabel text;

    void Start()
    {
        if (terrain)
        {
            _terrainSimple = Resources.Load<Shader>("Shaders/CanyonShaderSimple");
            _terrainNormal = Resources.Load<Shader>("Shaders/CanyonShader");
            _terrainBeautiful = Resources.Load<Shader>("Shaders/CanyonShaderBeautiful");
        }
        if (fog)
        {
            _fogSimple = Resources.Load<Shader>("Shaders/FogShaderSimple");
            _fogNormal = Resources.Load<Shader>("Shaders/FogShader");
        }

		_fps = HUDFPS.FindObjectOfType(typeof(HUDFPS)) as HUDFPS;
		SetShaders ();

		// Read after SetShaders, so the first shaders follow the inspector quality; Update maps
		// this level once the camera is ready.
		graphicsLevel = SaveGameManager.instance.saveData.graphicsLevel;
    }

	void Update()
	{
		if (MainCamera.instance.setup) {
			if (_lastGfxLevel != graphicsLevel) {
				// Auto has no case here, so switching to Auto keeps the current quality and the
				// frame-rate logic starts from it.
				switch(graphicsLevel) {
					case GraphicsLevel.Low:
						quality = QualityLevel.Simple;
						break;
					case GraphicsLevel.Med:
						quality = QualityLevel.Normal;
						break;
					case GraphicsLevel.High:
						quality = QualityLevel.Beautiful;
						break;
				}
				_lastGfxLevel = graphicsLevel;
				CorrectButtons ();
			}
			// A step made by the Auto logic further down is applied here on the next frame.
			if (_lastQuality != quality) {
				SetShaders ();
				_lastQuality = quality;
			}
			if (graphicsLevel == GraphicsLevel.Auto) {
				if (_fps) {
					// A non-positive reading means no frame rate has been measured yet, so Auto
					// waits.
					if (_fps.FPS <= 0f) {
						return;
					}
					if (_fps) {
						// Example: at 15 FPS on Normal the timer runs down for 3 s, then 15 is not
						// above 40, so quality loosens to Simple and the timer restarts.
						if ((_fps.FPS < _lowFPS && quality != QualityLevel.Simple)
						    || (_fps.FPS > _highFPS && quality != QualityLevel.Beautiful)) {
							_fpsTimer -= Time.deltaTime;
							if (_fpsTimer <= 0f) {
								if (_fps.FPS > _highFPS) {
									TightenUpTheGraphics ();
								} else {
									LoosenUpTheGraphics ();
								}
								_fpsTimer = _fpsTime;
							}
						} else {
							// Going back into the band restores the full timer, so the three
							// seconds out of band must be continuous.
							if (_fpsTimer < _fpsTime) {
								_fpsTimer = _fpsTime;
							}
						}
					}
				} else {
					Debug.LogError("There is no HUDFPS in the scene!");
				}
			}
		}
	}

	public void TightenUpTheGraphics()
	{
		// Steps one place along the enum order and stops at Beautiful.
		if (quality < QualityLevel.Beautiful) {
			quality += 1;
		}
	}

	public void LoosenUpTheGraphics()
	{
		if (quality > QualityLevel.Simple) {
			quality -= 1;
		}
	}

    public void SetShaders()
    {
		if (Liquids.instance) {
			Liquids.instance.SetGraphicsQuality(quality);
		}

        // Fog has only two shaders, so Beautiful reuses the normal fog; any unlisted value falls
        // through to Normal.
        switch (quality)
        {
            case QualityLevel.Simple:
                if (terrain)
                    terrain.material.shader = _terrainSimple;
                if (fog)
                    fog.material.shader = _fogSimple;
                break;
            case QualityLevel.Beautiful:
                if (terrain)
                    terrain.material.shader = _terrainBeautiful;
                if (fog)
                    fog.material.shader = _fogNormal;
                break;
            default:
            case QualityLevel.Normal:
                if (terrain)
                    terrain.material.shader = _terrainNormal;
                if (fog)
                    fog.material.shader = _fogNormal;
                break;
        }
    }

	public void CorrectButtons()
	{
		// The right arrow is disabled at High and the left at Auto, which keeps selection inside
		// that range.
		if (graphicsLeft && graphicsRight && text) {
			graphicsRight.isEnabled = (graphicsLevel < GraphicsLevel.High);
			graphicsLeft.isEnabled = (graphicsLevel > GraphicsLevel.Auto);
			text.text = graphicsLevel.ToString ();
		}
	}
}
