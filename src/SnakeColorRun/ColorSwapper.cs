/*
 * A StateSwapper that sets the Image on its own object to the enabled or disabled color.
 */
namespace SnakeColorRun
{
  using System;
  using Object = UnityEngine.Object;

  using UnityEngine;
  using UnityEngine.UI;
  using UnityEngine.Events;

  public class ColorSwapper : StateSwapper {

    public Color enabledColor;
    public Color disabledColor;

    private Image m_image;

    public void Awake ()
    {
      m_image = GetComponent<Image>();
    }

    protected override void Swap()
    {
      // swapped being true selects the disabled color.
      m_image.color = swapped ? disabledColor : enabledColor;
    }

  }

}
