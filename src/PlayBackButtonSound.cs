/*
 * While enabled, adds a random back sound to this button's clicks; nothing is hooked if the sound
 * manager is absent at that moment.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayBackButtonSound : MonoBehaviour{
    void OnEnable(){
        if(SoundEffectsManager.Instance){
            GetComponent<Button>().onClick.AddListener(SoundEffectsManager.Instance.PlayRandomBackSound);
        }
    }

    void OnDisable(){
         if(SoundEffectsManager.Instance){
           GetComponent<Button>().onClick.RemoveListener(SoundEffectsManager.Instance.PlayRandomBackSound);
         }
    }
}
