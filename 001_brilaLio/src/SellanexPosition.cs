/*
 * Holds a point plus a rotation; Spot reads and writes X and Y together as a PointF and leaves
 * Rotation unchanged.
 */
using System.Drawing;

namespace brilaLio
{
    public struct SellanexPosition
    {
        public float X;
        public float Y;
        public float Rotation;

        public PointF Spot
        {
            get
            {
                return new PointF(X, Y);
            }
            set
            {
                X = value.X;
                Y = value.Y;
            }
        }
    }
}
