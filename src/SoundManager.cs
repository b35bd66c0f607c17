using UnityEngine;

/// <summary>
/// Plays the music and the sound effects through two AudioSources, with clips from Resources.
/// </summary>
public class SoundManager : MonoBehaviour {
	public static SoundManager instance = null;
	public AudioSource bgmSource;
	public AudioSource seSource;
	private float bgmVolume = 1f;
	private float seVolume = 1f;

	void Awake() {
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy(gameObject);
		}
	}

	public void InitVolume(float bgm, float se) {
		bgmVolume = bgm;
		seVolume = se;
	}

	public float BGMVolume() {
		return bgmVolume;
	}

	public float SEVolume() {
		return seVolume;
	}

	/// <summary>
	/// volume is the track's own level, scaled by the BGM volume setting.
	/// </summary>
	public void PlayBGM(string name, float volume) {
		bgmSource.clip = Resources.Load<AudioClip>("BGM/" + name);
		bgmSource.volume = volume * bgmVolume;
		bgmSource.loop = true;
		bgmSource.Play();
	}

	private void PlaySE(string name) {
		seSource.PlayOneShot(Resources.Load<AudioClip>("SE/" + name), seVolume);
	}

	public void PlayButtonSE() { PlaySE("button"); }
	public void PlayWarningSE() { PlaySE("warning"); }
	public void PlayHealSE() { PlaySE("heal"); }
	public void PlaySwordSE() { PlaySE("sword"); }
	public void PlayAxeSE() { PlaySE("axe"); }
	public void PlayHamSE() { PlaySE("ham"); }
	public void PlayLevelupSE() { PlaySE("levelup"); }
	public void PlayTrophySE() { PlaySE("trophy"); }
	public void PlayHammerSE() { PlaySE("hammer"); }
}
