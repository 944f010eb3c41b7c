/*
 * Fades this object's Light linearly to zero over life seconds, then removes the Light when
 * killAfterLife is set.
 */
using UnityEngine;

namespace EpicToonFX
{
	public class ETFXLightFade : MonoBehaviour
	{
		Light li;
		float initIntensity;
		[Header("Seconds to dim the light")] public float life = 0.2f;
		public bool killAfterLife = true;

		void Start()
		{
			if (gameObject.GetComponent<Light>()) {
				li = gameObject.GetComponent<Light>();
				initIntensity = li.intensity;
				 
			} else {
				print("No light object found on "+gameObject.name);
			}
		}

		void Update()
		{
			if (gameObject.GetComponent<Light>()) {
				// At 60 fps with life 0.2, each frame removes a twelfth of the start intensity.
				li.intensity -= initIntensity*(Time.deltaTime/life);

				if (killAfterLife && li.intensity <= 0f) {
					 Destroy(gameObject.GetComponent<Light>());
				}
			} 
		}
	}
}
