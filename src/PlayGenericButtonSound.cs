/*
 * While enabled, adds a random generic button sound to this object's button clicks, and skips both
 * adding and removing when the sound manager or the button is missing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PlayGenericButtonSound : MonoBehaviour{
    void OnEnable(){
        if(SoundEffectsManager.Instance && GetComponent<Button>()){
            GetComponent<Button>().onClick.AddListener(SoundEffectsManager.Instance.PlayRandomGenericButtonSound);
        }
    }

    void OnDisable(){
         if(SoundEffectsManager.Instance && GetComponent<Button>()){
           GetComponent<Button>().onClick.RemoveListener(SoundEffectsManager.Instance.PlayRandomGenericButtonSound);
         }
    }
}
