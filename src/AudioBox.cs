/*
 * Keeps a list of named clips, gives each its own AudioSource on this GameObject in Awake, and
 * offers static play, stop and lookup calls that forward to the instance held in audioBoxInstance.
 * A clip is found either by its name, ignoring case, or by its 1-based position in the list. Two
 * playback flags, one per audio type, gate Play, and the toggle methods flip them and start or
 * stop clips of that type. The static calls need Awake to have run first.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Pat Examples Toolbox/AudioBox/Instance Controller")]
public class AudioBox : MonoBehaviour
{
	[HideInInspector] public ViewSettings viewSettings;
	public PlaybackSettings playbackSettings;
	[System.Serializable] public class ViewSettings { public bool advancedMode = false; }
	[System.Serializable] public class PlaybackSettings {
		public bool backgroundMusicEnabled = true;
		public bool soundEffectEnabled = true;
	}

	/// <summary>
	/// Order matters because the int overloads address entries by position, so the first entry is
	/// index 1.
	/// </summary>
	public List<AudioClips> audioClips = new List<AudioClips>();
	public enum AudioTypes { backgroundMusic, soundEffect }
	[System.Serializable]
	public class AudioClips
	{
		public string name = "New Sound";
		public AudioClip sourceFile;
		public AudioTypes audioType;
		public float volume = 1;
		public float pitch = 1;
		public bool loop = false;
		public bool playOnAwake = false;
		/// <summary>
		/// Set in Awake and null until then, so a call made before Awake cannot reach a source.
		/// </summary>
		[HideInInspector] public AudioSource audioSourceComponent;
	}

	/// <summary>
	/// Each Awake overwrites this field, so if several AudioBox components exist, the static calls
	/// reach whichever one woke last.
	/// </summary>
	public static AudioBox audioBoxInstance;
	void Awake()
	{
		audioBoxInstance = this;
		for (var i = 0; i < audioClips.Count; i++) {
			AudioSource newSource = gameObject.AddComponent<AudioSource>();
			audioClips[i].audioSourceComponent = newSource;
			newSource.clip = audioClips[i].sourceFile;
			// The source's own playOnAwake is forced off so that the clip's playOnAwake flag,
			// checked below, decides instead; that check ignores the playback settings.
			newSource.playOnAwake = false;
			newSource.loop = audioClips[i].loop;
			newSource.volume = audioClips[i].volume;
			newSource.pitch = audioClips[i].pitch;
			newSource.hideFlags = HideFlags.HideInInspector;

			if (audioClips[i].playOnAwake) {
				newSource.Play();
			}
		}
	}

	/// <summary>
	/// Each static entry point dereferences audioBoxInstance, so it throws a NullReferenceException
	/// if no AudioBox has run Awake.
	/// </summary>
	public static void PlayAudio (string audioName) { audioBoxInstance.PlayAudioReciver(audioName); }
	public static void PlayAudio (int audioIndex) { audioBoxInstance.PlayAudioReciver(audioIndex); }
	public static void StopAllAudio () { audioBoxInstance.StopAllAudioReciver(); }
	public static void StopAudio (string audioName) { audioBoxInstance.StopAudioReciver(audioName); }
	public static void StopAudio (int audioIndex) { audioBoxInstance.StopAudioReciver(audioIndex); }
	public static AudioSource GetBox (string audioName) { return audioBoxInstance.GetBoxReciver(audioName); }
	public static AudioSource GetBox (int audioIndex) { return audioBoxInstance.GetBoxReciver(audioIndex); }
	public static void ToggleBackgroundMusic () { audioBoxInstance.ToggleBackgroundMusicReciver(); }
	public static void ToggleSoundeffects () { audioBoxInstance.ToggleSoundeffectsReciver(); }

	public void PlayAudioReciver(int audioIndex)
	{
		// Indices are 1-based. With three clips, 1 to 3 are accepted and 3 reads audioClips[2],
		// while 0 and 4 are rejected with a log.
		if (audioIndex >= 1 && audioIndex <= audioClips.Count)
		{
			// The clip plays only when the flag for its type is on, but the success log below is
			// written either way.
			if (audioClips[audioIndex - 1].audioType == AudioTypes.backgroundMusic && audioBoxInstance.playbackSettings.backgroundMusicEnabled) {
				audioClips[audioIndex - 1].audioSourceComponent.Play();
			}

			if (audioClips[audioIndex - 1].audioType == AudioTypes.soundEffect && audioBoxInstance.playbackSettings.soundEffectEnabled) {
				audioClips[audioIndex - 1].audioSourceComponent.Play();
			}

			ABlog("Play sound by index '" + audioIndex + "'.");
		}
		else
		{
			ABlog("Failed to play sound by index '" + audioIndex + "'. Out of range");
		}
	}
	public void PlayAudioReciver(string audioName)
	{
		foreach (AudioClips obj in audioClips)
		{
			// Names are compared ignoring case, and the break means only the first matching entry
			// plays; if nothing matches, nothing plays and nothing is logged.
			if (obj.name.ToLower() == audioName.ToLower())
			{
				if (obj.audioType == AudioTypes.backgroundMusic && audioBoxInstance.playbackSettings.backgroundMusicEnabled) {
					obj.audioSourceComponent.Play();
				}
				
				if (obj.audioType == AudioTypes.soundEffect && audioBoxInstance.playbackSettings.soundEffectEnabled) {
					obj.audioSourceComponent.Play();
				}

				ABlog("Play sound by name '" + audioName + "'.");
				break;
			}
		}
	}

	public void StopAllAudioReciver()
	{
		foreach (AudioClips obj in audioClips)
		{
			// Stops every source whatever its type and leaves both playback flags unchanged.
			obj.audioSourceComponent.Stop();
		}
		ABlog("Stopped all sounds");
	}
	public void StopAudioReciver(int audioIndex)
	{
		if (audioIndex >= 1 && audioIndex <= audioClips.Count)
		{
			audioClips[audioIndex - 1].audioSourceComponent.Stop();
			ABlog("Stop sound by index '" + audioIndex + "'.");
		}
		else
		{
			ABlog("Failed to stop sound by index '" + audioIndex + "'. Out of range");
		}
	}
	public void StopAudioReciver(string audioName)
	{
		foreach (AudioClips obj in audioClips)
		{
			if (obj.name.ToLower() == audioName.ToLower())
			{
				obj.audioSourceComponent.Stop();
				ABlog("Stop sound by name '" + audioName + "'.");
				break;
			}
		}
	}

	public AudioSource GetBoxReciver(int audioIndex)
	{
		if (audioIndex >= 1 && audioIndex <= audioClips.Count)
		{
			return audioClips[audioIndex - 1].audioSourceComponent;
		}
		else
		{
			ABlog("Failed to play sound by index '" + audioIndex + "'. Out of range");
			return null;
		}
	}
	public AudioSource GetBoxReciver(string audioName)
	{
		foreach (AudioClips obj in audioClips)
		{
			if (obj.name.ToLower() == audioName.ToLower())
			{
				// The first match wins; if no name matches, the method returns null without
				// logging, unlike the index overload.
				return obj.audioSourceComponent;
			}
		}
		return null;
	}

	public void ToggleBackgroundMusicReciver()
	{
		// The flag is flipped before the loop, so turning music on plays every backgroundMusic
		// clip and turning it off stops them.
		audioBoxInstance.playbackSettings.backgroundMusicEnabled = !audioBoxInstance.playbackSettings.backgroundMusicEnabled;
		foreach (AudioClips obj in audioClips) {
			if (obj.audioType == AudioTypes.backgroundMusic) {
				if (audioBoxInstance.playbackSettings.backgroundMusicEnabled) {
					obj.audioSourceComponent.Play();
				}
				else {
					obj.audioSourceComponent.Stop();
				}
			}
		}
	}

	public void ToggleSoundeffectsReciver()
	{
		audioBoxInstance.playbackSettings.soundEffectEnabled = !audioBoxInstance.playbackSettings.soundEffectEnabled;
		foreach (AudioClips obj in audioClips) {
			// This only stops clips. Turning sound effects back on replays nothing; it just lets
			// later Play calls through.
			if (obj.audioType == AudioTypes.soundEffect && !audioBoxInstance.playbackSettings.soundEffectEnabled) {
				obj.audioSourceComponent.Stop();
			}
		}
	}

	private void ABlog(string message)
	{
		Debug.Log("<b>AudioBox</b>:\n  " + message);
	}

	void OnDrawGizmos()
	{
		// Runs only in the editor outside Play mode, on every gizmo pass. It renames the object,
		// zeroes its position, rotation and scale, hides its Transform and adds a hidden
		// AudioListener if none exists.
		if (!Application.isPlaying) {
			this.name = "_AudioBox";
			transform.position = Vector3.zero;
			transform.eulerAngles = Vector3.zero;
			transform.localScale = Vector3.zero;
			transform.hideFlags = HideFlags.HideInInspector;
			if (this.GetComponent<AudioListener>() == null) {
				gameObject.AddComponent<AudioListener>().hideFlags = HideFlags.HideInInspector;
			}
		}
	}
}
