/*
 * Delegate types for grid events carrying one point or a from-to pair of points.
 */
using System.Drawing;

namespace ChessApplication
{
    public delegate void ImageGridSelectionChangeEventHandler(object sender, Point from, Point to);
    public delegate void ImageGridEventHandler(object sender, Point p);
}
