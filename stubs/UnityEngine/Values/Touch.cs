// Stand-in for Unity 4's UnityEngine.Touch: one finger as Input.GetTouch reports it.
namespace UnityEngine
{
    public struct Touch
    {
        private readonly int finger;
        private readonly Vector2 pos;
        private readonly TouchPhase touchPhase;

        // Made by the engine stand-in's input.
        public Touch(int fingerId, Vector2 position, TouchPhase phase)
        {
            finger = fingerId;
            pos = position;
            touchPhase = phase;
        }

        public int fingerId { get { return finger; } }
        public Vector2 position { get { return pos; } }
        public TouchPhase phase { get { return touchPhase; } }
    }
}
