/*
 * Plays music and sound effects through two AudioSources that Awake adds to this object, one
 * looping for music and one for one-shot effects. Clips are loaded from Resources on every call.
 * Start runs after Awake has made the sources and sets both volumes to 0 or 1.
 */
using UnityEngine;

/// <summary>
/// BGM と SE の再生
/// </summary>
public class AudioManager : SingletonMonoBehaviour<AudioManager>
{
	public enum SEList
	{
		btn,
		exp,
		LevUP,
		aquireItem,
		getCoin,
		Skill,
		tabSl,
		toTown,
	}

	public enum BGMList
	{
		theme,
	}

	private AudioSource bgmSource;
	private AudioSource seSource;

	public float bgmVolume
	{
		get { return bgmSource.volume; }
		set { bgmSource.volume = value; }
	}

	public float seVolume
	{
		get { return seSource.volume; }
		set { seSource.volume = value; }
	}

	void Awake()
	{
		bgmSource = gameObject.AddComponent<AudioSource>();
		bgmSource.loop = true;
		seSource = gameObject.AddComponent<AudioSource>();
	}

	void Start()
	{
		// 保存されているミュート設定で始める
		bgmVolume = GameManager._systemStatus._isBgmMute ? 0.0f : 1.0f;
		seVolume = GameManager._systemStatus._isSeMute ? 0.0f : 1.0f;
	}

	public void PlaySE(SEList se)
	{
		// The enum member's name is the file name, so renaming a member changes the clip path it
		// loads.
		seSource.PlayOneShot(Resources.Load<AudioClip>("Sound/SE/" + se));
	}

	public void PlayTapSE()
	{
		seSource.PlayOneShot(Resources.Load<AudioClip>("Sound/SE/tap"));
	}

	public void BGMPreLoadOnPlay(BGMList bgm)
	{
		bgmSource.clip = Resources.Load<AudioClip>("Sound/BGM/" + bgm);
		bgmSource.Play();
	}
}
