/*
 * Shows the no-ads purchase control only while ads are on. On enable it plays Appear or Disappear
 * from the current noAds flag, and a successful purchase plays Disappear.
 */
namespace SnakeColorRun
{
  using System;
  using Object = UnityEngine.Object;

  using UnityEngine;
  using UnityEngine.UI;
  using UnityEngine.Events;

  public class NoAdsPurchase : MonoBehaviour {

    void OnEnable()
    {
      if(GameManager.instance.adsManager.noAds){
        GetComponent<Animator>().Play("Disappear");
      } else {
        GetComponent<Animator>().Play("Appear");
      }
      GameManager.instance.iapManager.onPurchaseComplete.AddListener(OnPurchaseComplete);
    }

    void OnDisable ()
    {
      GameManager.instance.iapManager.onPurchaseComplete.RemoveListener(OnPurchaseComplete);
    }

    /// <summary>
    /// Any successful purchase hides the control, because productID is not checked.
    /// </summary>
    void OnPurchaseComplete(bool success, string productID)
    {
      if(success){
        GetComponent<Animator>().Play("Disappear");
      }
    }

    public void Purchase()
    {
      GameManager.instance.iapManager.BuyNoAds();
    }

  }
}
