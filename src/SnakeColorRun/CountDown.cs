/*
 * Shows a seconds countdown in a Text. StartTimer shows the starting number and plays the tick,
 * then Update lowers the number once per accumulated second, ticking for each value above zero and
 * showing timeoutText with the timeout sound at zero. The count runs once for each StartTimer
 * call, and autoStart calls it from Start.
 */
namespace SnakeColorRun
{
	using System;
	using Object = UnityEngine.Object;

	using UnityEngine;
	using UnityEngine.Events;
	using UnityEngine.EventSystems;
	using UnityEngine.UI;

	public class CountDown : MonoBehaviour {

		public int timer;
		public bool autoStart = false;
		public Text counterText;
		public string timeoutText = "GO";
		public AudioSource tickingSound;
		public AudioSource timeoutSound;

		private float elapsedTime = 0;
		private int counter = 0;
		private bool running = false;

		public void StartTimer()
		{
			running = true;
			elapsedTime = 0;
			counter = timer;

			UpdateCounter();
		}

		private void UpdateCounter()
		{
			counterText.text = counter.ToString();

			if(tickingSound){
				tickingSound.Play();
			}
		}

		// Use this for initialization
		void Start ()
		{
			if(autoStart){
				StartTimer();
			}
		}

		// Update is called once per frame
		void Update ()
		{
			if(!running){
				return;
			}

			elapsedTime += Time.deltaTime;
			// The leftover fraction is kept, so ticks don't drift; e.g. timer 3 shows 3, 2, 1,
			// then GO after about three seconds.
			if(elapsedTime > 1){
				elapsedTime -= 1;
				counter--;

				if(counter > 0){
					UpdateCounter();
				} else {
					running = false;
					counterText.text = timeoutText;
					if(timeoutSound){
						timeoutSound.Play();
					}
				}
			}

		}
	}

}
