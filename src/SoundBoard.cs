/*
 * Plays the game's effects and music from one object kept across scene loads. Effects go through
 * two one-shot sources at the saved SFX volume. Music alternates between two looping sources, and
 * Update moves each source's level by its fade direction every frame and scales it by the saved
 * BGM volume. Starting a track switches to the other source, so a track that is fading out keeps
 * sinking while the new one rises, which is how CrossFadeBGM works.
 */
using UnityEngine;

public class SoundBoard : MonoBehaviour {

	public enum SoundType
	{
		MENUBUTTONPRESS		= 0,
		MENUWHOOSH			= 1,
		MENUHOVER			= 2,
		CONTINUE_BUTTON		= 3,
		COUNTDOWN321		= 4,
		COUNTDOWNSTART		= 5,
		BLOCKS_ASSEMBLE		= 6,
		SWAP				= 7,
		LEVELCOMPLETE		= 8,
		LEVELTIMEUP			= 9
	}

	public AudioClip[] sounds; //one for each SoundType
	public AudioClip whoosh;
	public AudioClip rotation;
	public AudioClip stars;
	public AudioClip[] music;

	private AudioSource sfx;
	private AudioSource sfx2;
	private AudioSource[] bgm;
	private float[] level = new float[2]; //share of the music volume
	private float[] fade = new float[2]; //1 rising, -1 sinking
	private int current;
	private string currentbgm = "";

	void Awake () {

		//Only one SoundManager, kept across scene loads: a board that is already awake stays
		foreach (SoundBoard board in FindObjectsOfType(typeof(SoundBoard))) {
			// Only Awake sets sfx, so a board with sfx set is one that woke in an earlier scene.
			// The new board meets itself with sfx still null and goes on, but if an older board
			// exists it destroys itself before adding any sources.
			if (board.sfx != null) {
				Destroy(gameObject);
				return;
			}
		}
		DontDestroyOnLoad(gameObject);

		if (!PlayerPrefs.HasKey("BGMVolume"))
			PlayerPrefs.SetFloat("BGMVolume", 1);
		if (!PlayerPrefs.HasKey("SFXVolume"))
			PlayerPrefs.SetFloat("SFXVolume", 1);

		sfx = gameObject.AddComponent<AudioSource>();
		sfx2 = gameObject.AddComponent<AudioSource>();
		bgm = new AudioSource[] {gameObject.AddComponent<AudioSource>(), gameObject.AddComponent<AudioSource>()};
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		for (int i = 0; i < 2; i++){

			if (!bgm[i].isPlaying)
				continue;

			// Fade is plus or minus 1 per second. At 1/60 s a frame, a full fade takes 60 frames,
			// and at level 0 Update stops the source.
			level[i] += fade[i] * Time.deltaTime;
			if (level[i] > 1)
				level[i] = 1;
			if (level[i] <= 0){
				level[i] = 0;
				bgm[i].Stop();
			}
			bgm[i].volume = level[i] * PlayerPrefs.GetFloat("BGMVolume");
		}
	}

	void PlayEffect (AudioSource source, AudioClip clip) {

		source.volume = PlayerPrefs.GetFloat("SFXVolume");
		source.PlayOneShot(clip);
	}

	public void PlaySound (SoundType type) {
		PlayEffect(sfx, sounds[(int)type]);
	}

	public void PlaySound2 (SoundType type) {
		PlayEffect(sfx2, sounds[(int)type]);
	}

	public void PlayWhoosh () {
		PlayEffect(sfx, whoosh);
	}

	public void PlayRot () {
		PlayEffect(sfx2, rotation);
	}

	public void PlayStars () {
		PlayEffect(sfx2, stars);
	}

	//Starts the music on the other music source, stopping what plays unless it is fading out
	void StartBGM (string name, float startlevel) {

		// A track that is fading out (fade -1) is left playing on the old source to sink to 0,
		// where Update stops it.
		if (fade[current] >= 0)
			bgm[current].Stop();

		current = 1 - current;
		// If no clip has that name, the source keeps whatever clip it had before.
		foreach (AudioClip clip in music){
			if (clip.name == name)
				bgm[current].clip = clip;
		}
		bgm[current].loop = true;
		level[current] = startlevel;
		fade[current] = 1;
		bgm[current].volume = startlevel * PlayerPrefs.GetFloat("BGMVolume");
		bgm[current].Play();
		currentbgm = name;
	}

	public void PlayBGM (string name) {
		StartBGM(name, 1);
	}

	public void FadeInBGM (string name) {
		StartBGM(name, 0);
	}

	public void FadeOutBGM () {
		fade[current] = -1;
		currentbgm = "";
	}

	public void CrossFadeBGM (string name) {
		FadeOutBGM();
		FadeInBGM(name);
	}

	public string GetCurrentBGM () {
		return currentbgm;
	}
}
