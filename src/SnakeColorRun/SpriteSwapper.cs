/*
 * A StateSwapper that sets the Image on its own object to the enabled or disabled sprite, and does
 * nothing if there is no Image.
 */
namespace SnakeColorRun
{
  using System;
  using Object = UnityEngine.Object;

  using UnityEngine;
  using UnityEngine.UI;
  using UnityEngine.Events;

  public class SpriteSwapper : StateSwapper {

    public Sprite enabledSprite;
    public Sprite disabledSprite;

    private Image m_image;

    public void Awake ()
    {
      m_image = GetComponent<Image>();
    }

    protected override void Swap()
    {
      if(m_image){
        m_image.sprite = swapped ? disabledSprite : enabledSprite;
      }
    }

  }

}
