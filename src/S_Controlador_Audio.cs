using UnityEngine;
using System.Collections;

/// <summary>
/// Music and button sounds for every scene. The music plays on one source kept from scene to scene,
/// so the menu music goes on while current_music is set; each button method plays its own clip.
/// </summary>
public class S_Controlador_Audio : MonoBehaviour
{
	public AudioClip main_menu_music;
	public AudioClip ingame_music;
	public AudioClip bt_back;
	public AudioClip bt_next;
	public AudioClip bt_yes;
	public AudioClip bt_no;
	public AudioClip swipe;
	public AudioClip bt_menu;
	public AudioClip bt_grab_piece;
	public AudioClip bt_drop_piece;
	public AudioClip bt_correct;
	public AudioClip bt_incorrect;
	public AudioClip win;

	public static AudioSource current_music;

	private AudioSource effects;

	void Awake()
	{
		effects = gameObject.AddComponent<AudioSource>();
	}

	public void Play_Main_Menu_Music()
	{
		Play_Music(main_menu_music);
	}

	public void Play_Ingame_Music()
	{
		Play_Music(ingame_music);
	}

	// The music source lives outside the scenes; a clip already playing is not restarted.
	private void Play_Music(AudioClip clip)
	{
		if (current_music == null)
		{
			GameObject music = new GameObject("Music");
			DontDestroyOnLoad(music);
			current_music = music.AddComponent<AudioSource>();
			current_music.loop = true;
		}

		if (current_music.clip == clip && current_music.isPlaying)
			return;

		current_music.clip = clip;
		current_music.Play();
	}

	public void Play_Bt_Back() { effects.PlayOneShot(bt_back); }

	public void Play_Bt_Next() { effects.PlayOneShot(bt_next); }

	public void Play_Bt_Yes() { effects.PlayOneShot(bt_yes); }

	public void Play_Bt_No() { effects.PlayOneShot(bt_no); }

	public void Play_Swipe() { effects.PlayOneShot(swipe); }

	public void Play_Bt_Menu() { effects.PlayOneShot(bt_menu); }

	public void Play_Bt_Grab_Piece() { effects.PlayOneShot(bt_grab_piece); }

	public void Play_Bt_Drop_Piece() { effects.PlayOneShot(bt_drop_piece); }

	public void Play_Bt_Correct() { effects.PlayOneShot(bt_correct); }

	public void Play_Bt_Incorrect() { effects.PlayOneShot(bt_incorrect); }

	/// <summary>
	/// Plays the win clip and ends when it does.
	/// </summary>
	public IEnumerator Play_Win()
	{
		effects.PlayOneShot(win);
		yield return new WaitForSeconds(win.length);
	}
}
