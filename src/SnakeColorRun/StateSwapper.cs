/*
 * Base class for two-state visuals: each public method sets swapped, where true means disabled,
 * and then calls the virtual Swap that subclasses override to apply it. The base Swap does
 * nothing.
 */
namespace SnakeColorRun
{
  using System;
  using Object = UnityEngine.Object;

  using UnityEngine;
  using UnityEngine.UI;
  using UnityEngine.Events;

  public class StateSwapper : MonoBehaviour {

    protected bool swapped = false;

    /// <summary>
    /// True while in the enabled state.
    /// </summary>
    public bool State{ get {return !swapped; } }

    public void SwapEnable()
    {
      swapped = false;
      Swap();
    }

    public void SwapDisable()
    {
      swapped = true;
      Swap();
    }

    public void Swap(bool enable)
    {
      swapped = !enable;
      Swap();
    }

    public void SwapToggle()
    {
      swapped = !swapped;
      Swap();
    }

    protected virtual void Swap()
    {
    }

  }

}
