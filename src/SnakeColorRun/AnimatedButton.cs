/*
 * A press-only UI button: a left pointer-down on an interactable, active button fires the
 * animator's press trigger and then raises the serialized click event, either at once or after
 * actionDelay. The interactable state is pushed to every StateSwapper among its children, so their
 * visuals follow it. Start applies the inspector value and, when activeDelay is positive, enables
 * the button later.
 */
namespace SnakeColorRun
{
  using System;
  using Object = UnityEngine.Object;

  using UnityEngine;
  using UnityEngine.Events;
  using UnityEngine.EventSystems;
  using Random = System.Random;

  public class AnimatedButton : UIBehaviour, IPointerDownHandler {

    public bool interactable = true;
    public string pressedTrigger = "Pressed";
    /// <summary>
    /// Seconds between the press trigger and the click event; zero or less raises the event inside
    /// the same Press call.
    /// </summary>
    public float actionDelay = 0.1f;
    /// <summary>
    /// When positive, Start enables the button after this many seconds, whatever the inspector
    /// interactable value was.
    /// </summary>
    public float activeDelay  = 0;

    #region Events

    [Serializable]
    public class ButtonClickedEvent : UnityEvent {}

    [SerializeField]
    private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

    public ButtonClickedEvent onClick {
      get { return m_OnClick; }
      set { m_OnClick = value; }
    }

    #endregion

    #region Private data

    private Animator m_animator;
    private StateSwapper[] stateSwappers;

    #endregion

    protected override void Start()
    {
      base.Start();

      m_animator = GetComponent<Animator>();
      stateSwappers = GetComponentsInChildren<StateSwapper>();

      // This must come after the swappers are collected; called earlier, stateSwappers would still
      // be null and no visual would change.
      SetInteractable(interactable);

      if(activeDelay > 0){
        Invoke("SetInteractable", activeDelay);
      }
    }

    /// <summary>
    /// Parameterless form, used by the delayed Invoke in Start; it always enables.
    /// </summary>
    public void SetInteractable()
    {
      SetInteractable(true);
    }

    public void SetInteractable(bool interactable)
    {
      this.interactable = interactable;
      if(interactable){
        if(stateSwappers != null){
          foreach(var stateSwapper in stateSwappers){
            stateSwapper.SwapEnable();
          }
        }
      } else {
        if(stateSwappers != null){
          foreach(var stateSwapper in stateSwappers){
            stateSwapper.SwapDisable();
          }
        }
      }
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
      // Only left-button presses on an interactable button count; a direct call to Press skips
      // both of these checks.
      if (eventData.button != PointerEventData.InputButton.Left || !interactable)
        return;

      Press();
    }

    public void Press()
    {
      // IsActive comes from UIBehaviour and is false while the component or its object is
      // disabled, so scripted presses are ignored then.
      if (!IsActive())
        return;

      if (m_animator != null)
        m_animator.SetTrigger(pressedTrigger);

      if(actionDelay > 0){
        Invoke("InvokeOnClickAction", actionDelay);
      } else {
        m_OnClick.Invoke();
      }
    }

    /// <summary>
    /// Target of the delayed Invoke in Press, found by its name string, so renaming it stops
    /// delayed clicks.
    /// </summary>
    private void InvokeOnClickAction()
    {
      m_OnClick.Invoke();
    }
  }
}
