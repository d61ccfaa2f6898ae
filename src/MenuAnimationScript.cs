/*
 * Slides one menu item in horizontally. MakeSlideIn starts a coroutine that moves the item to one
 * side by 1.2 times its sprite width, waits the given delay, then tweens it back to where it was.
 * Items without a TweenPosition are left as they are.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuAnimationScript : MonoBehaviour
{
   
    // Use this for initialization
    void Start()
    {
    }

    public void MakeSlideIn(MenuSlideDirection direction, float delay, float duration)
    {
        StartCoroutine(DelaySlideIn(direction, delay, duration));
    }

    IEnumerator DelaySlideIn(MenuSlideDirection direction, float delay, float duration)
    {
         TweenPosition tweenPos = gameObject.GetComponent<TweenPosition>();
        if (tweenPos != null)
        {
            UISprite sprite = GetComponent<UISprite>();
            Vector2 size = sprite.localSize;
            // For example, a 200-wide sprite gives a 240 offset. MENU_SLIDE_LEFT turns it into
            // -240, so the item starts to the left of its final spot.
            float xOffset = size.x * 1.2f;
            if (direction == MenuSlideDirection.MENU_SLIDE_LEFT)
            {
                xOffset *= -1;
            }
            Vector2 pointEnd = transform.localPosition;
            Vector2 pointStart = new Vector2(pointEnd.x + xOffset, pointEnd.y);
            // The item jumps to the start point right away, so it stays off its place during the
            // delay.
            transform.localPosition = pointStart;

            yield return new WaitForSeconds(delay);
            tweenPos.from = pointStart;
            tweenPos.to = pointEnd;
            tweenPos.duration = duration;
            tweenPos.PlayForward();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
