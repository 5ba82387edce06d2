// Stand-in for EasyTouch (HedgehogTeam.EasyTouch): a working replacement for the swipe gestures.
// The EasyTouch component in the scene reads the engine's finger each frame and raises swipe start,
// swipe (each frame the finger moves) and swipe end with the finger's screen position.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class BaseFinger
    {
        public Vector2 position;
        public Vector2 startPosition;
        public Vector2 deltaPosition;
    }

    public class Gesture : BaseFinger { }

    public class EasyTouch : MonoBehaviour
    {
        public delegate void SwipeStartHandler(Gesture gesture);
        public delegate void SwipeHandler(Gesture gesture);
        public delegate void SwipeEndHandler(Gesture gesture);
        public static event SwipeStartHandler On_SwipeStart;
        public static event SwipeHandler On_Swipe;
        public static event SwipeEndHandler On_SwipeEnd;

        static EasyTouch() { EngineLoop.Unloaded += () => { On_SwipeStart = null; On_Swipe = null; On_SwipeEnd = null; }; }

        Vector2 start;
        bool swiping;

        void Update()
        {
            if (Input.touchCount == 0) return;
            var touch = Input.GetTouch(0);
            var g = new Gesture { position = touch.position, startPosition = start, deltaPosition = touch.deltaPosition };
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    start = touch.position;
                    swiping = false;
                    break;
                case TouchPhase.Moved:
                    if (!swiping)
                    {
                        swiping = true;
                        if (On_SwipeStart != null) On_SwipeStart(g);
                    }
                    if (On_Swipe != null) On_Swipe(g);
                    break;
                case TouchPhase.Ended:
                    if (swiping && On_SwipeEnd != null) On_SwipeEnd(g);
                    swiping = false;
                    break;
            }
        }
    }
}
