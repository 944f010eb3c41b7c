/*
 * Once at start, scales the AudioSource pitch randomly by up to ±randomPercent percent.
 */
using UnityEngine;

namespace EpicToonFX
{
	public class ETFXPitchRandomizer : MonoBehaviour
	{
		public float randomPercent = 10f;

		void Start()
		{
			transform.GetComponent<AudioSource>().pitch *= 1f+Random.Range(-randomPercent/100,randomPercent/100);
		}
	}
}
