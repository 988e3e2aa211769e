/*
 * A serializable pair of floats that can be scaled and added component-wise; each operator returns
 * a new value and leaves its operands unchanged.
 */
using System;


namespace LogicEngine
{
    [Serializable]
    public struct stVector2
    {
        public float x;
        public float y;

        public stVector2(float x1, float y1)
        {
            x = x1;
            y = y1;
        }

        public static stVector2 operator *(stVector2 vector, float val) => new stVector2(vector.x * val, vector.y * val);
        /// <summary>
        /// Lets the scalar come first, so 2f * (1, 3) gives (2, 6).
        /// </summary>
        public static stVector2 operator *(float val, stVector2 vector) => new stVector2(vector.x * val, vector.y * val);

        public static stVector2 operator +(stVector2 vector1, stVector2 vector2) => new stVector2(vector1.x + vector2.x, vector1.y + vector2.y);
    }
}
