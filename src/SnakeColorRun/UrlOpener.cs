/*
 * Opens the configured URL with Application.OpenURL, either at once or after actionDelay seconds
 * through a name-based Invoke of _Open.
 */
namespace SnakeColorRun
{
  using System;
  using Object = UnityEngine.Object;

  using UnityEngine;
  using UnityEngine.Events;

  public class UrlOpener : MonoBehaviour {

    public string url;
    public float actionDelay = 0;

    public void Open()
    {
      if(actionDelay > 0){
        Invoke("_Open", actionDelay);
      } else {
        _Open();
      }
    }

    private void _Open()
    {
      Application.OpenURL(url);
    }
  }

}
