/*
 * Toggles a settings menu with animator triggers, firing Disappear while layer 0 is in the Appear
 * state and Appear otherwise. It also forwards restore-purchase requests.
 */
namespace SnakeColorRun
{
  using System;
  using UnityEngine;
  using UnityEngine.UI;
  using Object = UnityEngine.Object;

  public class SettingMenu : MonoBehaviour
  {
    private Animator animator;

    void Awake ()
    {
      animator = GetComponent<Animator>();
    }

    public void ToggleMenu()
    {
      if(animator.GetCurrentAnimatorStateInfo(0).IsName("Appear")){
        animator.SetTrigger("Disappear");
      } else {
        animator.SetTrigger("Appear");
      }
    }

    public void RestorePurchase()
    {
      GameManager.instance.iapManager.RestorePurchases();
    }
  }
}
