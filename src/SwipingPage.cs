/*
 * Runs a horizontally paged banner. Update tracks press and drag state. FixedUpdate snaps Scroll
 * to the current page's x when idle, turns a released drag longer than 40 units into one page
 * step, and during auto-play moves Scroll2 toward a target. The page count comes from
 * PanelScrollViewNapNew.GetPageNext(). PageNext is 1-based and indexes LstPositionNextRight at
 * PageNext-2 and LstPositionNextLeft at PageNext-1. AutoNext steps pages every 5 seconds and
 * reverses direction at either end. ChangePageAuto restarts that timer after each move, and
 * ChangeUIDot keeps the dots in sync.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SwipingPage : MonoBehaviour
{
    bool touchStart = false;
    Vector2 pointA;
    Vector2 pointB;
   public NextPage nextPage;
    public Transform Scroll;
    public Transform Scroll2;
    int numberPageActive;
    int PageNext = 1;
   
    /// <summary>
    /// The right table holds the targets for pages 2 and 3 reached going forward, and the left
    /// table those for pages 1 and 2 going back, so the defaults cover three pages.
    /// </summary>
    public float[] LstPositionNextRight = { -839, -1669 };
    public float[] LstPositionNextLeft = { -9, -839 };

    POSIDISTANCE positionDistance = POSIDISTANCE.Right;

    public UISprite[] LstDot;
    public GameObject[] LstDotObject;

    public UILabel lable;

    Vector2 pointDistance;

    public bool StartMove = true;

    string finalString;

    public bool AutoMove;
    List<string> strList = new List<string>();
    void Start()
    {
        pointA = Scroll.localPosition;

        ChangeUIDot();

    }

    public bool flag;

    public void AutoNextPage(int numberPageNext)
    {
        numberPageActive = numberPageNext;

        // With more than one page, AutoNext starts after a 5 second DOVirtual delay and waits 5
        // more seconds itself, so the first automatic step comes about 10 seconds later.
        if (SingletionMonoBehaviour<PanelScrollViewNapNew>.Instance.GetPageNext() > 1)
        {

            DOVirtual.DelayedCall(5, delegate
            {
                StartCoroutine(AutoNext(numberPageActive));

            });
        }



    }

    IEnumerator AutoNext(int numberPageNext)
    {
        yield return new WaitForSeconds(5);

        if (numberPageNext > 1)
        {
            if (!flag)
            {
                if (!AutoMove)
                {
                    AutoMove = true;

                    // With 3 pages starting on page 1: page 2 (-839), then page 3 (-1669) where
                    // direction flips to Left, then page 2 (-839 from the left table), then page 1
                    // (-9) where it flips back to Right.
                    if (positionDistance == POSIDISTANCE.Right)
                    {
                        PageNext++;


                        if (PageNext >= numberPageNext)
                        {
                            PageNext = numberPageNext;
                            positionDistance = POSIDISTANCE.Left;

                        }

                        pointDistance = new Vector2(LstPositionNextRight[PageNext - 2], Scroll.localPosition.y);
                    }
                    else
                    {
                        PageNext--;

                        if (PageNext <= 1)
                        {
                            PageNext = 1;
                            positionDistance = POSIDISTANCE.Right;


                        }

                        pointDistance = new Vector2(LstPositionNextLeft[PageNext - 1], Scroll.localPosition.y);
                    }

                    ChangeUIDot();

                    StartCoroutine(AutoNext(numberPageNext));
                }

            }


        }


    }

    void Update()
    {

        if (Input.GetMouseButtonDown(0))
        {
            AutoMove = false;

            // pointA records Scroll's position at press. While the button is held, pointB follows
            // Scroll and flag and touchStart stay true, and any press cancels auto-play.
            pointA = Scroll.localPosition;
        }

        if (Input.GetMouseButton(0))
        {
            touchStart = true;

            flag = true;

            pointB = Scroll.localPosition;
            AutoMove = false;
        }
        else
        {
            flag = false;
            touchStart = false;
        }
    }

    string FormatText(string normalWord, string positions)
    {

        return finalString;
    }


    public bool IsClickDone = false;

    void FixedUpdate()
    {
        if (!AutoMove)
        {

            if (!flag)
            {
                // When not dragging, Scroll is pinned on each physics step. The right table needs
                // PageNext of 2 or more, because on page 1 its index PageNext-2 would be -1.
                if ((positionDistance == POSIDISTANCE.Right || PageNext > LstPositionNextLeft.Length) && PageNext >= 2)
                {
                    Scroll.localPosition = new Vector2(LstPositionNextRight[PageNext - 2], pointA.y);
                }
                else
                {
                    Scroll.localPosition = new Vector2(LstPositionNextLeft[PageNext - 1], pointA.y);
                }
            }






            if (touchStart)
            {
                Vector2 offset = pointB - pointA;
                float dis = Mathf.Abs(offset.x);

               

                if (dis > 40)
                {
                    // A negative offset means the content moved left, which NextPageLR treats as
                    // advancing one page.
                    if (offset.x < 0)
                    {
                        
                        nextPage = NextPage.Left;

                    }
                    else
                    {
                        
                        nextPage = NextPage.Right;
                        
                    }
                }
                else
                    nextPage = NextPage.None;

                StartMove = false;
            }
            else
            {
                // After release the chosen step is applied once and nextPage is cleared, so each
                // drag moves at most one page; StartMove makes the dots redraw a single time.
                NextPageLR(nextPage);
                if (StartMove)
                {
                    StartMove = false;
                    flag = false;
                    ChangeUIDot();
                }
                nextPage = NextPage.None;
            }
        }
        else
        {
            if (!flag)
            {

                // MoveTowards with a step of 50 moves Scroll2 at most 50 units per physics step.
                Scroll2.localPosition = Vector2.MoveTowards(Scroll2.localPosition, pointDistance, 50);
            }


            if (Scroll.localPosition.x == pointDistance.x)
            {
                AutoMove = false;
                ChangeUIDot();
                ChangePageAuto();
            }
        }
    }

    public void NextPageLR(NextPage nextPage)
    {
        switch (nextPage)
        {
            case NextPage.None:
                // With one page or fewer, Scroll returns to its press position.
                if (SingletionMonoBehaviour<PanelScrollViewNapNew>.Instance.GetPageNext() <= 1)
                    Scroll.localPosition = pointA;
                break;



            case NextPage.Left:
                if (PageNext < SingletionMonoBehaviour<PanelScrollViewNapNew>.Instance.GetPageNext() && SingletionMonoBehaviour<PanelScrollViewNapNew>.Instance.GetPageNext() > 1)
                {
                    StartMove = true;
                    PageNext++;
                    Debug.LogError("di chuyen sang phai" + PageNext);

                    // Moving forward sets pointA.x to the new page's target, so later snaps and
                    // drags start there. Moving back leaves pointA unchanged and relies on the
                    // left table in FixedUpdate.
                    pointA = new Vector2(LstPositionNextRight[PageNext - 2], pointA.y);
                    flag = true;
                    positionDistance = POSIDISTANCE.Right;
                    ChangePageAuto();
                }

                break;



            case NextPage.Right:


                if (PageNext > 1 && SingletionMonoBehaviour<PanelScrollViewNapNew>.Instance.GetPageNext() > 1)
                {
                    PageNext--;
                    StartMove = true;
                    flag = true;
                    Debug.LogError("di chuyen sang trai" + PageNext);

                    positionDistance = POSIDISTANCE.Left;

                    ChangePageAuto();
                }



                break;
        }
    }


    public void ChangePageAuto()
    {
        // Cancels any pending AutoNext before starting a fresh one, so only one coroutine timer
        // runs from here.
        StopAllCoroutines();
        flag = false;
        StartCoroutine(AutoNext(numberPageActive));
    }

    public void SetUPUI()
    {
        // Two pages shift both dots right by 20, and one page shifts the single dot by 30. Each
        // call shifts them again.
        if (SingletionMonoBehaviour<PanelScrollViewNapNew>.Instance.GetPageNext() == 2)
        {
            LstDotObject[0].transform.localPosition = new Vector3(LstDotObject[0].transform.localPosition.x + 20, LstDotObject[0].transform.localPosition.y);
            LstDotObject[1].transform.localPosition = new Vector3(LstDotObject[1].transform.localPosition.x + 20, LstDotObject[1].transform.localPosition.y);
        }
        if (SingletionMonoBehaviour<PanelScrollViewNapNew>.Instance.GetPageNext() == 1)
            LstDotObject[0].transform.localPosition = new Vector3(LstDotObject[0].transform.localPosition.x + 30, LstDotObject[0].transform.localPosition.y);
    }

    public void ChangeUIDot()
    {
        for (int i = 0; i < LstDot.Length; i++)
        {
            if (i < SingletionMonoBehaviour<PanelScrollViewNapNew>.Instance.GetPageNext())
            {
                LstDotObject[i].SetActive(true);

            }
            else
            {
                LstDotObject[i].SetActive(false);

            }

            // Dot i is active only when i is below the page count, and it shows "btonline" when it
            // is the current page, since PageNext is 1-based.
            LstDot[i].spriteName = (i + 1) == PageNext ? "btonline" : "btoffline";
        }
    }
}
