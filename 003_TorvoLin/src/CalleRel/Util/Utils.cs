using System;
using System.Linq;
using System.Windows;

namespace CalleRel.Util
{
    public static class Utils
    {
        /// <summary>
        /// Compute a coordinate (assuming a Cartesian Coordinate System where the center is {0,0})
        /// given a radius and angle using polar coordinate formulae [r,t] = [r*cos(theta), r*sin(theta)]
        /// </summary>
        /// <param name="angle">The angle in degrees from the X axis (increasing clockwise) to compute the coordinate of.</param>
        /// <param name="radius">The radius measaured from the origin to the required coordinate.</param>
        /// <returns>The computed Cartesion (x,y) coordinate based on the origin {0,0}.</returns>
        public static Point ComputeCartesianCoordinate(double angle, double radius)
        {
            // convert to radians
            double angleRad = (Math.PI / 180) * (angle - 90);

            double x = radius * Math.Cos(angleRad);
            double y = radius * Math.Sin(angleRad);

            return new Point(x, y);
        }

        public static Point Offset(this Point point, double X, double Y)
        {
            // Returns a new point and leaves the argument unchanged.
            return new Point(point.X + X, point.Y + Y);
        }
    }
}
