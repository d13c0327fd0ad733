using UnityEngine;
using System.Collections.Generic;

// The music player. Each MusicQueue value has its own track (tracks[(int)queue]) on its own AudioSource. Queued music
// goes on a stack and the top of the stack plays; dequeuing returns to the music queued before it. Combat music ends by
// itself once no enemy has queued it for combatDuration seconds, and never covers the boss music. Additive tracks (the
// Drawn Below dungeon's layers) play together, in time with each other, on top of whatever else plays.
public class MusicController : MonoBehaviour {
	public static MusicController instance;

	public AudioClip[] tracks;
	public MusicQueue[] additiveTracks;
	public MusicQueue startMusic = MusicQueue.Town;
	// Kept across scene loads (the Drawn Below core's player plays on while rooms change); a scene's own player is not.
	public bool keepBetweenScenes;

	public float masterVolume = 0.75f;
	public float fadeTime = 1f;
	public float combatDuration = 10f;

	public AudioClip itemCollectJingle;
	public AudioClip secretFindJingle;

	private AudioSource[] _sources;
	private AudioSource _jingleSource;
	private readonly List<MusicQueue> _stack = new List<MusicQueue>();
	private readonly List<MusicQueue> _layers = new List<MusicQueue>();
	private float _combatTimer;
	private float _jingleTimer;

	void Awake() {
		if (instance && instance != this) {
			// A player is already playing: it carries on.
			Destroy(gameObject);
			return;
		}
		instance = this;
		if (keepBetweenScenes) {
			DontDestroyOnLoad(gameObject);
		}
		masterVolume = SaveGameManager.instance.saveData.musicVolume;

		int count = (int)MusicQueue.End + 1;
		_sources = new AudioSource[count];
		for (int i = 0; i < count && tracks != null && i < tracks.Length; i++) {
			if (tracks[i]) {
				_sources[i] = gameObject.AddComponent<AudioSource>();
				_sources[i].playOnAwake = false;
				_sources[i].loop = true;
				_sources[i].volume = 0f;
				_sources[i].clip = tracks[i];
			}
		}
		_jingleSource = gameObject.AddComponent<AudioSource>();
		_jingleSource.playOnAwake = false;
		_jingleSource.loop = false;
		_jingleSource.volume = masterVolume;

		if (startMusic != MusicQueue.Off) {
			QueueMusic(startMusic);
		}
	}

	void Start() {
		if (instance != this) {
			return;
		}
		// The layers all run from the start so they stay in time; only their volume changes.
		for (int i = 0; i < _sources.Length; i++) {
			if (_sources[i] && IsAdditive((MusicQueue)i)) {
				_sources[i].Play();
			}
		}
		UpdateVolumes(float.MaxValue);
	}

	void OnDestroy() {
		if (instance == this) {
			instance = null;
		}
	}

	void Update() {
		if (instance != this) {
			return;
		}
		if (_combatTimer > 0f) {
			_combatTimer -= Time.deltaTime;
			if (_combatTimer <= 0f) {
				_stack.Remove(MusicQueue.Combat);
			}
		}
		if (_jingleTimer > 0f) {
			_jingleTimer -= Time.unscaledDeltaTime;
		}
		float maxChange = fadeTime > 0f ? Time.unscaledDeltaTime / fadeTime : float.MaxValue;
		UpdateVolumes(maxChange);
	}

	private MusicQueue currentMusic {
		get { return _stack.Count > 0 ? _stack[_stack.Count - 1] : MusicQueue.Off; }
	}

	public void QueueMusic(MusicQueue music) {
		if (music == MusicQueue.Off) {
			return;
		}
		if (IsAdditive(music)) {
			if (!_layers.Contains(music)) {
				_layers.Add(music);
			}
			return;
		}
		if (music == MusicQueue.Combat) {
			_combatTimer = combatDuration;
			if (_stack.Contains(music)) {
				return;
			}
			int bossIndex = _stack.IndexOf(MusicQueue.Boss);
			_stack.Insert(bossIndex >= 0 ? bossIndex : _stack.Count, music);
			return;
		}
		_stack.Remove(music);
		_stack.Add(music);
	}

	public void DequeueMusic(MusicQueue music) {
		_stack.Remove(music);
		_layers.Remove(music);
		if (music == MusicQueue.Combat) {
			_combatTimer = 0f;
		}
	}

	// A short jingle when an item is collected; the music waits for it.
	public void ItemCollect() {
		PlayJingle(itemCollectJingle);
	}

	// A short jingle when a secret is found; the music waits for it.
	public void SecretFind() {
		PlayJingle(secretFindJingle);
	}

	public void SetVolume(float volume) {
		masterVolume = Mathf.Clamp01(volume);
		if (_jingleSource) {
			_jingleSource.volume = masterVolume;
		}
		UpdateVolumes(float.MaxValue);
	}

	private void PlayJingle(AudioClip jingle) {
		if (!jingle || !_jingleSource) {
			return;
		}
		_jingleSource.clip = jingle;
		_jingleSource.volume = masterVolume;
		_jingleSource.Play();
		_jingleTimer = jingle.length;
		UpdateVolumes(float.MaxValue);
	}

	private bool IsAdditive(MusicQueue music) {
		return additiveTracks != null && System.Array.IndexOf(additiveTracks, music) >= 0;
	}

	// Moves each track's volume towards its target by at most maxChange (as a fraction of masterVolume).
	private void UpdateVolumes(float maxChange) {
		if (_sources == null) {
			return;
		}
		MusicQueue current = currentMusic;
		float step = maxChange >= float.MaxValue ? float.MaxValue : maxChange * Mathf.Max(masterVolume, 0.01f);
		for (int i = 0; i < _sources.Length; i++) {
			AudioSource source = _sources[i];
			if (!source) {
				continue;
			}
			MusicQueue music = (MusicQueue)i;
			bool additive = IsAdditive(music);
			bool audible = additive ? _layers.Contains(music) : music == current;
			float target = audible && _jingleTimer <= 0f ? masterVolume : 0f;
			source.volume = source.volume < target ? Mathf.Min(source.volume + step, target) : Mathf.Max(source.volume - step, target);
			if (additive) {
				continue;
			}
			if (audible && !source.isPlaying) {
				source.Play();
			} else if (!audible && source.volume <= 0f && source.isPlaying) {
				source.Stop();
			}
		}
	}
}
