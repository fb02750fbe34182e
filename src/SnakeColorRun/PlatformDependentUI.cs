/*
 * Destroys its own object on Awake unless the running platform is listed in supportPlatforms; an
 * empty list destroys it on every platform.
 */
namespace SnakeColorRun
{
  using System;
  using Object = UnityEngine.Object;

  using UnityEngine;
  using UnityEngine.UI;

  public class PlatformDependentUI : MonoBehaviour {

    public RuntimePlatform[] supportPlatforms;

    void Awake()
    {
      bool destroyItself = true;
      foreach(var platform in supportPlatforms){
        if(Application.platform == platform){
          destroyItself = false;
          break;
        }
      }

      if(destroyItself){
        Destroy(gameObject);
      }
    }

  }
}
