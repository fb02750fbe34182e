/*
 * The reverse of the no-ads button: it is shown while ads are off and hidden otherwise, and any
 * successful purchase reported while it is enabled shows it.
 */
namespace SnakeColorRun
{
  using System;
  using Object = UnityEngine.Object;

  using UnityEngine;
  using UnityEngine.UI;

  public class PremiumVersionUI : MonoBehaviour {

    void OnEnable ()
    {
      if(GameManager.instance.adsManager.noAds){
        GetComponent<Animator>().Play("Appear");
      } else {
        GetComponent<Animator>().Play("Disappear");
      }

      GameManager.instance.iapManager.onPurchaseComplete.AddListener(OnPurchaseComplete);
    }

    void OnDisable ()
    {
      GameManager.instance.iapManager.onPurchaseComplete.RemoveListener(OnPurchaseComplete);
    }

    void OnPurchaseComplete(bool success, string productID)
    {
      if(success){
        GetComponent<Animator>().Play("Appear");
      }
    }

  }

}
