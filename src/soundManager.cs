/*
 * Routes playback, fade, volume and pause requests to MasterAudio through one scene-persistent
 * instance. A shared sceneEnded flag gates them: after endScene every MasterAudio wrapper returns
 * early until startScene runs. bPlayingMusic lets the music methods choose between starting,
 * unpausing or stopping the "music" group.
 */
using DarkTonic.MasterAudio;
using UnityEngine.SceneManagement;

using UnityEngine;

public class soundManager : MonoBehaviour {

    public static soundManager Instance { get; private set; }
    
    /// <summary>
    /// Set once playMusic has started the music; endScene and stopMusic clear it so the next
    /// playMusic starts it again rather than unpausing.
    /// </summary>
    private bool bPlayingMusic;
    private bool sceneEnded;


	private void Awake()
	{
		if (Instance != null && Instance != this) {
			Destroy (this.gameObject);
			return;
		}

		Instance = this;
		DontDestroyOnLoad(this.transform.gameObject);

	}



    void OnApplicationPause(bool p) {
    }

    public void startScene() {
        sceneEnded = false;
    }

    public void endScene() {

        // No sound is stopped here. Only bPlayingMusic is cleared, so after startScene the next
        // playMusic calls PlaySoundAndForget again.
        sceneEnded = true;
        bPlayingMusic = false;
    }
    public void FadeSoundGroupToVolume(string name, float a, float b) {
        if(sceneEnded) {
            return;
        }
        MasterAudio.FadeSoundGroupToVolume(name, a, b, null, false, false);

    }
    
    public void PlaySoundAndForget(string name, float vol = 1.0F, float pitch = 1.0F, float delay = 0.0F) {
        if(sceneEnded) {
            return;
        }
        MasterAudio.PlaySoundAndForget(name, vol, pitch, delay, null, null);
    }

    public void PlaySoundWithCallback(string name) {
        if(sceneEnded) {
            return;
        }
        PlaySoundResult a = MasterAudio.PlaySound(name);
        // Only a sound that actually played has an ActingVariation to subscribe to, so a failed
        // play is skipped.
        if(a != null &&  a.SoundPlayed) {
            a.ActingVariation.SoundFinished += soundFinished;
        }
    }

    public void FadeOutAllOfSound(string name, float time) {
        if(sceneEnded) {
            return;
        }
        MasterAudio.FadeOutAllOfSound(name, time);
    }

    public void setMasterVolumeLevel(float f) {
        if(sceneEnded) {
            return;
        }
        MasterAudio.MasterVolumeLevel = f;
    }

    public void PauseSoundGroup(string name) {
        if(sceneEnded) {
            return;
        }
        MasterAudio.PauseSoundGroup(name);
    }


    public void StopAllOfSound(string name) {
        if(sceneEnded) {
            return;
        }
        MasterAudio.StopAllOfSound(name);
    }

    public void SetGroupVolume(string name, float v) {
        if(sceneEnded) {
            return;
        }
        MasterAudio.SetGroupVolume(name, v);
    }

    public void soundFinished() {
    }

    public void playMusic() {
        if(sceneEnded) {
            return;
        }
        // The first call starts the music. A later call while bPlayingMusic is set treats it as
        // paused and unpauses the group.
        if(!bPlayingMusic) {
            PlaySoundAndForget("music");
            bPlayingMusic = true;
        }else{
            MasterAudio.UnpauseSoundGroup("music");
        }
    }
    public void stopMusic() {
        if(sceneEnded) {
            return;
        }
        if(bPlayingMusic) {
            MasterAudio.StopAllOfSound("music");
            bPlayingMusic = false;
        }
    }

    public void pauseMusic() {
        if(sceneEnded) {
            return;
        }
        if(bPlayingMusic) {
            MasterAudio.PauseSoundGroup("music");
        }
    }
    

}
