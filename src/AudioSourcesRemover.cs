/*
 * Editor context-menu action that immediately destroys every AudioSource on this GameObject, using
 * DestroyImmediate so it also works outside play mode.
 */
using UnityEngine;

public class AudioSourcesRemover : MonoBehaviour {
   
    [ContextMenu("Clear Audiosources")]
    void ClearAudiosources() {
        
        AudioSource[] audioSources = GetComponents<AudioSource>(); 

        // Will remove all instances in our list of each AudioSource found.
        foreach (AudioSource source in audioSources){
            DestroyImmediate(source); 
        }
    }
}
