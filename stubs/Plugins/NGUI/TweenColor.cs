// Stand-in for the NGUI colour tween: tints the object's SpriteRenderer from one colour to another.
using UnityEngine;

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void OnUpdate(float factor)
    {
        SpriteRenderer sprite = GetComponent<SpriteRenderer>();
        if (sprite != null)
        {
            sprite.color = Color.Lerp(from, to, factor);
        }
    }
}
