/*
 * Mutes or unmutes all audio through the global AudioListener.pause and writes the resulting state
 * into the child Text.
 */
namespace SnakeColorRun
{
  using System;
  using UnityEngine;
  using UnityEngine.UI;
  using Object = UnityEngine.Object;

  public class SoundToggler : MonoBehaviour
  {
    private Text text;

    void Awake()
    {
      text = GetComponentInChildren<Text>();
    }

    // Use this for initialization
    void Start ()
    {
      SoundStatus();
    }

    public void ToggleSound()
    {
      // The label is refreshed only here and in Start, so a change made elsewhere shows up only
      // after the next toggle.
      AudioListener.pause = !AudioListener.pause;
      SoundStatus();
    }

    private void SoundStatus()
    {
      text.text = AudioListener.pause ? "Sound\t\t\tOff" : "Sound\t\t\tOn";
    }
  }
}
