/*
 * Destroys a target object, or its own object if none is set, either at once or after destroyDelay
 * seconds, and can do so from Awake.
 */
namespace SnakeColorRun
{
  using UnityEngine;
  using UnityEngine.Events;
  using System;
  using Random = System.Random;

  public class GameObjectDestroyer : MonoBehaviour
  {
    public GameObject target;
    public float destroyDelay = 0;
    public bool autoSchedule = false;
    public UnityAction onDestroy;

    void Awake()
    {
      if(autoSchedule){
        Destroy();
      }
    }

    public void Destroy()
    {
      if(target == null){
        target = this.gameObject;
      }
      if(destroyDelay > 0){
        Destroy(target, destroyDelay);
      } else {
        Destroy(target);
      }
    }

    /// <summary>
    /// onDestroy runs when this component itself is destroyed, not when a separate target is.
    /// </summary>
    void OnDestroy()
    {
      if(onDestroy != null){
        onDestroy();
      }
    }
  }

}
