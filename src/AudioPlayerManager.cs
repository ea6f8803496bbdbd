using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System.IO;

public class AudioPlayerManager : MonoBehaviour
{
    public GameObject gameManager;
    /// <summary>
    /// Cached in Start; it stays null until then.
    /// </summary>
    GameManager gameManagerScript;

    public AudioSource audioSource;

    public AudioClip music;

    public string fileName;

    bool loaded = false;

    /// <summary>
    /// Clip length in seconds. It is set only after a successful load and otherwise keeps its
    /// previous value, 0 at first.
    /// </summary>
    public float musicLength = 0;

    // Start is called before the first frame update
    void Start()
    {
        gameManagerScript = gameManager.GetComponent<GameManager>();
    }

    public void LoadMusic(string tempFileName)
    {
        fileName = tempFileName;
        // Returns at once; the clip and musicLength are set frames later, when the coroutine
        // finishes.
        StartCoroutine(LoadAudio());
    }

    /// <summary>
    /// Only ".mp3" and ".wav" extensions are handled, in any case; any other
    /// extension makes the coroutine end without loading or reporting anything.
    /// </summary>
    private IEnumerator LoadAudio()
    {
        // The extension is read from this URL and lower-cased, so "song.MP3" matches the ".mp3"
        // branch.
        string url = "file:///" + fileName;

        if(Path.GetExtension(url).ToLower() == ".mp3"){
            using(UnityWebRequest request = UnityWebRequestMultimedia.GetAudioClip(url, AudioType.MPEG))
            {
                // The check uses the plain path, not the URL. A missing file is logged and ends
                // the coroutine, leaving the clip and musicLength unchanged; leaving the using
                // block disposes the request.
                if(File.Exists(fileName) == false){
                    Debug.Log("File not found.");
                    yield break;
                }
                request.SendWebRequest();

                while (!request.isDone) yield return null;

                audioSource.clip = DownloadHandlerAudioClip.GetContent(request);

                // If the clip did not reach the Loaded state, GameManager shows an error and
                // musicLength keeps its old value.
                if(audioSource.clip.loadState != AudioDataLoadState.Loaded){
                    gameManagerScript.ErrorMessage("音楽をロードできませんでした。");
                }else{
                    loaded = true;
                    musicLength = audioSource.clip.length;
                }
            }
        }else if(Path.GetExtension(url).ToLower() == ".wav"){
            // Same steps as the .mp3 branch, but with AudioType.WAV.
            using(UnityWebRequest request = UnityWebRequestMultimedia.GetAudioClip(url, AudioType.WAV)){
                if(File.Exists(fileName) == false){
                    Debug.Log("File not found.");
                    yield break;
                }
                request.SendWebRequest();

                while (!request.isDone) yield return null;

                audioSource.clip = DownloadHandlerAudioClip.GetContent(request);

                if(audioSource.clip.loadState != AudioDataLoadState.Loaded){
                    gameManagerScript.ErrorMessage("音楽をロードできませんでした。");
                }else{
                    loaded = true;
                    musicLength = audioSource.clip.length;
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(loaded){
            loaded = false;
        }

        // The audio position drives playingTime. Stopping goes through GameManager.StopMusic, not
        // this class's StopMusic.
        if(gameManagerScript.isPlaying){
            gameManagerScript.playingTime = audioSource.time;
            if(musicLength < gameManagerScript.playingTime)
                gameManagerScript.StopMusic();
        }
    }

    public void PlayMusic(){
        // Within 0.2 s of the end, or past it, playback restarts at 0. Example: musicLength 120
        // and playingTime 119.9 give 120.1 > 120, so it restarts at 0.
        if(gameManagerScript.playingTime+0.2 > musicLength){
            gameManagerScript.playingTime = 0f;
        }

        // A negative playingTime plays from 0 but leaves playingTime itself negative.
        if(gameManagerScript.playingTime < 0){
            audioSource.time = 0;
        }else{
            audioSource.time = gameManagerScript.playingTime;
        }
        audioSource.Play();
    }
    
    public void StopMusic(){
        audioSource.Stop();
    }
}
